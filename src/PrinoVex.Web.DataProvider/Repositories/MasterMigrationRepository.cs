/*
 * Groups the master-database repositories for one domain so callers can reach profiles, users,
 * jobs, groups and reports through a single object. The constructor creates every member
 * repository from the same domain name, so all of them open contexts on the same master database.
 * Each member still creates a new context per call, so there is no shared transaction between
 * them.
 */
using System.Runtime.CompilerServices;
using PrinoVex.Web.DataProvider.Model.Migration;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class MasterMigrationRepository : IMasterMigrationRepository
    {
        public IProfileRepository ProfileRepo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        public IUserRepository UserRepo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public IProfileJobRepository ProfileJobRepo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public IUserJobRepository UserJobRepo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public IGroupRepository GroupRepo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        /// <summary>
        /// This property has no setter and is assigned only in the constructor, so it cannot be
        /// replaced afterwards.
        /// </summary>
        public IMasterReportRepository MasterReportRepo { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MasterMigrationRepository(string DomainName)
        {
            // A repository holds only the domain name, so creating one here opens no database.
            ProfileRepo = new ProfileRepository(DomainName);
            ProfileJobRepo = new ProfileJobRepository(DomainName);
            UserRepo = new UserRepository(DomainName);
            UserJobRepo = new UserJobRepository(DomainName);
            GroupRepo = new GroupRepository(DomainName);
            MasterReportRepo = new MasterReportRepository(DomainName);
        }
    }
}
