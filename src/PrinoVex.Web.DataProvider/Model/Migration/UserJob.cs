/*
 * Maps a row of the UserJob table: one user's migration run of a given MigrationType within a
 * ProfileJob, linked through ProfileJobID and UserID. It carries per-area statuses, processing
 * start and end times, a From–To range and a summary.
 */
using PrinoVex.Web.Common;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrinoVex.Web.DataProvider.Model.Migration
{
    [Table("UserJob")]
    public class UserJob : BaseEntity
    {
        public string EmailID { get; set; }
        public MigrationType JobType { get; set; }
        public MigrationStatus OverallStatus { get; set; }
        public MigrationStatus EmailStatus { get; set; }
        public MigrationStatus CalendarStatus { get; set; }
        public MigrationStatus ContactStatus { get; set; }
        public MigrationStatus DocumentStatus { get; set; }
        public DateTime ProcessStartedOn { get; set; }
        public DateTime ProcessCompletedOn { get; set; }

        public DateTime From { get; set; }
        public DateTime To { get; set; }

        [ForeignKey("ProfileJob")]
        public long ProfileJobID { get; set; }

        [ForeignKey("User")]
        public long UserID { get; set; }

        public MigrationSummary Summary { get; set; }

        public UserJob()
        {
            OverallStatus = MigrationStatus.Pending;
            EmailStatus = MigrationStatus.Pending;
            CalendarStatus = MigrationStatus.Pending;
            ContactStatus = MigrationStatus.Pending;
            DocumentStatus = MigrationStatus.Pending;
            // Summary is still null here, so each new job gets an empty MigrationSummary rather
            // than null; the statuses above all start as Pending.
            if (this.Summary == null)
                Summary = new MigrationSummary();
        }
    }
}
