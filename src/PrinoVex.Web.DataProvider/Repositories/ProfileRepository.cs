/*
 * Binds the generic repository operations to Profile rows in one domain's master database.
 */
using System.Runtime.CompilerServices;
using PrinoVex.Web.DataProvider.Model.Migration;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class ProfileRepository : BaseMasterMigrationRepository<Profile>, IProfileRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProfileRepository(string DomainName) : base(DomainName)
        {
        }
    }
}
