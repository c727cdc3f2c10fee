/*
 * Round-trips master database records (profiles, users, profile and user jobs, groups and
 * licences) through the repositories of a fresh per-test domain. Each test writes through one
 * Repository and reads through a new one, so the reads go through a different object than the
 * writes. NewUser builds users with optional migration summaries whose numbers let the master
 * report's sums be checked by hand.
 */
using System.IO;
using System.Linq;
using PrinoVex.Web.Common;
using PrinoVex.Web.DataProvider.Model;
using PrinoVex.Web.DataProvider.Model.Migration;
using PrinoVex.Web.DataProvider.Repositories;
using Xunit;

namespace PrinoVex.Web.DataProvider.Tests
{
    public class MasterDatabaseTests
    {
        /// <summary>
        /// A negative ReadCount, the default, leaves Summary unset. Otherwise, for ReadCount 10,
        /// the email counts are read 10, processed 9, failed 1 and size 1000, and the document read
        /// count is 20.
        /// </summary>
        static User NewUser(string FirstName, string Email, long ReadCount = -1, bool Important = false)
        {
            var user = new User { FirstName = FirstName, SourceEmailID = Email, MarkedAsImportant = Important };
            if (ReadCount >= 0)
            {
                user.Summary = new MigrationSummary();
                user.Summary.Email.ReadCount = ReadCount;
                user.Summary.Email.ProcessedCount = ReadCount - 1;
                user.Summary.Email.FailedCount = 1;
                user.Summary.Email.TotalItemsProcessedSize = ReadCount * 100;
                user.Summary.Document.ReadCount = 2 * ReadCount;
            }
            return user;
        }

        [Fact]
        public void ProfilesAreStoredReadBackUpdatedAndDeleted()
        {
            string domain = TestDomain.New();
            var profile = new Profile { Name = "First", State = Profile.ProfileState.SourceInfoSaved };
            profile.MigrationOptions.Email.MarkedForMigration = true;
            profile.MigrationOptions.Email.EndDate = new System.DateTime(2020, 5, 1);
            // Both profiles go in through one Insert call; the second keeps all its defaults.
            new Repository(domain).MasterMigrationRepo.ProfileRepo.Insert(new[] { profile, new Profile { Name = "Second" } });

            // The first insert creates MasterDatabase.db inside the domain's App_Data folder.
            Assert.True(File.Exists(Path.Combine(Helper.GetAppDataDomainPath(domain), "MasterDatabase.db")));
            var profiles = new Repository(domain).MasterMigrationRepo.ProfileRepo;
            var stored = profiles.GetByID(profile.ID);
            Assert.Equal("First", stored.Name);
            Assert.Equal(Profile.ProfileState.SourceInfoSaved, stored.State);
            Assert.True(stored.MigrationOptions.Email.MarkedForMigration);
            // Contact was never marked, so its flag reads back false while Email's reads true:
            // options are stored per category.
            Assert.False(stored.MigrationOptions.Contact.MarkedForMigration);
            Assert.Equal(new System.DateTime(2020, 5, 1), stored.MigrationOptions.Email.EndDate);
            Assert.Equal(2, profiles.GetCount());
            // The order from GetAll is not relied on here, so names are sorted before comparing.
            Assert.Equal(new[] { "First", "Second" }, profiles.GetAll().Select(P => P.Name).OrderBy(N => N));
            Assert.True(profiles.GetExists(P => P.Name == "Second"));

            stored.Name = "Renamed";
            profiles.Update(stored);
            // Searching by the new name returns the original ID, so Update changed the existing
            // row instead of adding one.
            Assert.Equal(profile.ID, profiles.Search(P => P.Name == "Renamed").Single().ID);
            profiles.Delete(stored);
            Assert.False(profiles.GetExists(P => P.ID == profile.ID));
            // After the delete, only the second profile remains.
            Assert.Equal(1, profiles.GetCount(P => P.Name == "Second"));
        }

        [Fact]
        public void UsersAreOrderedImportantFirstAndMarkedForMigration()
        {
            string domain = TestDomain.New();
            // Inserted in the order Carl, Bea, Adam, Ali, with Carl's email padded by spaces.
            new Repository(domain).MasterMigrationRepo.UserRepo.Insert(new[]
            {
                NewUser("Carl", " carl@example.com "), NewUser("Bea", "bea@example.com", 7, true), NewUser("Adam", "adam@example.com"), NewUser("Ali", "ali@example.com", Important: true)
            });

            var users = new Repository(domain).MasterMigrationRepo.UserRepo;
            // Differs from the insert order: the two important users come first, then the others,
            // each pair in alphabetical order.
            Assert.Equal(new[] { "Ali", "Bea", "Adam", "Carl" }, users.GetAll().Select(U => U.FirstName));
            Assert.Equal(new[] { "Ali", "Bea" }, users.GetAllImportantUsers().Select(U => U.FirstName));
            // The stored email comes back without the spaces it was given.
            Assert.Equal("carl@example.com", users.Search(U => U.FirstName == "Carl").Single().SourceEmailID);
            // Bea's summary was stored with her user, so its read count of 7 comes back.
            Assert.Equal(7, users.Search(U => U.FirstName == "Bea").Single().Summary.Email.ReadCount);

            // Sets MarkedForMigrate on every user to the given value; both true and false are
            // checked.
            users.SelectAllUsersForMigration(true);
            Assert.All(users.GetAll(), U => Assert.True(U.MarkedForMigrate));
            users.SelectAllUsersForMigration(false);
            Assert.All(users.GetAll(), U => Assert.False(U.MarkedForMigrate));
        }

        [Fact]
        public void ActivatedUserReadsBackActivated()
        {
            string domain = TestDomain.New();
            var user = NewUser("Ann", "ann@example.com");
            user.ActivationState = ActivationStatus.Activated;
            new Repository(domain).MasterMigrationRepo.UserRepo.Insert(user);

            var stored = new Repository(domain).MasterMigrationRepo.UserRepo.GetByID(user.ID);
            // The stored activation text must not contain the plain email, yet ActivationState
            // still reads Activated.
            Assert.DoesNotContain("ann@example.com", stored.m_ActivatedStatus);
            Assert.Equal(ActivationStatus.Activated, stored.ActivationState);
        }

        [Fact]
        public void ActivationReadsFailedNoneAndNotActivatedUnderAnotherEmail()
        {
            string domain = TestDomain.New();
            var failed = NewUser("Failed", "failed@example.com");
            failed.ActivationState = ActivationStatus.ActivationFailed;
            var copied = NewUser("Copied", "copied@example.com");
            // m_ActivatedStatus is set directly from Helper.AES_Encrypt over this user's email and
            // a different one, without going through ActivationState.
            copied.m_ActivatedStatus = Helper.AES_Encrypt("copied@example.com", "other@example.com");
            new Repository(domain).MasterMigrationRepo.UserRepo.Insert(new[] { failed, NewUser("Plain", "plain@example.com"), copied });

            var users = new Repository(domain).MasterMigrationRepo.UserRepo;
            // ActivationFailed round-trips, a user with no state set reads None, and the directly
            // set value must not read as Activated.
            Assert.Equal(ActivationStatus.ActivationFailed, users.GetByID(failed.ID).ActivationState);
            Assert.Equal(ActivationStatus.None, users.Search(U => U.FirstName == "Plain").Single().ActivationState);
            Assert.NotEqual(ActivationStatus.Activated, users.GetByID(copied.ID).ActivationState);
        }

        [Fact]
        public void ProfileJobsAndUserJobsAreReadBack()
        {
            string domain = TestDomain.New();
            var master = new Repository(domain).MasterMigrationRepo;
            var profileJob = new ProfileJob { ProfileID = 3, Status = MigrationStatus.Inprogress };
            master.ProfileJobRepo.Insert(profileJob);
            // ProfileJobID takes the ID the profile job received from its insert.
            var userJob = new UserJob { EmailID = "ann@example.com", ProfileJobID = profileJob.ID, JobType = MigrationType.Delta };
            userJob.Summary.Contact.ProcessedCount = 12;
            master.UserJobRepo.Insert(userJob);

            master = new Repository(domain).MasterMigrationRepo;
            Assert.Equal(MigrationStatus.Inprogress, master.ProfileJobRepo.GetByID(profileJob.ID).Status);
            // Found by ProfileJobID, the user job brings back its email, its job type and a nested
            // summary count.
            var stored = master.UserJobRepo.Search(J => J.ProfileJobID == profileJob.ID).Single();
            Assert.Equal("ann@example.com", stored.EmailID);
            Assert.Equal(MigrationType.Delta, stored.JobType);
            Assert.Equal(12, stored.Summary.Contact.ProcessedCount);
        }

        [Fact]
        public void GroupsAndLicencesAreCountedReadBackAndDeleted()
        {
            string domain = TestDomain.New();
            var groups = new Repository(domain).MasterMigrationRepo.GroupRepo;
            var group = new Group();
            groups.Insert(new[] { group, new Group() });
            // Licences go through their own LicenceRepository, built from the domain name, beside
            // the master repository.
            var licences = new LicenceRepository(domain);
            var licence = new LicenceInfo();
            licences.Insert(licence);

            Assert.Equal(2, groups.GetCount());
            Assert.NotNull(groups.GetByID(group.ID));
            groups.Delete(group);
            // A fresh repository counts 1, so the delete reached the database.
            Assert.Equal(1, new Repository(domain).MasterMigrationRepo.GroupRepo.GetCount());
            Assert.Equal(licence.ID, new LicenceRepository(domain).GetAll().Single().ID);
            // Rows fetched by another repository instance are passed to Delete as a list;
            // afterwards none remain.
            licences.Delete(new LicenceRepository(domain).GetAll().ToList());
            Assert.Equal(0, licences.GetCount());
        }

        [Fact]
        public void MasterReportSumsUserSummariesAndLeavesOutUsersWithout()
        {
            string domain = TestDomain.New();
            new Repository(domain).MasterMigrationRepo.UserRepo.Insert(new[]
            {
                NewUser("Ann", "ann@example.com", 10), NewUser("Ann", "ann@example.com", 5), NewUser("Bob", "bob@example.com", 3), NewUser("Cy", "cy@example.com")
            });

            // Rows are sorted by email because the report's own order is not asserted.
            var rows = new Repository(domain).MasterMigrationRepo.MasterReportRepo.GetUserMigrationDetails().OrderBy(R => R.UserEmailID).ToList();
            // Cy has no summary and gets no row. The two Ann users, who share a name and an email,
            // come out as one row.
            Assert.Equal(new[] { "ann@example.com", "bob@example.com" }, rows.Select(R => R.UserEmailID));
            // Ann sums ReadCount 10 and 5: read 15, processed 9+4=13, failed 1+1=2, size
            // 1000+500=1500 and document read 20+10=30. Calendar was never set, so it reads 0.
            Assert.Equal(15, rows[0].EmailReadCount);
            Assert.Equal(13, rows[0].EmailProcessedCount);
            Assert.Equal(2, rows[0].EmailFailedCount);
            Assert.Equal(1500, rows[0].EmailProcessedSize);
            Assert.Equal(30, rows[0].DocumentReadCount);
            Assert.Equal(0, rows[0].CalendarReadCount);
            Assert.Equal(3, rows[1].EmailReadCount);
        }
    }
}
