/*
 * Carry the results of the file service's asynchronous calls to their Completed handlers. Each
 * class wraps the object[] handed in by the proxy, where element 0 holds the call's return value.
 * Result calls RaiseExceptionIfNecessary before the cast, so reading it rethrows a failed call's
 * error, or throws if the call was cancelled, instead of returning a value.
 */
namespace DorleTia.ServiceReferenceFile {

    public partial class UploadDiskCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The service reply as given by the proxy; only index 0 is read.
        /// </summary>
        private object[] results;

        public UploadDiskCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public FileDiskInfo Result {
            get {
                // Throws a TargetInvocationException wrapping the call's error, or an
                // InvalidOperationException when the call was cancelled.
                base.RaiseExceptionIfNecessary();
                return ((FileDiskInfo)(this.results[0]));
            }
        }
    }

    public partial class GetCloneInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetCloneInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.Collections.Generic.List<FileDiskInfo> Result {
            get {
                base.RaiseExceptionIfNecessary();
                // The cast must match the reply type exactly; any other element type throws
                // InvalidCastException.
                return ((System.Collections.Generic.List<FileDiskInfo>)(this.results[0]));
            }
        }
    }

    public partial class FormatDriveCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public FormatDriveCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class InitVirtEnvRemoteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public InitVirtEnvRemoteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                // Unboxes the reply, so a null element 0 throws here rather than giving false.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class InitImageRemoteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public InitImageRemoteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class UploadDisksCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public UploadDisksCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

}
