/*
 * Maps a row of the User table for migration: a person's names, source and destination email
 * addresses, flags, per-area migration statuses and an encrypted activation marker. The email
 * setters trim their input and ignore null or empty values. ActivationState encodes into and
 * decodes from the m_ActivatedStatus column using SourceEmailID as the key, so SourceEmailID must
 * be set before ActivationState is written or read.
 */
using PrinoVex.Web.Common;
using PrinoVex.Web.DataProvider.Model;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrinoVex.Web.DataProvider.Model.Migration
{
    [Table("User")]
    public class User : BaseEntity
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }

        public string SourceEmailID
        {
            get
            {
                return sourceEmailId;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                    sourceEmailId = value.Trim();
            }
        }

        public string DestinationEmailID
        {
            get
            {
                return destinationEmailId;
            }
            set
            {
                // Same rule as SourceEmailID.
                if (!string.IsNullOrEmpty(value))
                    destinationEmailId = value.Trim();
            }
        }
        public bool MarkedAsImportant { get; set; }
        public bool MarkedForMigrate { get; set; }

        [ForeignKey("Profile")]
        public long ProfileID { get; set; }

        public MigrationStatus OverallStatus { get; set; }
        public MigrationStatus EmailStatus { get; set; }
        public MigrationStatus CalendarStatus { get; set; }
        public MigrationStatus ContactStatus { get; set; }
        public MigrationStatus DocumentStatus { get; set; }

        /// <summary>
        /// Holds the encrypted activation marker in column Key2; it is read and written through
        /// ActivationState.
        /// </summary>
        [Column("Key2")]
        public string m_ActivatedStatus { get; set; }

        /// <summary>
        /// indicates if the user is activated or not
        /// </summary>
        [NotMapped]
        public ActivationStatus ActivationState
        {
            get
            {
                try
                {
                    // The setter resets this flag to false, and then the stored marker is decoded
                    // again on each read.
                    if (!m_IsActivatedValueSet)
                    {
                        if (!string.IsNullOrEmpty(m_ActivatedStatus))
                        {
                            // Activated only when the marker decrypts, with SourceEmailID as the
                            // key, back to SourceEmailID itself; a marker written for
                            // ActivationFailed decrypts to "false" and yields ActivationFailed.
                            m_IsActivated = string.Equals(SourceEmailID, Helper.AES_Decrypt(m_ActivatedStatus, SourceEmailID));
                            return m_IsActivated ? ActivationStatus.Activated : ActivationStatus.ActivationFailed;
                        }
                        else
                            return ActivationStatus.None;
                    }
                    else
                        m_IsActivatedValueSet = true;

                }
                catch { }
                // Any exception from decryption is swallowed and reported as None.
                return ActivationStatus.None;
            }
            set
            {
                // Cleared first so that if encryption throws, the marker stays empty and later
                // reads return None.
                m_ActivatedStatus = "";
                try
                {
                    switch (value)
                    {
                        case ActivationStatus.None:
                            m_ActivatedStatus = "";
                            break;
                        case ActivationStatus.Activated:
                            m_ActivatedStatus = Helper.AES_Encrypt(SourceEmailID, SourceEmailID);
                            break;
                        case ActivationStatus.ActivationFailed:
                            m_ActivatedStatus = Helper.AES_Encrypt("false", SourceEmailID);
                            break;
                    }
                }
                catch { }
                m_IsActivatedValueSet = false;
            }
        }

        bool m_IsActivatedValueSet = false;
        bool m_IsActivated = false;
        private string sourceEmailId;
        private string destinationEmailId;

        public User()
        {
            sourceEmailId = string.Empty;
            destinationEmailId = string.Empty;
            OverallStatus = MigrationStatus.Pending;
            EmailStatus = MigrationStatus.Pending;
            CalendarStatus = MigrationStatus.Pending;
            ContactStatus = MigrationStatus.Pending;
            DocumentStatus = MigrationStatus.Pending;
        }

        public MigrationSummary Summary { get; set; }
    }
}
