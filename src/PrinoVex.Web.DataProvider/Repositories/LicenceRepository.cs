/*
 * Binds the generic repository operations to LicenceInfo rows in one domain's master database.
 */
using System.Runtime.CompilerServices;
using PrinoVex.Web.DataProvider.Model.Migration;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class LicenceRepository: BaseMasterMigrationRepository<LicenceInfo>, ILicenceRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicenceRepository(string DomainName) : base(DomainName)
        {

        }
    }
}
