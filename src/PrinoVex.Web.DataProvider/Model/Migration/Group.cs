/*
 * Entity mapped to the Group table, adding no members to BaseEntity.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PrinoVex.Web.DataProvider.Model.Migration
{
    [Table("Group")]
    public class Group : BaseEntity
    {
    }
}
