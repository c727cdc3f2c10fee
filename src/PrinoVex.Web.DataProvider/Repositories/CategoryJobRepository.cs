/*
 * Binds the generic repository operations to CategoryJob rows in the user database picked by
 * domain, profile and email.
 */
using System.Runtime.CompilerServices;
using PrinoVex.Web.DataProvider.Model.Migration;
using PrinoVex.Web.DataProvider.Model.User;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class CategoryJobRepository : BaseUserMigrationRepository<CategoryJob>, ICategoryJobRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CategoryJobRepository(string DomainName, string ProfileID, string UserEmail) : base(DomainName, ProfileID, UserEmail)
        {
            
        }
    }
}
