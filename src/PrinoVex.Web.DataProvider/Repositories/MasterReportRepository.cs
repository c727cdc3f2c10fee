/*
 * Reads the user migration summary from one domain's master database with raw SQL instead of the
 * generic repository methods.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.EntityFrameworkCore;
using PrinoVex.Web.DataProvider.Model.Migration;
using PrinoVex.Web.DataProvider.Model.Migration.Views;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class MasterReportRepository : IMasterReportRepository
    {
        private readonly string DomainName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MasterReportRepository(string DomainName)
        {
            this.DomainName = DomainName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MasterDataProvider GetDbContext()
        {
            return new MasterDataProvider(DomainName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<UserMigrationSummary> GetUserMigrationDetails()
        {
            // Blocks on the async query until all rows of UserMigrationSummary are loaded into a
            // list, using a new context created for this call.
            return GetDbContext().UserMigrationSummary.FromSqlRaw(" SELECT * FROM UserMigrationSummary").ToListAsync().Result;
        }
    }
}
