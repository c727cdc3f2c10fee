/*
 * Root type for the mapped entities, giving each a single database-generated key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrinoVex.Web.DataProvider.Model
{
    public abstract class BaseEntity
    {
        [Key]
        [DatabaseGenerated (DatabaseGeneratedOption.Identity)]
        public long ID { get; private set; }
    }
}
