/*
 * Runs WMI calls against a remote Windows source through one ManagementScope. The scope is built
 * in the constructor and connected on first use by Query, GetDiskInfo or CreateProcess. GetOSInfo
 * and GetOsBite read system facts. GetDiskInfo reuses the local disk scan by handing it the remote
 * scope. WmiFileCopyToRemote goes through several steps in turn: CreateProcess makes the folder,
 * Win32_Share shares it, WNetAddConnection2 maps the UNC path with the source's account, plain
 * file copies run, and the connection is then cancelled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using BeltaRia.Util;

namespace BeltaRia
{
    /// <summary>
    /// WMI on a remote Windows source (root\cimv2), connected with the source's administrator
    /// account; the remote twin of the local queries in OsInfo.
    /// </summary>
    public class WmiHelper
    {
        private string _ip;
        private string _user;
        private string _password;
        /// <summary>
        /// Not connected when created. Each entry point checks IsConnected first, so the first call
        /// pays for the connection.
        /// </summary>
        private ManagementScope _scope;

        public WmiHelper(string ip, string user, string password)
        {
            _ip = ip;
            _user = user;
            _password = password;
            ConnectionOptions options = new ConnectionOptions();
            options.Username = user;
            options.Password = password;
            options.Impersonation = ImpersonationLevel.Impersonate;
            options.EnablePrivileges = true;
            _scope = new ManagementScope(string.Format(@"\\{0}\root\cimv2", ip), options);
        }

        private ManagementObjectCollection Query(string wql)
        {
            if (!_scope.IsConnected)
                _scope.Connect();
            return new ManagementObjectSearcher(_scope, new ObjectQuery(wql)).Get();
        }

        /// <summary>
        /// Returns the caption, e.g. "Microsoft Windows Server 2008 R2 Enterprise", with the
        /// system drive ("C:") and the host name.
        /// </summary>
        public string GetOSInfo(out string systemDrive, out string hostname)
        {
            string OSName = "";
            systemDrive = "";
            hostname = "";
            // If several rows come back, their captions are concatenated, while systemDrive and
            // hostname keep the last row's values. No rows gives three empty strings.
            foreach (ManagementObject mo in Query("select * from Win32_OperatingSystem"))
            {
                OSName += mo["Caption"].ToString();
                systemDrive = mo["SystemDrive"].ToString();
                hostname = mo["CSName"].ToString();
                LogHelper.Debug(string.Format("SystemDrive : {0},CSName:{1}", systemDrive, hostname));
            }
            return OSName;
        }

        /// <summary>
        /// "64" or "32", from the processor's address width.
        /// </summary>
        public string GetOsBite()
        {
            // Only the first processor row is read. Any width other than "64" counts as "32", as
            // does a query that returns no rows.
            foreach (ManagementObject mo in Query("select AddressWidth from Win32_Processor"))
            {
                return mo["AddressWidth"].ToString() == "64" ? "64" : "32";
            }
            return "32";
        }

        public void GetDiskInfo(TaskInfo ti, int bootdisk, out List<DiskInfo> disks, out List<PartInfo> partitions)
        {
            if (!_scope.IsConnected)
                _scope.Connect();
            // The remote scope is passed into OsInfo's disk scan, so the same queries run on the
            // source instead of the local machine.
            OsInfo.GetLocalDiskInfo(ti, bootdisk, out disks, out partitions, _scope);
        }

        /// <summary>
        /// Shares remoteDir on the source as shareName (made with Win32_Share.Create, at most
        /// maxAllowed users), then copies each local file or folder into it through
        /// \\ip\shareName with the source's account. False on any failure.
        /// </summary>
        public bool WmiFileCopyToRemote(string remoteDir, string shareName, string description, string sharePassword, string[] localPaths, int maxAllowed)
        {
            try
            {
                // Win32_Process.Create returns as soon as cmd starts, so the one-second pause
                // gives mkdir time before the share is created on that path. The mkdir return
                // value is not checked.
                CreateProcess(string.Format("cmd.exe /c mkdir \"{0}\"", remoteDir), null);
                System.Threading.Thread.Sleep(1000);

                ManagementClass share = new ManagementClass(_scope, new ManagementPath("Win32_Share"), null);
                ManagementBaseObject inParams = share.GetMethodParameters("Create");
                inParams["Path"] = remoteDir;
                inParams["Name"] = shareName;
                // Type 0 is a disk drive share.
                inParams["Type"] = 0;
                inParams["MaximumAllowed"] = maxAllowed;
                inParams["Description"] = description;
                inParams["Password"] = sharePassword;
                ManagementBaseObject outParams = share.InvokeMethod("Create", inParams, null);
                uint ret = (uint)outParams["ReturnValue"];
                // 22: the share already exists
                if (ret != 0 && ret != 22)
                {
                    LogHelper.Error("Win32_Share.Create returns " + ret);
                    return false;
                }

                string unc = string.Format(@"\\{0}\{1}", _ip, shareName);
                NETRESOURCE nr = new NETRESOURCE();
                nr.dwType = 1; // RESOURCETYPE_DISK
                nr.lpRemoteName = unc;
                // Note the argument order: password before user name. The connection uses the
                // source's account, so the File.Copy calls below write to the UNC path as that
                // user. Flags 0 means the mapping is not remembered.
                int err = WNetAddConnection2(ref nr, _password, _user, 0);
                // 1219: already connected with these credentials
                if (err != 0 && err != 1219)
                {
                    LogHelper.Error("WNetAddConnection2 " + unc + " returns " + err);
                    return false;
                }
                foreach (string path in localPaths)
                {
                    string dest = Path.Combine(unc, Path.GetFileName(path));
                    if (Directory.Exists(path))
                        CopyDir(path, dest);
                    else
                        File.Copy(path, dest, true);
                }
                WNetCancelConnection2(unc, 0, true);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("WmiFileCopyToRemote", ex);
                return false;
            }
        }

        /// <summary>
        /// Copies recursively, depth first, and overwrites existing files. Empty subfolders are
        /// still created.
        /// </summary>
        private static void CopyDir(string src, string dest)
        {
            Directory.CreateDirectory(dest);
            foreach (string f in Directory.GetFiles(src))
                File.Copy(f, Path.Combine(dest, Path.GetFileName(f)), true);
            foreach (string d in Directory.GetDirectories(src))
                CopyDir(d, Path.Combine(dest, Path.GetFileName(d)));
        }

        /// <summary>
        /// Starts cmd on the source with Win32_Process.Create; returns its ReturnValue as text,
        /// "0" on success.
        /// </summary>
        public string CreateProcess(string cmd, string dir)
        {
            if (!_scope.IsConnected)
                _scope.Connect();
            using (ManagementClass process = new ManagementClass(_scope, new ManagementPath("Win32_Process"), null))
            {
                ManagementBaseObject inParams = process.GetMethodParameters("Create");
                inParams["CommandLine"] = cmd;
                inParams["CurrentDirectory"] = dir;
                ManagementBaseObject outParams = process.InvokeMethod("Create", inParams, null);
                LogHelper.Info("CreateProcess " + cmd + " returns " + outParams["ReturnValue"]);
                // This is only the start status of the process; the command's own exit code is
                // never seen here.
                return outParams["ReturnValue"].ToString();
            }
        }

        /// <summary>
        /// The field order and Unicode strings must match the Win32 NETRESOURCE layout that the
        /// Unicode WNet functions below expect.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NETRESOURCE
        {
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            public string lpLocalName;
            public string lpRemoteName;
            public string lpComment;
            public string lpProvider;
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(ref NETRESOURCE netResource, string password, string username, int flags);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetCancelConnection2(string name, int flags, bool force);
    }
}
