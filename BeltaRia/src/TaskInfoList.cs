/*
 * Keeps one shared registry of TaskInfo objects keyed by their ID, hands out sequential IDs for
 * new tasks, and lets callers disconnect or stop every registered task at once.
 */
using System.Collections.Generic;

namespace BeltaRia
{
    public class TaskInfoList
    {
        public static TaskInfoList Instance
        {
            get
            {
                // The single instance is created on first access and reused afterward.
                if (_instance == null)
                    _instance = new TaskInfoList();
                return _instance;
            }
        }

        public bool AddTask(int id, TaskInfo taskInfo)
        {
            // Entries are keyed by taskInfo.ID; an existing entry is kept unchanged and false is
            // returned.
            if (!_taskDic.ContainsKey(taskInfo.ID))
            {
                _taskDic.Add(taskInfo.ID, taskInfo);
                return true;
            }
            return false;
        }

        public TaskInfo NewTask()
        {
            TaskInfo task = new TaskInfo(GenID());
            // Yields null when the generated ID was already registered through AddTask.
            if (AddTask(task.ID, task))
                return task;
            return null;
        }

        public bool ContainsTask(int id)
        {
            return _taskDic.ContainsKey(id);
        }

        public static int GenID()
        {
            // Post-increment, so the first call returns 0 and the next returns 1.
            return _genID++;
        }

        public void DisconnectAll()
        {
            foreach (KeyValuePair<int, TaskInfo> kvp in _taskDic)
            {
                // Null entries are skipped.
                if (kvp.Value != null)
                {
                    kvp.Value.Disconnect();
                }
            }
        }

        public void StopAll()
        {
            foreach (KeyValuePair<int, TaskInfo> kvp in _taskDic)
            {
                // Null entries are skipped here as in DisconnectAll.
                if (kvp.Value != null)
                {
                    kvp.Value.Stop();
                }
            }
        }

        private Dictionary<int, TaskInfo> _taskDic = new Dictionary<int, TaskInfo>();

        private static TaskInfoList _instance = null;
        private static int _genID = 0;
    }

}
