/*
 * Entity mapped to the LicenceInfo table, adding no members to BaseEntity.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PrinoVex.Web.DataProvider.Model.Migration
{
    [Table("LicenceInfo")]
    public class LicenceInfo : BaseEntity
    {
    }
}
