/*
 * Checks that a failed SaveChanges is both written to the App_Data log and rethrown to the caller.
 * Before the failing call, each test records the log's length. It then reads only what was
 * appended after that point, so lines from earlier tests or runs cannot satisfy the assertions.
 */
using System.IO;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using PrinoVex.Web.Common;
using PrinoVex.Web.DataProvider.Model.Migration;
using PrinoVex.Web.DataProvider.Model.User;
using Xunit;

namespace PrinoVex.Web.DataProvider.Tests
{
    public class FailedSaveTests
    {
        static readonly string LogPath = Path.Combine(System.AppContext.BaseDirectory, "App_Data", "DataBaseOperation.log");

        // What the log file gained since it was Length bytes long.
        static string ReadLogFrom(long Length)
        {
            // ReadWrite sharing lets the file be read while it may still be open for writing
            // elsewhere.
            using (var stream = new FileStream(LogPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Position = Length;
                return new StreamReader(stream).ReadToEnd();
            }
        }

        /// <summary>
        /// Returns 0 when no log exists yet, so the later read starts at the beginning of the file.
        /// </summary>
        static long LogLength() => File.Exists(LogPath) ? new FileInfo(LogPath).Length : 0;

        [Fact]
        public void SecondInsertOfTheSameRowIsLoggedAndThrown()
        {
            var groups = new Repository(TestDomain.New()).MasterMigrationRepo.GroupRepo;
            var group = new Group();
            groups.Insert(group);
            // Measured after the first, successful insert so that its log lines are excluded.
            long logLength = LogLength();

            // The second insert of the same object fails with DbUpdateException, and the log must
            // also carry that exception's inner message.
            var exception = Assert.Throws<DbUpdateException>(() => groups.Insert(group));
            string log = ReadLogFrom(logLength);
            Assert.Contains("BaseDbContext -> SaveChanges() - DbUpdateException : Error updating database Master DB", log);
            Assert.Contains(exception.InnerException.Message, log);
        }

        [Fact]
        public void SecondDeleteOfTheSameRowIsLoggedAndThrown()
        {
            var folders = new Repository(TestDomain.New()).GetUserRepository("1", "deleted@example.com").FolderRepo;
            var folder = new Folder { SourceID = "f" };
            folders.Insert(folder);
            folders.Delete(folder);
            long logLength = LogLength();

            // Deleting a row that is already gone fails as a concurrency error, and the log names
            // the database after the user's email.
            Assert.Throws<DbUpdateConcurrencyException>(() => folders.Delete(folder));
            Assert.Contains("BaseDbContext -> SaveChanges() - DbUpdateConcurrencyException : Error updating database deleted@example.com DB", ReadLogFrom(logLength));
        }

        [Fact]
        public void SaveThatCannotOpenTheDatabaseIsLoggedAndThrown()
        {
            string domain = TestDomain.New();
            var master = new MasterDataProvider(domain);
            // Pooled connections are cleared first so that no open handle blocks the folder
            // delete.
            SqliteConnection.ClearAllPools();
            Directory.Delete(Helper.GetAppDataDomainPath(domain), true);
            master.Add(new Group());
            long logLength = LogLength();

            // With the domain folder gone, the save cannot open its database; this failure is
            // logged with no exception type in the message.
            Assert.Throws<SqliteException>(() => master.SaveChanges());
            Assert.Contains("BaseDbContext -> SaveChanges() : Error updating database Master DB", ReadLogFrom(logLength));
        }
    }
}
