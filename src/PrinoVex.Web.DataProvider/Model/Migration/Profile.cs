/*
 * Describes a migration project: its source and destination providers, their auth configuration
 * text, the project's progress state and the per-category options, which the context stores as one
 * JSON column. The constructors create every options object, so any category can be read on a new
 * profile without null checks.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrinoVex.Web.DataProvider.Model.Migration
{
    [Table("Profile")]
    public class Profile : BaseEntity
    {
        public string Name { get; set; }
        public string SourceDomainName { get; set; }
        public ProviderType SourceType { get; set; }
        public string SourceAuthConfigJson { get; set; }
        public ProviderType DestinationType { get; set; }
        public string DestinationAuthConfigJson { get; set; }
        public ProfileState State { get; set; }
        public MigrationOptions MigrationOptions { get; set; }
        public DateTime From { get; set; } = new DateTime(1990, 1, 1);

        public Profile()
        {
            this.MigrationOptions = new MigrationOptions();
        }
        /// <summary>
        /// Each state ORs its own bit with the previous state, so the values add up. ProjectSetup
        /// is 2|1 = 3, SourceInfoSaved is 4|3 = 7 and MigrationCompleted is 1023, so HasFlag on any
        /// earlier state is true for every later one.
        /// </summary>
        [Flags]
        public enum ProfileState
        {
            Init = 1,
            ProjectSetup = 2 | Init,
            SourceInfoSaved = 4 | ProjectSetup,
            DestinationInfoSaved = 8 | SourceInfoSaved,
            MigrationOptionsSaved = 16 | DestinationInfoSaved,
            UserMappingDone = 32 | MigrationOptionsSaved,
            UserFetchStart = 64 | UserMappingDone,
            UserFetchCompleted = 128 | UserFetchStart,
            MigrationInprogress = 256 | UserFetchCompleted,
            MigrationCompleted = 512 | MigrationInprogress
        }
        [Flags]
        public enum ProviderType
        {
            Google_GSuit = 1,
            Microsoft_Office365 = 2,
        }
    }
    public class MigrationCategoryOption
    {
        public bool MarkedForMigration { get; set; }
        public bool ApplyDateFilter { get; set; }
        /// <summary>
        /// Uses the same fixed start as Profile.From, while EndDate stays at DateTime.MinValue
        /// unless set.
        /// </summary>
        public DateTime StartDate { get; set; } = new DateTime(1990, 1, 1);
        public DateTime EndDate { get; set; }
    }
    public class MigrationOptions
    {
        public MigrationCategoryOption Email { get; set; }
        public MigrationCategoryOption Calendar { get; set; }
        public MigrationCategoryOption Contact { get; set; }
        public MigrationCategoryOption Document { get; set; }
        public MigrationOptions()
        {
            Email = new MigrationCategoryOption();
            Calendar = new MigrationCategoryOption();
            Contact = new MigrationCategoryOption();
            Document = new MigrationCategoryOption();
        }
    }
}
