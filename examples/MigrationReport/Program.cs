// Plays the web application that calls the data layer: stores a profile, users, folders and items, then prints the reports.
using System;
using PrinoVex.Web.DataProvider;
using PrinoVex.Web.DataProvider.Model;
using PrinoVex.Web.DataProvider.Model.Migration;
using PrinoVex.Web.DataProvider.Model.User;

// The first command-line argument, if any, is passed to Repository; otherwise example.com is used.
var repository = new Repository(args.Length > 0 ? args[0] : "example.com");
// Profiles, users and the master report all come from this one object.
var master = repository.MasterMigrationRepo;

var profile = new Profile { Name = "GSuite to Office 365", SourceType = Profile.ProviderType.Google_GSuit, DestinationType = Profile.ProviderType.Microsoft_Office365 };
// The profile is stored before the users because each user below copies profile.ID.
master.ProfileRepo.Insert(profile);
// Each tuple gives name, email and email counts read, processed and failed; Ann reads 10, of which
// 8 are processed and 2 fail.
foreach (var (name, email, read, processed, failed) in new[] { ("Ann", "ann@example.com", 10, 8, 2), ("Bob", "bob@example.com", 4, 4, 0) })
{
    // Summary is created here because the next lines write through user.Summary.Email.
    var user = new User { FirstName = name, SourceEmailID = email, ProfileID = profile.ID, Summary = new MigrationSummary() };
    user.Summary.Email.ReadCount = read;
    user.Summary.Email.ProcessedCount = processed;
    user.Summary.Email.FailedCount = failed;
    // Size is 1024 per processed item: Ann 8 × 1024 = 8192, Bob 4 × 1024 = 4096.
    user.Summary.Email.TotalItemsProcessedSize = processed * 1024;
    master.UserRepo.Insert(user);
}

Console.WriteLine("Master report:");
foreach (var row in master.MasterReportRepo.GetUserMigrationDetails())
    Console.WriteLine($"  {row.UserEmailID}: email read {row.EmailReadCount}, processed {row.EmailProcessedCount}, failed {row.EmailFailedCount}, size {row.EmailProcessedSize}");

// The profile ID as a string and Ann's email pick the store that the folders and items below go
// into.
var userRepository = repository.GetUserRepository(profile.ID.ToString(), "ann@example.com");
// One email folder is completed and one document folder has an error, so the folder report has
// both outcomes.
userRepository.FolderRepo.Insert(new Folder { CategoryType = CategoryType.Email, SourceID = "inbox", SourceName = "Inbox", SourcePath = "/Inbox", Status = MigrationStatus.Completed });
userRepository.FolderRepo.Insert(new Folder { CategoryType = CategoryType.Document, SourceID = "docs", SourceName = "Docs", SourcePath = "/Docs", Status = MigrationStatus.Error });
// Each item's SourceParentID matches a folder's SourceID, inbox or docs, giving two email items
// and one document item.
userRepository.ProcessedItemRepo.Insert(new ProcessedItem { CategoryType = CategoryType.Email, SourceID = "m1", SourceParentID = "inbox", SourceName = "Hello", Size = 100, Status = MigrationStatus.Completed });
userRepository.ProcessedItemRepo.Insert(new ProcessedItem { CategoryType = CategoryType.Email, SourceID = "m2", SourceParentID = "inbox", SourceName = "Report", Size = 300, Status = MigrationStatus.Error });
userRepository.ProcessedItemRepo.Insert(new ProcessedItem { CategoryType = CategoryType.Document, SourceID = "d1", SourceParentID = "docs", SourceName = "Plan.docx", Size = 500, Status = MigrationStatus.CompletedWithError });

var report = userRepository.UserReportRepo;
Console.WriteLine("Email items:");
// Only items of the Email category are listed here, m1 and m2 from the inserts above.
foreach (var item in report.GetAllRecords(CategoryType.Email))
    Console.WriteLine($"  {item.SourcePath}/{item.SourceName} {item.Status} {item.Size}");
Console.WriteLine("Failed email items:");
foreach (var item in report.GetAllFailedRecords(CategoryType.Email))
    Console.WriteLine($"  {item.SourcePath}/{item.SourceName} {item.Status}");
Console.WriteLine("Email folders:");
foreach (var folder in report.GetAllFolderRecords(CategoryType.Email))
    Console.WriteLine($"  {folder.SourcePath} {folder.Status}");
Console.WriteLine("Category summary:");
// One row per category, with item and folder counts and their byte sizes.
foreach (var row in report.GetAllCategorySummary())
    Console.WriteLine($"  {row.Category}: items {row.TotalItems} ({row.TotalItemsSize} bytes), completed {row.CompletedItems} ({row.CompletedItemsSize}), failed {row.FailedItems} ({row.FailedItemsSizes}), folders {row.TotalFolders}, failed folders {row.TotalFailedFolders}");
