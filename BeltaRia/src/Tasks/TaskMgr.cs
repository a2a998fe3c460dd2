/*
 * Keeps the process-wide registry of tasks and jobs, created on the first call to Instance and
 * reached only through it. Tasks and jobs sit in separate lists created when the first item is
 * added, and until then every lookup returns null. Lookups return the first match, by task name,
 * task ID, file path or job name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DiscUtils;

namespace BeltaRia.Tasks
{
    class TaskMgr
    {
        public List<JobItem> joblist = null;
        public List<TaskItem> tasklist = null;
        public Dictionary<string,VirtualDisk> vhds = new Dictionary<string,VirtualDisk>();
        private int currentID = 0;
        private static TaskMgr taskmgr = null;

        public static TaskMgr Instance()
        {
            if (taskmgr == null) taskmgr = new TaskMgr();
            return taskmgr;
        }

        private TaskMgr() { }
        /// <summary>
        /// Each read increments first, so IDs start at 1 and never repeat within a run unless the
        /// setter resets them.
        /// </summary>
        public int CurrentID
        {
            get
            {
                this.currentID++;
                return currentID;
            }
            set { currentID = value; }
        }

        public void AddTask(TaskItem ti)
        {
            if (tasklist == null)
            {
                tasklist = new List<TaskItem>();
            }
            tasklist.Add(ti);
        }

        public void AddJob(JobItem ji)
        {
            if (joblist == null)
            {
                joblist = new List<JobItem>();
            }
            joblist.Add(ji);
        }


        internal TaskItem GetTaskByName(string taskname)
        {
            if (tasklist == null)
            {
                return null;
            }
            else
                return this.tasklist.Find(delegate(TaskItem t){return t.GetTaskName().Equals(taskname);});
        }
        internal TaskItem GetTaskByID(int id)
        {
            if (tasklist == null)
            {
                return null;
            }
            else
                return this.tasklist.Find(delegate(TaskItem t) { return t.taskID == id; });
        }

        /// <summary>
        /// Matches on a substring of the path, so "disk1" also finds a job whose path holds
        /// "disk10.vhd" if that job comes first in the list.
        /// </summary>
        internal JobItem GetJobItemByFile(string filename)
        {
            if (joblist == null)
            {
                return null;
            }
            else
                return this.joblist.Find(delegate(JobItem j) { return j.filepath.Contains(filename); });
        }

        internal JobItem GetJobItemByID(string jobid)
        {
            if (joblist == null)
            {
                return null;
            }
            else
                return this.joblist.Find(delegate(JobItem j) { return j.GetJobName().Equals(jobid); });
        }
    
    }
}
