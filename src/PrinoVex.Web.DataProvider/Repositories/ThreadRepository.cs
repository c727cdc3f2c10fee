/*
 * Binds the generic repository operations to Thread rows in the user database picked by domain,
 * profile and email.
 */
using PrinoVex.Web.DataProvider.Model.Migration;
using System.Runtime.CompilerServices;
using PrinoVex.Web.DataProvider.Model.User;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class ThreadRepository : BaseUserMigrationRepository<Thread>, IThreadRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ThreadRepository(string DomainName, string ProfileID, string UserEmail) : base(DomainName, ProfileID, UserEmail)
        {
            
        }
    }
}
