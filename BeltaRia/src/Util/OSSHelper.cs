/*
 * Uploads a local disk image file to an OSS bucket in parts, then imports the finished object as
 * an ECS image, reporting each stage through the caller's ProgressCallback. One shared instance
 * holds the keys stored by Login, the last error text, and the part size and thread count used for
 * new uploads. MultipartUploadFile works out the parts, queues the missing ones and starts worker
 * threads that share one UploadState. The last worker to end either reports the failure or
 * completes the upload and runs Import on its own thread. An XML record file keeps each started
 * upload's id, file path, part size and image info until completion, so a resume can reuse the
 * part size.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

using Aliyun.Acs.Core;
using Aliyun.Acs.Core.Profile;
using Aliyun.OSS;

namespace BeltaRia.Util
{
    #region OSSHelper

    /// <summary>
    /// 阿里云OSS接口工具类: the login, the bucket list, the multipart upload of an image file and
    /// the import of the uploaded object as an ECS image.
    /// </summary>
    public class OSSHelper
    {
        #region enum ProgressStatus, delegate ProgressCallback, class MultiUploadInfo, UploadRecord

        /// <summary>
        /// The Clone* values are reported by the export (TaskItem); the upload reports Uploading,
        /// then CloneFinished once the object is complete, then the import values.
        /// </summary>
        public enum ProgressStatus
        {
            Ready,
            CloneConnecting,
            CloneConnectFailed,
            CloneBegin,
            Cloneing,
            CloneFinished,
            CloneStoped,
            Uploading,
            UploadStoped,
            Importing,
            ImportStoped,
            /// <summary>
            /// ImportStoped covers failures up to the import request; ImportedCreateStoped covers
            /// failures while the import task is being followed.
            /// </summary>
            ImportedCreateBegin,
            ImportedCreating,
            ImportedCreateStoped,
            Finished
        }

        /// <summary>
        /// Uploading: total and complete count parts; ImportedCreating: the task's progress out of
        /// 100. On the *Stoped values ErrorMsg already holds the reason.
        /// </summary>
        public delegate void ProgressCallback(object param, long total, long complete, ProgressStatus status);

        public class MultiUploadInfo
        {
            /// <summary>
            /// Copies the arguments unchanged; UploadId, IsUploadCompleted and IsImported start
            /// unset and are filled in by MultipartUploadFile and the worker threads.
            /// </summary>
            public MultiUploadInfo(TaskInfo relatedTaskInfo, string filePath, string bucketName, string regionId, string objectName,
                long partSize, int threadCount, ProgressCallback callback, object param, bool isResume, ECSHelper.ImageInfo imageInfo)
            {
                RelatedTaskInfo = relatedTaskInfo;
                FilePath = filePath;
                BucketName = bucketName;
                RegionId = regionId;
                ObjectName = objectName;
                PartSize = partSize;
                ThreadCount = threadCount;
                Callback = callback;
                Param = param;
                IsResume = isResume;
                ImageInfo = imageInfo;
            }

            public TaskInfo RelatedTaskInfo { get; private set; }
            public string FilePath { get; private set; }
            public string BucketName { get; private set; }
            public string RegionId { get; private set; } // cn-hangzhou: the bucket's location without "oss-"
            public string ObjectName { get; private set; }
            /// <summary>
            /// Settable inside the assembly because a new upload may enlarge it to stay within
            /// MaxPartCount.
            /// </summary>
            public long PartSize { get; internal set; }
            public int ThreadCount { get; private set; }
            public ProgressCallback Callback { get; private set; }
            public object Param { get; private set; }
            public bool IsResume { get; private set; }
            public ECSHelper.ImageInfo ImageInfo { get; private set; }
            /// <summary>Given for a resume; set by MultipartUploadFile for a new upload.</summary>
            public string UploadId { get; set; }
            /// <summary>
            /// Set by the worker that completes the upload just before its CloneFinished report;
            /// IsImported is set just before Finished.
            /// </summary>
            public bool IsUploadCompleted { get; internal set; }
            public bool IsImported { get; internal set; }
        }

        /// <summary>
        /// What an upload began with, kept in upload_records.xml beside the program until the
        /// upload completes, so a later run can resume it.
        /// </summary>
        public class UploadRecord
        {
            public string UploadId { get; set; }
            public string FilePath { get; set; }
            public long PartSize { get; set; }
            public ECSHelper.ImageInfo ImageInfo { get; set; }
        }

        #endregion

        /// <summary>The service takes at most this many parts for one object.</summary>
        public const int MaxPartCount = 10000;

        /// <summary>
        /// There is a single instance, so the stored keys, ErrorMsg and the upload settings are
        /// common to every caller and every running upload.
        /// </summary>
        public static OSSHelper Instance { get; } = new OSSHelper();

        private OSSHelper()
        {
        }

        public bool IsLogin { get; private set; }
        public string AccessId { get; private set; }
        public string SecretKey { get; private set; }
        /// <summary>
        /// The last failure's text; every call that starts work clears it to "".
        /// </summary>
        public string ErrorMsg { get; private set; } = "";
        /// <summary>Bytes per part and parallel part uploads, read when an upload starts.</summary>
        public long PartSize { get; set; } = 1024 * 1024;
        /// <summary>
        /// At least one thread runs even when this is zero or less, because the count is clamped
        /// with Math.Max(1, ...).
        /// </summary>
        public int ThreadCount { get; set; } = 1;

        /// <summary>
        /// Region used for the login check and GetBuckets, and the fallback for buckets that
        /// GetBuckets has not yet seen.
        /// </summary>
        private string _regionId = "cn-hangzhou";
        /// <summary>
        /// Maps a bucket name to its region id, filled by GetBuckets: a Location of oss-cn-hangzhou
        /// is stored as cn-hangzhou.
        /// </summary>
        private readonly Dictionary<string, string> _bucketRegions = new Dictionary<string, string>();
        /// <summary>
        /// Static because the record file is shared by the whole process; it guards every
        /// read-modify-write of that file.
        /// </summary>
        private static readonly object _recordLock = new object();

        private static OssClient NewClient(string regionId, string accessId, string secretKey)
        {
            // Builds the regional HTTPS endpoint from the region id, so each client reaches the
            // buckets of that region.
            return new OssClient("https://oss-" + regionId + ".aliyuncs.com", accessId, secretKey);
        }

        /// <summary>
        /// Checks the keys by listing the buckets and keeps them on success.
        /// </summary>
        public bool Login(string accessId, string secretKey, string region)
        {
            try
            {
                // Listing the buckets only checks the keys; the result is discarded, and the keys
                // are stored only if the call does not throw.
                NewClient(region, accessId, secretKey).ListBuckets();
                AccessId = accessId;
                SecretKey = secretKey;
                _regionId = region;
                IsLogin = true;
                ErrorMsg = "";
                return true;
            }
            catch (Exception ex)
            {
                // On failure, the previously stored keys and IsLogin are left as they were.
                ErrorMsg = "Login Exception: Message=" + ex.Message;
                LogHelper.Error("OSS login failed", ex);
                return false;
            }
        }

        public void Logout()
        {
            // Only the keys and the flag are cleared; _regionId, the bucket region map and the
            // upload record file stay.
            IsLogin = false;
            AccessId = null;
            SecretKey = null;
        }

        /// <summary>
        /// Returns a two-column table (Name, Location such as oss-cn-hangzhou), or null on failure.
        /// </summary>
        public DataTable GetBuckets(string accessId, string secretKey)
        {
            try
            {
                // Uses the keys passed in rather than the stored ones, so it works before Login;
                // the endpoint region is _regionId.
                var buckets = NewClient(_regionId, accessId, secretKey).ListBuckets();
                DataTable dt = new DataTable();
                dt.Columns.Add(new DataColumn("Name", typeof(string)));
                dt.Columns.Add(new DataColumn("Location", typeof(string)));
                foreach (var b in buckets)
                {
                    dt.Rows.Add(b.Name, b.Location);
                    // Storing each bucket's region lets later listings and uploads build a client
                    // for that bucket's own region.
                    _bucketRegions[b.Name] = b.Location.Replace("oss-", "");
                }
                ErrorMsg = "";
                return dt;
            }
            catch (Exception ex)
            {
                ErrorMsg = "GetBuckets Exception: Message=" + ex.Message;
                LogHelper.Error("GetBuckets failed", ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the bucket's unfinished uploads (UploadId, Key), or null on failure.
        /// </summary>
        public DataTable GetMultipartUploadList(string bucketName)
        {
            try
            {
                string regionId;
                // If GetBuckets has not yet seen this bucket, the login region is tried instead.
                if (!_bucketRegions.TryGetValue(bucketName, out regionId))
                    regionId = _regionId;
                // Uses the keys stored by Login; without a login, both are null.
                var listing = NewClient(regionId, AccessId, SecretKey).ListMultipartUploads(new ListMultipartUploadsRequest(bucketName));
                DataTable dt = new DataTable();
                dt.Columns.Add(new DataColumn("UploadId", typeof(string)));
                dt.Columns.Add(new DataColumn("Key", typeof(string)));
                foreach (var u in listing.MultipartUploads)
                    dt.Rows.Add(u.UploadId, u.Key);
                ErrorMsg = "";
                return dt;
            }
            catch (Exception ex)
            {
                ErrorMsg = "GetMultipartUploadList Exception: Message=" + ex.Message;
                LogHelper.Error("GetMultipartUploadList failed", ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the local file the upload began with and its image info, or null (info null)
        /// when this program holds no record of it.
        /// </summary>
        public string GetUploadRecord(string uploadId, out ECSHelper.ImageInfo info)
        {
            // Reads the record file again on every call, so records saved earlier in this run are
            // found as well.
            var record = LoadRecords().Find(r => r.UploadId == uploadId);
            info = record == null ? null : record.ImageInfo;
            return record == null ? null : record.FilePath;
        }

        /// <summary>
        /// Starts a new upload with PartSize and ThreadCount; returns null with ErrorMsg set when
        /// it could not start.
        /// </summary>
        public MultiUploadInfo MultipartUploadFile(TaskInfo task, string filePath, string bucketName, string regionId, string objectName,
            ProgressCallback callback, object param, ECSHelper.ImageInfo imageInfo)
        {
            // PartSize and ThreadCount are copied now, so later changes affect only uploads
            // started afterwards.
            var info = new MultiUploadInfo(task, filePath, bucketName, regionId, objectName, PartSize, ThreadCount, callback, param, false, imageInfo);
            return MultipartUploadFile(info) ? info : null;
        }

        /// <summary>
        /// Goes on with an unfinished upload, in the part size it began with, sending only the
        /// parts the service does not hold.
        /// </summary>
        public MultiUploadInfo ResumeMultipartUploadFile(TaskInfo task, string filePath, string bucketName, string regionId, string objectName,
            ProgressCallback callback, object param, string uploadId, ECSHelper.ImageInfo imageInfo)
        {
            var record = LoadRecords().Find(r => r.UploadId == uploadId);
            // The recorded part size keeps part boundaries where the earlier run put them; without
            // a record, or with a size of 0 or less, the current PartSize is used.
            long partSize = record != null && record.PartSize > 0 ? record.PartSize : PartSize;
            var info = new MultiUploadInfo(task, filePath, bucketName, regionId, objectName, partSize, ThreadCount, callback, param, true, imageInfo);
            // The service-side id of the upload being continued; MultipartUploadFile lists its
            // parts instead of starting a new upload.
            info.UploadId = uploadId;
            return MultipartUploadFile(info) ? info : null;
        }

        /// <summary>
        /// Starts the part threads (registered with the task, so TaskInfo.Stop stops them) and
        /// returns; the last thread to finish completes the upload and runs the import.
        /// </summary>
        public bool MultipartUploadFile(MultiUploadInfo info)
        {
            ErrorMsg = "";
            try
            {
                var client = NewClient(info.RegionId, AccessId, SecretKey);
                long fileLength = new FileInfo(info.FilePath).Length;
                // A new upload whose part count would exceed MaxPartCount gets a larger part size;
                // a resume keeps its size so parts already sent stay aligned. Example: a
                // 10737418240-byte file at 1 MiB needs 10240 parts, so PartSize becomes
                // ceil(10737418240 / 10000) = 1073742, and partCount then comes to 10000.
                if (!info.IsResume && (fileLength + info.PartSize - 1) / info.PartSize > MaxPartCount)
                    info.PartSize = (fileLength + MaxPartCount - 1) / MaxPartCount;
                // Ceiling division, so the last part holds the remainder; an empty file gives 0
                // parts.
                int partCount = (int)((fileLength + info.PartSize - 1) / info.PartSize);
                // Set before the record is saved, so both the record and the later Import carry
                // the bucket region and object name.
                info.ImageInfo.Region = info.RegionId;
                info.ImageInfo.DiskDeviceMapping1OSSObject = info.ObjectName;

                var state = new UploadState { Client = client, FileLength = fileLength, PartCount = partCount };
                if (info.IsResume)
                {
                    // Only held parts whose number is in range and whose size matches the local
                    // part length count as done; all others are uploaded again under their own
                    // numbers.
                    var parts = client.ListParts(new ListPartsRequest(info.BucketName, info.ObjectName, info.UploadId)).Parts;
                    state.Done.AddRange(parts.Where(p => p.PartNumber <= partCount && p.Size == PartLength(info, state, p.PartNumber))
                        .Select(p => p.PartETag));
                }
                else
                {
                    info.UploadId = client.InitiateMultipartUpload(new InitiateMultipartUploadRequest(info.BucketName, info.ObjectName)).UploadId;
                    // Saved as soon as the upload id exists, so a run that ends before completion
                    // leaves a record that a resume can use.
                    SaveRecord(new UploadRecord { UploadId = info.UploadId, FilePath = info.FilePath, PartSize = info.PartSize, ImageInfo = info.ImageInfo });
                }
                // Part numbers are 1-based and queued in ascending order, so threads take the
                // lowest missing part first.
                for (int n = 1; n <= partCount; n++)
                {
                    if (!state.Done.Any(p => p.PartNumber == n))
                        state.Pending.Enqueue(n);
                }

                // Running is set to the full count before any thread starts, so a quick thread's
                // decrement cannot reach 0 early. At least one thread always starts: a resume with
                // every part held gives Min(4, 0) = 0, then 1, and that thread finds the queue
                // empty and goes straight to completing the upload.
                int threadCount = state.Running = Math.Max(1, Math.Min(info.ThreadCount, state.Pending.Count));
                for (int i = 0; i < threadCount; i++)
                {
                    Thread t = new Thread(() => UploadParts(info, state));
                    t.IsBackground = true;
                    // Registered before Start, so the task can stop the thread from the moment it
                    // runs.
                    info.RelatedTaskInfo.AddThread(t);
                    t.Start();
                }
                // True only means the threads are running; the outcome arrives through the
                // callback.
                return true;
            }
            catch (Exception ex)
            {
                // Failures that happen before any thread starts are reported here, as
                // UploadStoped, through the same callback.
                Fail(info, "MultipartUploadFile Exception: Message=" + ex.Message, ProgressStatus.UploadStoped, ex);
                return false;
            }
        }

        /// <summary>
        /// Shared by all worker threads of one upload: Pending and Done are used under lock(state),
        /// Running changes only through Interlocked, and Error keeps the first exception.
        /// </summary>
        private class UploadState
        {
            public OssClient Client;
            public long FileLength;
            public int PartCount;
            public int Running;
            public Exception Error;
            public readonly Queue<int> Pending = new Queue<int>();
            public readonly List<PartETag> Done = new List<PartETag>();
        }

        /// <summary>
        /// Bytes in a 1-based part: a full PartSize except for the last part. Example: a 10-byte
        /// file with PartSize 4 gives parts of 4, 4 and 2 bytes (part 3 is min(4, 10 - 8) = 2).
        /// </summary>
        private static long PartLength(MultiUploadInfo info, UploadState state, int partNumber)
        {
            return Math.Min(info.PartSize, state.FileLength - (partNumber - 1) * info.PartSize);
        }

        private void UploadParts(MultiUploadInfo info, UploadState state)
        {
            bool last = false;
            try
            {
                // Each thread opens its own read stream, so seeking to one part does not move
                // another thread's position.
                using (var fs = new FileStream(info.FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    while (true)
                    {
                        int n;
                        lock (state)
                        {
                            // Once any thread has failed, the others stop taking new parts; parts
                            // already in flight still finish.
                            if (state.Error != null || state.Pending.Count == 0)
                                break;
                            n = state.Pending.Dequeue();
                        }
                        // Part n starts at (n-1)*PartSize: with 4 MiB parts, part 3 starts at 8
                        // MiB.
                        fs.Position = (n - 1) * info.PartSize;
                        var req = new UploadPartRequest(info.BucketName, info.ObjectName, info.UploadId)
                        {
                            InputStream = fs,
                            PartSize = PartLength(info, state, n),
                            PartNumber = n
                        };
                        var res = state.Client.UploadPart(req);
                        lock (state)
                        {
                            state.Done.Add(res.PartETag);
                            // Reporting under the lock keeps the complete counts in order and
                            // stops two reports of one upload from overlapping. Done also holds
                            // parts kept from a resume, so on a resume the count starts above 0.
                            info.Callback(info.Param, state.PartCount, state.Done.Count, ProgressStatus.Uploading);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the first failure is kept; later failures from other threads are dropped.
                Interlocked.CompareExchange(ref state.Error, ex, null);
            }
            finally
            {
                // Only the last thread to end goes on, so no part's report follows its report of
                // the first failure. No lock here: under Mono a stopped (aborted) thread is
                // aborted again when it waits for one.
                last = Interlocked.Decrement(ref state.Running) == 0;
                if (last && state.Error != null)
                    Fail(info, "MultipartUploadFile Exception: Message=" + state.Error.Message, ProgressStatus.UploadStoped, state.Error);
            }
            // Threads that are not last stop here, and so does a last thread after it has reported
            // a failure.
            if (!last || state.Error != null)
                return;
            try
            {
                var complete = new CompleteMultipartUploadRequest(info.BucketName, info.ObjectName, info.UploadId);
                // Threads finish parts out of order, so the tags are sorted into ascending part
                // number for the completion request.
                foreach (var tag in state.Done.OrderBy(p => p.PartNumber))
                    complete.PartETags.Add(tag);
                state.Client.CompleteMultipartUpload(complete);
                // The record is removed only after completion succeeds, so a failed completion can
                // still be resumed.
                DeleteRecord(info.UploadId);
                info.IsUploadCompleted = true;
                // Here CloneFinished means the object is complete, with total and complete both
                // equal to the part count.
                info.Callback(info.Param, state.PartCount, state.PartCount, ProgressStatus.CloneFinished);
            }
            catch (Exception ex)
            {
                Fail(info, "MultipartUploadFile Exception: Message=" + ex.Message, ProgressStatus.UploadStoped, ex);
                return;
            }
            // Runs on the same worker thread, after the upload has been marked complete.
            Import(info);
        }

        /// <summary>
        /// Imports the uploaded object as an image in the bucket's region and follows the import
        /// task until it is Finished or Failed.
        /// </summary>
        private void Import(MultiUploadInfo info)
        {
            // Failures before the import request succeeds report ImportStoped; from then on they
            // report ImportedCreateStoped.
            var status = ProgressStatus.ImportStoped;
            try
            {
                // The ECS client uses the bucket's region, where the uploaded object lies.
                var ecs = new ECSHelper(new DefaultAcsClient(DefaultProfile.GetProfile(info.RegionId, AccessId, SecretKey)));
                info.Callback(info.Param, 0, 0, ProgressStatus.Importing);
                var res = ecs.ImportImage(info.ImageInfo);
                if (res == null)
                {
                    Fail(info, ecs.ErrorMsg, status, null);
                    return;
                }
                status = ProgressStatus.ImportedCreateStoped;
                // From here on the total is 100, so complete is a percentage.
                info.Callback(info.Param, 100, 0, ProgressStatus.ImportedCreateBegin);
                while (true)
                {
                    // Polled every two seconds with no limit, until the task is Finished or Failed
                    // or a query fails.
                    var attr = ecs.GetImportTaskProcess(res.TaskId, res.RegionId);
                    if (attr == null)
                    {
                        Fail(info, ecs.ErrorMsg, status, null);
                        return;
                    }
                    if (attr.TaskStatus == "Finished")
                        break;
                    if (attr.TaskStatus == "Failed")
                    {
                        Fail(info, "Import task " + res.TaskId + " of image " + res.ImageId + " failed", status, null);
                        return;
                    }
                    int process;
                    // A process of 45% gives 45; a null or unparsable value gives 0, since
                    // TryParse sets 0 on failure.
                    int.TryParse((attr.TaskProcess ?? "").TrimEnd('%'), out process);
                    info.Callback(info.Param, 100, process, ProgressStatus.ImportedCreating);
                    Thread.Sleep(2000);
                }
                info.IsImported = true;
                info.Callback(info.Param, 100, 100, ProgressStatus.Finished);
            }
            catch (Exception ex)
            {
                Fail(info, "Import Exception: Message=" + ex.Message, status, ex);
            }
        }

        /// <summary>ErrorMsg is set before the failure is reported.</summary>
        private void Fail(MultiUploadInfo info, string msg, ProgressStatus status, Exception ex)
        {
            // ErrorMsg belongs to the shared instance, so when several uploads run it holds
            // whichever failure came last.
            ErrorMsg = msg;
            info.Callback(info.Param, 0, 0, status);
            LogHelper.Error(msg, ex);
        }

        #region upload records

        private static string RecordFile
        {
            // Kept beside the program rather than in the working directory, so it is found
            // whatever directory the program starts from.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "upload_records.xml"); }
        }

        private static List<UploadRecord> LoadRecords()
        {
            lock (_recordLock)
            {
                // With no file yet there are no records, so an empty list is returned.
                if (!File.Exists(RecordFile))
                    return new List<UploadRecord>();
                using (var fs = File.OpenRead(RecordFile))
                    return (List<UploadRecord>)new XmlSerializer(typeof(List<UploadRecord>)).Deserialize(fs);
            }
        }

        private static void SaveRecords(List<UploadRecord> records)
        {
            // File.Create truncates, so the whole list is rewritten each time; callers hold
            // _recordLock around the load, change and save.
            using (var fs = File.Create(RecordFile))
                new XmlSerializer(typeof(List<UploadRecord>)).Serialize(fs, records);
        }

        private static void SaveRecord(UploadRecord record)
        {
            lock (_recordLock)
            {
                // LoadRecords takes _recordLock again; the lock is reentrant for the same thread,
                // so this does not block.
                var records = LoadRecords();
                records.Add(record);
                SaveRecords(records);
            }
        }

        private static void DeleteRecord(string uploadId)
        {
            lock (_recordLock)
            {
                var records = LoadRecords();
                // Removes every record with this id; if none match, the file is still rewritten
                // unchanged.
                records.RemoveAll(r => r.UploadId == uploadId);
                SaveRecords(records);
            }
        }

        #endregion
    }

    #endregion
}
