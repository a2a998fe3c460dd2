/*
 * Holds the settings for cloning one disk image: source file, format, target platform, excluded
 * paths, size, chosen volumes, disk and Linux commands. GetTagPartlist narrows a partition list to
 * what should be cloned, and drvpath builds the driver folder from drvhome and platform.
 */
using System;
using System.Collections.Generic;

namespace BeltaRia
{
    public class ImgCloneInfo
    {
        public string imgfile = "";
        public string imgformat = "";  // 镜像格式 QCOW2/VHD/VMDK
        public string platform = "KVM";  // 镜像格式: KVM/aliyun/xen(hyperv/sina)
        public string exclude = ""; // 需要排除的文件目录清单，一般是linux主机上B系统使用的目录，如/proc;/tmp;/mnt等
        public double imgsize = 0;
        public List<string> volumelist = new List<string>(); //本镜像包含卷列表
        public DiskInfo diskinfo;
        public int diskindex;   // windows专用
        public List<string> linuxcmds = new List<string>();
        public string drvhome = ".\\drv";

        /// <summary>
        /// With the defaults this is .\drv\KVM; it is rebuilt on each read, so later changes to
        /// platform or drvhome take effect.
        /// </summary>
        public string drvpath
        {
            get
            {
                return string.Format("{0}\\{1}", drvhome, platform);
            }
        }

        #region helper functions
        /// <summary>
        /// Keeps, in input order, each partition whose drive letter is in volumelist, plus each
        /// boot partition even when unlisted; an empty volumelist keeps only boot partitions.
        /// </summary>
        internal List<PartInfo> GetTagPartlist(List<PartInfo> partlist)
        {
            List<PartInfo> list = new List<PartInfo>();
            foreach (PartInfo p in partlist)
            {
                if (p.BootPartition && !MatchVolume(p.DriveLetter, volumelist))
                {
                    list.Add(p);
                }
                else if (MatchVolume(p.DriveLetter, volumelist))
                {
                    list.Add(p);
                }
            }
            return list;
        }
        #endregion


        #region static helper
        /// <summary>
        /// The match is ordinal and case-insensitive, so "c:" matches "C:".
        /// </summary>
        static bool MatchVolume(string volume, List<string> volumes)
        {
            foreach (string v in volumes)
            {
                if (string.Equals(volume,v,StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

    }
}
