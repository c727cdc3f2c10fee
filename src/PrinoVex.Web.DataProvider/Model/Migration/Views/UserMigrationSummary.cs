/*
 * Holds one migration report row: a user email plus read, processed and failed counts and
 * processed size for each of four item categories. Rows of this type are what
 * IMasterReportRepository.GetUserMigrationDetails returns as a list.
 */
#region Namespace


#endregion

namespace PrinoVex.Web.DataProvider.Model.Migration.Views
{
    public class UserMigrationSummary
    {
        /// <summary>
        /// Identifies the user the counters belong to and is the only non-numeric field.
        /// </summary>
        public string UserEmailID { get; set; }
        public long DocumentReadCount { get; set; }
        public long DocumentProcessedCount { get; set; }
        public long DocumentFailedCount { get; set; }
        public long DocumentProcessedSize { get; set; }
        public long EmailReadCount { get; set; }
        public long EmailProcessedCount { get; set; }
        public long EmailFailedCount { get; set; }
        public long EmailProcessedSize { get; set; }
        public long CalendarReadCount { get; set; }
        public long CalendarProcessedCount { get; set; }
        public long CalendarFailedCount { get; set; }
        public long CalendarProcessedSize { get; set; }
        public long ContactReadCount { get; set; }
        public long ContactProcessedCount { get; set; }
        public long ContactFailedCount { get; set; }
        public long ContactProcessedSize { get; set; }
        
        #region Constructor
        /// <summary>
        /// Leaves every counter at zero and UserEmailID null until a caller or mapper assigns them.
        /// </summary>
        public UserMigrationSummary()
        {
        }
        #endregion
    }
}
