using System.IO;
using System.Runtime.CompilerServices;
using PrinoVex.Web.Common;

namespace PrinoVex.Web.DataProvider.Tests
{
    static class TestDomain
    {
        // Each test works on a domain named after it, starting from new database files.
        public static string New([CallerMemberName] string Name = null)
        {
            // The database files of any earlier run are deleted first.
            string Folder = Helper.GetAppDataDomainPath(Name);
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
            // Name defaults to the calling test method's name through CallerMemberName.
            return Name;
        }
    }
}
