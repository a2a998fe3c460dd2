namespace DorleTia.ServiceReferenceFile {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class FilesLoadClient : System.ServiceModel.ClientBase<IFilesLoad>, IFilesLoad {
        
        private System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate onBeginUploadDiskDelegate;
        
        private System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate onEndUploadDiskDelegate;
        
        private System.Threading.SendOrPostCallback onUploadDiskCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate onBeginGetCloneInfoDelegate;
        
        private System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate onEndGetCloneInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetCloneInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate onBeginFormatDriveDelegate;
        
        private System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate onEndFormatDriveDelegate;
        
        private System.Threading.SendOrPostCallback onFormatDriveCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate onBeginFixBCDFileRemoteDelegate;
        
        private System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate onEndFixBCDFileRemoteDelegate;
        
        private System.Threading.SendOrPostCallback onFixBCDFileRemoteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate onBeginUpdateProgressDelegate;
        
        private System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate onEndUpdateProgressDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateProgressCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate onBeginInitVirtEnvRemoteDelegate;
        
        private System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate onEndInitVirtEnvRemoteDelegate;
        
        private System.Threading.SendOrPostCallback onInitVirtEnvRemoteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate onBeginInitImageRemoteDelegate;
        
        private System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate onEndInitImageRemoteDelegate;
        
        private System.Threading.SendOrPostCallback onInitImageRemoteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate onBeginUploadDisksDelegate;
        
        private System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate onEndUploadDisksDelegate;
        
        private System.Threading.SendOrPostCallback onUploadDisksCompletedDelegate;
        
        public FilesLoadClient() {
        }
        
        public FilesLoadClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public FilesLoadClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FilesLoadClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FilesLoadClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<UploadDiskCompletedEventArgs> UploadDiskCompleted;
        
        public event System.EventHandler<GetCloneInfoCompletedEventArgs> GetCloneInfoCompleted;
        
        public event System.EventHandler<FormatDriveCompletedEventArgs> FormatDriveCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> FixBCDFileRemoteCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateProgressCompleted;
        
        public event System.EventHandler<InitVirtEnvRemoteCompletedEventArgs> InitVirtEnvRemoteCompleted;
        
        public event System.EventHandler<InitImageRemoteCompletedEventArgs> InitImageRemoteCompleted;
        
        public event System.EventHandler<UploadDisksCompletedEventArgs> UploadDisksCompleted;
        
        public DorleTia.ServiceReferenceFile.FileDiskInfo UploadDisk(DorleTia.ServiceReferenceFile.FileDiskInfo disk) {
            return base.Channel.UploadDisk(disk);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUploadDisk(DorleTia.ServiceReferenceFile.FileDiskInfo disk, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUploadDisk(disk, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DorleTia.ServiceReferenceFile.FileDiskInfo EndUploadDisk(System.IAsyncResult result) {
            return base.Channel.EndUploadDisk(result);
        }
        
        private System.IAsyncResult OnBeginUploadDisk(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DorleTia.ServiceReferenceFile.FileDiskInfo disk = ((DorleTia.ServiceReferenceFile.FileDiskInfo)(inValues[0]));
            return this.BeginUploadDisk(disk, callback, asyncState);
        }
        
        private object[] OnEndUploadDisk(System.IAsyncResult result) {
            DorleTia.ServiceReferenceFile.FileDiskInfo retVal = this.EndUploadDisk(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUploadDiskCompleted(object state) {
            if ((this.UploadDiskCompleted != null)) {
                System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs)(state));
                this.UploadDiskCompleted(this, new UploadDiskCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UploadDiskAsync(DorleTia.ServiceReferenceFile.FileDiskInfo disk) {
            this.UploadDiskAsync(disk, null);
        }
        
        public void UploadDiskAsync(DorleTia.ServiceReferenceFile.FileDiskInfo disk, object userState) {
            if ((this.onBeginUploadDiskDelegate == null)) {
                this.onBeginUploadDiskDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate(this.OnBeginUploadDisk);
            }
            if ((this.onEndUploadDiskDelegate == null)) {
                this.onEndUploadDiskDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate(this.OnEndUploadDisk);
            }
            if ((this.onUploadDiskCompletedDelegate == null)) {
                this.onUploadDiskCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUploadDiskCompleted);
            }
            base.InvokeAsync(this.onBeginUploadDiskDelegate, new object[] {
                        disk}, this.onEndUploadDiskDelegate, this.onUploadDiskCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<DorleTia.ServiceReferenceFile.FileDiskInfo> GetCloneInfo(string taskname) {
            return base.Channel.GetCloneInfo(taskname);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCloneInfo(string taskname, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCloneInfo(taskname, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<DorleTia.ServiceReferenceFile.FileDiskInfo> EndGetCloneInfo(System.IAsyncResult result) {
            return base.Channel.EndGetCloneInfo(result);
        }
        
        private System.IAsyncResult OnBeginGetCloneInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string taskname = ((string)(inValues[0]));
            return this.BeginGetCloneInfo(taskname, callback, asyncState);
        }
        
        private object[] OnEndGetCloneInfo(System.IAsyncResult result) {
            System.Collections.Generic.List<DorleTia.ServiceReferenceFile.FileDiskInfo> retVal = this.EndGetCloneInfo(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetCloneInfoCompleted(object state) {
            if ((this.GetCloneInfoCompleted != null)) {
                System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCloneInfoCompleted(this, new GetCloneInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCloneInfoAsync(string taskname) {
            this.GetCloneInfoAsync(taskname, null);
        }
        
        public void GetCloneInfoAsync(string taskname, object userState) {
            if ((this.onBeginGetCloneInfoDelegate == null)) {
                this.onBeginGetCloneInfoDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate(this.OnBeginGetCloneInfo);
            }
            if ((this.onEndGetCloneInfoDelegate == null)) {
                this.onEndGetCloneInfoDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate(this.OnEndGetCloneInfo);
            }
            if ((this.onGetCloneInfoCompletedDelegate == null)) {
                this.onGetCloneInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCloneInfoCompleted);
            }
            base.InvokeAsync(this.onBeginGetCloneInfoDelegate, new object[] {
                        taskname}, this.onEndGetCloneInfoDelegate, this.onGetCloneInfoCompletedDelegate, userState);
        }
        
        public string FormatDrive(DorleTia.ServiceReferenceFile.FileDiskInfo disk) {
            return base.Channel.FormatDrive(disk);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginFormatDrive(DorleTia.ServiceReferenceFile.FileDiskInfo disk, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFormatDrive(disk, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndFormatDrive(System.IAsyncResult result) {
            return base.Channel.EndFormatDrive(result);
        }
        
        private System.IAsyncResult OnBeginFormatDrive(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DorleTia.ServiceReferenceFile.FileDiskInfo disk = ((DorleTia.ServiceReferenceFile.FileDiskInfo)(inValues[0]));
            return this.BeginFormatDrive(disk, callback, asyncState);
        }
        
        private object[] OnEndFormatDrive(System.IAsyncResult result) {
            string retVal = this.EndFormatDrive(result);
            return new object[] {
                    retVal};
        }
        
        private void OnFormatDriveCompleted(object state) {
            if ((this.FormatDriveCompleted != null)) {
                System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs)(state));
                this.FormatDriveCompleted(this, new FormatDriveCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void FormatDriveAsync(DorleTia.ServiceReferenceFile.FileDiskInfo disk) {
            this.FormatDriveAsync(disk, null);
        }
        
        public void FormatDriveAsync(DorleTia.ServiceReferenceFile.FileDiskInfo disk, object userState) {
            if ((this.onBeginFormatDriveDelegate == null)) {
                this.onBeginFormatDriveDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate(this.OnBeginFormatDrive);
            }
            if ((this.onEndFormatDriveDelegate == null)) {
                this.onEndFormatDriveDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate(this.OnEndFormatDrive);
            }
            if ((this.onFormatDriveCompletedDelegate == null)) {
                this.onFormatDriveCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFormatDriveCompleted);
            }
            base.InvokeAsync(this.onBeginFormatDriveDelegate, new object[] {
                        disk}, this.onEndFormatDriveDelegate, this.onFormatDriveCompletedDelegate, userState);
        }
        
        public void FixBCDFileRemote(string jobid) {
            base.Channel.FixBCDFileRemote(jobid);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginFixBCDFileRemote(string jobid, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFixBCDFileRemote(jobid, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndFixBCDFileRemote(System.IAsyncResult result) {
            base.Channel.EndFixBCDFileRemote(result);
        }
        
        private System.IAsyncResult OnBeginFixBCDFileRemote(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string jobid = ((string)(inValues[0]));
            return this.BeginFixBCDFileRemote(jobid, callback, asyncState);
        }
        
        private object[] OnEndFixBCDFileRemote(System.IAsyncResult result) {
            this.EndFixBCDFileRemote(result);
            return null;
        }
        
        private void OnFixBCDFileRemoteCompleted(object state) {
            if ((this.FixBCDFileRemoteCompleted != null)) {
                System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs)(state));
                this.FixBCDFileRemoteCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void FixBCDFileRemoteAsync(string jobid) {
            this.FixBCDFileRemoteAsync(jobid, null);
        }
        
        public void FixBCDFileRemoteAsync(string jobid, object userState) {
            if ((this.onBeginFixBCDFileRemoteDelegate == null)) {
                this.onBeginFixBCDFileRemoteDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate(this.OnBeginFixBCDFileRemote);
            }
            if ((this.onEndFixBCDFileRemoteDelegate == null)) {
                this.onEndFixBCDFileRemoteDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate(this.OnEndFixBCDFileRemote);
            }
            if ((this.onFixBCDFileRemoteCompletedDelegate == null)) {
                this.onFixBCDFileRemoteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFixBCDFileRemoteCompleted);
            }
            base.InvokeAsync(this.onBeginFixBCDFileRemoteDelegate, new object[] {
                        jobid}, this.onEndFixBCDFileRemoteDelegate, this.onFixBCDFileRemoteCompletedDelegate, userState);
        }
        
        public void UpdateProgress(string jobid, string progress) {
            base.Channel.UpdateProgress(jobid, progress);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUpdateProgress(string jobid, string progress, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateProgress(jobid, progress, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndUpdateProgress(System.IAsyncResult result) {
            base.Channel.EndUpdateProgress(result);
        }
        
        private System.IAsyncResult OnBeginUpdateProgress(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string jobid = ((string)(inValues[0]));
            string progress = ((string)(inValues[1]));
            return this.BeginUpdateProgress(jobid, progress, callback, asyncState);
        }
        
        private object[] OnEndUpdateProgress(System.IAsyncResult result) {
            this.EndUpdateProgress(result);
            return null;
        }
        
        private void OnUpdateProgressCompleted(object state) {
            if ((this.UpdateProgressCompleted != null)) {
                System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateProgressCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateProgressAsync(string jobid, string progress) {
            this.UpdateProgressAsync(jobid, progress, null);
        }
        
        public void UpdateProgressAsync(string jobid, string progress, object userState) {
            if ((this.onBeginUpdateProgressDelegate == null)) {
                this.onBeginUpdateProgressDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate(this.OnBeginUpdateProgress);
            }
            if ((this.onEndUpdateProgressDelegate == null)) {
                this.onEndUpdateProgressDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate(this.OnEndUpdateProgress);
            }
            if ((this.onUpdateProgressCompletedDelegate == null)) {
                this.onUpdateProgressCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateProgressCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateProgressDelegate, new object[] {
                        jobid,
                        progress}, this.onEndUpdateProgressDelegate, this.onUpdateProgressCompletedDelegate, userState);
        }
        
        public bool InitVirtEnvRemote(int partindex, string jobid) {
            return base.Channel.InitVirtEnvRemote(partindex, jobid);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginInitVirtEnvRemote(int partindex, string jobid, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInitVirtEnvRemote(partindex, jobid, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndInitVirtEnvRemote(System.IAsyncResult result) {
            return base.Channel.EndInitVirtEnvRemote(result);
        }
        
        private System.IAsyncResult OnBeginInitVirtEnvRemote(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int partindex = ((int)(inValues[0]));
            string jobid = ((string)(inValues[1]));
            return this.BeginInitVirtEnvRemote(partindex, jobid, callback, asyncState);
        }
        
        private object[] OnEndInitVirtEnvRemote(System.IAsyncResult result) {
            bool retVal = this.EndInitVirtEnvRemote(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInitVirtEnvRemoteCompleted(object state) {
            if ((this.InitVirtEnvRemoteCompleted != null)) {
                System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs)(state));
                this.InitVirtEnvRemoteCompleted(this, new InitVirtEnvRemoteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void InitVirtEnvRemoteAsync(int partindex, string jobid) {
            this.InitVirtEnvRemoteAsync(partindex, jobid, null);
        }
        
        public void InitVirtEnvRemoteAsync(int partindex, string jobid, object userState) {
            if ((this.onBeginInitVirtEnvRemoteDelegate == null)) {
                this.onBeginInitVirtEnvRemoteDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate(this.OnBeginInitVirtEnvRemote);
            }
            if ((this.onEndInitVirtEnvRemoteDelegate == null)) {
                this.onEndInitVirtEnvRemoteDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate(this.OnEndInitVirtEnvRemote);
            }
            if ((this.onInitVirtEnvRemoteCompletedDelegate == null)) {
                this.onInitVirtEnvRemoteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInitVirtEnvRemoteCompleted);
            }
            base.InvokeAsync(this.onBeginInitVirtEnvRemoteDelegate, new object[] {
                        partindex,
                        jobid}, this.onEndInitVirtEnvRemoteDelegate, this.onInitVirtEnvRemoteCompletedDelegate, userState);
        }
        
        public string InitImageRemote(DorleTia.ServiceReferenceFile.FileDiskInfo fdi) {
            return base.Channel.InitImageRemote(fdi);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginInitImageRemote(DorleTia.ServiceReferenceFile.FileDiskInfo fdi, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInitImageRemote(fdi, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndInitImageRemote(System.IAsyncResult result) {
            return base.Channel.EndInitImageRemote(result);
        }
        
        private System.IAsyncResult OnBeginInitImageRemote(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DorleTia.ServiceReferenceFile.FileDiskInfo fdi = ((DorleTia.ServiceReferenceFile.FileDiskInfo)(inValues[0]));
            return this.BeginInitImageRemote(fdi, callback, asyncState);
        }
        
        private object[] OnEndInitImageRemote(System.IAsyncResult result) {
            string retVal = this.EndInitImageRemote(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInitImageRemoteCompleted(object state) {
            if ((this.InitImageRemoteCompleted != null)) {
                System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs)(state));
                this.InitImageRemoteCompleted(this, new InitImageRemoteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void InitImageRemoteAsync(DorleTia.ServiceReferenceFile.FileDiskInfo fdi) {
            this.InitImageRemoteAsync(fdi, null);
        }
        
        public void InitImageRemoteAsync(DorleTia.ServiceReferenceFile.FileDiskInfo fdi, object userState) {
            if ((this.onBeginInitImageRemoteDelegate == null)) {
                this.onBeginInitImageRemoteDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate(this.OnBeginInitImageRemote);
            }
            if ((this.onEndInitImageRemoteDelegate == null)) {
                this.onEndInitImageRemoteDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate(this.OnEndInitImageRemote);
            }
            if ((this.onInitImageRemoteCompletedDelegate == null)) {
                this.onInitImageRemoteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInitImageRemoteCompleted);
            }
            base.InvokeAsync(this.onBeginInitImageRemoteDelegate, new object[] {
                        fdi}, this.onEndInitImageRemoteDelegate, this.onInitImageRemoteCompletedDelegate, userState);
        }
        
        public string UploadDisks(System.Collections.Generic.List<DorleTia.ServiceReferenceFile.FileDiskInfo> files) {
            return base.Channel.UploadDisks(files);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUploadDisks(System.Collections.Generic.List<DorleTia.ServiceReferenceFile.FileDiskInfo> files, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUploadDisks(files, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndUploadDisks(System.IAsyncResult result) {
            return base.Channel.EndUploadDisks(result);
        }
        
        private System.IAsyncResult OnBeginUploadDisks(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.Generic.List<DorleTia.ServiceReferenceFile.FileDiskInfo> files = ((System.Collections.Generic.List<DorleTia.ServiceReferenceFile.FileDiskInfo>)(inValues[0]));
            return this.BeginUploadDisks(files, callback, asyncState);
        }
        
        private object[] OnEndUploadDisks(System.IAsyncResult result) {
            string retVal = this.EndUploadDisks(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUploadDisksCompleted(object state) {
            if ((this.UploadDisksCompleted != null)) {
                System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFilesLoad>.InvokeAsyncCompletedEventArgs)(state));
                this.UploadDisksCompleted(this, new UploadDisksCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UploadDisksAsync(System.Collections.Generic.List<DorleTia.ServiceReferenceFile.FileDiskInfo> files) {
            this.UploadDisksAsync(files, null);
        }
        
        public void UploadDisksAsync(System.Collections.Generic.List<DorleTia.ServiceReferenceFile.FileDiskInfo> files, object userState) {
            if ((this.onBeginUploadDisksDelegate == null)) {
                this.onBeginUploadDisksDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.BeginOperationDelegate(this.OnBeginUploadDisks);
            }
            if ((this.onEndUploadDisksDelegate == null)) {
                this.onEndUploadDisksDelegate = new System.ServiceModel.ClientBase<IFilesLoad>.EndOperationDelegate(this.OnEndUploadDisks);
            }
            if ((this.onUploadDisksCompletedDelegate == null)) {
                this.onUploadDisksCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUploadDisksCompleted);
            }
            base.InvokeAsync(this.onBeginUploadDisksDelegate, new object[] {
                        files}, this.onEndUploadDisksDelegate, this.onUploadDisksCompletedDelegate, userState);
        }
    }
}
