/*
 * Displays task and job status from the shared TaskMgr instance in two list views, one per tab.
 * StartCheckStatusTimer starts a 10-second timer. On each tick, tmr_CheckStatus is called on every
 * open task, and then update_statuslist redraws the task list followed by the job list. A change
 * in visibility also triggers a redraw. In both lists, each row's ListViewItem.Name is the task or
 * job name, so repeated loads match existing rows instead of adding new ones. The constructor
 * publishes the control through WizardController.Instance, and Dispose releases the timer.
 */
using BeltaRia.Common;
using BeltaRia.Tasks;
using BeltaRia.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BeltaRia
{
    /// <summary>
    /// Status view with one tab for jobs and one for tasks. A timer polls unfinished tasks and
    /// rewrites both lists in place.
    /// </summary>
    public class WindowListBase : UserControl
    {
        private System.Windows.Forms.ListView listView_tasks;
        private System.Windows.Forms.ListView listView_jobs;
        private System.Windows.Forms.TabControl tabControl_main;
        private System.Windows.Forms.TabPage tabPage_jobs;
        private System.Windows.Forms.TabPage tabPage_tasks;
        /// <summary>
        /// Captured once at construction. Every refresh reads tasklist and joblist from it, and a
        /// null list makes the matching loader return without drawing anything.
        /// </summary>
        private TaskMgr _taskMgr = TaskMgr.Instance();
        /// <summary>
        /// Stays null until the first StartCheckStatusTimer call. StopCheckStatusTimer only stops
        /// it, so a later start reuses the same instance with its single Tick handler.
        /// </summary>
        private Timer _listTimer = null;
        /// <summary>
        /// Supplies the localized column headers, such as "lb_list_taskid.Text".
        /// InitializeComponent creates its own local manager for layout resources.
        /// </summary>
        ComponentResourceManager resources = new ComponentResourceManager(typeof(localize));
        public List<TaskInfo> transInfos = null;
        public WindowListBase()
        {
            // Must run before InitListViews, because it creates the list views and the tab control
            // that the next two lines use.
            InitializeComponent();
            // The jobs page was added to the tab control first, so index 0 opens on the jobs tab.
            tabControl_main.SelectedIndex = 0;
            InitListViews();
            // Registers this view with WizardController so that other steps can reach it.
            WizardController.Instance.WindowListBase = this;
        }

        /// <summary>
        /// Column order here fixes the SubItems indices written in loadTask2ListView (6 columns)
        /// and loadJob2ListView (8 columns).
        /// </summary>
        private void InitListViews()
        {
            // Six task columns: task, job, source, state, start and end. loadTask2ListView writes
            // SubItems in this same order.
            listView_tasks.Columns.Add(resources.GetString("lb_list_taskid.Text"));
            listView_tasks.Columns.Add(resources.GetString("lb_list_jobid.Text"));
            listView_tasks.Columns.Add(resources.GetString("lb_list_src.Text"));
            listView_tasks.Columns.Add(resources.GetString("lb_list_state.Text"));
            listView_tasks.Columns.Add(resources.GetString("lb_list_start.Text"));
            listView_tasks.Columns.Add(resources.GetString("lb_list_end.Text"));

            // These starting widths of 100 last only until listView_SizeChanged recomputes them
            // from the control width.
            this.listView_tasks.Columns[0].Width = 100;
            this.listView_tasks.Columns[1].Width = 100;
            this.listView_tasks.Columns[2].Width = 100;
            this.listView_tasks.Columns[3].Width = 100;
            this.listView_tasks.Columns[4].Width = 100;
            this.listView_tasks.Columns[5].Width = 100;

            // Eight job columns. This list has an extra destination, a progress and an error
            // column, and no end-time column.
            listView_jobs.Columns.Add(resources.GetString("lb_list_jobid.Text"));
            listView_jobs.Columns.Add(resources.GetString("lb_list_taskid.Text"));
            listView_jobs.Columns.Add(resources.GetString("lb_list_src.Text"));
            listView_jobs.Columns.Add(resources.GetString("lb_list_dest.Text"));
            listView_jobs.Columns.Add(resources.GetString("lb_list_state.Text"));
            // This header is a fixed string rather than a resource lookup.
            listView_jobs.Columns.Add("进度信息");
            listView_jobs.Columns.Add(resources.GetString("lb_list_start.Text"));
            listView_jobs.Columns.Add(resources.GetString("lb_list_err.Text"));

            this.listView_jobs.Columns[0].Width = 100;
            this.listView_jobs.Columns[1].Width = 100;
            this.listView_jobs.Columns[2].Width = 100;
            this.listView_jobs.Columns[3].Width = 100;
            this.listView_jobs.Columns[4].Width = 100;
            this.listView_jobs.Columns[5].Width = 100;
            this.listView_jobs.Columns[6].Width = 100;
            this.listView_jobs.Columns[7].Width = 100;
        }

        /// <summary>
        /// Each tick polls every task that is neither finished nor failed. When none remain, the
        /// timer stops, but the lists are refreshed once more so the final states appear.
        /// </summary>
        private void listTimer_Tick(object sender, EventArgs e)
        {
            // If no task list exists yet, the tick does nothing and the timer keeps running.
            if (_taskMgr.tasklist == null) { return; }
            bool isCheckStatus = false;

            foreach (TaskItem taskItem in _taskMgr.tasklist)
            {
                // Null entries are skipped. Finished and failed tasks are never polled again, so
                // their last status is what the list shows.
                if (taskItem == null || taskItem.AllStatus == TaskStatus.TS_FINISH || taskItem.AllStatus == TaskStatus.TS_FAILED) { continue; }
               
                // Polling and redrawing both happen inside the same tick, so the lists show the
                // state right after the poll.
                taskItem.tmr_CheckStatus();
                isCheckStatus = true;
            }

            // True if at least one task was polled on this tick.
            if (isCheckStatus)
            {
                update_statuslist();
            }
            else
            {
                // Reached when every task is null, finished or failed, or when the list is empty,
                // so an empty task list stops the timer on its first tick.
                StopCheckStatusTimer();

                update_statuslist();
            }
        }



        private void update_statuslist()
        {
            // Tasks are refreshed before jobs. Each loader checks its own list for null on its
            // own, so one list can update while the other is skipped.
            update_listview_tasklist();
            update_listview_joblist();
        }

        //刷新这个界面任务的列表
        private void update_listview_tasklist()
        {
            loadTask2ListView();
        }
        //刷新这个界面作业的列表
        private void update_listview_joblist()
        {            
            loadJob2ListView();           
        }

        //将后台的job	一条一条的加到当前的列表中来，job的ID是唯一的，
        //先查找，如果找到则刷新，找不到再插入
        private void loadJob2ListView()
        {
            // Rows are keyed by job name through ListViewItem.Name, so an existing row is updated
            // rather than duplicated. Rows are only added or updated here, never removed.
            if (_taskMgr.joblist == null) { return; }
            // Every job is visited on every refresh, whatever its status, so finished jobs keep
            // receiving updates to their text.
            foreach (JobItem jobItem in _taskMgr.joblist)
            {
                string m_jobid = jobItem.GetJobName();
                ListViewItem lvi = null;
                if (listView_jobs.Items.ContainsKey(m_jobid))
                {
                    lvi = listView_jobs.Items[m_jobid];
                    // Indices 0 to 7 follow the eight columns created in InitListViews.
                    lvi.SubItems[0].Text = m_jobid;
                    lvi.SubItems[1].Text = jobItem.GetTaskName();
                    lvi.SubItems[2].Text = jobItem.GetVolumes();
                    lvi.SubItems[3].Text = jobItem.filepath;
                    lvi.SubItems[4].Text = jobItem.Status.ToString();
                    lvi.SubItems[5].Text = jobItem.ProgressMsg;
                    lvi.SubItems[6].Text = jobItem.GetStarttime();
                    lvi.SubItems[7].Text = jobItem.errorMsg;
                }
                else
                {
                    // The array order must match the eight columns, because the ListViewItem
                    // constructor assigns the entries to SubItems 0 to 7.
                    string[] str = new string[] { jobItem.GetJobName(),
                                            jobItem.GetTaskName(),
                                            jobItem.GetVolumes(),
                                            jobItem.filepath, 
                                            jobItem.Status.ToString(), 
                                            jobItem.ProgressMsg,
                                            jobItem.GetStarttime(),
                                            jobItem.errorMsg };
                    lvi = new ListViewItem(str);
                    // Without the Name, ContainsKey would never match this row, and the next
                    // refresh would insert a duplicate.
                    lvi.Name = m_jobid;
                    listView_jobs.Items.Add(lvi);
                }
            }
            
        }

        private void cb_task_SelectedIndexChanged(object sender, EventArgs e)
        {
            update_statuslist();
        }

        //将后台的task一条一条的加到当前的列表中来，task的名称是唯一的，
        //先查找，如果找到则刷新，找不到再插入
        private void loadTask2ListView()
        {
            if (_taskMgr.tasklist == null) { return; }
            // Unlike the tick, this loop covers finished and failed tasks as well, so their final
            // state and end time are written.
            foreach (TaskItem taskItem in _taskMgr.tasklist)
            {
                string m_taskName = taskItem.GetTaskName();
                ListViewItem lvi = null;
                // Rows are keyed by task name through ListViewItem.Name. An existing row keeps its
                // position and selection and only has its text rewritten.
                if (listView_tasks.Items.ContainsKey(m_taskName))
                {
                    lvi = listView_tasks.Items[m_taskName];
                    lvi.SubItems[0].Text = m_taskName;
                    lvi.SubItems[1].Text = taskItem.GetJobs();
                    lvi.SubItems[2].Text = taskItem.src;
                    lvi.SubItems[3].Text = taskItem.AllStatus.ToString();
                    lvi.SubItems[4].Text = taskItem.GetStarttime();
                    lvi.SubItems[5].Text = taskItem.GetEndtime();
                }
                else
                {
                    // Entry order matches the six task columns and the SubItems indices used in
                    // the update branch above.
                    string[] str = new string[] { m_taskName, 
                                            taskItem.GetJobs(),
                                            taskItem.src, 
                                            taskItem.AllStatus.ToString(),
                                            taskItem.GetStarttime(),
                                            taskItem.GetEndtime()};
                    lvi = new ListViewItem(str);
                    // The task name becomes the row key that the ContainsKey lookup above uses.
                    lvi.Name = m_taskName;
                    listView_tasks.Items.Add(lvi);
                }
            }
        }


        private void listView1_MouseClick(object sender, MouseEventArgs e)
        {

        }

        private void pauseToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void startToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Console.WriteLine("点击开始");
        }

        private void cancleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Console.WriteLine("点击取消");
        }

        /// <summary>
        /// Refreshes whenever the view is shown or hidden, so the lists are current without waiting
        /// for a tick.
        /// </summary>
        private void WindowListBase_VisibleChanged(object sender, EventArgs e)
        {
            update_statuslist();
        }

        /// <summary>
        /// The timer and its Tick handler are created only once, so repeated starts never attach a
        /// second handler. It is a Windows Forms timer, so Tick runs on the UI thread and can touch
        /// the list views directly.
        /// </summary>
        public void StartCheckStatusTimer()
        {
            LogHelper.Info("WindowListBase StartCheckStatusTimer...", null);
            if (_listTimer == null)
            {
                this._listTimer = new Timer();
                this._listTimer.Tick += new EventHandler(listTimer_Tick);
                // 10000 ms gives one tick every 10 seconds. The interval is set only when the
                // timer is created.
                this._listTimer.Interval = 10000;
            }
            // Also restarts a timer that StopCheckStatusTimer halted, with no second handler
            // attached.
            this._listTimer.Start();//10s一次

        }

        public void StopCheckStatusTimer()
        {
            LogHelper.Info("WindowListBase StopCheckStatusTimer.", null);
            // Safe to call when the timer was never created or is already stopped.
            if (_listTimer != null && _listTimer.Enabled)
                _listTimer.Stop();
        }

        private void listView_SizeChanged(object sender, EventArgs e)
        {
            // The same handler serves both list views, so the column count comes from whichever
            // view raised the event: 6 for tasks and 8 for jobs.
            ListView listView = sender as ListView;
            int colCount = listView.Columns.Count;
            // Skips the division when the view has no columns, which would otherwise divide by
            // zero.
            if(colCount > 0)
            {
                // Splits the width evenly and gives the remainder to the last column, minus one
                // pixel per column. At 800 px with 8 columns, seven columns get 100 and the last
                // gets 800 - 700 - 8 = 92.
                int width = listView.Width / colCount;
                for (int i = 0; i < colCount; i++ )
                {
                    var col = listView.Columns[i];
                    if (i != colCount - 1)
                        col.Width = width;
                    else
                        col.Width = listView.Width - width * (colCount - 1) - colCount;
                }

            }
        }
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless something assigns it, so this branch only runs when it
            // was populated.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Managed resources are released only when disposing is true. On the finalizer path,
            // the timer is left alone.
            if (disposing && _listTimer != null)
            {
                _listTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowListBase));
            this.listView_tasks = new System.Windows.Forms.ListView();
            this.listView_jobs = new System.Windows.Forms.ListView();
            this.tabControl_main = new System.Windows.Forms.TabControl();
            this.tabPage_jobs = new System.Windows.Forms.TabPage();
            this.tabPage_tasks = new System.Windows.Forms.TabPage();
            this.tabControl_main.SuspendLayout();
            this.tabPage_jobs.SuspendLayout();
            this.tabPage_tasks.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView_tasks
            // 

            resources.ApplyResources(this.listView_tasks, "listView_tasks");
            this.listView_tasks.FullRowSelect = true;
            this.listView_tasks.GridLines = true;
            this.listView_tasks.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView_tasks.MultiSelect = false;
            this.listView_tasks.Name = "listView_tasks";
            this.listView_tasks.ShowItemToolTips = true;
            this.listView_tasks.UseCompatibleStateImageBehavior = false;
            this.listView_tasks.View = System.Windows.Forms.View.Details;
            this.listView_tasks.SizeChanged += new System.EventHandler(this.listView_SizeChanged);
            // 
            // listView_jobs
            // 
            resources.ApplyResources(this.listView_jobs, "listView_jobs");
            this.listView_jobs.FullRowSelect = true;
            this.listView_jobs.GridLines = true;
            this.listView_jobs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView_jobs.MultiSelect = false;
            this.listView_jobs.Name = "listView_jobs";
            this.listView_jobs.ShowItemToolTips = true;
            this.listView_jobs.UseCompatibleStateImageBehavior = false;
            this.listView_jobs.View = System.Windows.Forms.View.Details;
            this.listView_jobs.SizeChanged += new System.EventHandler(this.listView_SizeChanged);
            // 
            // tabControl_main
            // 
            this.tabControl_main.Controls.Add(this.tabPage_jobs);
            this.tabControl_main.Controls.Add(this.tabPage_tasks);
            resources.ApplyResources(this.tabControl_main, "tabControl_main");
            this.tabControl_main.Name = "tabControl_main";
            this.tabControl_main.SelectedIndex = 0;
            // 
            // tabPage_jobs
            // 
            this.tabPage_jobs.Controls.Add(this.listView_jobs);
            resources.ApplyResources(this.tabPage_jobs, "tabPage_jobs");
            this.tabPage_jobs.Name = "tabPage_jobs";
            this.tabPage_jobs.UseVisualStyleBackColor = true;
            // 
            // tabPage_tasks
            // 
            this.tabPage_tasks.Controls.Add(this.listView_tasks);
            resources.ApplyResources(this.tabPage_tasks, "tabPage_tasks");
            this.tabPage_tasks.Name = "tabPage_tasks";
            this.tabPage_tasks.UseVisualStyleBackColor = true;
            // 
            // WindowListBase
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.Controls.Add(this.tabControl_main);
            this.Name = "WindowListBase";
            this.VisibleChanged += new System.EventHandler(this.WindowListBase_VisibleChanged);
            this.tabControl_main.ResumeLayout(false);
            this.tabPage_jobs.ResumeLayout(false);
            this.tabPage_tasks.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion
    }
}
