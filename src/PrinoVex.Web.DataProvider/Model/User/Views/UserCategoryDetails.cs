/*
 * Plain data holder for one record of a category. It pairs source and destination IDs, names and
 * paths with run count, size, progress, status, job links and error fields. Every property is an
 * auto-property whose get and set carry NoInlining, so each access stays a real method call
 * instead of being inlined by the JIT. Nothing here computes or checks a value.
 */
using System;
using System.Runtime.CompilerServices;

namespace PrinoVex.Web.DataProvider.Model.User.Views
{
    public class UserCategoryDetails
    {
        #region Property
        /// <summary>
        /// Numeric key, 0 until set, while the source and destination identifiers below are
        /// strings.
        /// </summary>
        public long ID { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public CategoryType CategoryType { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string SourceID { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string SourceParentID { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string DestinationID { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string DestinationParentID { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string SourceName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string DestinationName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string SourcePath { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string DestinationPath { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public DateTime ItemDateTime { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public long RunCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public long Size { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Stored as a decimal with no range enforced here, so the scale is set by whoever fills
        /// it.
        /// </summary>
        public decimal PercentCompleted { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public MigrationStatus Status { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Non-nullable, so a record that was never given a completion time reads
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CompletedOn { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// CategoryJobID and UserJobID are bare long values with no object reference, so following
        /// them to a job is up to the caller.
        /// </summary>
        public long CategoryJobID { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public long UserJobID { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string ContextData { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool IsMakedForMigration { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string Note { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// IsReadError and ErrorJSON are set independently; changing one leaves the other as it
        /// was.
        /// </summary>
        public bool IsReadError { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string ErrorJSON { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        #endregion

        /// <summary>
        /// Leaves every property at its default: zero numbers and enum values, null strings, false
        /// flags and DateTime.MinValue dates.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserCategoryDetails()
        {

        }
    }
}
