namespace DorleTia.ServiceReferenceFile {
    
    
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReferenceFile.IFilesLoad")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IFilesLoad
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFilesLoad/UploadDisk", ReplyAction="http://tempuri.org/IFilesLoad/UploadDiskResponse")]
        FileDiskInfo UploadDisk(FileDiskInfo disk);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IFilesLoad/UploadDisk", ReplyAction="http://tempuri.org/IFilesLoad/UploadDiskResponse")]
        System.IAsyncResult BeginUploadDisk(FileDiskInfo disk, System.AsyncCallback callback, object asyncState);
        
        FileDiskInfo EndUploadDisk(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFilesLoad/GetCloneInfo", ReplyAction="http://tempuri.org/IFilesLoad/GetCloneInfoResponse")]
        System.Collections.Generic.List<FileDiskInfo> GetCloneInfo(string taskname);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IFilesLoad/GetCloneInfo", ReplyAction="http://tempuri.org/IFilesLoad/GetCloneInfoResponse")]
        System.IAsyncResult BeginGetCloneInfo(string taskname, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<FileDiskInfo> EndGetCloneInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFilesLoad/FormatDrive", ReplyAction="http://tempuri.org/IFilesLoad/FormatDriveResponse")]
        string FormatDrive(FileDiskInfo disk);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IFilesLoad/FormatDrive", ReplyAction="http://tempuri.org/IFilesLoad/FormatDriveResponse")]
        System.IAsyncResult BeginFormatDrive(FileDiskInfo disk, System.AsyncCallback callback, object asyncState);
        
        string EndFormatDrive(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFilesLoad/FixBCDFileRemote", ReplyAction="http://tempuri.org/IFilesLoad/FixBCDFileRemoteResponse")]
        void FixBCDFileRemote(string jobid);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IFilesLoad/FixBCDFileRemote", ReplyAction="http://tempuri.org/IFilesLoad/FixBCDFileRemoteResponse")]
        System.IAsyncResult BeginFixBCDFileRemote(string jobid, System.AsyncCallback callback, object asyncState);
        
        void EndFixBCDFileRemote(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFilesLoad/UpdateProgress", ReplyAction="http://tempuri.org/IFilesLoad/UpdateProgressResponse")]
        void UpdateProgress(string jobid, string progress);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IFilesLoad/UpdateProgress", ReplyAction="http://tempuri.org/IFilesLoad/UpdateProgressResponse")]
        System.IAsyncResult BeginUpdateProgress(string jobid, string progress, System.AsyncCallback callback, object asyncState);
        
        void EndUpdateProgress(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFilesLoad/InitVirtEnvRemote", ReplyAction="http://tempuri.org/IFilesLoad/InitVirtEnvRemoteResponse")]
        bool InitVirtEnvRemote(int partindex, string jobid);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IFilesLoad/InitVirtEnvRemote", ReplyAction="http://tempuri.org/IFilesLoad/InitVirtEnvRemoteResponse")]
        System.IAsyncResult BeginInitVirtEnvRemote(int partindex, string jobid, System.AsyncCallback callback, object asyncState);
        
        bool EndInitVirtEnvRemote(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFilesLoad/InitImageRemote", ReplyAction="http://tempuri.org/IFilesLoad/InitImageRemoteResponse")]
        string InitImageRemote(FileDiskInfo fdi);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IFilesLoad/InitImageRemote", ReplyAction="http://tempuri.org/IFilesLoad/InitImageRemoteResponse")]
        System.IAsyncResult BeginInitImageRemote(FileDiskInfo fdi, System.AsyncCallback callback, object asyncState);
        
        string EndInitImageRemote(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFilesLoad/UploadDisks", ReplyAction="http://tempuri.org/IFilesLoad/UploadDisksResponse")]
        string UploadDisks(System.Collections.Generic.List<FileDiskInfo> files);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IFilesLoad/UploadDisks", ReplyAction="http://tempuri.org/IFilesLoad/UploadDisksResponse")]
        System.IAsyncResult BeginUploadDisks(System.Collections.Generic.List<FileDiskInfo> files, System.AsyncCallback callback, object asyncState);
        
        string EndUploadDisks(System.IAsyncResult result);
    }
}
