/*
 * Drives a four-step wizard hosted in the main form and commits the finished task. GoNext and
 * GoPrev move CurrentFormIndex through WizardWins, and ShowWindow swaps the chosen step's control
 * into the p2v tab page. Leaving the last step runs MainWorkMethod on a background worker behind a
 * modal wait form. MainWorkMethod records a TaskItem. For a remote Linux source it then creates an
 * image per disk and starts a local NBD server and a remote clone command for each disk, while a
 * Windows source is handed to DoWindowsP2V on its own thread. Jobs go through updateJobList into
 * both TaskMgr and the current TaskItem, and FinishWizard then resets the wizard with a new task.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BeltaRia.Util;
using BeltaRia.Common;
using BeltaRia.Tasks;
using System.ServiceModel;
using System.Diagnostics;

namespace BeltaRia
{
    /// <summary>
    /// Holds the wizard's steps and the task being built; the shared instance is reached through
    /// Instance, though the constructor stays public.
    /// </summary>
    public class WizardController
    {
        /// <summary>
        /// Backing field for Instance, created on first read.
        /// </summary>
        private static WizardController _wizardController = null; 
        //windows
        private static readonly WindowSourceSys _windowSourceSys = null;
        /// <summary>
        /// These window fields, with the one above, are readonly and set to null here, so a list
        /// built from them starts with empty slots until BeginWizard puts a real source window in
        /// slot 0.
        /// </summary>
        private static readonly WindowDestInfo _windowDestInfo = null;
        private static readonly WindowSummary _windowSummary = null;
        private static readonly WindowImport _windowImport = null;

        public static WizardController Instance
        {
            get //get the window control Manager
            { 
                if(_wizardController == null)
                    _wizardController = new WizardController(); 
                return _wizardController;
            }
        }//End Instance

        public WindowListBase WindowListBase = null;
        /// <summary>
        /// Steps in order: source, destination, summary, import; CurrentFormIndex indexes into this
        /// list.
        /// </summary>
        public ArrayList WizardWins = null;//the windows Manager
        public FormBase MainForm = null;//the main Window shows the content controled.
        /// <summary>
        /// Kept within 0 to WizardWins.Count-1 by GoNext and GoPrev; with four steps, index 3 is
        /// the last.
        /// </summary>
        public int CurrentFormIndex = 0;
        /// <summary>
        /// Static, so every controller instance shares it; NewCurrentTask replaces it and
        /// ShowWindow reads it.
        /// </summary>
        public static TaskInfo CurrentTaskInfo = null;
        /// <summary>
        /// Set by updateTaskList on each commit and read by updateJobList and by MainWorkMethod's
        /// failure path.
        /// </summary>
        private TaskItem _currentTaskItem = null;
        /// <summary>
        /// Last job recorded by updateJobList, so a Linux commit failure can mark the job that was
        /// in progress.
        /// </summary>
        private JobItem _currentJobItem = null;
        private TaskMgr _taskMgr = TaskMgr.Instance();

        /// <summary>
        /// Supplies the localized title and text for the commit error box in DoWindowsP2V.
        /// </summary>
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BeltaRia.localize));

        public WizardController()
        {
            //initialize the info related to the task
            NewCurrentTask();
            //initialize all windows
            WizardWins = new ArrayList { _windowSourceSys, _windowDestInfo, _windowSummary, _windowImport };
        }

        /// <summary>
        /// Gets a fresh TaskInfo from TaskInfoList and passes it to each window field that is set,
        /// so every step works on the same task.
        /// </summary>
        private void NewCurrentTask()
        {
            CurrentTaskInfo = TaskInfoList.Instance.NewTask();
            if (_windowSourceSys != null)
            {
                _windowSourceSys.SetTaskInfo(CurrentTaskInfo);
            }
            if (_windowDestInfo != null)
            {
                _windowDestInfo.SetTaskInfo(CurrentTaskInfo);
            }
            if (_windowSummary != null)
            {
                _windowSummary.SetTaskInfo(CurrentTaskInfo);
            }
            if (_windowImport != null)
            {
                _windowImport.SetTaskInfo(CurrentTaskInfo);
            }
        }

        private void FinishTask()
        {
            CurrentTaskInfo = null;
        }

        public bool IsFirstWindow
        {
            get
            {
                return CurrentFormIndex == 0;
            }
        }

        public bool IsLastWindow
        {
            get
            {
                // With four steps this is true only at index 3, where GoNext commits instead of
                // moving on.
                return CurrentFormIndex == WizardWins.Count - 1;
            }
        }

        /// <summary>
        /// if the current windows is not the last one, goto the next one, else commit the task.
        /// </summary>
        public void GoNext(TaskInfo taskInfo)
        {
            // Example: at index 2 of four steps, 3 < 4, so the wizard moves to index 3; at index
            // 3, 4 < 4 fails and the task is committed.
            if (CurrentFormIndex + 1 < WizardWins.Count)
            {
                CurrentFormIndex++;
                WindowBase win = WizardWins[CurrentFormIndex] as WindowBase;
                // ShowWindow then calls SetTaskInfo again with CurrentTaskInfo, so that is the
                // task the window holds once shown.
                win.SetTaskInfo(taskInfo);
                ShowWindow(win);
            }
            else//the last windows
            {
                // Commit in a background-worker:
                BackgroundWorker commitWorker = new BackgroundWorker();
                commitWorker.DoWork += new DoWorkEventHandler(this.BackWorker_DoWork);
                commitWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackWorker_RunWorkerCompleted);
                // The task reaches BackWorker_DoWork as e.Argument, so MainWorkMethod runs off the
                // UI thread.
                commitWorker.RunWorkerAsync(taskInfo);

                // FormWait is used to not start a new operation untill this is finished
                FormWait frmWait = new FormWait(commitWorker, "正在提交任务，请等待...");
                // ShowDialog blocks here until the wait form closes, which keeps the user from
                // moving on while the commit runs.
                DialogResult dr = frmWait.ShowDialog();

                if (dr == DialogResult.Cancel)
                {
                    // On Cancel the wizard stays on the last step and is not reset.
                    return;
                }
                // Show Done
                FinishWizard(); //back to the beginning.
            }//End Else
        }//End GoNext

        /// <summary>
        /// Handler for the background-worker
        /// </summary>
        private void BackWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }//End BackWorker_RunWorkerCompleted

        /// <summary>
        /// Records the task and starts its clone work, returning false with errorMsg set when the
        /// task is null or a Linux disk step throws. Windows work runs on its own thread, so true
        /// only means that thread was started.
        /// </summary>
        private bool MainWorkMethod(TaskInfo taskInfo, out string errorMsg)
        {
            errorMsg = "";
            if (taskInfo == null)
            {
                LogHelper.Error("WizardController MainWorkMethod error: TaskInfo == null");
                errorMsg = "参数为空！";
                return false;
            }

            // Must come before any job is recorded, because updateJobList attaches jobs to the
            // TaskItem made here.
            updateTaskList(taskInfo);
            if (taskInfo.srcLoction.Equals("remote"))
            {
                if (taskInfo.OStype == BeltaRia.Common.OSType.linux)
                {
                    LinuxCmdHelper helper = taskInfo.GetLinuxCmdHelper();
                    // The image server started for the disk whose job is not recorded yet.
                    int pqemupid = -1;
                    try
                    {
                        // First port tried; each disk searches for a free port from here, and the
                        // next disk starts one above the port just used.
                        int port = 10809;
                        string qemuNbdPath = Environment.CurrentDirectory + "\\qemu-server\\qemu-nbd.exe";
                        foreach (ImgCloneInfo ci in taskInfo.CloneInfoList)
                        {
                            //step 1: 创建image文件
                            string diskfilepath = Path.Combine(taskInfo.destpath, ci.imgfile);
                            DiskMgr dmgr = new DiskMgr(diskfilepath, FileMode.Create, ci.imgsize, taskInfo.vdformat, null, null);
                            dmgr.InitImageByServer(false);
                            //step 2：启动qemu-nbd.exe
                            port = Utils.FindaFreeTCPPort(port);
                            string nbdservercmd = "--port=" + port;
                            Console.WriteLine(nbdservercmd);
                            // pqemupid now names a running server that no job holds yet, so the
                            // catch block can stop it if a later step throws.
                            pqemupid = Utils.StartProcess(qemuNbdPath, new string[] { nbdservercmd, diskfilepath });
                            LogHelper.Info("exec command: " + qemuNbdPath + nbdservercmd + diskfilepath);

                            //set2 执行clone数据命令
                            string diskcmddesc = " ";
                            foreach(string cmddesc in ci.linuxcmds){
                                diskcmddesc += cmddesc + " ";
                            }
                            // The remote p2v command gets the host, the same port as the local
                            // server and the disk's own arguments, and its output goes to a
                            // per-port file under /tmp.
                            string nbdclientcmd = "./p2v -C --host=" + taskInfo.hostIP + " " + nbdservercmd + " " + diskcmddesc + " 1>/tmp/p2v_" + port + ".txt";
                            helper.StartP2VClone(taskInfo, nbdclientcmd);

                            updateJobList(ci, diskfilepath, pqemupid, port);
                            // Once the job holds the pid it is cleared here, so a later failure
                            // does not stop a server that a job owns.
                            pqemupid = -1;

                            //step500：修改下一个port
                            port++;
                        }
                    }
                    catch (Exception e)
                    {
                        LogHelper.Error("linux Commit error: " + e.Message);
                        // A server whose job was never recorded is stopped here.
                        if (pqemupid != -1)
                            Utils.KillProcess(pqemupid);
                        // Only the most recent job is marked; jobs for earlier disks keep their
                        // status.
                        if (_currentJobItem != null)
                        {
                            _currentJobItem.errorMsg = e.Message;
                            _currentJobItem.Status = JobStatus.JS_INVALID;
                        }
                        if (_currentTaskItem != null)
                        {
                            _currentTaskItem.AllStatus = TaskStatus.TS_FAILED;
                        }
                        errorMsg = "提交失败：" + e.Message;
                        return false;
                    }
                }
                // Checked separately from the Linux branch; a remote Windows source only starts
                // the copy thread here.
                if (taskInfo.OStype == BeltaRia.Common.OSType.windows)//windows
                {
                    LogHelper.Debug("DoCloneP2V begin!");
                    Thread cloneWindowsP2VThread = new Thread(DoWindowsP2V);
                    cloneWindowsP2VThread.Start(taskInfo);
                    taskInfo.AddThread(cloneWindowsP2VThread);
                }//end if windows
            }
            else{
                // A non-remote Linux source starts no work, yet the method still returns true.
                if (taskInfo.OStype == BeltaRia.Common.OSType.linux)//linux
                {
                }
                else if (taskInfo.OStype == BeltaRia.Common.OSType.windows)//windows
                {
                    LogHelper.Debug("DoCloneP2V begin!");
                    Thread cloneWindowsP2VThread = new Thread(DoWindowsP2V);
                    cloneWindowsP2VThread.Start(taskInfo);
                    taskInfo.AddThread(cloneWindowsP2VThread);
                }
            }
            return true;
        }

        /// <summary>
        /// Do the actual commit
        /// </summary>
        private void BackWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            TaskInfo taskInfo = e.Argument as TaskInfo;
            string errorMsg = "";
            // e.Result is "OK" on success and the error text otherwise.
            e.Result =  MainWorkMethod(taskInfo, out errorMsg) ? "OK" : errorMsg; 
        }//End BackWorker_DoWork

        /// <summary>
        /// Runs on a worker thread. It opens the file service, records one job per disk and
        /// prepares the client files for the source's bitness. It then copies them to the source
        /// over WMI and starts the client there.
        /// </summary>
        private void DoWindowsP2V(object param)
        {
            TaskInfo taskInfo = param as TaskInfo;
            // This task's item: _currentTaskItem moves on when another task is committed.
            TaskItem taskItem = _taskMgr.GetTaskByName(taskInfo.taskID);
            LogHelper.Info2("DoWindowsP2V begin");
            ServiceHost clnServiceHost = new ServiceHost(typeof(FileService));
            LogHelper.Info("host begin");
            try
            {
                // An InvalidOperationException from Open is only logged, so the rest of the commit
                // still goes ahead.
                if (clnServiceHost.State != CommunicationState.Opened)
                {
                    try
                    {
                        clnServiceHost.Open();
                        LogHelper.Info("FileService opened");
                    }
                    catch (InvalidOperationException ex)
                    {
                        LogHelper.Info("FileService opened: " + ex.Message);
                    }
                }
                // Default client folder; a disk with drvhome set replaces it and the last such
                // disk wins, e.g. drvhome "D:" gives D:\BeltaRia.
                string homeDir = "C:\\BeltaRia";
                foreach (ImgCloneInfo ci in taskInfo.CloneInfoList)
                {
                    string diskfilepath = Path.Combine(taskInfo.destpath, ci.imgfile);
                    if (!string.IsNullOrEmpty(ci.drvhome))
                    {
                        homeDir = ci.drvhome + "\\BeltaRia";
                    }
                    // Port -1 marks a Windows job, so updateJobList also stores the disk's tagged
                    // partition list.
                    updateJobList(ci, diskfilepath, -1, -1);
                }

                // Runs after the loop, so it gets the same homeDir that the client is later copied
                // to and started from.
                Utils.WriteStartBat(homeDir,taskInfo.hostIP, taskInfo.taskID);

                string local_client_file = Environment.CurrentDirectory + "\\windows-client";
                string local_client_msvcr100_dllfile = local_client_file + "\\msvcr100.dll";
                string local_client_vssapi_dllfile = local_client_file + "\\vssapi.dll";

                //更新msvcr100.dll
                File.SetAttributes(local_client_msvcr100_dllfile, FileAttributes.Normal);
                // The DLLs get normal attributes before being overwritten or deleted, so a
                // read-only flag does not block File.Copy or File.Delete.
                if (File.Exists(local_client_vssapi_dllfile))
                {
                    File.SetAttributes(local_client_vssapi_dllfile, FileAttributes.Normal);
                }
                // Any value other than "32" takes the 64-bit path, which ships no vssapi.dll.
                if (taskInfo.Systembite == "32")
                {
                    string strTempVssapi_32 = local_client_file + "\\32\\vssapi.dll";
                    string strTempMsvcr100_32 = local_client_file + "\\32\\msvcr100.dll";
                    File.Copy(strTempVssapi_32, local_client_vssapi_dllfile, true);
                    File.Copy(strTempMsvcr100_32, local_client_msvcr100_dllfile, true);
                }
                else //复制64位文件,删除vssapi.dll文件
                {
                    string  strTempMsvcr100_64 = local_client_file + "\\64\\msvcr100.dll";
                    File.Copy(strTempMsvcr100_64, local_client_msvcr100_dllfile, true);
                    if (File.Exists(local_client_vssapi_dllfile))
                    {
                        File.Delete(local_client_vssapi_dllfile);
                    }
                }
                WmiHelper wmiH = new WmiHelper(taskInfo.srcIP, taskInfo.user, taskInfo.password);
                // Copies the local windows-client folder into homeDir on the source through the
                // VMC$ share.
                bool copyStatus = wmiH.WmiFileCopyToRemote(homeDir, "VMC$", "client", null, new string[] { local_client_file }, 1);
                if (!copyStatus)
                {
                    // A failed copy asks the user. Cancel marks the task and all its jobs failed
                    // and stops. Any other answer carries on to start the client.
                    // The box is made and shown on the thread that owns the main window.
                    DialogResult dr = (DialogResult)MainForm.Invoke(new Func<DialogResult>(() =>
                    {
                        FormCommitBox fcommitbox = new FormCommitBox(taskInfo.taskID);
                        return fcommitbox.ShowDialog(MainForm);
                    }));
                    if (dr == DialogResult.Cancel)
                    {
                        taskItem.AllStatus = TaskStatus.TS_FAILED;
                        taskItem.JobList.ForEach(j => { j.Status = JobStatus.JS_FAILED; j.errorMsg = "User canceled."; });
                        return;
                    }
                }
                // The client is started from homeDir\windows-client with the host IP and task ID
                // as its arguments.
                string strcmd = string.Format("{0}\\windows-client\\DorleTia.exe {1} {2}", homeDir, taskInfo.hostIP, taskInfo.taskID);
                string ret = wmiH.CreateProcess(strcmd, homeDir + "\\windows-client\\");
                // A return value other than "0" falls back to running the scheduled task clone01
                // on the source.
                if (!ret.Equals("0"))
                {
                    strcmd = "schtasks /run /tn \"clone01\" ";
                    ret = wmiH.CreateProcess(strcmd, null);
                }
            }
            catch (Exception e)
            {
                // Shown directly from this worker thread, not through MainForm.Invoke.
                MessageBox.Show(resources.GetString("lb_wc_commit.Text"), resources.GetString("lb_error.Text"), MessageBoxButtons.OK, MessageBoxIcon.Error);//"提交时"
                LogHelper.Error("windows提交任务时出错误：" + e.Message);
                // The service host is closed only here on failure; after a successful start it
                // stays open.
                if (clnServiceHost.State == CommunicationState.Opened)
                {
                    clnServiceHost.Close();
                }
                // Marks the last job of this task's own item, e.g. the third of three disks,
                // rather than _currentJobItem, which may belong to another task by now.
                JobItem lastJob = taskItem != null && taskItem.JobList.Count > 0 ? taskItem.JobList[taskItem.JobList.Count - 1] : null;
                if(lastJob != null)
                {
                    lastJob.errorMsg = e.Message;
                    lastJob.Status = JobStatus.JS_INVALID;
                }
                if(taskItem != null)
                {
                    taskItem.AllStatus = TaskStatus.TS_FAILED;
                }
            }
        }

        /// <summary>
        /// Builds a JobItem for one disk, keeps it in _currentJobItem and adds it to both TaskMgr
        /// and the current TaskItem; without a current TaskItem nothing is recorded.
        /// </summary>
        private void updateJobList(ImgCloneInfo ci, string filepath, int pid, int port)
        {
            if (_currentTaskItem == null)
            {
                return;
            }
            List<PartInfo> partList = null;
            if (port == -1)
            {
                partList = ci.GetTagPartlist(ci.diskinfo.GetPartList());
            }
            _currentJobItem = new JobItem();
            _currentJobItem.taskID = _currentTaskItem.taskID;
            // The job number comes from the TaskItem and is read before AddJob.
            _currentJobItem.jobID = _currentTaskItem.CurrentJobID;
            _currentJobItem.filepath = filepath;
            _currentJobItem.pid = pid;
            _currentJobItem.port = port;
            _currentJobItem.starttime = DateTime.Now;
            _currentJobItem.Status = JobStatus.JS_VALID;
            _currentJobItem.format = ci.imgformat;
            _currentJobItem.vhdsize = ci.imgsize;
            _currentJobItem.partlist = partList;
            _currentJobItem.volumelist = ci.volumelist;
            _currentJobItem.DiskIndex = ci.diskindex;
            _currentJobItem.DiskSize = (long)ci.imgsize;

            _taskMgr.AddJob(_currentJobItem);
            _currentTaskItem.AddJob(_currentJobItem);
        }

        /// <summary>
        /// Makes a TaskItem in TS_INIT from the wizard's TaskInfo, keeps it in _currentTaskItem and
        /// registers it with TaskMgr; if TaskMgr is null, the previous _currentTaskItem stays in
        /// place.
        /// </summary>
        private void updateTaskList(TaskInfo taskInfo)
        {
            if (_taskMgr == null)
            {
                return;
            }
            _currentTaskItem = new TaskItem();
            _currentTaskItem.host = taskInfo.srcIP;
            _currentTaskItem.user = taskInfo.user;
            _currentTaskItem.password = taskInfo.password;
            _currentTaskItem.taskID = taskInfo.ID;
            _currentTaskItem.src = taskInfo.volumes;
            _currentTaskItem.dest = taskInfo.diskfiles;
            _currentTaskItem.AllStatus = TaskStatus.TS_INIT;
            _currentTaskItem.starttime = DateTime.Now;
            _currentTaskItem.ostype = taskInfo.OStype.ToString();
            _currentTaskItem.isOssUp = taskInfo.isOssUp;
            _currentTaskItem.RelatedTaskInfo = taskInfo;

            _taskMgr.AddTask(_currentTaskItem);

        }

        /// <summary>
        /// if the current windows is not the first one, show the prev one
        /// </summary>
        public void GoPrev()
        {
            // At index 0 nothing changes and no window is redrawn.
            if (CurrentFormIndex - 1 >= 0)
            {
                CurrentFormIndex--;
            }
            else
            {
                return;
            }
            ShowWindow((WindowBase)WizardWins[CurrentFormIndex]);
        }//End GoPrev

        /// <summary>
        /// show the contronl to assigned window
        /// </summary>
        /// <param name="win"></param>
        protected void ShowWindow(WindowBase win)
        {
            if (win == null) return; // Sanity Check
            // Clear the FormWizards controls Collection
            MainForm.tp_p2v.Controls.Clear();
            // Task data is set before the control is added, so OnShowWindow and UpdateButtons see
            // the current task.
            win.SetTaskInfo(CurrentTaskInfo);
            MainForm.tp_p2v.Controls.Add(win); // add the contol to the form
            win.OnShowWindow(); // let the window manage itself
            win.UpdateButtons();
        }//End ShowWindow

        /// <summary>
        /// show current windwo.
        /// </summary>
        public void ShowCurWindow()
        {
            // An empty slot is left undrawn.
            if (WizardWins[CurrentFormIndex] != null)
            {
                ShowWindow((WindowBase)WizardWins[CurrentFormIndex]);
            }
        }

        /// <summary>
        /// shows a new source window, the first step of the current task.
        /// </summary>
        public void BeginWizard()
        {
            CurrentFormIndex = 0;
            WindowSourceSys win = new WindowSourceSys();
            win.Dock = DockStyle.Fill;
            // Slot 0 gets a fresh source window, filling the tab page, each time the wizard
            // begins.
            WizardWins[0] = win;
            ShowCurWindow();
        }

        /// <summary>
        /// when the commit has finished, goto the begining window, init the wizard again.
        /// </summary>
        public void FinishWizard()
        {
            CurrentFormIndex = 0; //back to the beginning
            // A new TaskInfo replaces the committed one, so the next run starts from an empty
            // task.
            NewCurrentTask();
            // Rebuilding the list from the window fields drops the source window that BeginWizard
            // put in slot 0.
            WizardWins = new ArrayList { _windowSourceSys, _windowDestInfo, _windowSummary, _windowImport };

            // Switches to the second tab, and the list window's timer starts checking task status.
            MainForm.tc_pages.SelectedIndex = 1; // show CloneList Form.
            Instance.WindowListBase.StartCheckStatusTimer();
        }//End FinishWizard
    }
}
