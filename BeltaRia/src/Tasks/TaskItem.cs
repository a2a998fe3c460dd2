/*
 * Tracks one migration task and its disk-export jobs, turning each job's export, upload and
 * image-import progress into a status and a progress message. A periodic caller runs
 * tmr_CheckStatus, which checks exports through the Linux or Windows check, then starts a thread
 * running UploadandImportImage for each exported job when isOssUp is set. The task's overall
 * status is derived from the job statuses on every pass. ImportProgressCallback is shared by the
 * export checks and the OSS upload, and writes the job's ProgressMsg.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BeltaRia.Util;
using System.IO;
using System.Threading;
using Tamir.SharpSsh.jsch;
using Tamir.SharpSsh;

namespace BeltaRia.Tasks
{
    class TaskItem
    {
        public int taskID;//任务ID，递增
        public List<JobItem> JobList;
        public string src = null, dest = null;
        public string host = " ";
        public string user = " ";
        public string password = " ";
        public string UserIdentityFile = " ";
        private TaskStatus status;//整个任务的状态。根据job状态自动确定
        public DateTime starttime, endtime;
        public string ostype;
        public bool isOssUp;
        public TaskInfo RelatedTaskInfo;
        private int currentJobID=0;
        /// <summary>
        /// Each read increments before returning, so successive reads hand out 1, 2, 3 and so on;
        /// assigning a value makes the next read return that value plus one.
        /// </summary>
        public int CurrentJobID
        {
            get
            {
                this.currentJobID++;
                return currentJobID;
            }
            set { currentJobID = value; }
        }
        public TaskStatus AllStatus
        {
            get { return status; }
            // Moving to failed or finished stamps endtime, so GetEndtime shows "-" until the task
            // ends one way or the other.
            set {
                status = value;
                if (value == TaskStatus.TS_FAILED || value == TaskStatus.TS_FINISH){
                    
                    this.endtime = DateTime.Now;
                }
            }
        }
        /// <summary>
        /// Joins the job IDs with commas, e.g. jobs 3 and 4 give "3,4"; a null or empty list gives
        /// "".
        /// </summary>
        public string GetJobs()
        {
            string jobs = "";
            if (JobList != null)
            {
                foreach (JobItem j in JobList)
                {
                    jobs += j.jobID + ",";
                }
            }
            return jobs.TrimEnd(new char[]{','});
        }
        public void AddJob(JobItem ji)
        {
            if (JobList == null)
            {
                JobList = new List<JobItem>();
            }
            JobList.Add(ji);
        }
        public string TaskBegin()
        {
            return null;
        }
        public void TaskEnd()
        {
        }
        /// <summary>
        /// D4 pads to at least four digits and the width is a minimum, so taskID 7 gives
        /// "Task-0007" and 12345 gives "Task-12345"; TaskMgr.GetTaskByName matches against this
        /// exact form.
        /// </summary>
        public string GetTaskName()
        {
            return "Task-" + string.Format("{0,-4:D4}", taskID);
        }

        public string GetStarttime()
        {
            // An unset DateTime equals MinValue and fails this test, so a task that never started
            // shows "-".
            if (DateTime.MinValue < starttime)
            {
                return starttime.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else return "-";
        }

        public string GetEndtime()
        {
            if (DateTime.MinValue < endtime)
            {
                return endtime.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else return "-";
        }
     
        #region 上传到OSS并且生成镜像相关函数

        /// <summary>
        /// Maps an export or upload stage to the text stored in job.ProgressMsg; stages not listed
        /// keep the "preparing" text.
        /// </summary>
        private void ImportProgressCallback(object param,long total, long complete, OSSHelper.ProgressStatus status)
        {
            // The job arrives as the untyped callback state; a non-JobItem argument leaves job
            // null and the final assignment throws.
            JobItem job = param as JobItem;
            string msg = "准备中...";
            switch (status)
            {
                case OSSHelper.ProgressStatus.Ready:
                    msg = "准备中...";
                    break;
                case OSSHelper.ProgressStatus.CloneConnecting:
                    msg = "连接中...";
                    break;
                case OSSHelper.ProgressStatus.CloneConnectFailed:
                    msg = "连接失败";
                    break;
                case OSSHelper.ProgressStatus.CloneBegin:
                    msg = "导出中...";
                    break;
                case OSSHelper.ProgressStatus.Cloneing:
                    msg = string.Format("导出中：{0}",CommonHelper.GetSizeString(complete));
                    break;
                case OSSHelper.ProgressStatus.Uploading:
                    // With a zero total the percentage cannot be computed, so the message stays at
                    // its default; e.g. 512 of 2048 gives "25.00%".
                    if (total == 0)
                        break;
                    double uploadPercent = ((double)complete / total) * 100;
                    msg = string.Format("上传中：{0:0.00}%",uploadPercent);
                    break;
                case OSSHelper.ProgressStatus.CloneFinished:
                    msg = string.Format("导出完成！");
                    break;
                case OSSHelper.ProgressStatus.Importing:
                    msg = string.Format("开始导入中...");
                    break;
                case OSSHelper.ProgressStatus.ImportedCreating:
                    if (total == 0)
                        msg = string.Format("导入创建中...");
                    else
                    {
                        double importedPercent = ((double)complete / total) * 100;
                        msg = string.Format("导入创建中：{0:0.00}%",importedPercent);
                    }
                    break;
                case OSSHelper.ProgressStatus.CloneStoped:
                    msg = string.Format("导出异常");
                    break;
                case OSSHelper.ProgressStatus.UploadStoped:
                    msg = string.Format("上传异常");
                    // Keeps the OSS error on the job so that UploadandImportImage can copy it into
                    // errorMsg when it sees the upload fail.
                    job.uploadErrorMsg = OSSHelper.Instance.ErrorMsg;
                    break;
                case OSSHelper.ProgressStatus.ImportStoped:
                    msg = string.Format("导入异常");
                    break;
                case OSSHelper.ProgressStatus.ImportedCreateStoped:
                    msg = string.Format("导入创建异常");
                    break;
                case OSSHelper.ProgressStatus.ImportedCreateBegin:
                    msg = string.Format("开始导入创建");
                    break;
                case OSSHelper.ProgressStatus.Finished:
                    msg = string.Format("导入完成!");
                    break;
            }
            job.ProgressMsg = msg;
        }


        /// <summary>
        /// 定时检查job的状态
        /// </summary>
        internal void tmr_CheckStatus()
        {

            // JobList must be non-null here, since foreach over null throws.
            int failcount = 0, finishcount = 0;
            foreach (JobItem ji in JobList)
            {

                // Depends on the order of JobStatus values: every status below JS_CLONE_FINISH
                // counts as still exporting and is checked on each pass.
                if (ji.Status
                        < JobStatus.JS_CLONE_FINISH)
                {
                    try
                    {
                        if (ostype.Equals("linux"))
                        {
                            checkLinuxExportStatus(ji);}
                        else if (ostype.Equals("windows"))
                        {
                            checkWinExportStatus(ji);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("tmr_CheckStatus:" + ex.Message, null);
                        ji.Status = JobStatus.JS_FAILED;

                    }
                }
                else if (ji.Status == JobStatus.JS_CLONE_FINISH)
                {
                    LogHelper.Info("job执行导出完成", null);
                    // Without an OSS upload the exported job is finished, and this return ends the
                    // whole pass at once, so later jobs and the task status wait for the next
                    // call.
                    if (!isOssUp)
                    {
                        ji.Status = JobStatus.JS_FINISH;
                        return;
                    }
                    LogHelper.Info("上传OSS", null);
                    // Moving to JS_UPLOADING before the thread starts keeps later passes out of
                    // this branch, so each job starts its upload only once.
                    ji.Status = JobStatus.JS_UPLOADING;
                    Thread t = new Thread(
                       () => UploadandImportImage(RelatedTaskInfo,ji,this.JobList.Count,ji.DiskIndex, ImportProgressCallback)); 
                    // The thread is registered with the related TaskInfo before it starts, so that
                    // object holds every upload thread it owns.
                    RelatedTaskInfo.AddThread(t);

                    t.Start(); 
                }
                else if (ji.Status == JobStatus.JS_UPLOAD_FINISH)
                {
                    LogHelper.Info("上传OSS 完成", null);

                }

                

                if (ji.Status == JobStatus.JS_FAILED)
                {
                    failcount++;
                }
                else if (ji.Status == JobStatus.JS_FINISH)
                {
                    finishcount++;
                }
            }
            // An empty list also matches, since 0 equals Count. With 3 jobs, 1 failed and 2
            // finished, neither count reaches 3 and the task stays processing.
            if (failcount == JobList.Count)
            {
                AllStatus = TaskStatus.TS_FAILED;
            }
            else if (finishcount == JobList.Count)
            {
                AllStatus = TaskStatus.TS_FINISH;
    
            }
            else
            {
                AllStatus = TaskStatus.TS_PROCESSING;
            }
        }



        /// <summary>
        /// Reads the remote export state from the log file named after the job's port, e.g. port
        /// 2201 gives "p2v_2201.txt".
        /// </summary>
        private void checkLinuxExportStatus(JobItem jobItem)
        {
            LinuxCmdHelper linuxCmdHelper = this.RelatedTaskInfo.GetLinuxCmdHelper();
            //检查进度文件
            //SUCCEED FAILED 获取错误。

            String p2vLogFileName = "p2v_" + jobItem.port + ".txt";
            
            String CloneStatus;
            // The result "FAILED", "SUCCEED" or "" picks the branch below; any other value leaves
            // the job as it is until the next check.
            String result = linuxCmdHelper.CheckP2VStatus(p2vLogFileName, out CloneStatus);

            //检查是否已经有了成功或者失败的部分
            if (result.Equals("FAILED"))
            {
                jobItem.Status = JobStatus.JS_FAILED;
                jobItem.errorMsg = linuxCmdHelper.GetP2VFaildInfo(p2vLogFileName);
                // On failure the error text is taken from the same log and the job's local process
                // is killed before the stop is reported.
                Utils.KillProcess(jobItem.pid);
                ImportProgressCallback(jobItem, 0, 0, OSSHelper.ProgressStatus.CloneStoped);
            }
            else if (result.Equals("SUCCEED"))
            {
                jobItem.Status = JobStatus.JS_CLONE_FINISH;
                ImportProgressCallback(jobItem, 0, 0, OSSHelper.ProgressStatus.CloneFinished);
            }
            else if (result.Equals(""))
            {
                jobItem.Status = JobStatus.JS_CLONEING;
                if (CloneStatus == "Processing")
                {
                    // The local image file's current length is passed as the completed size, so
                    // the message shows how many bytes have been exported so far.
                    FileInfo cloneFile = new FileInfo(jobItem.filepath);
                    long cloneSize = cloneFile.Length;
                    ImportProgressCallback(jobItem,0, cloneSize, OSSHelper.ProgressStatus.Cloneing);
                    jobItem.CloneStatus = CloneStatus;
                }
                else if (CloneStatus == "Connecting")
                {
                    //连接SSh中....
                    ImportProgressCallback(jobItem, 0, 0, OSSHelper.ProgressStatus.CloneConnecting);

                }
                else if(CloneStatus== "ConnectFailed")
                {
                    ImportProgressCallback(jobItem, 0, 0, OSSHelper.ProgressStatus.CloneConnectFailed);

                }
            }

        }



        /// <summary>
        /// A Windows export counts as done once WindowCloneMsg reads "100%"; a job already marked
        /// failed only gets the stopped message.
        /// </summary>
        public void checkWinExportStatus(JobItem jobItem)
        {
            if (jobItem.Status == JobStatus.JS_FAILED)
            {
                jobItem.Status = JobStatus.JS_FAILED;
                ImportProgressCallback(jobItem, 0, 0, OSSHelper.ProgressStatus.CloneStoped);
            }
            else if (jobItem.WindowCloneMsg != "100%")
            {
                // The image file may not exist yet early in the export, and reading its length
                // then throws, so errors here are ignored and the next check tries again.
                try
                {
                    FileInfo cloneFile = new FileInfo(jobItem.filepath);
                    long cloneSize = cloneFile.Length;
                    ImportProgressCallback(jobItem, 0, cloneSize, OSSHelper.ProgressStatus.Cloneing);
                }
                catch { }
            }
            else
            {
                // As for Linux, the export is finished and the next check uploads the image when
                // asked to.
                jobItem.Status = JobStatus.JS_CLONE_FINISH;
                ImportProgressCallback(jobItem, 0, 0, OSSHelper.ProgressStatus.CloneFinished);
            }
        }

        /// <summary>
        /// Runs on its own thread: uploads the job's image file to OSS in parts, waits for the
        /// upload and then the image import, and leaves the job finished or failed.
        /// </summary>
        public void UploadandImportImage(TaskInfo taskInfo, JobItem ji, int diskCount, int diskIndex, OSSHelper.ProgressCallback uploadProgressCallback)
        {
            try
            {
                // The object name is the text after the last backslash, e.g. "C:\img\disk1.vhd"
                // gives "disk1.vhd"; a path with no backslash is used whole.
                string objectName = ji.filepath.Substring(ji.filepath.LastIndexOf("\\") + 1);
                // Several disks in one task need distinct image names, so disk 1 of image "web"
                // becomes "web_DISK1"; a single disk keeps the plain name.
                string imageName = diskCount == 1 ? taskInfo.InputImageInfo.ImageName : taskInfo.InputImageInfo.ImageName + "_DISK" + diskIndex;
                //(int)任务系统盘容量=job文件大小/1024/1024/1024+1
                int jobDiskSize = (int)(ji.DiskSize / 1024 /1024/1024)+1;
                jobDiskSize = jobDiskSize >= ECSHelper.MinImageDiskSizeGB ? jobDiskSize : ECSHelper.MinImageDiskSizeGB;
                ECSHelper.ImageInfo imageInfo = new ECSHelper.ImageInfo()
                {
                    Description = taskInfo.InputImageInfo.Description,
                    DiskDeviceMapping1DiskImSize = jobDiskSize,
                    DiskDeviceMapping1OSSBucket = taskInfo.InputImageInfo.DiskDeviceMapping1OSSBucket,
                    DiskDeviceMapping1Format = ji.format,
                    ImageName = imageName,
                    OSType = taskInfo.InputImageInfo.OSType,
                    Platform = taskInfo.InputImageInfo.Platform,
                };

                OSSHelper.MultiUploadInfo uploadInfo = new OSSHelper.MultiUploadInfo(taskInfo, ji.filepath, taskInfo.InputImageInfo.DiskDeviceMapping1OSSBucket,
                    taskInfo.InputImageInfo.Region, objectName, OSSHelper.Instance.PartSize, OSSHelper.Instance.ThreadCount, uploadProgressCallback, ji, false, imageInfo);

                bool isUploaded = OSSHelper.Instance.MultipartUploadFile(uploadInfo);
                ji.Status = JobStatus.JS_UPLOADING;

                if (isUploaded)
                {
                    // Polls every 5 seconds until the upload completes or the shared OSSHelper
                    // instance reports an error; if MultipartUploadFile returned false there is
                    // nothing to wait for.
                    while (!uploadInfo.IsUploadCompleted && OSSHelper.Instance.ErrorMsg == "")
                    {
                        System.Threading.Thread.Sleep(5000);
                    }
                }

                // ErrorMsg lives on the shared OSSHelper instance, so any error recorded there
                // fails this job, using the message that ImportProgressCallback stored on
                // UploadStoped.
                if (OSSHelper.Instance.ErrorMsg != "")
                {
                    ji.Status = JobStatus.JS_FAILED;
                    ji.errorMsg = ji.uploadErrorMsg;
                    LogHelper.Info("上传OSS [" + ji.filepath + "] 失败:" + OSSHelper.Instance.ErrorMsg, null);
                }

                if (uploadInfo.IsUploadCompleted)
                {
                    ji.Status = JobStatus.JS_IMPORTING;
                    // The image import runs on after the upload; it is polled the same way and the
                    // job finishes once IsImported becomes true, or fails on the import's error.
                    while (!uploadInfo.IsImported && OSSHelper.Instance.ErrorMsg == "")
                    {
                        System.Threading.Thread.Sleep(5000);
                    }
                    if (uploadInfo.IsImported)
                    {
                        ji.Status = JobStatus.JS_FINISH;
                    }
                    else
                    {
                        ji.Status = JobStatus.JS_FAILED;
                        ji.errorMsg = OSSHelper.Instance.ErrorMsg;
                    }

                }


            }
            catch (Exception ex)
            {
                // Any exception, such as a null filepath or image info, fails only this job.
                ji.Status = JobStatus.JS_FAILED;
                LogHelper.Error("上传OSS Exception:" + ex.Message, null);
            }
        }

        #endregion

    }
}
