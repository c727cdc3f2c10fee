/*
 * Groups the repositories for one user's database, covering folders, category jobs, email threads,
 * processed items and reports. The constructor passes the same domain, profile and email to every
 * member, so all of them resolve to the same database file. The set is fixed when the object is
 * built, and another user or profile needs a new instance.
 */
using System.Runtime.CompilerServices;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class UserMigrationRepository : IUserMigrationRepository
    {
        public IThreadRepository EmailThreadRepo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        public IFolderRepository FolderRepo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public ICategoryJobRepository CategoryJobRepo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public IProcessedItemRepository ProcessedItemRepo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        /// <summary>
        /// This property has no setter and is assigned only in the constructor, unlike the other
        /// members, whose setters are private.
        /// </summary>
        public IUserReportRepository UserReportRepo { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserMigrationRepository(string DomainName, string ProfileID, string UserEmail)
        {
            // Only the identifying strings are stored, so no database file or folder is touched
            // until a member repository asks for a context.
            FolderRepo = new FolderRepository(DomainName, ProfileID, UserEmail);
            CategoryJobRepo = new CategoryJobRepository(DomainName, ProfileID, UserEmail);
            EmailThreadRepo = new ThreadRepository(DomainName, ProfileID, UserEmail);
            ProcessedItemRepo = new ProcessedItemRepository(DomainName, ProfileID, UserEmail);
            UserReportRepo = new UserReportRepository(DomainName, ProfileID, UserEmail);
        }
    }
}
