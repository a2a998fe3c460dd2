/*
 * Holds what is known about one physical disk: caption, index, partition count, size and a list of
 * PartInfo entries added one at a time. BootDisk compares the disk's own index with BootDiskIndex,
 * a public field the caller must set, and GetDevName builds the raw device path from the index.
 */
using BeltaRia.Util;
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows;
using System.Security.Principal;
using System.Windows.Forms;

namespace BeltaRia
{
    public class DiskInfo
    {
        public string Caption
        {
            get
            {
                return _Caption;
            }
            set
            {
                _Caption = value;
            }
        }
        public int Index
        {
            get
            {
                return _Index;
            }
            set
            {
                _Index = value;
            }
        }
        public int Partitions
        {
            get
            {
                return _Partitions;
            }
            set
            {
                _Partitions = value;
            }
        }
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
        public Boolean BootDisk
        {
            get
            {
                return BootDiskIndex == _Index;
            }
        }
        public void AddPart(PartInfo pi)
        {
            // The list is created on the first call, so GetPartList returns null until a partition
            // has been added.
            if (_PartList == null)
            {
                _PartList = new List<PartInfo>();
            }
            _PartList.Add(pi);
        }
        public List<PartInfo> GetPartList()
        {
            return _PartList;
        }

        public string GetDevName()
        {
            // Index 2 gives \\.\PhysicalDrive2; an unset index of -1 gives \\.\PhysicalDrive-1.
            return @"\\.\PhysicalDrive" + _Index;
        }

        private string _Caption = "";
        private int _Index = -1;
        private int _Partitions = 0;
        private double _Size = 0;

        public int BootDiskIndex = -1;
        private List<PartInfo> _PartList = null;
    }

}
