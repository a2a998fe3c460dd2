/*
 * Creates a new virtual disk image file through DiscUtils and, on request, writes an MBR with up
 * to four primary partitions of type 0x07 onto it. InitImageByServer rounds the requested size up
 * to whole megabytes and adds a margin that depends on the format. It then creates the image file
 * and passes the open disk to CreatePartition. CreatePartition writes the given boot record, a
 * random disk signature and a partition table built from the job's partition list, using
 * AlignPartition to place each start. The disk is disposed at the end of that same
 * InitImageByServer call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DiscUtils;
using DiscUtils.Partitions;
using DiscUtils.Streams;
using DiscUtils.Ntfs;
using DiscUtils.Vhd;
using System.Diagnostics;
using System.Management;
using BeltaRia;
using DiscUtils.Raw;
using BeltaRia.Tasks;
using DevExpress.XtraPdfViewer;
using BeltaRia.Util;

namespace BeltaRia
{
    public class DiskMgr
    {
        /// <summary>
        /// A 10 MiB buffer allocated once per process and shared by every DiskMgr instance.
        /// </summary>
        static byte[] s_copyBuffer = new byte[1024 * 1024 * 10];
        /// <summary>
        /// Keyed by drive; paths are upper-case and drive-relative, and entries ending in a
        /// backslash name directories. Being static, this dictionary is shared by all instances.
        /// </summary>
        static Dictionary<string, List<string>> _exclude_files = new Dictionary<string, List<string>>
        {
            { "C:", new List<string>{
                                        "\\PAGEFILE.SYS",
                                        "\\HIBERFIL.SYS",
                                        "\\SYSTEM VOLUME INFORMATION",
                                        "\\WINDOWS\\MICROSOFT.NET\\",
                                        "\\PYTHON27\\",
                                        "\\VIM\\"
                                    } }
        };
        /// <summary>
        /// Path of the image file handed to VirtualDisk.CreateDisk.
        /// </summary>
        private string _diskfile = null;
        /// <summary>
        /// 目的虚拟文件格式,默认值VHD
        /// </summary>
        private string _vdformat = "VHD";
        /// <summary>
        /// Size in bytes used by the one-argument InitImageByServer; the constructor always
        /// overwrites this initial value with its size argument.
        /// </summary>
        private double _vdsize = 31457280d;
        private Dictionary<long, string> _uniqueFiles = new Dictionary<long, string>();

        public DiskMgr(string diskname, FileMode mode, double size = 0,
            string vdfmt = "VHD",
            Dictionary<string, List<string>> exlude_files = null, List<PartInfo> partlist=null)
        {
            _diskfile = diskname;
            _vdsize = size;
            _vdformat = vdfmt;

            if (exlude_files != null)
                _exclude_files = exlude_files;

            if (mode == FileMode.Create)
            {
            }
        }

        /// <summary>
        /// Creates the image at the size given to the constructor without partitioning, so no boot
        /// record or job is needed.
        /// </summary>
        public void InitImageByServer(bool isCreatePartition)
        {
            InitImageByServer(_vdsize, false, null, null);
        }
        /// <summary>
        /// 初始化虚拟磁盘，按需创建分区
        /// </summary>
        /// <param name="diskSizeInByte"></param>
        /// <param name="isCreatePartition"></param>
        /// <param name="mbrByte"></param>
        /// <param name="ji"></param>
        public void InitImageByServer(double diskSizeInByte, bool isCreatePartition,
            Byte[] mbrByte, JobItem ji)
        {
            VirtualDisk destDisk = null;
            LogHelper.Debug("CreateDiskfile begining...");
            long diskSize = 0;
            long perMB = 1024 * 1024;//MB
            // Example: 31457280 bytes is exactly 30 MB, giving 30; 31457281 bytes rounds up to 31.
            long diskSizeInM = (long)Math.Ceiling(diskSizeInByte / perMB);
            LogHelper.Debug("DiskSizeInMB:" + diskSizeInM);

            try
            {
                if (_vdformat == "RAW")
                {
                    #region
                    // RAW images get 512 MB added; 30 MB becomes 542 MB, or 568328192 bytes.
                    diskSizeInM += 512;
                    diskSize = diskSizeInM * perMB;

                    destDisk = VirtualDisk.CreateDisk(
                        _vdformat, "", _diskfile, diskSize, null, null);
                    #endregion
                }
                else if (_vdformat == "VHD")
                {
                    #region
                    // VHD images get 4 MB added and use the dynamic variant; 30 MB becomes 34 MB,
                    // or 35651584 bytes.
                    diskSizeInM += 4;
                    diskSize = diskSizeInM * perMB;
                    destDisk = VirtualDisk.CreateDisk(
                        _vdformat, "dynamic", _diskfile, diskSize, null, null);
                    #endregion
                }
                else
                {
                    // Any other format string is passed through unchanged with the same 4 MB
                    // margin and dynamic variant as VHD.
                    diskSizeInM += 4;
                    diskSize = diskSizeInM * perMB;
                    destDisk = VirtualDisk.CreateDisk(
                        _vdformat, "dynamic", _diskfile, diskSize, null, null);
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("Fail to create disk :" + e.Message);
                // The exception is logged and rethrown, so the caller still sees the creation
                // failure.
                throw;
            }

            if (destDisk == null)
            {
                LogHelper.Error(string.Format("Fail to create dest disk image: {0}, format: {1}!",
                    _diskfile, this._vdformat));
                // A null disk is only logged; the method returns normally without creating
                // partitions.
                return;
            }
            //-------------- 创建分区， 修改磁盘元数据，标记表头 --------------
            //
            //   由于这里不会真正 写到 VHD 文件， 大小还是为0， 所以要在之后重设并更改 footer
            //
            if (destDisk is DiscUtils.Vhd.Disk)
            {
                ((DiscUtils.Vhd.Disk)destDisk).AutoCommitFooter = false;
            }

            if (isCreatePartition)
            {
                CreatePartition(ji, mbrByte, destDisk, diskSize);
            }

            // Disposing closes the image file. Creation and partitioning share this one
            // VirtualDisk, so it is released only after the table has been written.
            destDisk.Dispose();
        }
        #region 分区操作
        #region UpdateImage
        /// <summary>
        /// 创建多分区
        /// </summary>
        /// <param name="destDisk"></param>
        /// <param name="diskSize"></param>
        private void CreatePartition(JobItem ji, Byte[] mbrByte, VirtualDisk destDisk, long diskSize)
        {
            LogHelper.Info("CreatePartition begining...");

            // The boot record is written before the table is initialized so that the table goes
            // into this MBR.
            destDisk.SetMasterBootRecord(mbrByte);
            Random r = new Random();
            // Random.Next gives a non-negative int, so each created disk gets a fresh signature in
            // that range.
            destDisk.Signature = r.Next();
            ////------------------------------转换到Mbr类型分区----------------------------------
            long diskSectors = diskSize / 512;
            // Partitioning starts at sector 63; alignment moves the first partition to sector 64.
            long offsetSector = 63;
            long end = 0;
            int itemIndex = 0;

            long totalSector = diskSectors;
            // Initialize writes an empty MBR partition table onto the disk, which the loop then
            // fills.
            BiosPartitionTable destTable = BiosPartitionTable.Initialize(destDisk);

            foreach (PartInfo partInfo in ji.partlist)
            {
                // The index mapping is stored before the size and count checks, so it is set even
                // for an entry that then stops the loop.
                ji.partindexs[partInfo.Index] = itemIndex;

                // Alignment is 8 sectors, or 4 KiB. Example: a start of 63 becomes 64.
                offsetSector = AlignPartition(offsetSector, 4 * 1024 / 512);
                // The end sector is inclusive. Example: a 1 MiB SuggestSize from sector 64 gives
                // 64 + 2048 = 2112.
                end = offsetSector + (long)(partInfo.SuggestSize / 512);

                // A partition that would reach the last sector stops the loop, so no later
                // partitions are created.
                if (end >= totalSector)
                {
                    LogHelper.Error(string.Format("Error: Fail to create partition[{0}], endSector[{1}] > totalSector[{2}]!",
                        partInfo.PartitionName, end, totalSector));
                    break;
                }
                // An MBR holds only four primary entries, so a fifth entry ends the loop.
                if (itemIndex >= 4)
                {
                    LogHelper.Error(string.Format("Error: Fail to create partition[{0}], count > 4!",
                        partInfo.PartitionName));
                    break;
                }
                LogHelper.Info(string.Format("Create partition[{0}], beginSector[{1}], endSector[{2}], totalSector[{3}],id[{4}]!",
                    partInfo.PartitionName, offsetSector, end, totalSector, partInfo.Index));
                if (partInfo.BootPartition)
                {
                    // 0x07 is the MBR type used for NTFS; true marks this entry as the active
                    // (bootable) partition.
                    destTable.CreatePrimaryBySector(offsetSector, end, (byte)0x07, true);
                }
                else
                {
                    destTable.CreatePrimaryBySector(offsetSector, end, (byte)0x07, false);
                }
                itemIndex++;
                // The next start is the sector after this end and is aligned again on the next
                // pass. Example: 2113 becomes 2120.
                offsetSector = end + 1;
            }
            LogHelper.Info("CreatePartition end");
        }

        private long AlignPartition(long start, long alignment)
        {
            // Rounds start up to a multiple of alignment with a bit mask, which works only when
            // alignment is a power of two. Example: (63 + 7) & ~7 = 64.
            return (start + (alignment - 1)) & (~(alignment - 1));
        }
        #endregion

        #endregion
        #region 非系统文件直接排除
        static List<string> s_excludedFiles = new List<string>();
        #endregion

    }
}
