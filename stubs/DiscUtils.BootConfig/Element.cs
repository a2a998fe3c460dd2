// Plain stand-in for DiscUtils.BootConfig's Element and ElementValue: the package is not served in
// any version. An element is one Elements\<type> key; its format is bits 24-27 of the type number
// (1 = device). A device value is kept in the key's "Element" value as a multi-string
// { parent object guid, device description }; other values are shown as they are stored.
using System;
using DiscUtils.Registry;

namespace DiscUtils.BootConfig
{
    public class Element
    {
        readonly RegistryKey _key;

        internal Element(RegistryKey key)
        {
            _key = key;
        }

        int TypeNumber
        {
            get { return Convert.ToInt32(_key.Name.Substring(_key.Name.LastIndexOf('\\') + 1), 16); }
        }

        public ElementFormat Format
        {
            get { return (ElementFormat)((TypeNumber >> 24) & 0xF); }
        }

        public ElementValue Value
        {
            get
            {
                object data = _key.GetValue("Element");
                string[] dev = data as string[];
                if (Format == ElementFormat.Device && dev != null && dev.Length == 2)
                    return new ElementValue(new Guid(dev[0]), dev[1]);
                return new ElementValue(Guid.Empty, Convert.ToString(data));
            }
            set
            {
                _key.SetValue("Element", new[] { value.ParentObject.ToString("B"), value.ToString() },
                    RegistryValueType.MultiString);
            }
        }

        public override string ToString()
        {
            return TypeNumber.ToString("x8");
        }
    }

    public enum ElementFormat
    {
        None = 0,
        Device = 1
    }

    public class ElementValue
    {
        readonly string _text;

        internal ElementValue(Guid parentObject, string text)
        {
            ParentObject = parentObject;
            _text = text;
        }

        public Guid ParentObject { get; }

        /// <summary>A device value naming the partition of the given volume.</summary>
        public static ElementValue ForDevice(Guid parentObject, PhysicalVolumeInfo physicalVolume)
        {
            string part = physicalVolume.VolumeType == PhysicalVolumeType.GptPartition
                ? string.Format("partition gpt disk={0:B} partition={1:B}", physicalVolume.DiskIdentity, physicalVolume.PartitionIdentity)
                : string.Format("partition mbr signature={0:X8} startsector={1}", physicalVolume.DiskSignature, physicalVolume.PhysicalStartSector);
            return new ElementValue(parentObject, part);
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
