/*
 * Binds the generic repository operations to Group rows in one domain's master database.
 */
using System.Runtime.CompilerServices;
using PrinoVex.Web.DataProvider.Model.Migration;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class GroupRepository : BaseMasterMigrationRepository<Group>, IGroupRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GroupRepository(string DomainName) : base(DomainName)
        {
            
        }
    }
}
