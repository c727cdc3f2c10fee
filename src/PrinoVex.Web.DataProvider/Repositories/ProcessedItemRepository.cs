/*
 * Binds the generic repository operations to ProcessedItem rows in the user database picked by
 * domain, profile and email.
 */
using PrinoVex.Web.DataProvider.Model.Migration;
using System.Runtime.CompilerServices;
using PrinoVex.Web.DataProvider.Model.User;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class ProcessedItemRepository : BaseUserMigrationRepository<ProcessedItem>, IProcessedItemRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProcessedItemRepository(string DomainName, string ProfileID, string UserEmail) : base(DomainName, ProfileID, UserEmail)
        {
            
        }
    }
}
