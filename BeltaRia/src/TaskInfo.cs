/*
 * Holds the state of one migration task: the source host and its credentials, the OS description,
 * the disk and partition lists, and the image plan built from them. pilist must be filled before
 * AddCloneInfoList runs. AddCloneInfoList groups the partitions marked IsClone into ImgCloneInfo
 * entries, and as it does so it rebuilds the volumes and diskfiles strings. GetCloneInfoByDev only
 * works after that step. All callers share one LinuxCmdHelper, which is created on first request.
 * Worker threads registered with AddThread are aborted together by Stop.
 */
using log4net;
using BeltaRia.Util;
using BeltaRia.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Aliyun.Acs.Ecs.Model.V20140526;
using Aliyun.Acs.Core;
using Aliyun.Acs.Core.Exceptions;
using System.Runtime.InteropServices;
using System.Data;
using System.Windows.Forms;
using Aliyun.OSS.Common;
using Aliyun.OSS;
using System.Threading;
namespace BeltaRia
{
    public class TaskInfo
    {
        #region 基础信息
        // 任务编号
        public string taskID = " ";
        public string jobID = "0";
        // 当前状态：'init','scan','convert','clone','clone_ok' ....
        public string taskstatus = "init";
        public string taskstarttm = "-";    // 状态时间
        public string taskendtm = "-";
        // 主机信息： 
        public string hostIP = Utils.GetIP();
        public string hostname = System.Environment.MachineName;

        public ECSHelper.ImageInfo InputImageInfo;
        #endregion

        #region 源主机
        public string transType = " "; //全机：整机、文件卷：卷、原始卷：DD
        public string srcLoction = " ";
        // 源主机信息，是Guest机器
        public string srcIP = " ";
        public string user = " ";
        public string password = " ";
        /// <summary>
        /// Passed to LinuxCmdHelper together with password; the four-argument GetLinuxCmdHelper
        /// writes srcIP, user and password back into the task but leaves this field as it was.
        /// </summary>
        public string UserIdentityFile = "";
        #endregion

        #region 镜像描述
        /// <summary>
        /// Chooses the branch in AddCloneInfoList: linux makes one image per partition name,
        /// windows makes one image per disk index.
        /// </summary>
        public OSType OStype = OSType.linux;
        public string OSVersion = " ";
        public string OSName = "";
        public string osBit = "";
        public string CPUInfo = " ";
        public string SystemDrive = "";
        public string Systembite = "";

        public string destpath = " ";
        /// <summary>
        /// Also used as the image file extension in AddCloneInfoList, and compared exactly with
        /// "RAW" in Getsysdisksize.
        /// </summary>
        public string vdformat = " ";  // 镜像格式QCOW2/RAW/VHDX/VHD
        public string diskfiles = " ";
        public string volumes = "";
        public double sysdisksize = 0;
        public string exclude = "";
        #endregion

        public DataTable diskdt = null; //本任务的磁盘配置表
        public List<DiskInfo> dilist = null; // 磁盘信息列表
        /// <summary>
        /// When this is null, AddCloneInfoList returns at once and Getsysdisksize returns 0, but
        /// GetPIByPartionName throws.
        /// </summary>
        public List<PartInfo> pilist = null; // 卷信息列表
        LinuxCmdHelper _linuxCmdHelper = null;
        /// <summary>
        /// The first call creates the helper from the task's own fields and connects it. Later
        /// calls return that same instance without reconnecting, even if srcIP, user or password
        /// have changed since.
        /// </summary>
        public LinuxCmdHelper GetLinuxCmdHelper()
        {
            if (_linuxCmdHelper == null)
            {
                _linuxCmdHelper = new LinuxCmdHelper(srcIP, user, password, UserIdentityFile, true);
                _linuxCmdHelper.Connect();
            }
            return _linuxCmdHelper;
        }
        /// <summary>
        /// Unlike the parameterless overload, this one always calls Connect. It reuses an existing
        /// helper through Update, then stores the new host and credentials in the task.
        /// </summary>
        public LinuxCmdHelper GetLinuxCmdHelper(string hostIP,string userName, string password, string userIdentityFile)
        {
            if (_linuxCmdHelper == null)
                _linuxCmdHelper = new LinuxCmdHelper(hostIP, userName, password, userIdentityFile, true);
            else
            {
                _linuxCmdHelper.Update(hostIP, userName, password, userIdentityFile);
            }
            _linuxCmdHelper.Connect();
            srcIP = hostIP;
            user = userName;
            this.password = password;

            return _linuxCmdHelper;
        }

        //clone infos
        List<ImgCloneInfo> cloneInfoList = null;
        public List<ImgCloneInfo> CloneInfoList
        {
            get
            {
                return cloneInfoList;
            }
            set
            {
                cloneInfoList = value;
            }
        }

        public ImgCloneInfo GetCloneInfoByDev(string dev)
        {
            // dev is compared against drvhome, which on Linux holds the partition name and on
            // Windows holds the DevId. This throws if AddCloneInfoList has not run yet.
            return cloneInfoList.Find(c => c.drvhome == dev);
        }

        /// <summary>
        /// Returns null when no partition has that name.
        /// </summary>
        public PartInfo GetPIByPartionName(string name)
        {
            return pilist.Find(p => p.PartitionName == name);
        }

        // 生成挂载点信息 根据CloneInfo
        public void AddCloneInfoList()
        {
            // Returning here leaves cloneInfoList, volumes and diskfiles as they were.
            if (pilist == null)
                return;

            List<ImgCloneInfo> lcloneinfo =  new List<ImgCloneInfo>();
            // volumes and diskfiles are rebuilt from scratch as space-separated lists, each ending
            // in a space.
            volumes = "";
            diskfiles = "";
            foreach (PartInfo pi in pilist)
            {
                if (!pi.IsClone)
                    continue;

                // Entries are found by drvhome equal to PartitionName, so each distinct partition
                // name gets its own image; a repeated name adds its size and path to the existing
                // entry.
                if (this.OStype == OSType.linux)
                {
                    // 如果不存在该挂载点则创建
                    ImgCloneInfo ci = lcloneinfo.Find(c => c.drvhome == pi.PartitionName);
                    if (ci == null)
                    {
                        ci = new ImgCloneInfo();
                        ci.drvhome = pi.PartitionName;

                        // 生成镜像文件名
                        DateTime now = DateTime.Now;
                        // A timestamp such as 20240101093005 is to the second, so two images
                        // created within the same second differ only by the other fields.
                        string strLocalDateTime = string.Format("{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                        if (ci.drvhome.TrimEnd(':') == "mapper")
                        {
                            ci.imgfile = string.Format("{0}_{1}_{2}_root_{3}.{4}", GetOSVersion(), this.osBit, srcIP, strLocalDateTime, vdformat);
                        }
                        else
                        {
                            ci.imgfile = string.Format("{0}_{1}_{2}_{3}_{4}.{5}", GetOSVersion(), this.osBit, srcIP, ci.drvhome.TrimEnd(':'), strLocalDateTime, vdformat);
                        }
                        ci.imgformat = vdformat;
                        volumes = volumes + ci.drvhome + " ";
                        diskfiles = diskfiles + ci.imgfile + " ";

                        lcloneinfo.Add(ci);
                    }

                    ci.volumelist.Add(pi.PartitionName);
                    ci.imgsize += pi.Size;

                    // 增加Linux克隆所需命令
                    ci.linuxcmds.Add(string.Format("--path={0} --size={1}", pi.DevId, pi.SizeStr));
                }
                if (this.OStype == OSType.windows)
                {
                    // On Windows there is one image per disk index, named after the first
                    // character of the first partition's DevId.
                    ImgCloneInfo ci = lcloneinfo.Find(c => c.diskindex == pi.DiskIndex);
                    if (ci == null)
                    {
                        ci = new ImgCloneInfo();
                        ci.drvhome = pi.DevId;
                        ci.diskindex = pi.DiskIndex;

                        // 生成镜像文件名
                        DateTime now = DateTime.Now;
                        string strLocalDateTime = string.Format("{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                        ci.imgfile = string.Format("{0}_{1}_{2}_{3}_{4}.{5}", GetOSVersion(), this.Systembite, srcIP, pi.DevId.Substring(0, 1), strLocalDateTime, vdformat);
                        ci.imgformat = vdformat;
                        // Taken from the first partition seen on that disk index; later partitions
                        // on the same disk do not change it.
                        ci.diskinfo = pi.diskinfo;
                        diskfiles = diskfiles + ci.imgfile + " ";

                        lcloneinfo.Add(ci);
                    }
                    // Here volumes collects every partition, unlike the Linux branch, which adds
                    // only one entry per image.
                    volumes = volumes + pi.DevId + " ";
                    ci.imgsize += pi.Size;
                    ci.volumelist.Add(pi.DevId);
                }

                //设置建议磁盘大小
                pi.SuggestSize = pi.Size;
            }
            // Replaces the whole list, so entries from an earlier run are dropped rather than
            // merged.
            this.cloneInfoList = lcloneinfo;
        }

        //根据任务信息中的卷列表计算磁盘占用情况
        //采取措施：计算卷已使用空间的累积值。
        public double Getsysdisksize()
        {
            if (pilist == null)
                return 0;

            // The total is kept in the field as well as returned, and it is reset first so
            // repeated calls do not add up.
            sysdisksize = 0;
            foreach (PartInfo pi in pilist)
            {
                if (!pi.IsClone)
                    continue;
                // RAW images take the full volume size; other formats count only used space. The
                // comparison is case-sensitive.
                if (vdformat.Equals("RAW"))
                {
                    sysdisksize += pi.OriginTotalSpace;
                }
                else
                {
                    sysdisksize += pi.UsedSpace;
                }
            }
            return sysdisksize;
        }
        
        private void add_volumelist(PartInfo pi)
        {
        }

        /// <summary>
        /// Example: "Microsoft Windows Server 2008 R2 Enterprise" gives "Windows Server 2008". Text
        /// matching none of the checks, such as a Linux name without "10", is returned unchanged.
        /// </summary>
        internal string GetOSVersion()
        {
            if (OSVersion.Contains("2003"))
            {
                return "Windows Server 2003";
            }

            if (OSVersion.Contains("2008"))
            {
                return "Windows Server 2008";
            }

            if (OSVersion.Contains("2012"))
            {
                return "Windows Server 2012";
            }

            if (OSVersion.Contains("2016"))
            {
                return "Windows Server 2016";
            }
            // The checks run in order, the server years first. Windows 7 is matched by name, as a
            // bare "7" also turns up in Windows 10 build numbers.
            if (OSVersion.Contains("Windows 7"))
            {
                return "Windows 7";
            }
            if (OSVersion.Contains("10"))
            {
                return "Windows 10";
            }
            
            return OSVersion;
        }

        /// <summary>
        /// 多线程
        /// </summary>
        public int pid = -1;
        /// <summary>
        /// Only ID is set here; every other field comes from its initializer.
        /// </summary>
        public TaskInfo(int id)
        {
            this.ID = id;
        }

        public int ID { get; private set; }
        public bool isOssUp { get; set; }

        /// <summary>
        /// Created on the first AddThread; it stays null when no thread was ever added, which Stop
        /// allows for.
        /// </summary>
        private List<Thread> _threadList = null;

        public void AddThread(Thread thread)
        {
            if (_threadList == null)
            {
                _threadList = new List<Thread>();
            }
            _threadList.Add(thread);
        }

        public void Stop()
        {
            // Thread.Abort is used; threads that have already finished are skipped, and the list
            // is emptied afterwards.
            if (_threadList != null)
            {
                foreach (Thread th in _threadList)
                {
                    if (th.IsAlive)
                        th.Abort();
                }
                _threadList.Clear();
            }
        }

        /// <summary>
        /// The helper object is kept after this, and the parameterless GetLinuxCmdHelper then
        /// returns it without connecting again.
        /// </summary>
        public void Disconnect()
        {
            if (_linuxCmdHelper != null && _linuxCmdHelper.Connected)
                _linuxCmdHelper.Disconnect();
        }
    }
}
