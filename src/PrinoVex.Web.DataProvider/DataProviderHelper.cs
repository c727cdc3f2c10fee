/*
 * Builds the database file paths for a domain's master database and for each user and profile,
 * creating the containing folder first so the returned path can be opened at once.
 */
using System.IO;
using System.Data.Common;
using PrinoVex.Web.Common;
using System.Runtime.CompilerServices;

namespace PrinoVex.Web.DataProvider
{
    public static class DataProviderHelper
    {

       [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMasterDatabasePath(string domainName)
        {
            string folder = Helper.GetAppDataDomainPath(domainName);
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            return Path.Combine(folder, "MasterDatabase.db");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetUserDatabasePath(string DomainName,string Profile,string UserEmail)
        {
            string folder = Helper.GetAppDataDomainUserPath(DomainName, UserEmail);
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            // The parts are joined by plain concatenation, so folder F, email "u" and profile "7"
            // give F + "u_7.db"; the file lands inside F only when F ends with a separator.
            return folder + UserEmail + "_" + Profile + ".db";
        }

    }
}
