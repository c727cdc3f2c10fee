/*
 * Binds the generic repository operations to UserJob rows in one domain's master database.
 */
using System.Runtime.CompilerServices;
using PrinoVex.Web.DataProvider.Model.Migration;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class UserJobRepository : BaseMasterMigrationRepository<UserJob>, IUserJobRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserJobRepository(string DomainName) : base(DomainName)
        {
            
        }
    }
}
