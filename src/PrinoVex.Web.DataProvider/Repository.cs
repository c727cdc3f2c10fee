/*
 * Entry point for data access in one domain. The master repositories are built once and kept,
 * while each call to GetUserRepository builds a new set bound to the given profile and email under
 * the same domain.
 */
using System.Runtime.CompilerServices;
using PrinoVex.Web.DataProvider.Repositories;

namespace PrinoVex.Web.DataProvider
{
    public class Repository : IRepository
    {
        public IMasterMigrationRepository MasterMigrationRepo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public string DomainName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Repository(string DomainName)
        {
            this.DomainName = DomainName;
            // Built once per Repository instance, so every caller shares the same master
            // repository objects, though each operation still opens its own context.
            MasterMigrationRepo = new MasterMigrationRepository(DomainName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IUserMigrationRepository GetUserRepository(string ProfileID, string UserEmail)
        {
            // Not cached, so repeated calls with the same profile and email return separate
            // instances that point at the same database.
            return new UserMigrationRepository(DomainName, ProfileID, UserEmail);
        }
    }
}
