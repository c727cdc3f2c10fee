/*
 * Queries and updates User rows through the base repository's context. It adds ordered listings
 * that favour users marked important, and a bulk switch of the migrate flag on every user.
 */
using PrinoVex.Web.DataProvider.Model;
using PrinoVex.Web.DataProvider.Model.Migration;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class UserRepository : BaseMasterMigrationRepository<User>, IUserRepository
    {
        public UserRepository (string DomainName)
            : base (DomainName)
        {
        }

        public IQueryable<User> GetAllImportantUsers ()
        {
            // The query is deferred, so it runs only when enumerated, ordered by FirstName.
            return GetDbContext ().Set<User> ().Where (U => U.MarkedAsImportant == true).OrderBy (U => U.FirstName);
        }

        public override IEnumerable<User> GetAll ()
        {
            // False sorts before true, so important users come first, and each group is sorted by
            // FirstName.
            return GetDbContext ().Set<User> ().OrderBy (U => !U.MarkedAsImportant).ThenBy (X => X.FirstName);
        }
        public void SelectAllUsersForMigration (bool isSelect)
        {
            using (var context = GetDbContext ())
            {
                string Sql = null;
                if (isSelect)
                {
                    Sql = "UPDATE User SET MarkedForMigrate = 1;";
                }
                else
                {
                    Sql = "UPDATE User SET MarkedForMigrate = 0;";
                }
                // A single statement sets the flag on every row, bypassing change tracking; the
                // using block disposes the context afterwards.
                context.Database.ExecuteSqlRaw (Sql);
            }
        }
    }

}
