/*
 * Prepares an offline Windows NTFS image to boot under another hypervisor, working through
 * DiscUtils on volumes and registry hives without mounting them. InitVirtEnv copies the SYSTEM
 * hive to a host temp file, merges platform-specific registry text into it through MergeRegString,
 * writes it back and then injects driver files. Fix_BCD_File and RemoveAWSPVDriver scan every
 * physical volume from a VolumeManager and edit the one whose NTFS content matches. All file
 * transfers go through CopyFile and CopyStream, which share one static buffer.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;

using DiscUtils;
using DiscUtils.Ntfs;
using DiscUtils.BootConfig;

using Tamir.SharpSsh.jsch;
using Microsoft.Win32;
using System.ServiceModel;
using BeltaRia.Util;
using System.Security.Cryptography;
using System.Security.AccessControl;

using DiscUtils.Registry;
using System.Threading;
using System.Resources;


namespace BeltaRia
{
    class Clone
    {
        /// <summary>
        /// 10 MiB buffer shared by every CopyStream call, so each copy moves at most this much per
        /// read.
        /// </summary>
        static byte[] s_copyBuffer = new byte[1024 * 1024 * 10];

        public Clone() { }

        public Clone(TaskInfo ti) { }

        /// <summary>
        /// Returns false without changes when the volume has no SYSTEM hive. Otherwise the hive
        /// round-trips through a host temp file: copy out, merge, delete and copy back, then
        /// drivers from drvpath are added.
        /// </summary>
        public bool InitVirtEnv(string platform, NtfsFileSystem destNtfs, string drvpath)
        {
            bool result = false;
            string sysHivePath = @"\Windows\System32\config\SYSTEM";

            LogHelper.Info("InitVirtEnv: ");

            if (destNtfs.FileExists(sysHivePath))
            {
                string sysTempFile = Path.GetTempFileName();

                // Direction 1 copies from the NTFS volume to the host file, so the merge edits a
                // host-side copy rather than the volume stream.
                CopyFile(sysTempFile, destNtfs, sysHivePath, 1);

                using (FileStream fs = File.Open(sysTempFile, FileMode.Open, FileAccess.ReadWrite))
                {
                    MergeRegString(platform, fs);
                }

                destNtfs.DeleteFile(sysHivePath);

                // Direction 0 also applies the temp file's host attributes and security descriptor
                // to the recreated hive, since CopyFile always copies them in that direction.
                CopyFile(sysTempFile, destNtfs, sysHivePath, 0);
                File.Delete(sysTempFile);

                // Driver injection runs only after the hive is back in place. A missing folder is
                // logged and skipped, not treated as failure.
                if (CheckDriverPath(drvpath))
                {
                    InjectDriverFiles(drvpath, destNtfs);
                }

                // Still true for an unsupported platform, because MergeRegString only logs and
                // leaves the hive unchanged in that case.
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Maps each file found under path, subfolders included, to a Windows folder by extension,
        /// case-insensitively. .sys goes to drivers, .inf to inf, .dll to system32, and others are
        /// ignored. Subfolder structure is flattened, so two files with the same name end in one
        /// target, the later copy replacing the earlier. With a null destNtfs, files are only
        /// listed.
        /// </summary>
        public static void InjectDriverFiles(string path, NtfsFileSystem destNtfs = null)
        {
            string[] files = GetFiles(path, "*.*", true);
            string _winpath = "";

            LogHelper.Info("InjectDriverFiles: ");

            if (files != null)
            {
                foreach (string item in files)
                {
                    FileInfo f = new FileInfo(item);
                    // Reset per file so an unmatched extension cannot reuse the previous file's
                    // target path.
                    _winpath = null;

                    if (f.Extension.ToLower() == ".sys")
                    {
                        _winpath = @"\windows\system32\drivers\" + f.Name;
                    }
                    else if (f.Extension.ToLower() == ".inf")
                    {
                        _winpath = @"\windows\inf\" + f.Name;
                    }
                    else if (f.Extension.ToLower() == ".dll")
                    {
                        _winpath = @"\windows\system32\" + f.Name;
                    }

                    if (destNtfs != null && _winpath != null)
                        CopyFile(item, destNtfs, _winpath, 0);
                }
            }
        }

        /// <summary>
        /// Only existence is checked; an empty folder passes and then copies nothing.
        /// </summary>
        public static bool CheckDriverPath(string drvpath)
        {
            if (Directory.Exists(drvpath))
            {
                return true;
            }
            else
            {
                LogHelper.Info(string.Format("CheckDriverPath: path[{0}] does not exists!", drvpath));
                return false;
            }
        }

        /// <summary>
        /// Null signals both a missing folder and any exception while listing, such as denied
        /// access in a subfolder. Callers must treat null as "nothing to copy".
        /// </summary>
        public static string[] GetFiles(string path, string searchPattern, bool isSearchChild)
        {
            if (!System.IO.Directory.Exists(path))
            {
                return null;
            }
            try
            {
                return System.IO.Directory.GetFiles(path, searchPattern, isSearchChild ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// dir 0 copies host file f1 into NTFS path f2; any other value copies f2 out to f1. The
        /// target is created or truncated in both directions.
        /// </summary>
        static private void CopyFile(string f1, NtfsFileSystem ntfs, string f2, int dir = 0)
        {
            if (dir == 0)
            {
                using (Stream src = new FileStream(f1, FileMode.Open, FileAccess.Read))
                {
                    using (System.IO.Stream dst = ntfs.OpenFile(f2, FileMode.Create, FileAccess.ReadWrite))
                    {
                        CopyStream(src, dst);
                    }                    
                    // Attributes and the full security descriptor, converted through SDDL, are
                    // carried over only in the host-to-NTFS direction.
                    ntfs.SetAttributes(f2, File.GetAttributes(f1));
                    FileSecurity fs = File.GetAccessControl(f1);
                    ntfs.SetSecurity(f2, new DiscUtils.Core.WindowsSecurity.AccessControl.RawSecurityDescriptor(fs.GetSecurityDescriptorSddlForm(AccessControlSections.All)));
                }
            }
            else
            {
                // The reverse copy writes data only; the host file keeps default attributes and
                // permissions.
                using (System.IO.Stream src = ntfs.OpenFile(f2, FileMode.Open, FileAccess.Read))
                {
                    using (Stream dst = new FileStream(f1, FileMode.Create, FileAccess.ReadWrite))
                    {
                        CopyStream(src, dst);
                    }
                }
            }
        }

        /// <summary>
        /// Copies in buffer-sized chunks from the source's current position until Read returns 0.
        /// For example, a 25 MiB source takes reads of 10, 10 and 5 MiB.
        /// </summary>
        static void  CopyStream(Stream src, Stream dst)
        {
            // The destination is sized to the full source length first, so a shorter existing
            // target is cut to length, not left with stale tail bytes.
            dst.SetLength(src.Length);

            int numRead = src.Read(s_copyBuffer, 0, s_copyBuffer.Length);
            while (numRead > 0)
            {
                dst.Write(s_copyBuffer, 0, numRead);
                numRead = src.Read(s_copyBuffer, 0, s_copyBuffer.Length);
            }
        }

        /// <summary>
        /// Chooses the registry text resource by exact, case-sensitive platform name ("XEN" or
        /// "KVM"). The text is encoded as UTF-8 and merged into the hive stream under the SYSTEM
        /// root by RegUtil. Any other name is logged and the stream is left untouched.
        /// </summary>
        static public void MergeRegString(string platform, System.IO.Stream fs)
        {
            RegUtil reg = null;
            byte[] res;

            if (platform == "XEN")
            {
                res = System.Text.Encoding.UTF8.GetBytes(BeltaRia.Properties.Resources.xenreg);
            }
            else if (platform == "KVM")
            {
                res = System.Text.Encoding.UTF8.GetBytes(BeltaRia.Properties.Resources.kvmreg);
            }
            else
            {
                LogHelper.Info(string.Format("MergeRegString: the specified platform[{0}] does not support!", platform));
                return;
            }

            MemoryStream mm = new MemoryStream(res);
            reg = new RegUtil(mm, fs);
            reg.MergeReg("SYSTEM");

            // Only the XEN path gets the extra RegKey.FixReg pass on the same stream after the
            // merge.
            if (platform == "XEN")
            {
                RegKey.FixReg(fs, false);
            }
        }

        /// <summary>
        /// Rewrites every device element in the BCD store. Boot manager and memory diagnostics
        /// entries point to the volume holding \boot\BCD; all other entries point to the volume
        /// holding \Windows and \Windows\system32.
        /// </summary>
        static public void Fix_BCD_File(VolumeManager volMgr)
        {
            PhysicalVolumeInfo[] phyVols = volMgr.GetPhysicalVolumes();
            NtfsFileSystem destNtfs = null;
            Store osStore = null;

            PhysicalVolumeInfo sysPhyVol = null;
            PhysicalVolumeInfo osPhyVol = null;

            // Every NTFS volume is opened and checked, and closed again; other file systems are
            // skipped. When several volumes match, the last match wins, both for the BCD volume
            // and for the OS volume.
            foreach (PhysicalVolumeInfo phyVol in phyVols)
            {
                using (Stream volStream = phyVol.Open())
                {
                    if (!NtfsFileSystem.Detect(volStream))
                        continue;
                    using (NtfsFileSystem tempntfs = new NtfsFileSystem(volStream))
                    {
                        string bootfile = @"\boot\BCD";
                        string osfile = @"\Windows";
                        string sysDir = @"\Windows\system32";
                        if (tempntfs.Exists(bootfile))
                        {
                            sysPhyVol = phyVol;
                        }

                        if (tempntfs.Exists(osfile) && tempntfs.Exists(sysDir))
                        {
                            osPhyVol = phyVol;
                        }
                    }
                }
            }

            // With no BCD found, nothing is opened for writing and the OS volume result is unused.
            if (sysPhyVol == null)
            {
                LogHelper.Info("No BCD need to fix.");
                return;
            }

            // The volume is reopened read-write, because the scanning streams were disposed inside
            // the loop. Element changes are written through the hive opened on the BCD file
            // stream.
            using (Stream sysStream = sysPhyVol.Open())
            using (destNtfs = new NtfsFileSystem(sysStream))
            using (Stream bcdstream = destNtfs.OpenFile(@"\boot\BCD", FileMode.Open, FileAccess.ReadWrite))
            {
                using (DiscUtils.Registry.RegistryHive bcd = new DiscUtils.Registry.RegistryHive(bcdstream))
                {
                    osStore = new Store(bcd.Root);
                    foreach (BcdObject obj in osStore.Objects)
                    {
                        // Both entry kinds are pointed at the BCD volume because the else branch
                        // below sends every other entry to the OS volume.
                        if (obj.ApplicationType == ApplicationType.BootManager || obj.ApplicationType == ApplicationType.MemoryDiagnostics)
                        {
                            foreach (var ele in obj.Elements)
                            {
                                if (ele.Format == ElementFormat.Device)
                                {
                                    ele.Value = ElementValue.ForDevice(ele.Value.ParentObject, sysPhyVol);
                                }
                            }
                        }

                        else
                        {
                            foreach (var ele in obj.Elements)
                            {
                                if (ele.Format == ElementFormat.Device)
                                {
                                    ele.Value = ElementValue.ForDevice(ele.Value.ParentObject, osPhyVol);
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Strips Xen PV driver traces from the volume holding the SYSTEM hive. It deletes a
        /// program folder, the driver files and the service keys under ControlSet001 and
        /// ControlSet002, and blanks UpperFilters on two device class keys. A null manager returns
        /// without logging.
        /// </summary>
        public static void RemoveAWSPVDriver(VolumeManager volMgr)
        {
            if (volMgr == null)
                return;

            LogHelper.Info("Begin to RemoveAWSPVDriver.");

            PhysicalVolumeInfo[] phyVols = volMgr.GetPhysicalVolumes();
            PhysicalVolumeInfo sysPhyVol = null;

            string sysfile = @"\Windows\System32\config\SYSTEM";
            // The NTFS volume holding the SYSTEM hive is chosen; if several hold one, the last
            // volume wins. Other file systems are skipped, and each volume is closed again.
            foreach (PhysicalVolumeInfo phyVol in phyVols)
            {
                using (Stream volStream = phyVol.Open())
                {
                    if (!NtfsFileSystem.Detect(volStream))
                        continue;
                    using (NtfsFileSystem tempntfs = new NtfsFileSystem(volStream))
                    {
                        if (tempntfs.FileExists(sysfile))
                        {
                            sysPhyVol = phyVol;
                        }
                    }
                }
            }

            // No matching volume means no change and no completion log.
            if (sysPhyVol == null)
            {
                return;
            }

            using (Stream sysStream = sysPhyVol.Open())
            using (DiscFileSystem fs = new NtfsFileSystem(sysStream))
            {
                // Deleted recursively with its contents if present.
                string AWSXenPackageUninstallDoneDir = @"\Program Files\Amazon\Xentools";
                if (fs.DirectoryExists(AWSXenPackageUninstallDoneDir))
                {
                    fs.DeleteDirectory(AWSXenPackageUninstallDoneDir, true);
                }

                //delete system file: C:\Windows\System32\drivers\xenXXX.sys 
                string[] sysdrvStrs = new string[]{"xenfilt.sys",         
                                                   "xenbus.sys",
                                                   "xen.sys",
                                                   "xeniface.sys",
                                                   "xenvbd.sys",
                                                   "xendisk.sys",
                                                   "xencrsh.sys",
                                                   "xennet.sys",
                                                   "xenvif.sys"};
                // Each listed driver file is deleted only if present, so a partial install causes
                // no error.
                string tmpPath = @"\Windows\system32\drivers\";

                foreach(string temp in sysdrvStrs)
                {
                    string rmitem = tmpPath + temp;
                    if (fs.FileExists(rmitem))
                    {
                        fs.DeleteFile(rmitem);
                    }
                }

                //delete XENBUS, xendisk, xenfilt, xeniface, xennet, xenvbd, xenvif on both control set 1 and 2
                string[] xenDrvStrs = new string[]{"XENBUS",
                                                    "xendisk",
                                                    "xenfilt",
                                                    "xeniface",
                                                    "xennet",
                                                    "xenvbd",
                                                    "xenvif"
                                                    };
                // Only these two control sets are edited; any other control set in the hive keeps
                // its entries.
                string[] ctlSetStrs = new string[]{"ControlSet001",
                                                   "ControlSet002"};
                string[] classguidStrs = new string[]{"{4d36e97d-e325-11ce-bfc1-08002be10318}",
                                                      "{4D36E96A-E325-11CE-BFC1-08002BE10318}"};
                // The hive is edited in place on the volume, unlike InitVirtEnv, which works on a
                // host copy.
                using (Stream hivestream = fs.OpenFile(sysfile, FileMode.Open, FileAccess.ReadWrite))
                {
                    using (DiscUtils.Registry.RegistryHive hive = new DiscUtils.Registry.RegistryHive(hivestream))
                    {
                        foreach (string ctl in ctlSetStrs)
                        {
                            foreach (string drv in xenDrvStrs)
                            {
                                string delitemstr = ctl + @"\Services\" + drv;
                                // Each service key is removed with its whole subtree, and only
                                // when it exists.
                                if (hive.Root.OpenSubKey(delitemstr) != null)
                                {
                                    hive.Root.DeleteSubKeyTree(delitemstr);
                                }
                            }
                            //fix disk/diskdrive upper filter driver
                            foreach (string guid in classguidStrs)
                            {
                                string tempStr = ctl + @"\Control\Class\" + guid;
                                if (hive.Root.OpenSubKey(tempStr) != null)
                                {
                                    // UpperFilters is overwritten with an empty string, dropping
                                    // every filter listed there, not only Xen ones.
                                    hive.Root.OpenSubKey(tempStr).SetValue("UpperFilters", "");
                                }
                            }
                        }
                    }
                }
            }

            LogHelper.Info("Complete RemoveAWSPVDriver.");
        }

    }
}
