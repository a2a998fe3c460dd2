using System.Collections.Generic;
using System.ServiceModel;
using BeltaRia.Common;
using BeltaRia;

namespace BeltaRia {
    /// <summary>
    /// Define the file transfer service interface.
    /// The client needs to implement the IFileCallBack
    /// callback in order to report the status for the file transfer behavior.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IFileCallBack))]
    public interface IFilesLoad {
        /// <summary>
        /// Takes and returns a FileDiskInfo, so the caller should use the returned instance rather
        /// than its own copy.
        /// </summary>
        [OperationContract]
        FileDiskInfo UploadDisk(FileDiskInfo disk);

        /// <summary>
        /// Looks up clone information by task name and returns a list.
        /// </summary>
        [OperationContract]
        List<FileDiskInfo> GetCloneInfo(string taskname);

        [OperationContract]
        string FormatDrive(FileDiskInfo disk);

        [OperationContract()]
        void FixBCDFileRemote(string jobid);

        [OperationContract]
        void UpdateProgress(string jobid, string progress);

        /// <summary>
        /// Takes a partition index and a job id and reports the outcome as a boolean.
        /// </summary>
        [OperationContract]
        bool InitVirtEnvRemote(int partindex, string jobid);

        [OperationContract]
        string InitImageRemote(FileDiskInfo fdi);

        /// <summary>
        /// Uploads several disks in one call and returns a string result rather than one
        /// FileDiskInfo per disk.
        /// </summary>
        [OperationContract]
        string UploadDisks(FileDiskInfo[] files);

    }
}
