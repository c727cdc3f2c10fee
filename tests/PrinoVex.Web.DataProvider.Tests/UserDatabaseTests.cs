/*
 * Exercises the per-user database reached through GetUserRepository, using the same user number
 * and email each time. NewUserRepository seeds three folders and six items across Email, Document
 * and Calendar with mixed statuses, then returns a fresh repository. The report tests check which
 * items and folders each report call picks, and how the category summary counts and sizes them.
 * The first test instead checks that folders, items, threads and category jobs round-trip, errors
 * included.
 */
using System.IO;
using System.Linq;
using PrinoVex.Web.Common;
using PrinoVex.Web.DataProvider.Model;
using PrinoVex.Web.DataProvider.Model.User;
using PrinoVex.Web.DataProvider.Repositories;
using Xunit;

namespace PrinoVex.Web.DataProvider.Tests
{
    public class UserDatabaseTests
    {
        const string Email = "ann@example.com";

        /// <summary>
        /// Items link to folders only through SourceParentID matching a folder's SourceID. The
        /// Calendar item c1 points at inbox, which is an Email folder.
        /// </summary>
        static IUserMigrationRepository NewUserRepository(string Domain)
        {
            var userRepository = new Repository(Domain).GetUserRepository("7", Email);
            userRepository.FolderRepo.Insert(new[]
            {
                new Folder { CategoryType = CategoryType.Email, SourceID = "inbox", SourcePath = "/Inbox", SourceName = "Inbox", Status = MigrationStatus.Completed },
                new Folder { CategoryType = CategoryType.Email, SourceID = "sent", SourcePath = "/Sent", SourceName = "Sent", Status = MigrationStatus.Error },
                new Folder { CategoryType = CategoryType.Document, SourceID = "docs", SourcePath = "/Docs", SourceName = "Docs", Status = MigrationStatus.Error }
            });
            userRepository.ProcessedItemRepo.Insert(new[]
            {
                new ProcessedItem { CategoryType = CategoryType.Email, SourceID = "m2", SourceParentID = "inbox", SourceName = "b", Size = 20, Status = MigrationStatus.Error },
                new ProcessedItem { CategoryType = CategoryType.Email, SourceID = "m3", SourceParentID = "sent", SourceName = "c", Size = 30, Status = MigrationStatus.CompletedWithError },
                new ProcessedItem { CategoryType = CategoryType.Email, SourceID = "m1", SourceParentID = "inbox", SourceName = "a", Size = 10, Status = MigrationStatus.Completed },
                new ProcessedItem { CategoryType = CategoryType.Email, SourceID = "m4", SourceParentID = "inbox", SourceName = "d", Size = 40, Status = MigrationStatus.Inprogress },
                new ProcessedItem { CategoryType = CategoryType.Document, SourceID = "d1", SourceParentID = "docs", SourceName = "e", Size = 50, Status = MigrationStatus.Error },
                new ProcessedItem { CategoryType = CategoryType.Calendar, SourceID = "c1", SourceParentID = "inbox", SourceName = "f", Size = 60, Status = MigrationStatus.Error }
            });
            // A new repository is returned so the reports read what the inserts stored.
            return new Repository(Domain).GetUserRepository("7", Email);
        }

        [Fact]
        public void FoldersItemsThreadsAndCategoryJobsAreReadBackWithTheirErrors()
        {
            string domain = TestDomain.New();
            var userRepository = new Repository(domain).GetUserRepository("7", Email);
            var folder = new Folder { CategoryType = CategoryType.Email, SourceID = "inbox", SourcePath = "/Inbox" };
            userRepository.FolderRepo.Insert(folder);
            var item = new ProcessedItem { SourceID = "m1", Size = 42, Error = new Error(ErrorCode.ReadFailed) { HTTPErrorCode = 404, ErrorMessage = "not found", ErrorExceptionJson = "{\"Message\":\"gone\"}" } };
            userRepository.ProcessedItemRepo.Insert(item);
            userRepository.EmailThreadRepo.Insert(new Thread { SourceThreadID = "t1", DestinationThreadID = "d1" });
            var job = new CategoryJob { CategoryType = CategoryType.Contact, Name = "contacts", ProcessedCount = 9, Error = new Error(ErrorCode.WriteFailed) { HTTPErrorCode = 500, ErrorMessage = "server", ErrorExceptionJson = "boom" } };
            userRepository.CategoryJobRepo.Insert(job);

            // Each user gets a file named from the email and the user number, placed in a folder
            // named after the email.
            Assert.True(File.Exists(Path.Combine(Helper.GetAppDataDomainPath(domain), Email, Email + "_7.db")));
            userRepository = new Repository(domain).GetUserRepository("7", Email);
            Assert.Equal("/Inbox", userRepository.FolderRepo.GetByID(folder.ID).SourcePath);
            Assert.Equal("d1", userRepository.EmailThreadRepo.Search(T => T.SourceThreadID == "t1").Single().DestinationThreadID);
            var storedItem = userRepository.ProcessedItemRepo.Search(I => I.SourceID == "m1").Single();
            Assert.Equal(42, storedItem.Size);
            // All four Error fields, including the code passed to its constructor, come back
            // unchanged.
            Assert.Equal((ErrorCode.ReadFailed, 404, "not found", "{\"Message\":\"gone\"}"), (storedItem.Error.ErrorStatusCode, storedItem.Error.HTTPErrorCode, storedItem.Error.ErrorMessage, storedItem.Error.ErrorExceptionJson));
            var storedJob = userRepository.CategoryJobRepo.GetByID(job.ID);
            Assert.Equal(("contacts", 9L, CategoryType.Contact), (storedJob.Name, storedJob.ProcessedCount, storedJob.CategoryType));
            Assert.Equal((ErrorCode.WriteFailed, 500, "server", "boom"), (storedJob.Error.ErrorStatusCode, storedJob.Error.HTTPErrorCode, storedJob.Error.ErrorMessage, storedJob.Error.ErrorExceptionJson));
        }

        [Fact]
        public void ItemReportsGiveTheItemsOrFoldersOfOneCategory()
        {
            var report = NewUserRepository(TestDomain.New()).UserReportRepo;

            // Each item takes its SourcePath from its parent folder, and in this data rows come
            // ordered by path, then name, so Sent's c follows all the Inbox items.
            Assert.Equal(new[] { "/Inbox/a", "/Inbox/b", "/Inbox/d", "/Sent/c" }, report.GetAllRecords(CategoryType.Email).Select(I => I.SourcePath + "/" + I.SourceName));
            // Only status Error counts as failed: m3, which is CompletedWithError, is left out.
            Assert.Equal(new[] { "/Inbox/b" }, report.GetAllFailedRecords(CategoryType.Email).Select(I => I.SourcePath + "/" + I.SourceName));
            Assert.Equal(new[] { "/Inbox", "/Sent" }, report.GetAllFolderRecords(CategoryType.Email).Select(F => F.SourcePath));
            // Among the Email folders, only Sent has status Error.
            Assert.Equal(new[] { "/Sent" }, report.GetAllFolderFailedRecords(CategoryType.Email).Select(F => F.SourcePath));
            var calendar = Assert.Single(report.GetAllFailedRecords(CategoryType.Calendar));
            // c1's parent inbox is an Email folder, so the Calendar item finds no folder of its
            // own category and its path is null.
            Assert.Equal(("f", null), (calendar.SourceName, calendar.SourcePath));
            // Contact has no folders, which gives an empty result rather than null.
            Assert.Empty(report.GetAllFolderRecords(CategoryType.Contact));
        }

        [Fact]
        public void AllRecordsGivesTheItemsOfEveryCategory()
        {
            string domain = TestDomain.New();
            NewUserRepository(domain);

            // Built directly from the domain, user number and email, this repository reads the
            // same file NewUserRepository filled.
            var report = new UserReportRepository(domain, "7", Email);
            // With no category given, all six items are returned, Document and Calendar included.
            Assert.Equal(new[] { "a", "b", "c", "d", "e", "f" }, report.GetAllRecords().Select(I => I.SourceName).OrderBy(N => N));
        }

        [Fact]
        public void CategorySummaryCountsItemsCompletedFailedAndFolders()
        {
            // Rows are keyed by category name, one per category.
            var rows = NewUserRepository(TestDomain.New()).UserReportRepo.GetAllCategorySummary().ToDictionary(R => R.Category);

            // Contact appears even though nothing of that category was stored.
            Assert.Equal(new[] { "Calendar", "Contact", "Document", "Email" }, rows.Keys.OrderBy(K => K));
            var email = rows["Email"];
            // Email has 4 items totalling 10+20+30+40=100. The completed items are m1 and m3
            // (CompletedWithError), 2 items of 10+30=40, while the Inprogress m4 is in neither
            // count. The only failed item is m2, 20 in size. There are 2 folders, 1 of them
            // failed.
            Assert.Equal((4L, 100L, 2L, 40L, 1L, 20L, 2L, 1L), (email.TotalItems, email.TotalItemsSize, email.CompletedItems, email.CompletedItemsSize, email.FailedItems, email.FailedItemsSizes, email.TotalFolders, email.TotalFailedFolders));
            var document = rows["Document"];
            // Document's only item and only folder both have status Error, so each counts once as
            // failed and nothing counts as completed.
            Assert.Equal((1L, 0L, 1L, 1L, 1L), (document.TotalItems, document.CompletedItems, document.FailedItems, document.TotalFolders, document.TotalFailedFolders));
            Assert.Equal(0, rows["Contact"].TotalItems);
        }
    }
}
