// Stand-in for Aliyun.OSS keeping data in a local folder: where that folder is and which key
// pairs it accepts. Also compiled into the Aliyun.Acs stand-in, which answers from the same folder.
using System;
using System.Configuration;
using System.IO;
using System.Linq;

namespace Aliyun.OSS.Common
{
    /// <summary>
    /// The folder named by the appSettings key "oss_store_dir" (relative to the program's folder;
    /// "oss_store" beside the program when unset). It holds "accounts" (one "id secret" a line),
    /// "buckets/&lt;name&gt;/location" (e.g. oss-cn-hangzhou), the bucket's "objects/" and "uploads/",
    /// and the compute stand-in's "ecs/".
    /// </summary>
    internal static class LocalStore
    {
        public static string Root
        {
            get
            {
                string dir = ConfigurationManager.AppSettings["oss_store_dir"];
                if (string.IsNullOrEmpty(dir))
                    dir = "oss_store";
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dir);
            }
        }

        public static string BucketsDir { get { return Path.Combine(Root, "buckets"); } }

        public static bool IsAccount(string accessKeyId, string accessKeySecret)
        {
            string file = Path.Combine(Root, "accounts");
            if (!File.Exists(file))
                return false;
            return File.ReadAllLines(file)
                .Select(l => l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Any(p => p.Length == 2 && p[0] == accessKeyId && p[1] == accessKeySecret);
        }

        /// <summary>The bucket's location, or null when there is no such bucket.</summary>
        public static string BucketLocation(string bucketName)
        {
            if (string.IsNullOrEmpty(bucketName) || bucketName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return null;
            string file = Path.Combine(BucketsDir, bucketName, "location");
            return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
        }

        /// <summary>An object key as a file name (keys may hold '/').</summary>
        public static string ObjectFile(string bucketName, string key)
        {
            return Path.Combine(BucketsDir, bucketName, "objects", Uri.EscapeDataString(key));
        }
    }
}
