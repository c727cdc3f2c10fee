/*
 * Points the shared repository operations at one domain's master database by creating a new
 * MasterDataProvider each time a context is requested.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.EntityFrameworkCore;
using PrinoVex.Web.DataProvider.Model;
using PrinoVex.Web.DataProvider.Model.Migration;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class BaseMasterMigrationRepository<T> : BaseRepository<T> where T : BaseEntity
    {
        private readonly string DomainName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BaseMasterMigrationRepository(string DomainName)
        {
            this.DomainName = DomainName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DbContext GetDbContext()
        {
            // Each call creates a new context with automatic change detection off and no-tracking
            // queries, so writes in the base class depend on Add, Remove, UpdateRange or an
            // explicit entity state, not on detected edits.
            return new MasterDataProvider(DomainName)
            {
                ChangeTracker =
                {
                    AutoDetectChangesEnabled = false,
                    QueryTrackingBehavior = QueryTrackingBehavior.NoTracking
                }
            };
        }
    }
}
