/*
 * Reads and writes the application's appSettings entries in the executable's configuration file,
 * with each property mapped to one key. Every get and every set reopens the file through the two
 * AppSettings helpers, and each set saves immediately. The password and secret key pass through
 * Protect and Unprotect, so only cipher text is written. The numeric properties parse the stored
 * string and fall back to a default when it is missing, unparsable or out of range.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace BeltaRia.Util {
    public static class ConfigHelper {
        public static string GetAppSettingsValue(string key) {
            System.Configuration.Configuration cfa = System.Configuration.ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
            // An absent key yields null rather than an exception, and callers and the numeric
            // getters check for that.
            if (cfa.AppSettings.Settings.AllKeys.Contains(key))
                return cfa.AppSettings.Settings[key].Value;
            else
                return null;
        }
        public static void SetAppSettingsValue(string key, string value) {
            System.Configuration.Configuration cfa = System.Configuration.ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
            // Only keys already in the file are updated; setting a key that is not present is
            // silently ignored and nothing is saved.
            if (cfa.AppSettings.Settings.AllKeys.Contains(key)) {
                cfa.AppSettings.Settings[key].Value = value;
                cfa.Save();
            }
        }

        /// <summary>
        /// Passwords and keys are stored encrypted for the current user (DPAPI), in base64.
        /// </summary>
        private static string Protect(string value) {
            // Null and empty values pass through unchanged, so a cleared password is stored as
            // empty text rather than as cipher text.
            if (string.IsNullOrEmpty(value))
                return value;
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser));
        }
        /// <summary>
        /// A value that is not such a cipher text, as one saved in plain text before, reads as it
        /// is and is encrypted when next saved.
        /// </summary>
        private static string Unprotect(string value) {
            if (string.IsNullOrEmpty(value))
                return value;
            // This runs only when the stored text is valid base64 and DPAPI can decrypt it for the
            // current Windows user.
            try {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser));
            }
            catch (FormatException) {
                return value;
            }
            catch (CryptographicException) {
                return value;
            }
        }

        public static string LastIP {
            get { return GetAppSettingsValue("last_ip"); }
            set { SetAppSettingsValue("last_ip", value); }
        }
        public static string LastUser {
            get { return GetAppSettingsValue("last_user"); }
            set { SetAppSettingsValue("last_user", value); }
        }
        public static string LastPwd {
            get { return Unprotect(GetAppSettingsValue("last_pwd")); }
            set { SetAppSettingsValue("last_pwd", Protect(value)); }
        }
        public static string LastOutDir {
            get { return GetAppSettingsValue("last_out_dir"); }
            set { SetAppSettingsValue("last_out_dir", value); }
        }
        public static string LastOSType {
            get { return GetAppSettingsValue("last_os_type"); }
            set { SetAppSettingsValue("last_os_type", value); }
        }

        #region 权限有关
        public static int SuggestSpace {
            get {
                string str = GetAppSettingsValue("suggest_space");
                int i = 0;
                // TryParse leaves i at 0 on failure, so a missing or unparsable value reads as 0.
                if (str != null)
                    int.TryParse(str, out i);
                // Negative values are clamped, so "-5" reads as 0.
                if (i < 0)
                    i = 0;
                return i;
            }
            // The setter stores any value without checks; a value the getter rejects is still
            // written but reads back as the default.
            set { SetAppSettingsValue("suggest_space", value.ToString()); }
        }
        public static string AccessId {
            get { return GetAppSettingsValue("access_id"); }
            set { SetAppSettingsValue("access_id", value); }
        }
        public static string SecretKey {
            get { return Unprotect(GetAppSettingsValue("secret_key")); }
            set { SetAppSettingsValue("secret_key", Protect(value)); }
        }
        public static string BucketName {
            get { return GetAppSettingsValue("bucket_name"); }
            set { SetAppSettingsValue("bucket_name", value); }
        }
        public static int ThreadCount {
            get {
                string str = GetAppSettingsValue("thread_count");
                int i = 0;
                if (str != null)
                    int.TryParse(str, out i);
                // Zero, negative, missing or unparsable values all read as 8 threads; for example
                // "0" gives 8.
                if (i < 1)
                    i = 8;
                return i;
            }
            set { SetAppSettingsValue("thread_count", value.ToString()); }
        }
        public static long PartSizeKB {
            get {
                string str = GetAppSettingsValue("part_size_kb");
                long i = 0;
                if (str != null)
                    long.TryParse(str, out i);
                // Values under 100 fall back to 1024 KB: "50" reads as 1024, while "100" reads as
                // 100.
                if (i < 100)
                    i = 1024;
                return i;
            }
            set { SetAppSettingsValue("part_size_kb", value.ToString()); }
        }
        #endregion
    }
}
