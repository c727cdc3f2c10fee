/*
 * Opens a per-user SQLite database through Entity Framework Core and, only when the file is new,
 * creates its tables and a set of SQL views over them. The constructor resolves the file path,
 * then checks whether the file exists; creating the tables must come before the views, since the
 * views read the ProcessedItem table. The Prepare methods build the CREATE VIEW statements as
 * strings: for each category an item listing, a folder listing and failed-only variants of both,
 * plus a combined item listing and a Summary view. Items and folders share the ProcessedItem table
 * and are told apart by its Discriminator column. Item rows are joined back to folder rows to pick
 * up their paths.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage;
using PrinoVex.Web.DataProvider.Model.User.Views;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;

namespace PrinoVex.Web.DataProvider.Model.User
{
    public class UserDataProvider : BaseDbContext
    {
        #region variables
        /// <summary>
        /// Full path of the SQLite file. It is read by OnConfiguring, so it must be set before
        /// anything touches Database.
        /// </summary>
        readonly string DataBaseFileName;

        #endregion

        #region entities
        /// <summary>
        /// Folder and ProcessedItem rows both live in the ProcessedItem table. The views below
        /// separate them by Discriminator, with the values 'Folder' and 'ProcessedItem'.
        /// </summary>
        DbSet<Folder> FolderEntity { get; set; }
        DbSet<CategoryJob> CategoryJobEntity { get; set; }
        DbSet<Thread> ThreadEntity { get; set; }
        DbSet<ProcessedItem> ProcessedItemEntity { get; set; }
        #endregion

        #region DbQueries
        /// <summary>
        /// Keyless and tied to no table or view (see OnModelCreating), so EnsureCreated builds
        /// nothing for it. Rows can only come from a query supplied when it is read.
        /// </summary>
        public DbSet<UserCategoryDetails> CategoryDetails { get; set; }
        /// <summary>
        /// Backed by the Summary view that CreateDataBaseViews creates, not by a table.
        /// </summary>
        public DbSet<UserAllCategorySummary> UserAllCategorySummary { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// The order matters. DataBaseFileName is assigned before the first use of Database,
        /// because that use runs OnConfiguring, which builds the connection string from it. Tables
        /// and views are created only when the file does not exist yet. An existing file is opened
        /// as it is, even if its views were never created.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserDataProvider(string DomainName, string Profile, string UserEmail)
        {
            Name = UserEmail + " DB";
            DataBaseFileName = DataProviderHelper.GetUserDatabasePath(DomainName, Profile, UserEmail);
            // For SQLite, Exists reports whether the database file is there.
            var databaseCreator = Database.GetService<IDatabaseCreator>() as RelationalDatabaseCreator;

            if (!databaseCreator.Exists())
            {
                Database.EnsureCreated();
                // The views are created only after EnsureCreated, because they select from the
                // ProcessedItem table it creates.
                CreateDataBaseViews();
            }
        }
        
        #endregion

        #region Configration
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Lets parameter values appear in EF Core logs and exception messages.
            optionsBuilder.EnableSensitiveDataLogging(true);
            optionsBuilder.UseSqlite($"Filename={DataBaseFileName}");
            base.OnConfiguring(optionsBuilder);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // ToView(null) leaves this keyless type without any database object behind it.
            modelBuilder.Entity<UserCategoryDetails>().HasNoKey().ToView(null);
            // The name must match the view created in CreateDataBaseViews.
            modelBuilder.Entity<UserAllCategorySummary>().HasNoKey().ToView("Summary");
            base.OnModelCreating(modelBuilder);
        }

        /// <summary>
        /// Every category name in the enum gets four views. For example, Email gets Email_All,
        /// Email_Failed, Email_Folder and Email_Folder_Failed. Then All_Items and Summary are
        /// created. An exception from any statement ends the sequence at that point and does not
        /// reach the constructor's caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CreateDataBaseViews()
        {
            try
            {
                foreach (var CategoryTypeName in Enum.GetNames(typeof(CategoryType)))
                {
                    bool FolderPathRequired = true;
                    // The name is parsed back to its enum value, because the SQL needs both the
                    // name (for the view name) and the numeric value (for the filter).
                    var CategoryType = (CategoryType)Enum.Parse(typeof(CategoryType), CategoryTypeName);
                    if (CategoryType == CategoryType.Calendar)
                    {
                        // Calendar views skip the folder joins, so their SourcePath and
                        // DestinationPath columns are NULL.
                        FolderPathRequired = false;
                    }

                    Database.ExecuteSqlRaw(PrepareAllItemsView(CategoryType, FolderPathRequired));

                    Database.ExecuteSqlRaw(PrepareAllFailedItemsView(CategoryType, FolderPathRequired));

                    Database.ExecuteSqlRaw(PrepareAllFolderItemsView(CategoryType));

                    Database.ExecuteSqlRaw(PrepareAllFailedFolderItemsView(CategoryType));
                }

                // Unlike the per-category views, this one has no category filter and always
                // includes folder paths.
                Database.ExecuteSqlRaw("CREATE VIEW All_Items AS " + PrepareItemFolderJoinQuery(true) + " ORDER By SourceFolder.SourcePath, Item.sourceName");

                // Each part returns one row per category, so the union yields one row for each of
                // the four listed categories. The column names match the UserAllCategorySummary
                // properties.
                Database.ExecuteSqlRaw("CREATE VIEW  Summary AS Select * From (" +
                    PrepareCategorySummaryQuery(CategoryType.Document) + " UNION ALL " +
                    PrepareCategorySummaryQuery(CategoryType.Calendar) + " UNION ALL " +
                    PrepareCategorySummaryQuery(CategoryType.Contact) + " UNION ALL " +
                    PrepareCategorySummaryQuery(CategoryType.Email) + " )");
            }
            catch
            {

            }
        }

        /// <summary>
        /// Appends the category filter after the WHERE clause that PrepareItemFolderJoinQuery ends
        /// with. Without folder paths the ordering falls back to the item name, since the path is
        /// NULL.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string PrepareAllItemsView(CategoryType CategoryType, bool FolderPathRequired = true)
        {
            if (FolderPathRequired)
            {
                return "CREATE VIEW " + CategoryType + "_All AS " + PrepareItemFolderJoinQuery(FolderPathRequired) + " and Item.CategoryType = " + (int)CategoryType + " ORDER By SourceFolder.SourcePath, Item.sourceName";
            }
            else
            {
                return "CREATE VIEW " + CategoryType + "_All AS " + PrepareItemFolderJoinQuery(FolderPathRequired) + " and Item.CategoryType = " + (int)CategoryType + " ORDER By Item.sourceName";
            }
        }

        /// <summary>
        /// The same as PrepareAllItemsView, with an extra filter for items whose Status equals
        /// MigrationStatus.Error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string PrepareAllFailedItemsView(CategoryType CategoryType, bool FolderPathRequired = true)
        {
            if (FolderPathRequired)
            {
                return "CREATE VIEW " + CategoryType + "_Failed AS " + PrepareItemFolderJoinQuery(FolderPathRequired) + " and Item.CategoryType = " + (int)CategoryType + " and Item.Status = " + (int)MigrationStatus.Error + " ORDER By SourceFolder.SourcePath, Item.sourceName";
            }
            else
            {
                return "CREATE VIEW " + CategoryType + "_Failed AS " + PrepareItemFolderJoinQuery(FolderPathRequired) + " and Item.CategoryType = " + (int)CategoryType + " and Item.Status = " + (int)MigrationStatus.Error + " ORDER By Item.sourceName";
            }
        }

        /// <summary>
        /// Folder rows carry their own SourcePath column, so ordering by it needs no join. SQLite
        /// resolves sourceName to SourceName case-insensitively.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string PrepareAllFolderItemsView(CategoryType CategoryType)
        {
            return "CREATE VIEW " + CategoryType + "_Folder AS " + PrepareFolderQuery() + " and CategoryType = " + (int)CategoryType + " ORDER By SourcePath, sourceName";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        string PrepareAllFailedFolderItemsView(CategoryType CategoryType)
        {
            return "CREATE VIEW " + CategoryType + "_Folder_Failed AS " + PrepareFolderQuery() + " and CategoryType = " + (int)CategoryType + " and Status = " + (int)MigrationStatus.Error + "  ORDER By SourcePath, sourceName";
        }

        /// <summary>
        /// The statement ends in its WHERE clause, so callers can append "and ..." conditions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string PrepareItemFolderJoinQuery(bool FolderPathRequired)
        {
            // Both variants end in a comma so they slot between DestinationName and ItemDateTime.
            // The NULL placeholders keep the column list the same shape in every view.
            // DestinationPath falls back to the destination folder's SourcePath when it has none
            // of its own.
            var SourcePathColumn = FolderPathRequired ? "SourceFolder.SourcePath, IFNULL(DestinationFolder.DestinationPath, DestinationFolder.SourcePath) DestinationPath," : " NULL SourcePath, NULL DestinationPath, ";
            // Self-joins on the same table: the item's SourceParentID is matched against a
            // folder's SourceID, and its DestinationParentID against a folder's DestinationID.
            // LEFT JOIN keeps items whose parent is not found, with NULL paths.
            var FolderJoins = FolderPathRequired ? "LEFT JOIN ProcessedItem SourceFolder ON Item.SourceParentID = SourceFolder.SourceID LEFT JOIN ProcessedItem DestinationFolder ON Item.DestinationParentID = DestinationFolder.DestinationID" : string.Empty;

            return @"SELECT 
                        Item.ID, 
                        Item.CategoryType,
                        Item.SourceID,
                        Item.SourceParentID,
                       
                        Item.DestinationID,
                        Item.DestinationParentID,
                        
                        Item.SourceName,
                        IFNULL(Item.DestinationName, Item.SourceName) DestinationName, " + SourcePathColumn + @"Item.ItemDateTime,
                        Item.RunCount,
                        Item.Size,
                        Item.PercentCompleted,
                        Item.Status,
                        Item.CompletedOn,
                        Item.CategoryJobID,
                        Item.UserJobID,
                        Item.ContextData,
                        Item.IsMakedForMigration,
                        Item.Note,
                        Item.IsReadError,
                        Item.ErrorJSON
                    FROM ProcessedItem Item " + FolderJoins +
                    @" WHERE Item.Discriminator = 'ProcessedItem'";
        }

        /// <summary>
        /// Returns the same column list as PrepareItemFolderJoinQuery, but reads the path columns
        /// straight from the folder rows. It likewise ends in a WHERE clause that callers extend.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string PrepareFolderQuery()
        {
            return @"SELECT 
                        Item.ID, 
                        Item.CategoryType,
                        Item.SourceID,
                        Item.SourceParentID,
                       
                        Item.DestinationID,
                        Item.DestinationParentID,

                        Item.SourceName,
                        IFNULL(Item.DestinationName, Item.SourceName) DestinationName,

                        Item.SourcePath,
                        IFNULL(Item.DestinationPath, Item.SourcePath) DestinationPath,
                        
                        Item.ItemDateTime,
                        Item.RunCount,
                        Item.Size,
                        Item.PercentCompleted,
                        Item.Status,
                        Item.CompletedOn,
                        Item.CategoryJobID,
                        Item.UserJobID,
                        Item.ContextData,
                        Item.IsMakedForMigration,
                        Item.Note,
                        Item.IsReadError,
                        Item.ErrorJSON
                    FROM ProcessedItem Item
                    WHERE Item.Discriminator = 'Folder'";
        }

        /// <summary>
        /// Eight inner SELECTs each fill one measure and leave the others NULL. The outer sum per
        /// Category folds them into one row. count(*) without GROUP BY always returns one row, so a
        /// category with no data still appears. IFNULL turns sums over no rows into 0. For example,
        /// take three Email items of sizes 10, 20 and 30, where the first is Completed and the
        /// second is Error. That gives TotalItems 3, TotalItemsSize 60, CompletedItems 1,
        /// CompletedItemsSize 10, FailedItems 1, FailedItemsSizes 20, and 0 folders.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string PrepareCategorySummaryQuery(CategoryType categoryType)
        {
            // Completed counts both the Completed and CompletedWithError statuses. Failed counts
            // only Error.
            return @"SELECT  Category, IFNULL(sum(TotalItems),0) TotalItems, IFNULL(sum(TotalItemsSize),0) TotalItemsSize, IFNULL(sum(CompletedItems),0) CompletedItems, IFNULL(sum(CompletedItemsSize),0) CompletedItemsSize, IFNULL(sum(FailedItems),0) FailedItems, IFNULL(sum(FailedItemsSizes),0) FailedItemsSizes, IFNULL(sum(TotalFolders),0) TotalFolders, IFNULL(sum(TotalFailedFolders),0) TotalFailedFolders  FROM (
                      SELECT '" + categoryType.ToString() + @"' Category, count(*) as TotalItems, null TotalItemsSize, null CompletedItems, null CompletedItemsSize, null FailedItems, null FailedItemsSizes, null TotalFolders, null TotalFailedFolders  FROM ProcessedItem Where Discriminator = 'ProcessedItem' and CategoryType = " + (int)categoryType + @" UNION ALL
                      SELECT '" + categoryType.ToString() + @"' Category, null as TotalItems, sum(Size) TotalItemsSize, null CompletedItems, null CompletedItemsSize, null FailedItems, null FailedItemsSizes, null TotalFolders, null TotalFailedFolders FROM ProcessedItem Where Discriminator = 'ProcessedItem' and CategoryType = " + (int)categoryType + @" UNION ALL
                      SELECT '" + categoryType.ToString() + @"' Category, null TotalItems, null TotalItemsSize, count(*) CompletedItems, null CompletedItemsSize, null as FailedItems, null FailedItemsSizes, null TotalFolders, null TotalFailedFolders FROM ProcessedItem Where Discriminator = 'ProcessedItem'  and CategoryType = " + (int)categoryType + @" and (Status = " + (int)MigrationStatus.Completed + " or Status = " + (int)MigrationStatus.CompletedWithError + @") UNION ALL
                      SELECT '" + categoryType.ToString() + @"' Category, null TotalItems, null TotalItemsSize, null CompletedItems, sum(Size) CompletedItemsSize, null as FailedItems, null FailedItemsSizes, null TotalFolders, null TotalFailedFolders FROM ProcessedItem Where Discriminator = 'ProcessedItem' and CategoryType = " + (int)categoryType + @" and (Status = " + (int)MigrationStatus.Completed + " or Status = " + (int)MigrationStatus.CompletedWithError + @") UNION ALL
                      SELECT '" + categoryType.ToString() + @"' Category, null TotalItems, null TotalItemsSize, null CompletedItems, null CompletedItemsSize, count(*) as FailedItems, null FailedItemsSizes, null TotalFolders, null TotalFailedFolders FROM ProcessedItem Where Discriminator = 'ProcessedItem'  and CategoryType = " + (int)categoryType + @" and Status = " + (int)MigrationStatus.Error + @" UNION ALL
                      SELECT '" + categoryType.ToString() + @"' Category, null TotalItems, null TotalItemsSize, null CompletedItems, null CompletedItemsSize, null as FailedItems, sum(Size) FailedItemsSizes, null TotalFolders, null TotalFailedFolders FROM ProcessedItem Where Discriminator = 'ProcessedItem' and CategoryType = " + (int)categoryType + @" and Status = " + (int)MigrationStatus.Error + @" UNION ALL
                      SELECT '" + categoryType.ToString() + @"' Category, null TotalItems, null TotalItemsSize, null CompletedItems, null CompletedItemsSize, null as FailedItems, null FailedItemsSizes, count(*) TotalFolders, null TotalFailedFolders FROM ProcessedItem Where Discriminator = 'Folder' and CategoryType = " + (int)categoryType + @" UNION ALL
                      SELECT '" + categoryType.ToString() + @"' Category, null TotalItems, null TotalItemsSize, null CompletedItems, null CompletedItemsSize, null as FailedItems, null FailedItemsSizes, null TotalFolders, count(*) TotalFailedFolders FROM ProcessedItem Where Discriminator = 'Folder'  and CategoryType = " + (int)categoryType + @" and Status = " + (int)MigrationStatus.Error + @") GROUP BY Category";
        }

        #endregion
    }
}
