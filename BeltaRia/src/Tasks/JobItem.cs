using System;
using System.Collections.Generic;

namespace BeltaRia.Tasks
{
    /// <summary>
    /// One disk image of a task: the image file, the NBD server serving it (Linux) or the
    /// partitions the Windows client fills, and the state shown in the task list.
    /// </summary>
    public class JobItem
    {
        public int taskID;
        public int jobID;
        public string filepath = "";
        public int pid = -1;
        public int port = -1;
        public DateTime starttime;
        public JobStatus Status = JobStatus.JS_INIT;
        public string format = "";
        public double vhdsize;
        public List<PartInfo> partlist;
        public List<string> volumelist;
        public int DiskIndex;
        public long DiskSize;
        // source partition index -> index of the partition created in the image
        public Dictionary<int, int> partindexs = new Dictionary<int, int>();
        public string WindowCloneMsg = "";
        public string CloneStatus = "";
        public string ProgressMsg = "";
        public string errorMsg = "";
        // the last upload or import failure, shown when the upload fails
        public string uploadErrorMsg = "";

        public string GetTaskName()
        {
            return "Task-" + string.Format("{0,-4:D4}", taskID);
        }

        // FileService hands this out as the jobid and TaskMgr.GetJobItemByID looks it up.
        public string GetJobName()
        {
            return GetTaskName() + "-Job-" + string.Format("{0:D2}", jobID);
        }

        public string GetVolumes()
        {
            return volumelist == null ? "" : string.Join(" ", volumelist);
        }

        public string GetStarttime()
        {
            if (DateTime.MinValue < starttime)
            {
                return starttime.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else return "-";
        }
    }
}
