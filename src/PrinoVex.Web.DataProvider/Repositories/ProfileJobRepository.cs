/*
 * Binds the generic repository operations to ProfileJob rows in one domain's master database.
 */
using System.Runtime.CompilerServices;
using PrinoVex.Web.DataProvider.Model.Migration;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class ProfileJobRepository : BaseMasterMigrationRepository<ProfileJob>, IProfileJobRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProfileJobRepository(string DomainName) : base (DomainName)
        {
            
        }
    }
}
