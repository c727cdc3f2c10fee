/*
 * Maps a Thread table row pairing a thread's source identifier with its destination identifier.
 */
namespace PrinoVex.Web.DataProvider.Model.User
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PrinoVex.Web.Common;
    [Table("Thread")]
    public class Thread : BaseEntity
    {
        public string SourceThreadID { get; set; }
        public string DestinationThreadID { get; set; }

    }
}
