// Stand-in for the compute service behind Aliyun.Acs: its records (import tasks, images) kept as
// "key=value" files under "ecs/" in the Aliyun.OSS stand-in's local folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aliyun.OSS.Common;

namespace Aliyun.Acs.Core.Http
{
    internal static class EcsStore
    {
        /// <summary>How long an import takes, from the import call to Finished.</summary>
        public static readonly TimeSpan ImportDuration = TimeSpan.FromSeconds(5);

        public static string TaskFile(string taskId) { return Path.Combine(LocalStore.Root, "ecs", "tasks", taskId); }
        public static string ImageFile(string imageId) { return Path.Combine(LocalStore.Root, "ecs", "images", imageId); }

        public static string NewId(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 20);
        }

        public static void Write(string file, IDictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, values.Select(v => v.Key + "=" + (v.Value ?? "").Replace("\r", " ").Replace("\n", " ")));
        }

        /// <summary>Null when there is no such record.</summary>
        public static Dictionary<string, string> Read(string file)
        {
            if (!File.Exists(file))
                return null;
            return File.ReadAllLines(file).Where(l => l.Contains("="))
                .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
        }
    }
}
