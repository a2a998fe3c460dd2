/*
 * Shows a read-only summary of the task being created and lets the user choose whether an import
 * step follows. When the page is shown, and whenever its visibility changes, the source host, IP,
 * destination path, image format, image file list and task ID are copied from the shared _taskInfo
 * into the controls. The two radio buttons change the next button's caption and two step labels.
 * On going next, they decide whether slot 3 of the controller's WizardWins list holds a fresh
 * WindowImport or is removed. UpdateInfo writes the same choice back to _taskInfo.isOssUp.
 */
using System;
using BeltaRia.Util;
using System.ComponentModel;
using System.Windows.Forms;

//---------------------------------------
// @file      WindowSummary.cs
// @date      2016/07/26 12:09
// @brief     新建迁移任务填写信息总结页面类
//---------------------------------------

//---------------------------------------
namespace BeltaRia
{/// <summary>
    /// 信息总结页面。
    /// </summary>
    public class WindowSummary : WindowBase
    {
        /// <summary>
        /// Dispose releases this container only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label SrcOStypelabel;
        private System.Windows.Forms.Label SrcPcPositionlabel;
        private System.Windows.Forms.Label SrcPcIPlabel;
        private System.Windows.Forms.Label SrcUserNamelabel;
        private System.Windows.Forms.TextBox tb_desttype;
        private System.Windows.Forms.Label SrcPasswordlabel;
        private System.Windows.Forms.Label OSlabel;
        private System.Windows.Forms.TextBox tb_srchostname;
        private System.Windows.Forms.TextBox tb_srcIP;
        private System.Windows.Forms.TextBox tb_destdir;
        private System.Windows.Forms.TextBox tb_taskid;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// The designer starts rb_yes checked, so the import path is the default until the user
        /// picks rb_no.
        /// </summary>
        private System.Windows.Forms.RadioButton rb_yes;
        private System.Windows.Forms.RadioButton rb_no;
        private System.Windows.Forms.ListBox lb_files;

        public WindowSummary()
        {
            InitializeComponent();
        }

        protected void UpdateWindow()
        {
            //主机名
            tb_srchostname.Text = _taskInfo.hostname;
            //IP
            tb_srcIP.Text = _taskInfo.srcIP;
            //跳转目标目录
            tb_destdir.Text = _taskInfo.destpath;
            //使用镜像格式
            tb_desttype.Text = _taskInfo.vdformat;
            // Clearing first keeps repeated shows from listing the same files twice.
            lb_files.Items.Clear();
            // An empty CloneInfoList leaves the box empty, but a null list makes foreach throw.
            foreach(ImgCloneInfo cloneInfo in _taskInfo.CloneInfoList)
            {
                lb_files.Items.Add(cloneInfo.imgfile);
            }
            tb_taskid.Text = _taskInfo.taskID;
        }

       
        /// <summary>
        /// VisibleChanged also fires on hide, so the fields are refreshed then as well.
        /// </summary>
        private void WindowSummary_VisibleChanged(object sender, EventArgs e)
        {
            UpdateWindow();
        }

        /// <summary>
        /// WizardWins is changed before base.GoNext runs, so the base step sees the list as this
        /// page's choice leaves it.
        /// </summary>
        protected override void GoNext(TaskInfo taskInfo)
        {
            //下一步
            if (rb_yes.Checked)
            {
                WindowImport import = new WindowImport();
                import.Dock = DockStyle.Fill;
                // A fresh import page replaces slot 3 on every pass, so no earlier import state is
                // kept. The indexer needs slot 3 to exist already.
                _Controller.WizardWins[3] = import;
            }
            //直接上传阿里
            if (rb_no.Checked && _Controller.WizardWins.Count > 3)
            {
                // The Count check skips removal when there is no slot 3, for example when it was
                // already removed on an earlier pass.
                _Controller.WizardWins.RemoveAt(3);
            }
            // Called on both paths, after the list edit above.
            base.GoNext(taskInfo);
        }

        protected override void GoPrev()
        {
            base.GoPrev();
        }

        /// <summary>
        /// 下一步按钮动态显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rb_yes_CheckedChanged(object sender, EventArgs e)
        {
            // Only rb_yes has this handler. Because both radio buttons sit in tableLayoutPanel1,
            // choosing rb_no unchecks rb_yes and still fires it, so this one handler covers both
            // choices.
            ComponentResourceManager resource = new ComponentResourceManager(typeof(localize));
            // Two separate checks are used rather than if/else, so if neither button is checked
            // the caption and labels stay as they were.
            if(rb_yes.Checked)
            {
                btn_next.Text = resource.GetString("lb_sum_next.Text");
                // The two step labels are visible only while the import path is chosen.
                lb_importImage.Visible = true;
                lb_3.Visible = true;
            }
            if(rb_no.Checked)
            {
                btn_next.Text = resource.GetString("lb_sum_submit.Text");
                lb_importImage.Visible = false;
                lb_3.Visible = false;
            }

        }


        protected override void UpdateInfo()
        {
            // isOssUp is true only when the import step is chosen.
            _taskInfo.isOssUp = rb_yes.Checked;
        }

        /// <summary>
        /// 每次显示task信息，获取taskid
        /// </summary>
        public override void OnShowWindow()
        {
            // D4 zero-pads to at least four digits, so ID 7 gives "Task-0007" and ID 12345 gives
            // "Task-12345". The -4 alignment adds nothing. This runs before UpdateWindow, which
            // displays taskID.
            _taskInfo.taskID = "Task-"+String.Format("{0,-4:D4}",_taskInfo.ID);
            UpdateWindow();
        }



        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true, meaning a Dispose call rather
            // than finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowSummary));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.SrcOStypelabel = new System.Windows.Forms.Label();
            this.SrcPcPositionlabel = new System.Windows.Forms.Label();
            this.SrcPcIPlabel = new System.Windows.Forms.Label();
            this.SrcUserNamelabel = new System.Windows.Forms.Label();
            this.tb_desttype = new System.Windows.Forms.TextBox();
            this.SrcPasswordlabel = new System.Windows.Forms.Label();
            this.OSlabel = new System.Windows.Forms.Label();
            this.tb_srchostname = new System.Windows.Forms.TextBox();
            this.tb_srcIP = new System.Windows.Forms.TextBox();
            this.tb_destdir = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tb_taskid = new System.Windows.Forms.TextBox();
            this.rb_yes = new System.Windows.Forms.RadioButton();
            this.rb_no = new System.Windows.Forms.RadioButton();
            this.lb_files = new System.Windows.Forms.ListBox();
            this.gpb_windows.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_next
            // 
            this.btn_next.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 193, 222);
            resources.ApplyResources(this.btn_next, "btn_next");
            // 
            // gpb_windows
            // 
            this.gpb_windows.Controls.Add(this.tableLayoutPanel1);
            // 
            // btn_prev
            // 
            this.btn_prev.FlatAppearance.BorderSize = 0;
            // 
            // lb_2
            // 
            resources.ApplyResources(this.lb_2, "lb_2");
            this.lb_2.ForeColor = System.Drawing.Color.FromArgb(0, 193, 222);
            // 
            // lb_1
            // 
            resources.ApplyResources(this.lb_1, "lb_1");
            this.lb_1.ForeColor = System.Drawing.Color.FromArgb(0, 193, 222);
            // 
            // lb_sum
            // 
            resources.ApplyResources(this.lb_sum, "lb_sum");
            this.lb_sum.ForeColor = System.Drawing.Color.FromArgb(0, 193, 222);
            // 
            // lb_option
            // 
            resources.ApplyResources(this.lb_option, "lb_option");
            this.lb_option.ForeColor = System.Drawing.Color.FromArgb(0, 193, 222);
            // 
            // lb_source
            // 
            resources.ApplyResources(this.lb_source, "lb_source");
            this.lb_source.ForeColor = System.Drawing.Color.FromArgb(0, 193, 222);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.SrcOStypelabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.SrcPcPositionlabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.SrcPcIPlabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.SrcUserNamelabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tb_desttype, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.SrcPasswordlabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.OSlabel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.tb_srchostname, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tb_srcIP, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.tb_destdir, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.tb_taskid, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.rb_yes, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.rb_no, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.lb_files, 1, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // SrcOStypelabel
            // 
            resources.ApplyResources(this.SrcOStypelabel, "SrcOStypelabel");
            this.SrcOStypelabel.Name = "SrcOStypelabel";
            // 
            // SrcPcPositionlabel
            // 
            resources.ApplyResources(this.SrcPcPositionlabel, "SrcPcPositionlabel");
            this.SrcPcPositionlabel.Name = "SrcPcPositionlabel";
            // 
            // SrcPcIPlabel
            // 
            resources.ApplyResources(this.SrcPcIPlabel, "SrcPcIPlabel");
            this.SrcPcIPlabel.Name = "SrcPcIPlabel";
            // 
            // SrcUserNamelabel
            // 
            resources.ApplyResources(this.SrcUserNamelabel, "SrcUserNamelabel");
            this.SrcUserNamelabel.Name = "SrcUserNamelabel";
            // 
            // tb_desttype
            // 
            resources.ApplyResources(this.tb_desttype, "tb_desttype");
            this.tb_desttype.BackColor = System.Drawing.Color.White;
            this.tb_desttype.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel1.SetColumnSpan(this.tb_desttype, 2);
            this.tb_desttype.Name = "tb_desttype";
            this.tb_desttype.ReadOnly = true;
            // 
            // SrcPasswordlabel
            // 
            resources.ApplyResources(this.SrcPasswordlabel, "SrcPasswordlabel");
            this.SrcPasswordlabel.Name = "SrcPasswordlabel";
            // 
            // OSlabel
            // 
            resources.ApplyResources(this.OSlabel, "OSlabel");
            this.OSlabel.Name = "OSlabel";
            // 
            // tb_srchostname
            // 
            resources.ApplyResources(this.tb_srchostname, "tb_srchostname");
            this.tb_srchostname.BackColor = System.Drawing.Color.White;
            this.tb_srchostname.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel1.SetColumnSpan(this.tb_srchostname, 2);
            this.tb_srchostname.Name = "tb_srchostname";
            this.tb_srchostname.ReadOnly = true;
            // 
            // tb_srcIP
            // 
            resources.ApplyResources(this.tb_srcIP, "tb_srcIP");
            this.tb_srcIP.BackColor = System.Drawing.Color.White;
            this.tb_srcIP.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel1.SetColumnSpan(this.tb_srcIP, 2);
            this.tb_srcIP.Name = "tb_srcIP";
            this.tb_srcIP.ReadOnly = true;
            // 
            // tb_destdir
            // 
            resources.ApplyResources(this.tb_destdir, "tb_destdir");
            this.tb_destdir.BackColor = System.Drawing.Color.White;
            this.tb_destdir.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel1.SetColumnSpan(this.tb_destdir, 2);
            this.tb_destdir.Name = "tb_destdir";
            this.tb_destdir.ReadOnly = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tb_taskid
            // 
            resources.ApplyResources(this.tb_taskid, "tb_taskid");
            this.tb_taskid.BackColor = System.Drawing.Color.White;
            this.tb_taskid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel1.SetColumnSpan(this.tb_taskid, 2);
            this.tb_taskid.Name = "tb_taskid";
            this.tb_taskid.ReadOnly = true;
            // 
            // rb_yes
            // 
            resources.ApplyResources(this.rb_yes, "rb_yes");
            this.rb_yes.Checked = true;
            this.rb_yes.Name = "rb_yes";
            this.rb_yes.TabStop = true;
            this.rb_yes.UseVisualStyleBackColor = true;
            this.rb_yes.CheckedChanged += new System.EventHandler(this.rb_yes_CheckedChanged);
            // 
            // rb_no
            // 
            resources.ApplyResources(this.rb_no, "rb_no");
            this.rb_no.Name = "rb_no";
            this.rb_no.UseVisualStyleBackColor = true;
            // 
            // lb_files
            // 
            resources.ApplyResources(this.lb_files, "lb_files");
            this.lb_files.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel1.SetColumnSpan(this.lb_files, 2);
            this.lb_files.FormattingEnabled = true;
            this.lb_files.Name = "lb_files";
            this.lb_files.SelectionMode = System.Windows.Forms.SelectionMode.None;
            // 
            // WindowSummary
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WindowSummary";
            this.VisibleChanged += new System.EventHandler(this.WindowSummary_VisibleChanged);
            this.gpb_windows.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
