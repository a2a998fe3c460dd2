using System;
using System.Configuration;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BeltaRia.Tests
{
    /// <summary>
    /// Runs the tests as the program runs: from BeltaRia.exe's folder (the code opens linux-client\,
    /// qemu-server\ and windows-client\ relative to the working folder), with logging and the disk
    /// types set up as Program.Main does, and with the program's settings in the configuration of
    /// the running executable (ConfigHelper opens Application.ExecutablePath's, here the test host's).
    /// </summary>
    public class ProgramFixture : IDisposable
    {
        public static readonly string RepoRoot = FindRepoRoot();
        public static readonly string ProgramDir = Path.Combine(RepoRoot, "BeltaRia", "bin", "Debug");
        private readonly List<string> _addedKeys = new List<string>();

        public ProgramFixture()
        {
            Environment.CurrentDirectory = ProgramDir;
            Util.LogHelper.Init("BeltaRia");
            Program.RegisterDiskTypes();
            Configuration host = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
            Configuration program = ConfigurationManager.OpenExeConfiguration(Path.Combine(ProgramDir, "BeltaRia.exe"));
            // Each key is set afresh, also one an earlier run left: Mono's Save writes no
            // appSettings at all when none of them changed.
            foreach (KeyValueConfigurationElement e in program.AppSettings.Settings)
            {
                host.AppSettings.Settings.Remove(e.Key);
                host.AppSettings.Settings.Add(e.Key, e.Value);
                _addedKeys.Add(e.Key);
            }
            host.Save();
        }

        public void Dispose()
        {
            Configuration host = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
            foreach (string key in _addedKeys)
            {
                host.AppSettings.Settings.Remove(key);
            }
            host.Save();
        }

        private static string FindRepoRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "BeltaRia.slnx")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
