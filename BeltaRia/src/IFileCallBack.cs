using System.ServiceModel;

namespace BeltaRia {
    /// <summary>
    /// Callback contract of IFilesLoad: what the service may tell a duplex client about a job's
    /// file transfer. One-way, so the service never waits on the client.
    /// </summary>
    public interface IFileCallBack {
        [OperationContract(IsOneWay = true)]
        void ReportStatus(string jobid, string status);
    }
}
