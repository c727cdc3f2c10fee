/*
 * Reads report rows for one user with raw SQL. Each query opens a new UserDataProvider built from
 * the domain, profile and email values passed to the constructor. It then maps the result to
 * UserCategoryDetails or UserAllCategorySummary and blocks until the list is loaded. The source
 * names for the per-category queries come from the CategoryType member's name plus a fixed suffix.
 */
using PrinoVex.Web.DataProvider.Model;
using PrinoVex.Web.DataProvider.Model.User;
using PrinoVex.Web.DataProvider.Model.User.Views;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class UserReportRepository : IUserReportRepository
    {
        private readonly string DomainName;
        private readonly string ProfileID;
        private readonly string UserEmail;
        public UserReportRepository (string DomainName,string ProfileID, string UserEmail)
        {
            this.DomainName = DomainName;
            this.ProfileID = ProfileID;
            this.UserEmail = UserEmail;
        }
        /// <summary>
        /// Returns a new context on each call, so separate queries share no tracking state.
        /// </summary>
        public UserDataProvider GetDbContext ()
        {
            return new UserDataProvider(DomainName, ProfileID, UserEmail);
        }
        public List<UserCategoryDetails> GetAllRecords ()
        {
            var Sql = " SELECT * FROM All_Items";
            // Result blocks the caller until the rows are loaded; the selected columns must match
            // UserCategoryDetails.
            return GetDbContext ().CategoryDetails.FromSqlRaw (Sql).ToListAsync ().Result;
        }
        public List<UserCategoryDetails> GetAllRecords (CategoryType CategoryType)
        {
            UserDataProvider Db = GetDbContext ();
            // The source name is the enum member's name followed by "_All".
            var Sql = string.Format (" SELECT * FROM {0}_All", CategoryType.ToString ());

            return Db.CategoryDetails.FromSqlRaw (Sql).ToListAsync ().Result;
        }
        public List<UserCategoryDetails> GetAllFailedRecords (CategoryType CategoryType)
        {
            UserDataProvider Db = GetDbContext ();
            // The enum name followed by "_Failed".
            var Sql = string.Format (" SELECT * FROM {0}", CategoryType.ToString () + "_Failed");

            return Db.CategoryDetails.FromSqlRaw (Sql).ToListAsync ().Result;
        }
        public List<UserCategoryDetails> GetAllFolderRecords (CategoryType CategoryType)
        {
            UserDataProvider Db = GetDbContext ();
            // The enum name followed by "_Folder".
            var Sql = string.Format (" SELECT * FROM {0}", CategoryType.ToString () + "_Folder");

            return Db.CategoryDetails.FromSqlRaw (Sql).ToListAsync ().Result;
        }
        public List<UserCategoryDetails> GetAllFolderFailedRecords (CategoryType CategoryType)
        {
            UserDataProvider Db = GetDbContext ();
            // The enum name followed by "_Folder_Failed".
            var Sql = string.Format (" SELECT * FROM {0}", CategoryType.ToString () + "_Folder_Failed");

            return Db.CategoryDetails.FromSqlRaw (Sql).ToListAsync ().Result;
        }
        public List<UserAllCategorySummary> GetAllCategorySummary ()
        {
            return GetDbContext ().UserAllCategorySummary.FromSqlRaw (" SELECT * FROM Summary").ToListAsync ().Result;
        }
    }
}
