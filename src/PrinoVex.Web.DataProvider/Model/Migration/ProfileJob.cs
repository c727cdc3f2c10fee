/*
 * Maps a row of the ProfileJob table: a migration job tied to one profile through ProfileID, with
 * a From–To range and a status.
 */
using PrinoVex.Web.Common;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrinoVex.Web.DataProvider.Model.Migration
{
    [Table("ProfileJob")]
    public class ProfileJob : BaseEntity
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public MigrationStatus Status { get; set; }

        [ForeignKey("Profile")]
        public long ProfileID { get; set; }
    }
}
