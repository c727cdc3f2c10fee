/*
 * Opens a per-domain SQLite master database through Entity Framework Core and, when the file is
 * first created, adds a SQL view that totals each user's migration counters. The constructor
 * stores the domain and then touches Database, which runs OnConfiguring to pick the file path from
 * that domain. OnModelCreating stores profile options and user or job summaries as JSON text. The
 * view reads those texts back with SQLite json_tree, so the JSON shape and the view's key paths
 * must agree.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage;
using Newtonsoft.Json;
using System;
using PrinoVex.Web.DataProvider.Model.Migration.Views;
using System.Linq;
using System.Text;
using static PrinoVex.Web.DataProvider.Model.Migration.Profile;

namespace PrinoVex.Web.DataProvider.Model.Migration
{
    public class MasterDataProvider : BaseDbContext
    {
        public string DomainName { get; private set; }


        public MasterDataProvider(string DomainName)
        {
            Name = "Master DB";
            // Must be set before Database is first used below, because OnConfiguring reads it to
            // choose the database file.
            this.DomainName = DomainName;
            var databaseCreator = Database.GetService<IDatabaseCreator>() as RelationalDatabaseCreator;
            // The view is only created along with a new file. EnsureCreated builds tables from the
            // model but skips entities mapped with ToView, so an existing database keeps whatever
            // view it already has.
            if (!databaseCreator.Exists())
            {
                Database.EnsureCreated();
                CreateDataBaseViews();
            }
        }
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.EnableSensitiveDataLogging();
            var dbPath = DataProviderHelper.GetMasterDatabasePath(DomainName);
            optionsBuilder.UseSqlite("Filename=" + dbPath);
            base.OnConfiguring(optionsBuilder);
        }
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<UserMigrationSummary>().HasNoKey().ToView("UserMigrationSummary");
            // Each converter writes the object to a JSON string column and parses it back on read.
            // Newtonsoft names the public fields and properties, which gives paths such as
            // $.Email.ReadCount that the view queries.
            modelBuilder.Entity<Profile>().Property(P => P.MigrationOptions).HasConversion(V => JsonConvert.SerializeObject(V), V => JsonConvert.DeserializeObject<MigrationOptions>(V));
            modelBuilder.Entity<User>().Property(U => U.Summary).HasConversion(V => JsonConvert.SerializeObject(V), V => JsonConvert.DeserializeObject<MigrationSummary>(V));
            modelBuilder.Entity<UserJob>().Property(U => U.Summary).HasConversion(V => JsonConvert.SerializeObject(V), V => JsonConvert.DeserializeObject<MigrationSummary>(V));
            base.OnModelCreating(modelBuilder);
        }
        private void CreateDataBaseViews()
        {
            try
            {
                Database.ExecuteSqlRaw(PrepareUserSummaryView());
            }
            catch (Exception)
            {

            }
        }

        private string PrepareUserSummaryView()
        {
            // Builds one row per user. The select list sums four columns for every CategoryType
            // name, and the FROM list cross-joins four per-category subqueries aliased by category
            // name, so every enum name needs a matching alias. For Email the loop appends
            // IFNULL(sum(EmailReadCount),0) EmailReadCount, and likewise for ProcessedCount,
            // FailedCount and ProcessedSize.
            StringBuilder UserSummaryView = new StringBuilder(1024);
            StringBuilder CategoryFields = new StringBuilder(1024);
            CategoryFields.Append(" Document.SourceEmailID UserEmailID");
            foreach (var categoryTypeName in Enum.GetNames(typeof(CategoryType)))
            {
                var type = (CategoryType)Enum.Parse(typeof(CategoryType), categoryTypeName);
                CategoryFields.Append(", ");
                CategoryFields.Append($" IFNULL(sum({type}ReadCount),0) {type}ReadCount, IFNULL(sum({type}ProcessedCount),0) {type}ProcessedCount, IFNULL(sum({type}FailedCount),0) {type}FailedCount, IFNULL(sum({type}ProcessedSize),0) {type}ProcessedSize ");
            }
            UserSummaryView.AppendLine("SELECT " + CategoryFields.ToString() + " From ( ");
            UserSummaryView.AppendLine($"( {PrepareCategorySummaryQuery(CategoryType.Document)} ) as {CategoryType.Document}");
            UserSummaryView.AppendLine(" , ");
            UserSummaryView.AppendLine($"( {PrepareCategorySummaryQuery(CategoryType.Email)} ) as {CategoryType.Email}");
            UserSummaryView.AppendLine(" , ");
            UserSummaryView.AppendLine($"( {PrepareCategorySummaryQuery(CategoryType.Calendar)} ) as {CategoryType.Calendar}");
            UserSummaryView.AppendLine(" , ");
            UserSummaryView.AppendLine($"( {PrepareCategorySummaryQuery(CategoryType.Contact)} ) as {CategoryType.Contact}");
            UserSummaryView.AppendLine(" ");
            // The where clause joins the four subqueries on SourceEmailID, so a user missing from
            // any one category subquery is left out of the view.
            UserSummaryView.AppendLine(" ) where Document.SourceEmailID = Email.SourceEmailID and Email.SourceEmailID = Calendar.SourceEmailID and Calendar.SourceEmailID = Contact.SourceEmailID GROUP BY UserEmailID");
            return "CREATE VIEW UserMigrationSummary As " + UserSummaryView.ToString();
        }

        private string PrepareCategorySummaryQuery(CategoryType categoryType)
        {
            // json_tree flattens each User.Summary into fullkey and atom rows. Each UNION ALL
            // branch keeps one leaf, puts its atom in its own column and null in the other three.
            // The outer sum per SourceEmailID then merges these into one row, and IFNULL gives 0
            // when nothing matched. For a summary whose Email has ReadCount 5 and ProcessedCount
            // 3, the result is EmailReadCount 5 and EmailProcessedCount 3. ProcessedSize reads the
            // TotalItemsProcessedSize key.
            return @"SELECT SourceEmailID, IFNULL(sum(" + categoryType + $"ReadCount),0) {categoryType}ReadCount, IFNULL(sum({categoryType}ProcessedCount),0) {categoryType}ProcessedCount, IFNULL(sum({categoryType}FailedCount),0) {categoryType}FailedCount, IFNULL(sum("+categoryType+ $"ProcessedSize),0) {categoryType}ProcessedSize FROM (\r\n                     SELECT SourceEmailID, atom {categoryType}ReadCount , null as {categoryType}ProcessedCount, null as {categoryType}FailedCount, null {categoryType}ProcessedSize from User, json_tree(User.Summary) where fullkey ='$.{categoryType}.ReadCount'\r\n                     UNION ALL \r\n                     SELECT SourceEmailID, null {categoryType}ReadCount , atom as {categoryType}ProcessedCount, null as {categoryType}FailedCount, null {categoryType}ProcessedSize from User, json_tree(User.Summary) where fullkey ='$.{categoryType}.ProcessedCount'\r\n                     UNION ALL\r\n                     SELECT SourceEmailID, null {categoryType}ReadCount , null as {categoryType}ProcessedCount, atom as {categoryType}FailedCount, null {categoryType}ProcessedSize from User, json_tree(User.Summary) where fullkey ='$.{categoryType}.FailedCount'\r\n                     UNION ALL\r\n                     SELECT SourceEmailID, null {categoryType}ReadCount , null as {categoryType}ProcessedCount, null as {categoryType}FailedCount, atom {categoryType}ProcessedSize from User, json_tree(User.Summary) where fullkey ='$.{categoryType}.TotalItemsProcessedSize'\r\n                    ) GROUP BY SourceEmailID";
        }

        private DbSet<Profile> ProfileEntity { get; set; }
        private DbSet<User> UserEntity { get; set; }
        private DbSet<ProfileJob> ProfileJobEntity { get; set; }
        private DbSet<LicenceInfo> LicenceInfoEntity { get; set; }
        private DbSet<UserJob> UserJobEntity { get; set; }
        private DbSet<Group> GroupEntity { get; set; }
        /// <summary>
        /// The only public set; it gives callers the view rows, while the entity sets above stay
        /// private to this context.
        /// </summary>
        public DbSet<UserMigrationSummary> UserMigrationSummary { get; set; }
    }
}
