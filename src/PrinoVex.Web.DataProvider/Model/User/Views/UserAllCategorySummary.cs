/*
 * Holds one row of the Summary view: the item, folder and size totals for a single category. EF
 * Core fills it by matching the view's column names to these properties. The view wraps every sum
 * in IFNULL(..., 0), so each numeric column arrives non-null and fits a non-nullable long.
 */
using System.Runtime.CompilerServices;

namespace PrinoVex.Web.DataProvider.Model.User.Views
{
    public class UserAllCategorySummary
    {
        #region Property
        public string Category { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public long TotalItems { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public long TotalItemsSize { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Includes items whose status is Completed or CompletedWithError.
        /// </summary>
        public long CompletedItems { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public long CompletedItemsSize { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Counts only items whose status is Error.
        /// </summary>
        public long FailedItems { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public long FailedItemsSizes { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public long TotalFolders { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public long TotalFailedFolders { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserAllCategorySummary()
        {

        }
    }
}
