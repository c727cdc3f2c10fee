/*
 * Points the shared repository operations at one user's database, identified by domain, profile
 * and user email. Each context request creates a new UserDataProvider built from these three
 * values.
 */
using PrinoVex.Web.DataProvider.Model;
using Microsoft.EntityFrameworkCore;
using PrinoVex.Web.DataProvider.Model.Migration;
using PrinoVex.Web.DataProvider.Model.User;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class BaseUserMigrationRepository<T> : BaseRepository<T> where T : BaseEntity
    {
        /// <summary>
        /// Together with the next two fields, this selects the database file, so repositories with
        /// different values never touch the same database.
        /// </summary>
        private readonly string DomainName;
        private readonly string ProfileID;
        private readonly string UserEmail;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BaseUserMigrationRepository(string DomainName, string ProfileID, string UserEmail)
        {
            this.DomainName = DomainName;
            this.ProfileID = ProfileID;
            this.UserEmail = UserEmail;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DbContext GetDbContext()
        {
            // Turns off change detection and query tracking, as the master variant does, so
            // entities read here come back detached.
            return new UserDataProvider(DomainName, ProfileID, UserEmail)
            {
                ChangeTracker =
                {
                    AutoDetectChangesEnabled = false,
                    QueryTrackingBehavior = QueryTrackingBehavior.NoTracking,
                }
            };
        }
    }
}
