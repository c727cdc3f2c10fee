/*
 * Maps a ProcessedItem table row holding one item's source and destination identity, progress and
 * migration state for a category job and user job. Error itself is not mapped; the ErrorJSON
 * column goes through m_Error, which serializes Error to JSON on read and rebuilds an Error from
 * the stored JSON on write.
 */
using System;
using PrinoVex.Web.Common;


using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PrinoVex.Web.DataProvider.Model.User
{
    [Table("ProcessedItem")]
    public class ProcessedItemBase : BaseEntity
    {


        public CategoryType CategoryType { get; set; }

        public string SourceID { get; set; }
        public string SourceParentID { get; set; }
        public string SourceName { get; set; }

        public string DestinationID { get; set; }
        public string DestinationParentID { get; set; }
        public string DestinationName { get; set; }

        public DateTime ItemDateTime { get; set; }

        public long RunCount { get; set; }

        public long Size { get; set; }


        /// <summary>
        /// Three digits with two after the point, so stored values range from -9.99 to 9.99, for
        /// example 0.75.
        /// </summary>
        [Column(TypeName = "decimal(3, 2)")]
        public decimal PercentCompleted { get; set; }

        public MigrationStatus Status { get; set; }


        public DateTime CompletedOn { get; set; }

        public string Note { get; set; }

        public long CategoryJobID { get; set; }

        public long UserJobID { get; set; }

        public string ContextData { get; set; }

        public string SourcePath { get; set; }
        public string DestinationPath { get; set; }

        public bool IsMakedForMigration { get; set; }
        public bool IsReadError { get; set; }

        /// <summary>
        /// Defaults for a new item are Pending and marked for migration.
        /// </summary>
        public ProcessedItemBase()
        {
            Status = MigrationStatus.Pending;
            IsMakedForMigration = true;
        }

        [NotMapped]
        public Error Error { get; set; }

        [Column("ErrorJSON")]
        public string m_Error
        {
            get
            {
                // A null Error serializes to the text null, which the setter treats as no error.
                return Newtonsoft.Json.JsonConvert.SerializeObject(Error);
            }
            set
            {
                // Any failure while parsing, such as a missing field or an unrecognised
                // ErrorStatusCode, is swallowed and leaves Error as it was.
                try
                {
                    if (value != "null" && !string.IsNullOrEmpty(value))
                    {
                        var err = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(value);
                        // ErrorStatusCode must parse as an ErrorCode name or number; an Error is
                        // constructed from that code, then the remaining fields are copied onto
                        // it.
                        var error = Activator.CreateInstance(typeof(Error), (ErrorCode)Enum.Parse(typeof(ErrorCode), (string)err["ErrorStatusCode"])) as Error;
                        error.ErrorExceptionJson = err["ErrorException"].ToString();
                        error.HTTPErrorCode = (int)err["HTTPErrorCode"].ToObject(typeof(int));
                        error.ErrorMessage = err["ErrorMessage"].ToString();
                        Error = error;

                    }
                }
                catch
                {

                }
            }
        }
    }
}
