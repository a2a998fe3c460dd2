/*
 * Implements the wizard page that collects the source machine for a migration: whether it is local
 * or remote, Linux or Windows, its address and login, and the P2V or V2V transfer type. Radio and
 * combo handlers keep the private fields osType, srcLoction and transType and the text boxes in
 * step, and ParameterCheck copies them into the shared _taskInfo through UpdateInfo.
 * ParameterCheck then reads the source OS on a BackgroundWorker while FormWait blocks the page,
 * and rejects Windows versions that OsInfo.OsWindowsCheck refuses. GoNext saves the login to
 * ConfigHelper, then checks reachability, the nbd module on Linux and the remote environment, and
 * only then puts a fresh WindowDestInfo into WizardWins[1] and hands on to the base wizard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Tamir.SharpSsh.jsch;
using Microsoft.Win32;
using System.Net;
using BeltaRia.Util;
using System.Management;
using BeltaRia.Common;
using System.Diagnostics;
using System.Resources;

namespace BeltaRia
{
    public class WindowSourceSys : WindowBase
    {
        private Label SrcOStypelabel;
        private ComboBox cb_srctype;
        private Label SrcPcPositionlabel;
        private RadioButton rb_local;
        private RadioButton rb_remote;
        private Label SrcPcIPlabel;
        private Label SrcUserNamelabel;
        private TextBox tb_srcUsername;
        private Label SrcPasswordlabel;
        private TextBox tb_srcPassword;
        private Label OSlabel;
        private RadioButton rb_linux;
        private RadioButton rb_windows;
        private TextBox tb_srcip;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel2;
        private Panel panel3;
        private Button button_select_private_key;
        private TextBox textBox_private_key;
        private Label label_private_key;
        /// <summary>
        /// These three defaults match the designer state, where rb_remote and rb_linux start
        /// checked and the constructor selects combo index 1 (V2V).
        /// </summary>
        private OSType osType = OSType.linux;
        private String srcLoction = "remote";
        private String transType = "V2V";
        private IContainer components = null;

        /// <summary>
        /// 获取源系统信息Thread的定义
        /// </summary>
        public class BackWorkerParam
        {
            /// <summary>
            /// Carries the task and the OS name to Bworker_DoWork; OSType is the string "Linux" or
            /// "Windows", not the OSType enum, and is compared exactly.
            /// </summary>
            public TaskInfo Info;
            public String OSType;
        }

        public WindowSourceSys()
        {
            InitializeComponent();

            // Index 0 maps to P2V and index 1 to V2V in cb_srctype_SelectedIndexChanged; this call
            // raises that handler.
            cb_srctype.SelectedIndex = 1;
            // rb_remote is checked in the designer, so the remote field layout is applied here
            // rather than through rb_local_CheckedChanged.
            update_remoteinfo();
            // Called directly because rb_linux is already checked in the designer, so setting
            // Checked to true again in update_remoteinfo raises no CheckedChanged event, and the
            // default user name would stay empty.
            Proc_Check();
        }

        /// <summary>
        /// 执行后台获取操作系统信息任务完成处理事件
        /// </summary>
        private void Bworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Result can only be read when the work did not throw.
            Console.WriteLine(e.Error != null ? e.Error.Message : e.Result);
        }

        /// <summary>
        /// 后台读取远程操作系统信息线程
        /// </summary>
        private void Bworker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Both callers in ParameterCheck pass a BackWorkerParam.
            BackWorkerParam param = e.Argument as BackWorkerParam;
            // In local mode the local Windows query runs whatever OSType says; in remote mode an
            // OSType other than "Linux" or "Windows" leaves e.Result null.
            if (rb_remote.Checked)
            {
                if (param.OSType == "Linux")
                {
                    e.Result = OsInfo.GetLinuxOSInfo(param.Info);
                }
                else if (param.OSType == "Windows")
                {
                    e.Result = OsInfo.GetWinOSInfo(param.Info);
                }
            }
            else
            {
                e.Result = OsInfo.GetLocalWinOSInfo(param.Info);
            }
        }

        /// <summary>
        /// Any index other than 0 or 1 leaves transType unchanged.
        /// </summary>
        private void cb_srctype_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cb_srctype.SelectedIndex == 0)
            {
                transType = "P2V";
            }
            if (cb_srctype.SelectedIndex == 1)
            {
                transType = "V2V";
            }
        }

        /// <summary>
        /// Only rb_local is wired to this handler; the two tests decide the mode from whichever of
        /// the two buttons is checked when it fires.
        /// </summary>
        private void rb_local_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_local.Checked)
            {
                update_localinfo();
            }
            if (rb_remote.Checked)
            {
                update_remoteinfo();
            }
        }

        private void update_remoteinfo()
        {
            tb_srcip.ReadOnly = false;
            tb_srcUsername.ReadOnly = false;
            tb_srcPassword.Enabled = true;
            rb_linux.Enabled = true;
            // If this changes the check, rb_osType_CheckedChanged runs Proc_Check, which sets
            // osType to linux and the user name to "root".
            rb_linux.Checked = true;
            tb_srcip.BorderStyle = BorderStyle.FixedSingle;
            tb_srcUsername.BorderStyle = BorderStyle.FixedSingle;
            tb_srcPassword.BorderStyle = BorderStyle.FixedSingle;
            // The IP text filled in by update_localinfo is not cleared here, so it stays in the
            // box after switching back to remote.
            srcLoction = "remote";
        }

        private void update_localinfo()
        {
            tb_srcip.Text = Utils.GetIP();
            tb_srcip.ReadOnly = true;
            tb_srcip.BorderStyle = BorderStyle.None;
            tb_srcUsername.ReadOnly = true;
            tb_srcUsername.BorderStyle = BorderStyle.None;
            tb_srcPassword.BorderStyle = BorderStyle.None;
            //只能装进windows，不选择
            rb_linux.Enabled = false;
            if (System.Environment.OSVersion.ToString().Contains("Windows"))
            {
                // Only the first Win32_OperatingSystem result is used; its Caption becomes
                // _taskInfo.OSVersion, which ParameterCheck later passes to OsInfo.OsWindowsCheck.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_OperatingSystem"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        _taskInfo.OSVersion = mo["Caption"].ToString();
                        break;
                    }
                }
                // Checking rb_windows runs Proc_Check, which sets the user name to "Administrator"
                // before the next lines overwrite it.
                rb_windows.Checked = true;
                osType = OSType.windows;
            }
            else
            {
                rb_linux.Checked = true;
                osType = OSType.linux;
            }
            // Set after the OS buttons, whose change resets the user name to the OS default.
            tb_srcUsername.Text = System.Environment.UserName;
            srcLoction = "local";
        }
        /// <summary>
        /// Copies the form into _taskInfo, trimming IP and user name but not the password. An empty
        /// password or key path leaves the earlier _taskInfo value in place, so clearing a box does
        /// not clear the task.
        /// </summary>
        protected override void UpdateInfo()
        {
            _taskInfo.srcIP = tb_srcip.Text.Trim();
            _taskInfo.OStype = osType;
            _taskInfo.transType = transType;
            _taskInfo.srcLoction = srcLoction;
            _taskInfo.user = tb_srcUsername.Text.Trim();
            if (tb_srcPassword.Text != "")
                _taskInfo.password = tb_srcPassword.Text;
            if(textBox_private_key.Text != "")
                _taskInfo.UserIdentityFile = textBox_private_key.Text;

            // hostIP is filled in by CheckNetwork, which runs in GoNext after ParameterCheck, so
            // this logs whatever value it held before.
            LogHelper.Debug("HostIP:" + _taskInfo.hostIP);
        }
        
        protected override Boolean ParameterCheck()
        {
            // Warning texts come from the localize resources, so they follow the UI culture.
            var resources = new ComponentResourceManager(typeof(localize));
            // The local branch below skips the IP and user checks and does not call UpdateInfo.
            if (rb_remote.Checked)
            {
                string ip = tb_srcip.Text.Trim();
                string user = tb_srcUsername.Text.Trim();
                string password = tb_srcPassword.Text;
                if (ip == "" || user == "")
                {
                    MessageBox.Show(resources.GetString("lb_src_input.Text"), resources.GetString("lb_warning.Text"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                IPAddress address;
                if (!IPAddress.TryParse(tb_srcip.Text.Trim(), out address))
                {
                    MessageBox.Show(resources.GetString("lb_src_ip.Text"), resources.GetString("lb_warning.Text"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                try
                {
                    UpdateInfo();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(resources.GetString("lb_src_net.Text"), resources.GetString("lb_warning.Text"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    LogHelper.Info("Network unreachable:" + ex.Message);
                    return false;
                }

                #region 验证远程windows操作系统流程
                // The worker queries the source OS off the UI thread. FormWait receives the worker
                // and is shown modally, so this method waits until the dialog closes.
                BackgroundWorker bworker = new BackgroundWorker();
                bworker.DoWork += new DoWorkEventHandler(Bworker_DoWork);
                bworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Bworker_RunWorkerCompleted);
                // Exceptions thrown inside Bworker_DoWork go to RunWorkerCompletedEventArgs.Error
                // and are only written to the console. The catch blocks here handle failures from
                // starting the worker or showing the dialog.
                if (rb_linux.Checked)
                {
                    try
                    {
                        BackWorkerParam param = new BackWorkerParam { Info = this._taskInfo, OSType = "Linux" };
                        bworker.RunWorkerAsync(param);
                        FormWait frmWait = new FormWait(bworker);
                        DialogResult dlgResult = frmWait.ShowDialog();
                        frmWait.Dispose();
                        // Cancel from the wait dialog keeps the user on this page.
                        if (dlgResult == DialogResult.Cancel)
                        {
                            return false;
                        }
                    }
                    catch (JSchException e)
                    {
                        LogHelper.Debug("Remote system connection failed:", e);
                        return false;
                    }
                    catch (Exception e)
                    {
                        LogHelper.Debug("Remote system linux failed:", e);
                        return false;
                    }
                }
                if (rb_windows.Checked)
                {
                    try
                    {

                        BackWorkerParam param = new BackWorkerParam { Info = this._taskInfo, OSType = "Windows" };
                        bworker.RunWorkerAsync(param);

                        FormWait frmWait = new FormWait(bworker);
                        DialogResult dlgResult = frmWait.ShowDialog(this);
                        frmWait.Dispose();
                        if (dlgResult == DialogResult.Cancel)
                        {
                            return false;
                        }
                        // Reads OSVersion from the same _taskInfo object that the worker received
                        // through param.Info.
                        if (!OsInfo.OsWindowsCheck(this._taskInfo.OSVersion))
                        {
                            MessageBox.Show(resources.GetString("lb_src_os.Text"), resources.GetString("lb_warning.Text"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        LogHelper.Debug("Remote system Windows failed:", e);
                        return false;
                    }
                }
                #endregion
            }
            else
            {
                try
                {
                    #region 验证本地操作系统流程
                    BackgroundWorker bworker = new BackgroundWorker();
                    bworker.DoWork += new DoWorkEventHandler(Bworker_DoWork);
                    bworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Bworker_RunWorkerCompleted);
                    // Local sources are always queried as Windows, matching update_localinfo,
                    // which disables the Linux option.
                    BackWorkerParam param = new BackWorkerParam { Info = this._taskInfo, OSType = "Windows" };
                    bworker.RunWorkerAsync(param);
                    FormWait frmWait = new FormWait(bworker);
                    DialogResult dlgResult = frmWait.ShowDialog(this);
                    frmWait.Dispose();
                    if (dlgResult == DialogResult.Cancel)
                    {
                        return false;
                    }
                    // For a local source, _taskInfo.OSVersion may already hold the WMI caption
                    // that update_localinfo read.
                    if (!OsInfo.OsWindowsCheck(this._taskInfo.OSVersion))
                    {
                        MessageBox.Show(resources.GetString("lb_src_os.Text"), resources.GetString("lb_warning.Text"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }

                    #endregion
                }
                catch (Exception e)
                {
                    LogHelper.Debug("Remote system Windows failed:", e);
                    return false;
                }


            }
            return true;
        }

        private void rb_osType_CheckedChanged(object sender, EventArgs e)
        {
            Proc_Check();
        }
        
        //加载上次登录源系统服务器信息
        private void LoadLastLoginInfo()
        {
            // Runs on Load, after the constructor, so stored values replace the constructor
            // defaults. Empty stored values leave the fields unchanged. The OS type comes first,
            // as switching it resets the user name.
            string val = ConfigHelper.LastOSType;
            if (!string.IsNullOrEmpty(val))
            {
                // Only the exact string "linux" selects Linux; any other non-empty stored value
                // selects Windows.
                bool isLinux = val == "linux";
                // The Checked comparison avoids setting a button that is already checked, so
                // Proc_Check runs only on a real change.
                if (isLinux && this.rb_linux.Checked != isLinux)
                    this.rb_linux.Checked = isLinux;
                else if (!isLinux && this.rb_windows.Checked != !isLinux)
                    this.rb_windows.Checked = !isLinux;
            }

            val = ConfigHelper.LastIP;
            if (!string.IsNullOrEmpty(val))
                this.tb_srcip.Text = val;

            val = ConfigHelper.LastUser;
            if (!string.IsNullOrEmpty(val))
                this.tb_srcUsername.Text = val;

            val = ConfigHelper.LastPwd;
            if (!string.IsNullOrEmpty(val))
                this.tb_srcPassword.Text = val;
        }
        //保存本次登录源server登录信息
        private void SaveLastLoginInfo(TaskInfo taskInfo)
        {
            // The raw text is stored here, but taskInfo gets the trimmed IP and user below.
            // CheckNetwork later reads the untrimmed IP from ConfigHelper.
            ConfigHelper.LastIP = this.tb_srcip.Text;
            ConfigHelper.LastUser = this.tb_srcUsername.Text;
            ConfigHelper.LastPwd = this.tb_srcPassword.Text;
            // CheckEnv reads this value back, so it must be saved before CheckEnv runs in GoNext.
            ConfigHelper.LastOSType = (this.rb_linux.Checked ? "linux" : "windows");

            taskInfo.password = this.tb_srcPassword.Text;
            taskInfo.user = this.tb_srcUsername.Text.Trim();
            taskInfo.srcIP = this.tb_srcip.Text.Trim();
            if (this.rb_linux.Checked)
            {
                taskInfo.OStype = OSType.linux;
            }
            else
            {
                taskInfo.OStype = OSType.windows;
            }
        }

        /// <summary>
        /// Saves the login first, because CheckNetwork and CheckEnv read it back from ConfigHelper.
        /// Each later check returns early and leaves the wizard on this page when it fails.
        /// </summary>
        protected override void GoNext(TaskInfo taskInfo)
        {
            SaveLastLoginInfo(taskInfo);
            DependenceScriptRemindForm remindWin = new DependenceScriptRemindForm(taskInfo.OStype);
            DialogResult remindResult = remindWin.ShowDialog();
            remindWin.Dispose();
            // A No answer on the reminder dialog does nothing, so the user stays on this page and
            // can press Next again.
            if (remindResult == DialogResult.No)
            {

            }
            else
            {
                if (!CheckNetwork(taskInfo))
                {
                    return;
                }
                
                //for nbd
                if (rb_linux.Checked)
                {
                    if (!HandleNbd(taskInfo))
                    {
                        return;
                    }
                }

                //环境检测
                if (!CheckEnv(taskInfo))
                {
                    return;
                }
                // A new destination page replaces WizardWins[1] on each successful pass, so that
                // page is built fresh from the current task.
                WindowDestInfo WindowDi = new WindowDestInfo();
                WindowDi.Dock = DockStyle.Fill;
                _Controller.WizardWins[1] = WindowDi;//清理一下后续的winwindow
                // Passes the page's own _taskInfo to the base class, not the taskInfo parameter.
                base.GoNext(this._taskInfo);
            }
        }

        private Boolean HandleNbd(TaskInfo taskInfo)
        {
            LinuxCmdHelper cmdHelper = null;
            // Connects again with the login just saved, as OsInfo.GetLinuxOSInfo does, so a
            // corrected password is tried rather than the failed connection reused.
            cmdHelper = taskInfo.GetLinuxCmdHelper(taskInfo.srcIP, taskInfo.user, taskInfo.password, taskInfo.UserIdentityFile);
            if (!cmdHelper.Connected)
            {
                MessageBox.Show(cmdHelper.ErrorMsg);
                return false;
            }
            // Only the exact names "CentOS" and "RedHat" take the copy path; every other name,
            // including an empty one, goes to ModprobeNbd.
            String osName = cmdHelper.GetOSName();
            if (osName.Equals("CentOS") || osName.Equals("RedHat"))
            {
                if (!cmdHelper.CopyNbdToClent())
                {
                    MessageBox.Show("没有匹配内核的nbd.ko， 请到源系统手动编译加载此模块！");
                    return false;
                }
            }
            else
            {
                if (!cmdHelper.ModprobeNbd())
                {
                    MessageBox.Show("加载nbd模块出错， 请到源系统检查此模块是否可用！");
                    return false;
                }
            }
            return true;
        }

        private void button_select_private_key_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // Accepts any file; Cancel leaves the current key path unchanged.
            openFileDialog.Filter = "All Files(*.*)|*.*";
            if(openFileDialog.ShowDialog() == DialogResult.OK)
                textBox_private_key.Text = openFileDialog.FileName;
        }

        public override void OnShowWindow()
        {
            // Registers this page as wizard step 0 each time it is shown.
            _Controller.WizardWins[0] = this;
        }

        private void WindowSourceSys_Load(object sender, EventArgs e)
        {
            // Registration comes before loading the saved login, and Load runs after the
            // constructor, so the stored values replace the constructor defaults.
            OnShowWindow();
            LoadLastLoginInfo();
        }

        /// <summary>
        /// Keeps osType in step with the OS buttons and puts in that OS's default user name, so
        /// anything typed earlier in the user box is lost on each switch.
        /// </summary>
        private void Proc_Check()
        {
            if (rb_windows.Checked)
            {
                osType = OSType.windows;
                this.tb_srcUsername.Text = "Administrator";
                if (rb_remote.Checked)
                {
                }

                // Both branches hide the private key row, so this method never makes it visible.
                button_select_private_key.Visible = false;
                textBox_private_key.Visible = false;
                label_private_key.Visible = false;
            }
            else if (rb_linux.Checked)
            {
                this.tb_srcUsername.Text = "root";
                osType = OSType.linux;

                button_select_private_key.Visible = false;
                textBox_private_key.Visible = false;
                label_private_key.Visible = false;
            }

        }
        
        /// <summary>
        /// Chooses by the saved ConfigHelper.LastOSType, not by the current buttons. A Windows
        /// source passes without any check.
        /// </summary>
        private Boolean CheckEnv(TaskInfo taskInfo)
        {
            LinuxCmdHelper cmdHelper = null;
            String type = ConfigHelper.LastOSType;
            if (type.ToLower() == "linux")
            {
                // Uses the parameterless overload, unlike HandleNbd, which passes the saved
                // address and credentials.
                cmdHelper = taskInfo.GetLinuxCmdHelper();
                if (!cmdHelper.ProCopy())
                {
                    MessageBox.Show("Failed to copy file");
                    return false;
                }

                //环境检测
                string error = cmdHelper.CheckEnv();
                // An empty string from CheckEnv means success; any other text is shown as the list
                // of failed checks.
                if ("" != error)
                {
                    MessageBox.Show("环境检测失败，请确认:\n" + error);
                    return false;
                }
            }
          return true;
        }

        /// <summary>
        /// Local sources always pass and leave hostIP unchanged.
        /// </summary>
        private Boolean CheckNetwork(TaskInfo taskInfo)
        {
            Boolean checkValue = true;
            if (rb_remote.Checked)
            {
                if (rb_linux.Checked)
                {
                    // 0表示linux，1表示windows
                    checkValue = Utils.CheckRemotePort(0, ConfigHelper.LastIP);
                }
                else
                {
                    checkValue = Utils.CheckRemotePort(1, ConfigHelper.LastIP);
                }
                // An empty result from the ping lookup counts as unreachable, even when the port
                // check passed.
                taskInfo.hostIP = Utils.GetHostIPv4ByPing(ConfigHelper.LastIP);
                if (!checkValue || taskInfo.hostIP == "")
                {
                    MessageBox.Show("对端不可达");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Disposes the designer container when it exists, then lets WindowBase dispose its own
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from the WindowSourceSys resources. Table rows 0 to 6 hold the
        /// transfer type, local/remote, OS, IP, user, password and private key. gpb_windows,
        /// btn_next, btn_prev and lb_source are used here but not declared in this class, so they
        /// come from WindowBase. The designer leaves rb_remote and rb_linux checked, and the
        /// constructor builds on that state.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WindowSourceSys));
            this.cb_srctype = new System.Windows.Forms.ComboBox();
            this.SrcPcPositionlabel = new System.Windows.Forms.Label();
            this.rb_local = new System.Windows.Forms.RadioButton();
            this.rb_remote = new System.Windows.Forms.RadioButton();
            this.SrcUserNamelabel = new System.Windows.Forms.Label();
            this.tb_srcUsername = new System.Windows.Forms.TextBox();
            this.tb_srcPassword = new System.Windows.Forms.TextBox();
            this.OSlabel = new System.Windows.Forms.Label();
            this.rb_linux = new System.Windows.Forms.RadioButton();
            this.rb_windows = new System.Windows.Forms.RadioButton();
            this.tb_srcip = new System.Windows.Forms.TextBox();
            this.SrcOStypelabel = new System.Windows.Forms.Label();
            this.SrcPcIPlabel = new System.Windows.Forms.Label();
            this.SrcPasswordlabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.textBox_private_key = new System.Windows.Forms.TextBox();
            this.label_private_key = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button_select_private_key = new System.Windows.Forms.Button();
            this.gpb_windows.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_next
            // 
            this.btn_next.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 193, 222);
            resources.ApplyResources(this.btn_next, "btn_next");
            // 
            // gpb_windows
            // 
            this.gpb_windows.Controls.Add(this.button_select_private_key);
            this.gpb_windows.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.gpb_windows, "gpb_windows");
            // 
            // btn_prev
            // 
            this.btn_prev.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btn_prev, "btn_prev");
            // 
            // lb_source
            // 
            resources.ApplyResources(this.lb_source, "lb_source");
            this.lb_source.ForeColor = System.Drawing.Color.FromArgb(0, 193, 222);
            // 
            // cb_srctype
            // 
            resources.ApplyResources(this.cb_srctype, "cb_srctype");
            this.cb_srctype.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.SetColumnSpan(this.cb_srctype, 2);
            this.cb_srctype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_srctype.FormattingEnabled = true;
            this.cb_srctype.Items.AddRange(new object[] {
            resources.GetString("cb_srctype.Items"),
            resources.GetString("cb_srctype.Items1")});
            this.cb_srctype.Name = "cb_srctype";
            this.cb_srctype.SelectedIndexChanged += new System.EventHandler(this.cb_srctype_SelectedIndexChanged);
            // 
            // SrcPcPositionlabel
            // 
            resources.ApplyResources(this.SrcPcPositionlabel, "SrcPcPositionlabel");
            this.SrcPcPositionlabel.Name = "SrcPcPositionlabel";
            // 
            // rb_local
            // 
            resources.ApplyResources(this.rb_local, "rb_local");
            this.rb_local.Name = "rb_local";
            this.rb_local.UseVisualStyleBackColor = true;
            this.rb_local.CheckedChanged += new System.EventHandler(this.rb_local_CheckedChanged);
            // 
            // rb_remote
            // 
            resources.ApplyResources(this.rb_remote, "rb_remote");
            this.rb_remote.Checked = true;
            this.rb_remote.Name = "rb_remote";
            this.rb_remote.TabStop = true;
            this.rb_remote.UseVisualStyleBackColor = true;
            // 
            // SrcUserNamelabel
            // 
            resources.ApplyResources(this.SrcUserNamelabel, "SrcUserNamelabel");
            this.SrcUserNamelabel.Name = "SrcUserNamelabel";
            // 
            // tb_srcUsername
            // 
            resources.ApplyResources(this.tb_srcUsername, "tb_srcUsername");
            this.tb_srcUsername.BackColor = System.Drawing.Color.White;
            this.tb_srcUsername.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.tb_srcUsername, 2);
            this.tb_srcUsername.Name = "tb_srcUsername";
            // 
            // tb_srcPassword
            // 
            resources.ApplyResources(this.tb_srcPassword, "tb_srcPassword");
            this.tb_srcPassword.BackColor = System.Drawing.Color.White;
            this.tb_srcPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.tb_srcPassword, 2);
            this.tb_srcPassword.Name = "tb_srcPassword";
            this.tb_srcPassword.UseSystemPasswordChar = true;
            // 
            // OSlabel
            // 
            resources.ApplyResources(this.OSlabel, "OSlabel");
            this.OSlabel.Name = "OSlabel";
            // 
            // rb_linux
            // 
            resources.ApplyResources(this.rb_linux, "rb_linux");
            this.rb_linux.Checked = true;
            this.rb_linux.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(192, 255, 255);
            this.rb_linux.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(0, 193, 222);
            this.rb_linux.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Cyan;
            this.rb_linux.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 255, 255);
            this.rb_linux.Name = "rb_linux";
            this.rb_linux.TabStop = true;
            this.rb_linux.UseVisualStyleBackColor = true;
            this.rb_linux.CheckedChanged += new System.EventHandler(this.rb_osType_CheckedChanged);
            // 
            // rb_windows
            // 
            resources.ApplyResources(this.rb_windows, "rb_windows");
            this.rb_windows.Name = "rb_windows";
            this.rb_windows.UseVisualStyleBackColor = true;
            this.rb_windows.CheckedChanged += new System.EventHandler(this.rb_osType_CheckedChanged);
            // 
            // tb_srcip
            // 
            resources.ApplyResources(this.tb_srcip, "tb_srcip");
            this.tb_srcip.BackColor = System.Drawing.Color.White;
            this.tb_srcip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.tb_srcip, 2);
            this.tb_srcip.Name = "tb_srcip";
            // 
            // SrcOStypelabel
            // 
            resources.ApplyResources(this.SrcOStypelabel, "SrcOStypelabel");
            this.SrcOStypelabel.Name = "SrcOStypelabel";
            // 
            // SrcPcIPlabel
            // 
            resources.ApplyResources(this.SrcPcIPlabel, "SrcPcIPlabel");
            this.SrcPcIPlabel.Name = "SrcPcIPlabel";
            // 
            // SrcPasswordlabel
            // 
            resources.ApplyResources(this.SrcPasswordlabel, "SrcPasswordlabel");
            this.SrcPasswordlabel.Name = "SrcPasswordlabel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.textBox_private_key, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.label_private_key, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.OSlabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.SrcOStypelabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cb_srctype, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.SrcPcPositionlabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tb_srcPassword, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.SrcPasswordlabel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.SrcUserNamelabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.tb_srcUsername, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.tb_srcip, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.SrcPcIPlabel, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // textBox_private_key
            // 
            resources.ApplyResources(this.textBox_private_key, "textBox_private_key");
            this.textBox_private_key.BackColor = System.Drawing.Color.White;
            this.textBox_private_key.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.textBox_private_key, 2);
            this.textBox_private_key.Name = "textBox_private_key";
            // 
            // label_private_key
            // 
            resources.ApplyResources(this.label_private_key, "label_private_key");
            this.label_private_key.Name = "label_private_key";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.tableLayoutPanel1.SetColumnSpan(this.panel3, 2);
            this.panel3.Controls.Add(this.rb_local);
            this.panel3.Controls.Add(this.rb_remote);
            this.panel3.Name = "panel3";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.tableLayoutPanel1.SetColumnSpan(this.panel2, 2);
            this.panel2.Controls.Add(this.rb_windows);
            this.panel2.Controls.Add(this.rb_linux);
            this.panel2.Name = "panel2";
            // 
            // button_select_private_key
            // 
            resources.ApplyResources(this.button_select_private_key, "button_select_private_key");
            this.button_select_private_key.Name = "button_select_private_key";
            this.button_select_private_key.UseVisualStyleBackColor = true;
            this.button_select_private_key.Click += new System.EventHandler(this.button_select_private_key_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "WindowSourceSys";
            this.Load += new System.EventHandler(this.WindowSourceSys_Load);
            this.gpb_windows.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

    }
}
}
