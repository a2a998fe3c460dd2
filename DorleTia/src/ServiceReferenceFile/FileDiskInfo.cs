/*
 * Data contracts for the file service. Their contract names and namespaces match the BeltaRia and
 * DiscUtils types on the server, which is how DataContractSerializer pairs each member with its
 * server field. Without a Name on DataMember, the property name is the wire name, so renaming a
 * property breaks the pairing.
 */
namespace DorleTia.ServiceReferenceFile {
    using System.Runtime.Serialization;

    /// <summary>
    /// The wire twin of BeltaRia.FileDiskInfo: same contract name, namespace and members.
    /// </summary>
    [DataContract(Name = "FileDiskInfo", Namespace = "http://schemas.datacontract.org/2004/07/BeltaRia")]
    public partial class FileDiskInfo {
        [DataMember] public string jobid { get; set; }
        [DataMember] public string filename { get; set; }
        [DataMember] public long length { get; set; }
        [DataMember] public long offset { get; set; }
        [DataMember] public byte[] data { get; set; }
        [DataMember] public System.DateTime createtime { get; set; }
        [DataMember] public string vdformat { get; set; }
        /// <summary>
        /// Sent as the enum's member names, so flags combine, as in "ReadOnly Archive".
        /// </summary>
        [DataMember] public System.IO.FileAttributes fileAttrs { get; set; }
        [DataMember] public string shortName { get; set; }
        /// <summary>
        /// Serialized under its own DiscUtils namespace, not under the BeltaRia namespace of this
        /// contract.
        /// </summary>
        [DataMember] public WindowsFileInformation windowsFileInformation { get; set; }
        [DataMember] public byte[] securityDescriptorByte { get; set; }
        /// <summary>
        /// A null list and an empty list arrive differently: the first as a nil element, the second
        /// as an empty one.
        /// </summary>
        [DataMember] public System.Collections.Generic.List<string> volumelist { get; set; }
        [DataMember] public string progress { get; set; }
        [DataMember] public double imgsize { get; set; }
        [DataMember] public string refPath { get; set; }
        [DataMember] public byte[] content { get; set; }
        [DataMember] public byte[] rsdcode { get; set; }
        [DataMember] public int fdtype { get; set; }
        [DataMember] public int tag { get; set; }
        [DataMember] public int partIndex { get; set; }
        [DataMember] public string diskfile { get; set; }
        [DataMember] public string VolumeLabel { get; set; }
    }

    /// <summary>
    /// The wire twin of DiscUtils.WindowsFileInformation (a plain class, serialized by its public
    /// properties): times in UTC.
    /// </summary>
    [DataContract(Name = "WindowsFileInformation", Namespace = "http://schemas.datacontract.org/2004/07/DiscUtils")]
    public partial class WindowsFileInformation {
        [DataMember] public System.DateTime ChangeTime { get; set; }
        [DataMember] public System.DateTime CreationTime { get; set; }
        [DataMember] public System.IO.FileAttributes FileAttributes { get; set; }
        [DataMember] public System.DateTime LastAccessTime { get; set; }
        [DataMember] public System.DateTime LastWriteTime { get; set; }
    }
}
