/*
 * Builds an inventory of a source machine's operating system, disks and partitions and stores it
 * on a TaskInfo. Windows machines are queried over WMI, either remotely through WmiHelper or
 * locally through the Win32_* classes, and Linux machines through a command helper whose
 * filesystem listing is parsed row by row. Every path fills the same TaskInfo fields: OSVersion,
 * OSName, SystemDrive, hostname and the partition list. Each path gives the system partition a
 * configured suggested size and falls back to its real total when that parses to zero or less.
 * FileDiskInfo is a serializable payload for file and disk data, and PhyDisk turns byte counts
 * into short size strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

using System.Management;
using BeltaRia.Util;
using System.Collections;
using System.ServiceModel;
using DiscUtils;

namespace BeltaRia
{
    /// <summary>
    /// Serializable payload: only members marked DataMember take part in DataContract
    /// serialization, so a new field needs the attribute to be sent.
    /// </summary>
    [DataContract]
    public class FileDiskInfo
    {
        [DataMember]
        public string jobid { get; set; }
        [DataMember]
        public string filename { get; set; }
        [DataMember]
        public long length { get; set; }
        [DataMember]
        public long offset { get; set; }
        [DataMember]
        public byte[] data { get; set; }
        [DataMember]
        public DateTime createtime { get; set; }
        [DataMember]
        public string vdformat { get; set; }
        [DataMember]
        public FileAttributes fileAttrs { get; set; }
        [DataMember]
        public string shortName { get; set; }
        [DataMember]
        public WindowsFileInformation windowsFileInformation { get; set; }
        [DataMember]
        public byte[] securityDescriptorByte { get; set; }
        [DataMember]
        public List<string> volumelist { get; set; }
        [DataMember]
        public string progress { get; set; }
        [DataMember]
        public double imgsize { get; set; }

        [DataMember]
        public string refPath { get; set; }
        
        [DataMember]
        public byte[] content { get; set; }
        [DataMember]
        public byte[] rsdcode { get; set; }
        [DataMember]
        public int fdtype{get; set;}

        [DataMember]
        public int tag{get; set;}
        
        [DataMember]
        public int partIndex { get; set; }

        [DataMember]
        public string diskfile { get; set; }

        [DataMember]
        public string VolumeLabel { get; set; }
    }

    public class OsInfo
    {
        /// <summary>
        /// The steps run in order inside one try, so a failure stops the rest and returns the
        /// exception message, leaving any TaskInfo fields already set in place; "OK" means every
        /// step finished. OSName is derived only after OSVersion has been filled.
        /// </summary>
        public static string GetWinOSInfo(TaskInfo ti)
        {
            try
            {
                WmiHelper wmih = new WmiHelper(ti.srcIP, ti.user, ti.password);
                ti.OSVersion = wmih.GetOSInfo(out ti.SystemDrive, out ti.hostname);//OS info

                ti.Systembite = wmih.GetOsBite();//64 or32
                ti.OSName = ti.GetOSVersion();
                wmih.GetDiskInfo(ti, 0, out ti.dilist, out ti.pilist);//disk info
              
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return e.Message;
            }
            return "OK";
        }

        /// <summary>
        /// Local version of GetWinOSInfo, giving the same "OK" or exception-message result; unlike
        /// the remote path it does not set Systembite.
        /// </summary>
        public static string GetLocalWinOSInfo(TaskInfo ti)
        {
            try
            {
                ti.OSVersion = GetLocalOSInfo(out ti.SystemDrive, out ti.hostname);//OS info

                ti.OSName = ti.GetOSVersion();
                GetLocalDiskInfo(ti, 0, out ti.dilist, out ti.pilist);//disk info
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return e.Message;
            }
            return "OK";
        }



        /// <summary>
        /// OSName gathers the Caption of every Win32_OperatingSystem instance, while systemDrive
        /// and hostname keep the last instance's values; with no instances all three stay empty
        /// strings.
        /// </summary>
        public static string GetLocalOSInfo(out string systemDrive, out string hostname)
        {
            string OSName = "";
            systemDrive = "";
            hostname = "";
            using (ManagementObjectSearcher mos = new ManagementObjectSearcher("select * from Win32_OperatingSystem"))
            {
                foreach (ManagementObject mo in mos.Get())
                {
                    OSName += mo["Caption"].ToString();
                    systemDrive = mo["SystemDrive"].ToString();
                    hostname = mo["CSName"].ToString();
                    LogHelper.Debug(string.Format("SystemDrive : {0},CSName:{1}", systemDrive,hostname));
                }
            }

            return OSName;
        }

        /// <summary>
        /// With a scope (WmiHelper's, on a remote source) the same queries run there.
        /// </summary>
        public static void GetLocalDiskInfo(TaskInfo ti, int bootdisk, out List<DiskInfo> dl, out List<PartInfo> lpi, ManagementScope scope = null)
        {
            string devid = "";
            dl = new List<DiskInfo>();
            lpi = new List<PartInfo>();
                LogHelper.Debug("GetWindowsDiskInfo: ");

                ManagementObjectSearcher disks = new ManagementObjectSearcher(scope, new ObjectQuery("Select * from Win32_DiskDrive"));
                ManagementObjectCollection objs = null;
                // The four WMI queries run in parallel, each task writing its collection into a
                // captured local variable.
                System.Threading.Tasks.Task t1 = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    objs = disks.Get();
                });
                    
                ManagementObjectSearcher partitions = new ManagementObjectSearcher(scope, new ObjectQuery("Select * From Win32_DiskPartition"));
                ManagementObjectCollection objpartitions = null;
                System.Threading.Tasks.Task t2 = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    objpartitions = partitions.Get();
                });

                ManagementObjectSearcher LogicalDisk = new ManagementObjectSearcher(scope, new ObjectQuery("Select * from Win32_LogicalDiskToPartition"));
                ManagementObjectCollection objDisks = null;
                System.Threading.Tasks.Task t3 = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    objDisks = LogicalDisk.Get();
                });

                ManagementObjectSearcher getspace = new ManagementObjectSearcher(scope, new ObjectQuery("Select * from Win32_LogicalDisk"));
                ManagementObjectCollection objgetspace = null;
                System.Threading.Tasks.Task t4 = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    objgetspace = getspace.Get();
                });

                LogHelper.Debug("WaitAll ");

                // The collections are read only after WaitAll, because until every task ends they
                // may still be null; a query that throws surfaces here as an AggregateException.
                System.Threading.Tasks.Task.WaitAll(new System.Threading.Tasks.Task[] { t1, t2, t3, t4});

                LogHelper.Debug("All task end ");

                // Each disk is matched to its partitions by comparing DiskIndex and Index as
                // strings, and every partition collection is scanned again for each disk.
                foreach (ManagementObject mo in objs)
                {
                    DiskInfo di = new DiskInfo();
                    di.Index = Convert.ToInt16(mo["Index"]);
                    di.BootDiskIndex = bootdisk;
                    di.Caption = mo["Caption"].ToString();
                    di.Size = Double.Parse(mo["Size"].ToString());
                    di.Partitions = Convert.ToInt16(mo["Partitions"]);
                    dl.Add(di);
                    LogHelper.Debug(string.Format("Find disk: {0}, index[{1}], size[{2}]", di.Caption, di.Index, di.Size));

                    foreach (ManagementObject mPartition in objpartitions)
                    {
                        PartInfo pi = new PartInfo();
                        if (mPartition["DiskIndex"].ToString().Equals(mo["Index"].ToString()))
                        {
                            devid = mPartition["DeviceID"].ToString();
                            pi.diskinfo = di;
                            pi.PartitionName = devid;
                            pi.Bootable = bool.Parse(mPartition["Bootable"].ToString());
                            pi.BootPartition = bool.Parse(mPartition["BootPartition"].ToString());
                            pi.DiskIndex = int.Parse(mPartition["DiskIndex"].ToString());
                            pi.Index = Convert.ToInt16(mPartition["Index"]);
                            pi.DriveLetter = GetDriveLetter(objDisks, devid);
                            // A bootable boot partition without a drive letter is treated as a
                            // recovery partition. It has no Win32_LogicalDisk entry, so its size
                            // is taken straight from the partition, and GetFreeSpace later copies
                            // OriginTotalSpace into SuggestSize.
                            if (pi.DriveLetter == "" && pi.Bootable && pi.BootPartition)
                            {
                                pi.PartState = "Recovery";
                                pi.Size = pi.OriginTotalSpace = Convert.ToDouble(mPartition["Size"]);
                            }
                            else 
                            {
                                pi.PartState = "Local Disk (" + devid + ")";
                            }
                          

                            // IsSystem must be set before GetFreeSpace, because GetFreeSpace
                            // chooses between the suggested size and the real size based on it.
                            if ((pi.DevId != null && pi.DevId.Equals("/")) || pi.DriveLetter == ti.SystemDrive)
                            {
                                pi.IsSystem = true;
                            }

                            GetFreeSpace(objgetspace, pi, pi.DriveLetter);
                            di.AddPart(pi);
                            lpi.Add(pi);
                            LogHelper.Debug(string.Format("   partition: {0}, index[{1}], size[{2}], FileSystem[{3}], State[{4}], Letter[{5}]",
                                 devid, pi.Index, pi.Size, pi.FileSystem, pi.PartState, pi.DriveLetter));
                        }
                    }

                }

                // The searchers and their results hold WMI resources until disposed.
                foreach (IDisposable d in new IDisposable[] { objs, objpartitions, objDisks, objgetspace, disks, partitions, LogicalDisk, getspace })
                    d.Dispose();
        }

        /// <summary>
        /// Returns the first association whose Antecedent path contains the partition's DeviceID,
        /// taking the two characters before the closing quote of Dependent, e.g. a path ending in
        /// DeviceID="C:" gives "C:". With no match it returns an empty string.
        /// </summary>
        private static string GetDriveLetter(ManagementObjectCollection objDisks, string inp)
        {
            string result = "";
            string returnresult = "";
            foreach (ManagementObject mDisk in objDisks)
            {
                if (mDisk["Antecedent"].ToString().Contains(inp))
                {
                    result = mDisk["Dependent"].ToString();
                    returnresult = result.Substring(result.Length - 3, 2);
                    break;
                }
            }
            return returnresult;
        }

        /// <summary>
        /// Finds the Win32_LogicalDisk whose DeviceID equals the drive letter and fills DevId,
        /// OriginTotalSpace, Size, UsedSpace, SystemName and FileSystem from it. It returns used
        /// space in GiB followed by the free percentage, e.g. total 107374182400 bytes and free
        /// 26843545600 bytes give "75 (25 %)".
        /// </summary>
        private static string GetFreeSpace(ManagementObjectCollection objgetspace, PartInfo pi, string inp)
        {
            string fresult = "";
            string freespace = "";
            string TotalSpace = "";
            double dfreespace = 0;
            double dTotalSpace = 0;
            double CompareValue = 0;
            bool hasDrive = false;
            foreach (ManagementObject msize in objgetspace)
            {
                if (msize["DeviceID"].ToString() == inp)
                {
                    hasDrive = true;

                    if (inp != "")
                    {
                        freespace = msize["FreeSpace"].ToString();
                        TotalSpace = msize["Size"].ToString();

                        dfreespace = Convert.ToDouble(freespace);
                        dTotalSpace = Convert.ToDouble(TotalSpace);

                    }
                    else
                    {
                        dfreespace = 0;
                        dTotalSpace = 0;
                    }
                    pi.DevId = msize["DeviceID"].ToString();
                    pi.OriginTotalSpace = dTotalSpace;
                    if (pi.IsSystem)
                    {
                        // The appended "G" keeps this string from ever being empty, so the
                        // configured value is always parsed; a result of zero or less falls back
                        // to the volume's total size.
                        string suggSpace = ConfigHelper.SuggestSpace.ToString() + "G";
                        if (!String.IsNullOrEmpty(suggSpace))
                            pi.Size = Utils.SizeParse(suggSpace);
                        if (pi.Size <= 0)
                            pi.Size = dTotalSpace;
                    }
                    else
                    {
                        pi.Size = dTotalSpace;
                    }
                    pi.UsedSpace = dTotalSpace - dfreespace;
                    pi.SystemName = msize["SystemName"].ToString();
                    pi.FileSystem = msize["FileSystem"].ToString();

                    // The percentage in brackets is free space, while the number before it is used
                    // space.
                    CompareValue = dfreespace * 100 / dTotalSpace;
                    fresult = Math.Round((dTotalSpace - dfreespace) / (1024 * 1024 * 1024), 2).ToString() + " (" + Math.Round(CompareValue, 0).ToString() + " %)";
                    return fresult;
                }
            }

            // When no logical disk matches, OriginTotalSpace is whatever the caller set before,
            // such as the partition size for recovery partitions.
            if (!hasDrive)
            {
                pi.SuggestSize = pi.OriginTotalSpace;
            }

            return "";
        }

        /// <summary>
        /// Lists partitions through DriveInfo instead of WMI and skips drives that are not ready.
        /// Names here keep the trailing backslash ("C:\"), unlike the two-character WMI letters.
        /// The system drive is found by comparing the first three characters of the system
        /// directory, e.g. "C:\Windows\system32" gives "C:\".
        /// </summary>
        internal static List<PartInfo> GetWindowsDiskInfo()
        {
            List<PartInfo> list = new List<PartInfo>();
            foreach (var item in DriveInfo.GetDrives())
            {
                PartInfo p = new PartInfo();
                if (item.IsReady)
                {
                    if (Environment.SystemDirectory.Substring(0, 3) == item.Name)
                    {
                        p.IsSystem = true;
                    }

                    p.PartitionName = item.Name;
                    p.DevId = item.Name;
                    p.DriveLetter = item.Name;
                    p.OriginTotalSpace = item.TotalSize;
                    if (p.IsSystem)
                    {
                        string suggSpace = ConfigHelper.SuggestSpace.ToString() + "G";
                        if (!String.IsNullOrEmpty(suggSpace))
                            p.Size = Utils.SizeParse(suggSpace);
                        if (p.Size<=0)
                            p.Size = item.TotalSize;
                    }
                    else
                    {
                        p.Size = item.TotalSize;
                    }
                    p.UsedSpace = item.TotalSize - item.TotalFreeSpace;
                    p.FileSystem = item.DriveFormat;
                    list.Add(p);
                }
            }
            return list;
        }

        /// <summary>
        /// Splits the caption on whitespace. A client release is read from the third word, e.g.
        /// "Microsoft Windows 10 Pro" gives 10 and true. A server year is read from the fourth word
        /// with a trailing comma removed, e.g. "Microsoft Windows Server 2012 R2 Standard" gives
        /// 2012 and true. Any other number gives false.
        /// </summary>
        public static bool OsWindowsCheck(string osinfo)
        {
            Console.WriteLine(osinfo);
            int prePadVersion;
            if (Int32.TryParse(osinfo.Split(null)[2], out prePadVersion))
            {
                switch (prePadVersion)
                {
                    case 7:
                    case 10:
                        return true;
                    default:
                        return false;
                }
            }
            if (Int32.TryParse(osinfo.Split(null)[3].TrimEnd(new char[] { ',' }), out prePadVersion))
            {
                switch (prePadVersion)
                {
                    case 2003:
                    case 2008:
                    case 2012:
                    case 2016:
                        return true;
                    default:
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the five fixed column headings to the given DataTable, each typed as string.
        /// </summary>
        private static void setDtheader(System.Data.DataTable dt)
        {
            string[] colnames = { "目标卷", "容量", "已用空间", "可用空间", "文件系统" };
            foreach (string item in colnames)
            {
                dt.Columns.Add(item, typeof(System.String));
            }
        }

        /// <summary>
        /// Returns the helper's ErrorMsg when the connection fails or no info comes back. Otherwise
        /// linfo[0] holds the host name with its newline trimmed and linfo[1] the filesystem
        /// listing. osBit becomes "32" only when CheckLinuxBit returns 0, and "64" for any other
        /// value.
        /// </summary>
        public static string GetLinuxOSInfo(TaskInfo ti)
        {
            Util.LinuxCmdHelper lch = ti.GetLinuxCmdHelper(ti.srcIP, ti.user, ti.password, ti.UserIdentityFile);
            if (!lch.Connected)
                return lch.ErrorMsg;
            string[] linfo = lch.GetLinuxInfo();
            if (linfo == null)
                return lch.ErrorMsg;
            ti.hostname = linfo[0].TrimEnd(new char[] { '\n' });
            GetLinuxDiskInfo(linfo[1], ti);
            ti.OSName = ti.OSVersion = lch.GetOSName();
            ti.osBit = lch.CheckLinuxBit() == 0 ? "32" : "64";
            return "OK";
        }

        /// <summary>
        /// Drops the header row, then reads each row's space-separated columns as 0 device, 1 file
        /// system, 2 size, 3 used and 6 mount point, so every row needs at least seven columns. The
        /// finished list replaces ti.pilist.
        /// </summary>
        private static void GetLinuxDiskInfo(string df, TaskInfo ti)
        {
            List<PartInfo> pi = new List<PartInfo>();
            string[] dfs = df.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            ArrayList list = new ArrayList(dfs);
            list.RemoveAt(0);
            dfs = (string[])list.ToArray(typeof(string));
            foreach (var item in dfs)//将dfs赋值给新的数组，去掉第一行
            {
                string[] dvinfo = item.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                string partname = dvinfo[0];
                PartInfo part = new PartInfo();//PartInfo is kind of diskinfo
                if (partname.Contains("/"))
                {
                    // The second path segment with trailing digits removed becomes the name, e.g.
                    // "/dev/sda1" becomes "sda". Rows whose device has no slash keep their name
                    // unchanged.
                    part.PartitionName = partname.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries)[1].TrimEnd(new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' });
                }
                else
                {
                    part.PartitionName = partname;
                }
                part.DevId = dvinfo[6];
                // A row mounted at "/" marks its partition as system and stores its name as
                // SystemDrive. Because trailing digits are trimmed, later rows from the same disk,
                // e.g. "/dev/sda2" after the root "/dev/sda1", match that name and are flagged as
                // system too.
                if (part.DevId.Equals("/") || part.PartitionName == ti.SystemDrive)//根目录是系统分区
                {
                    ti.SystemDrive = part.PartitionName;
                    part.IsSystem = true;
                }
				part.OriginTotalSpace = Utils.SizeParse(dvinfo[2]);
                // As on the Windows path, the suggested size is applied only to the system
                // partition, falling back to the real size when it parses to zero or less.
                string suggSpace = ConfigHelper.SuggestSpace.ToString() + "G";
                if (part.IsSystem && !String.IsNullOrEmpty(suggSpace))
                {
                    part.Size = Utils.SizeParse(suggSpace);
                    if (part.Size <= 0)
                        part.Size = part.OriginTotalSpace;
                }
                else
                {
                    part.Size = part.OriginTotalSpace;
                }
				part.UsedSpace = Utils.SizeParse(dvinfo[3]);
                part.FileSystem = dvinfo[1];
                pi.Add(part);
            }
            ti.pilist = pi;
        }
        /// <summary>
        /// Reads the "Distributor ID" and "Release" entries and applies a minimum release per
        /// distribution: 10 for Ubuntu, 5 for the CentOS, Red Hat and Debian names, 11 for the SUSE
        /// names. For example, a Release of "16.04" on Ubuntu passes. Unknown distributors return
        /// false.
        /// </summary>
        public static bool CheckLinuxOs(Dictionary<string, object> Osinfodd)
        {
            switch (Osinfodd["Distributor ID"].ToString())
            {
                case "Ubuntu":
                    if (Double.Parse(Osinfodd["Release"].ToString()) >= 10)
                    {
                        return true;
                    }
                    break;
                case "CentOS":
                case "Redhat":
                case "RedHatEnterpriseServer":
                case "Debian":
                    if (Double.Parse(Osinfodd["Release"].ToString()) >= 5)
                    {
                        return true;
                    }
                    break;
                case "SUSE LINUX":
                case "openSUSE project":
                    if (Double.Parse(Osinfodd["Release"].ToString()) >= 11)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }
    }

    /// <summary>
    /// Size-formatting helpers are static; the constructor is private, so no instance can be
    /// created from outside the class.
    /// </summary>
    class PhyDisk
    {
        /// <summary>
        /// enum Sizes
        /// </summary>
        public enum SizeUnit
        {
            /// <summary>
            /// Each value is a power-of-two exponent, so one unit equals 2^value bytes, e.g.
            /// SIZE_GB = 30 gives 1073741824.
            /// </summary>
            SIZE_B = 0,
            SIZE_KB = 10,
            SIZE_MB = 20,
            SIZE_GB = 30,
            SIZE_TB = 40,
            SIZE_PB = 50,
            SIZE_EB = 60
        }

        /// <summary>
        /// 物理磁盘
        /// </summary>
        public List<DiskInfo> DiskInfoInst
        {
            get
            {
                return disk_info;
            }
        }

        /// <summary>
        /// 磁盘数据变量
        /// </summary>
        private List<DiskInfo> disk_info = null;

        /// <summary>
        /// 初始化对象
        /// </summary>
        private PhyDisk()
        {
           
        }

        /// <summary>
        /// 格式化数据大小
        /// </summary>
        /// <param name="size">数据大小</param>
        /// <returns>格式化后的大小</returns>
        public static string FormatDiskSize(double size)
        {
            // Sizes below 1 GiB are shown in MiB and the rest in GiB, with one decimal, e.g.
            // 1610612736 gives "1.5G" and 524288000 gives "500.0M".
            double oneGB = ((double)1024) * 1024 * 1024; //1GB  
            string unit = "G";
            SizeUnit su = SizeUnit.SIZE_GB;

            if (size < oneGB)
            {
                unit = "M";
                su = SizeUnit.SIZE_MB;
            }

            size = ConvertSize(size, su);

            return String.Format("{0:0.0}{1}", size, unit);
        }

        public static double ConvertSize(double size, SizeUnit su = SizeUnit.SIZE_B)
        {
            // Units outside the defined range fall back to SIZE_B, which leaves the size as it is,
            // rounded to one decimal.
            if (su > SizeUnit.SIZE_EB || su <= SizeUnit.SIZE_B)
                su = SizeUnit.SIZE_B;
            
            // Dividing by 2^su converts bytes into the unit. Math.Round with one digit uses its
            // default round-half-to-even mode.
            return Math.Round(size / System.Math.Pow(2, (int)su), 1);
        }
    }

}
