/*
 * Builds per-domain and per-user folder paths under App_Data, sets up log4net file loggers, and
 * encrypts or decrypts strings with AES-CBC. GetAppDataDomainUserPath builds on
 * GetAppDataDomainPath, and GetLogger uses the same domain folder for its log file. Both AES
 * methods derive their key through CreateAes, so text encrypted with a key string decrypts only
 * with that same string.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace PrinoVex.Web.Common
{
    public static class Helper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAppDataDomainPath(string DomainName)
        {
            return Path.Combine(AppContext.BaseDirectory, "App_Data", DomainName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAppDataDomainUserPath(string DomainName, string UserEmail)
        {
            return Path.Combine(GetAppDataDomainPath(DomainName), UserEmail) + Path.DirectorySeparatorChar;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ILog GetLogger(string LogFileName, string LoggerName, string DomainName)
        {
            // With no domain the log goes straight into App_Data instead of a domain subfolder.
            string folder = DomainName == null ? Path.Combine(AppContext.BaseDirectory, "App_Data") : GetAppDataDomainPath(DomainName);
            // The log folder is created before the appender opens its file; CreateDirectory does
            // nothing when the folder already exists.
            Directory.CreateDirectory(folder);
            var Layout = new PatternLayout("%date %-5level %logger - %message%newline%exception");
            Layout.ActivateOptions();
            var Appender = new FileAppender
            {
                Name = LoggerName,
                File = Path.Combine(folder, LogFileName + ".log"),
                AppendToFile = true,
                LockingModel = new FileAppender.MinimalLock(),
                Layout = Layout
            };
            Appender.ActivateOptions();
            var Repository = (Hierarchy)LogManager.GetRepository(typeof(Helper).Assembly);
            var Logger = (Logger)Repository.GetLogger(LoggerName);
            // Each call attaches a new appender to the named logger, and sets its level to All so
            // every message passes.
            Logger.AddAppender(Appender);
            Logger.Level = Level.All;
            // Marking the repository configured lets log4net write through these programmatically
            // added appenders.
            Repository.Configured = true;
            return LogManager.GetLogger(Repository.Name, LoggerName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AES_Encrypt(string Text, string Key)
        {
            using (var Aes = CreateAes(Key))
            {
                // Aes.Create makes a random IV; EncryptCbc pads with PKCS7, so 5 bytes of text
                // become one 16-byte block.
                byte[] Cipher = Aes.EncryptCbc(Encoding.UTF8.GetBytes(Text), Aes.IV);
                // The output is the IV followed by the cipher: for 5 bytes of text, 16 + 16 = 32
                // bytes, which is 44 Base64 characters.
                byte[] Result = new byte[Aes.IV.Length + Cipher.Length];
                Aes.IV.CopyTo(Result, 0);
                Cipher.CopyTo(Result, Aes.IV.Length);
                return Convert.ToBase64String(Result);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AES_Decrypt(string CipherText, string Key)
        {
            byte[] Data = Convert.FromBase64String(CipherText);
            using (var Aes = CreateAes(Key))
            {
                // The first 16 bytes, the AES block size, are the IV written by AES_Encrypt; the
                // rest is the cipher.
                byte[] IV = Data[..16];
                return Encoding.UTF8.GetString(Aes.DecryptCbc(Data[16..], IV));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Aes CreateAes(string Key)
        {
            var Aes = System.Security.Cryptography.Aes.Create();
            // Hashing the key string with SHA-256 gives a 32-byte key, so any string length yields
            // AES-256.
            Aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(Key));
            return Aes;
        }
    }
}
