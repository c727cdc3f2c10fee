/*
 * Entity stored in the CategoryJob table. It tracks a job's counts, time span, status and owning
 * user job. Its last error is kept in memory as an Error object and written to the LastErrorJSON
 * column as JSON through the m_ErrorJSON property.
 */
using PrinoVex.Web.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrinoVex.Web.DataProvider.Model.User
{
    [Table ("CategoryJob")]
    public class CategoryJob : BaseEntity
    {
        public CategoryType CategoryType { get; set; }
        public string Name { get; set; }
        public long ProcessedCount { set; get; }
        /// <summary>
        /// -1 until a folder is assigned.
        /// </summary>
        public long FolderID { set; get; } = -1;
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public DateTime ProcessStartedOn { get; set; }
        public DateTime ProcessCompletedOn { get; set; }
        public DateTime ProcessLastOn { get; set; }
        public MigrationStatus Status { get; set; }
        public long TotalItemsProcessedSize { set; get; }
        public long RunCount { set; get; }
        public long BatchsCreatedCount { set; get; }
        public long BatchsCompletedCount { set; get; }
        public long UserJobID { set; get; }
        public bool ExcludeFromJob { get; set; } = false;

        /// <summary>
        /// Not mapped, so Entity Framework persists it only through the JSON column below.
        /// </summary>
        [NotMapped]
        public Error Error { get; set; }

        [Column ("LastErrorJSON")]
        public string m_ErrorJSON
        {
            get
            {
                // Newtonsoft writes a null Error as the text "null", and the setter skips that
                // text, so a null Error reads back as null.
                return JsonConvert.SerializeObject (this.Error);
            }
            set
            {
                try
                {
                    // For "null", null or empty input, Error is left as it was.
                    if (value != "null" && !string.IsNullOrEmpty (value))
                    {
                        JObject JResult = JsonConvert.DeserializeObject<JObject> (value);
                        // Enum.Parse accepts the member name or its numeric text.
                        ErrorCode ErrorCode = (ErrorCode) Enum.Parse (typeof (ErrorCode), (String) JResult["ErrorStatusCode"]);
                        // Builds the Error through its constructor that takes an ErrorCode; the
                        // other fields are then copied from the JSON.
                        Error Error = (Error) Activator.CreateInstance (typeof (Error), ErrorCode);
                        Error.ErrorExceptionJson = JResult["ErrorException"].ToString ();
                        Error.HTTPErrorCode = (Int32) JResult["HTTPErrorCode"].ToObject (typeof (Int32));
                        Error.ErrorMessage = JResult["ErrorMessage"].ToString ();
                        this.Error = Error;
                    }
                }
                catch
                {

                }
            }
        }
    }
}
