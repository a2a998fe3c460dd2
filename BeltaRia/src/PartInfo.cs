/*
 * Holds one partition's data, both as it was found and as planned: the original total size, the
 * planned Size, the used and suggested sizes, plus file system, drive letter, device id, disk
 * position and boot flags. The two free-space figures are worked out on each read rather than
 * stored, so changing Size or UsedSpace changes FreeSpace and FreeStr straight away. The *Str
 * properties turn these numbers into text. Every setter stores its value as given, with no range
 * or null checks.
 */
using System;

namespace BeltaRia
{
    /// <summary>
    /// Describes one partition: its sizes as found and as planned, file system, drive letter and
    /// boot flags.
    /// </summary>
    public class PartInfo
    {
        public string PartState;
        public string DriveLetter;
        private string _PartitionName;
        private double _OriginTotalSpace;
        /// <summary>
        /// UsedSpace starts at 0, so until it is set FreeSpace equals Size and OriginFreeSpace
        /// equals OriginTotalSpace.
        /// </summary>
        private double _UsedSpace = 0;
        private double _Size;
        private double _SuggestSize;
        /// <summary>
        /// Computed from the current Size and UsedSpace on each read, e.g. Size 80 with UsedSpace
        /// 40 gives 40.
        /// </summary>
        public double FreeSpace
        {
            get
            {
                // Free space against the planned Size, so it goes negative when Size is set below
                // UsedSpace.
                return Size - UsedSpace;
            }
        }
        /// <summary>
        /// Unlike FreeSpace, this ignores the planned Size, so it stays the same however Size is
        /// changed.
        /// </summary>
        public double OriginFreeSpace
        {
            get
            {
                // Free space against the size the partition had originally, e.g. 100 total and 40
                // used gives 60.
                return OriginTotalSpace - UsedSpace;
            }
        }

        private bool _isClone = false;
        private string _fileSystem;
        private string _devId;
        private string _volumeName;
        public bool IsSystem = false;
        public bool Bootable = false;
        public bool BootPartition = false;
        public string SystemName;
        public int DiskIndex = 0;
        public string DevId
        {
            get
            {
                return _devId;
            }
            set
            {
                _devId = value;
            }
        }

        public double UsedSpace
        {
            get
            {
                return _UsedSpace;
            }
            set
            {
                _UsedSpace = value;
            }
        }
        /// <summary>
        /// Size is the planned size, kept apart from OriginTotalSpace so that both the old and the
        /// new free space can be read side by side.
        /// </summary>
        public double Size
        {
            get
            {
                return _Size;
            }
            set
            {
                _Size = value;
            }
        }
        public double OriginTotalSpace
        {
            get
            {
                return _OriginTotalSpace;
            }
            set
            {
                _OriginTotalSpace = value;
            }
        }
        /// <summary>
        /// SuggestSize is only stored here; no member of this class reads it.
        /// </summary>
        public double SuggestSize
        {
            get
            {
                return _SuggestSize;
            }
            set
            {
                _SuggestSize = value;
            }
        }
        public string PartitionName
        {
            get
            {
                return _PartitionName;
            }
            set
            {
                _PartitionName = value;
            }
        }
        /// <summary>
        /// Index and DiskIndex both default to 0; only DiskIndex feeds the generated VolumeName.
        /// </summary>
        public int Index=0;
        public bool IsClone
        {
            get
            {
                return _isClone;
            }
            set
            {
                _isClone = value;
            }
        }
        public string FileSystem
        {
            get
            {
                return _fileSystem;
            }
            set
            {
                _fileSystem = value;
            }
        }

        public string SizeStr
        {
            get
            {
                // All the *Str properties share one size formatter so they display in the same
                // units.
                return PhyDisk.FormatDiskSize(_Size);
            }
        }
        /// <summary>
        /// A negative FreeSpace, from a Size set below UsedSpace, is passed to the formatter
        /// unchanged.
        /// </summary>
        public string FreeStr
        {
            get
            {
                return PhyDisk.FormatDiskSize(FreeSpace);
            }
        }
        public string OriginTotalSpaceStr
        {
            get
            {
                return PhyDisk.FormatDiskSize(OriginTotalSpace);
            }
        }
        public string OriginFreeStr
        {
            get
            {
                return PhyDisk.FormatDiskSize(OriginFreeSpace);
            }
        }
        public string UsedStr
        {
            get
            {
                return PhyDisk.FormatDiskSize(UsedSpace);
            }
        }
        /// <summary>
        /// No member of this class reads diskinfo; it is only carried along with the partition.
        /// </summary>
        public DiskInfo diskinfo;
        /// <summary>
        /// Setting null brings back the generated name, since the getter falls back whenever the
        /// stored value is null.
        /// </summary>
        public string VolumeName 
        {
            get
            {
                // An assigned name is kept; without one the name is built from DiskIndex, e.g.
                // DiskIndex 2 gives "disk2".
                return _volumeName ?? "disk"+DiskIndex;
            }
           set
            {
                _volumeName = value;
            }
        }
        /// <summary>
        /// IsBoot only mirrors BootPartition; the separate Bootable flag is not consulted.
        /// </summary>
        public bool IsBoot
        {
            get
            {
                return BootPartition;
            }
        }


    }

}
