/*
 * Destination step of the wizard. It shows the task's source partitions twice: as a read-only list
 * and as a grid whose IsClone checkboxes choose what gets cloned. The user also picks an output
 * folder and VHD or RAW format. Both showing and hiding the page refill the views from
 * `_taskInfo.pilist`. On Next, GoNext places a fresh summary page in wizard slot 2. The base class
 * then runs ParameterCheck to validate the selection, folder and free space, and UpdateInfo to
 * write the choices back into the task.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BeltaRia.Util;

namespace BeltaRia
{
    public partial class WindowDestInfo : WindowBase
    {
        /// <summary>
        /// Copied into the task's exclude field on every UpdateInfo.
        /// </summary>
        private string exclude = "";
        /// <summary>
        /// Follows the radio buttons; it starts as "VHD" to match `rb_vhd` being checked in the
        /// designer.
        /// </summary>
        private string vdformatstr = "VHD";
        public WindowDestInfo()
        {
            InitializeComponent();
        }

        private void btn_browse_Click(object sender, EventArgs e)
        {
            if (fbd_imagedir.ShowDialog() != DialogResult.OK)
                return;
            tb_imagedir.Text = fbd_imagedir.SelectedPath;
            // Saved so OnShowWindow can prefill the folder next time.
            ConfigHelper.LastOutDir = tb_imagedir.Text;
        }

        private void UpdateWindows()
        {
            FillDriveInfo2ListView();
            Update_rbcheked();
        }
        private void FillDriveInfo2ListView()
        {
            // Only the exact values "local" and "remote" cause a refill; any other `srcLoction`
            // leaves the views as they were.
            if (_Controller == null)
                return;
            if (_taskInfo.srcLoction == "local")
            {
                FillDriveInfo2ListViewFromLocal();
            }
            if (_taskInfo.srcLoction == "remote")
            {

                FillDriveInfo2ListViewFromRemote();
            }
        }
        private void FillDriveInfo2ListViewFromLocal()
        {
            fillListView(_taskInfo.pilist);
        }
        private void FillDriveInfo2ListViewFromRemote()
        {
            fillListView(_taskInfo.pilist);
        }

        /// <summary>
        /// A null list leaves old rows in place. Entries with an empty DevId or DevId "/boot" are
        /// skipped. Each row shows the text before the first comma of PartitionName plus the DevId,
        /// e.g. "Data,x" with "sda1" gives "Data(sda1)", followed by the original total, used,
        /// original free and file system columns.
        /// </summary>
        internal void fillListView(List<PartInfo> lpi) {
            if (lpi == null)
                return;
            lv_source.Items.Clear();
            foreach (PartInfo pi in lpi) {
                if (string.IsNullOrEmpty(pi.DevId))
                {
                    continue;
                }
                if (pi.DevId.Equals("/boot"))
                {
                    continue;
                }
                ListViewItem lvi = new ListViewItem();
                lvi.Text = pi.PartitionName.Split(new char[] { ',' })[0] + "(" + pi.DevId + ")";
                lvi.SubItems.AddRange(new string[] { pi.OriginTotalSpaceStr, pi.UsedStr, pi.OriginFreeStr, pi.FileSystem });
                lv_source.Items.Add(lvi);
            }
            // FindAll builds a new list, but it holds the same PartInfo instances as pilist.
            // Ticking IsClone in the grid therefore changes the pilist entries that isSelectVolume
            // and AddCloneInfoList read.
            partInfoBindingSource.DataSource = lpi.FindAll(delegate(PartInfo p) {
                if (string.IsNullOrEmpty(p.DevId))
                {
                    return false;
                }
                if (p.DevId.Equals("/boot"))
                {
                    return false;
                }
                return true;
            });
        }

        /// <summary>
        /// If neither button is checked, the previous value is kept.
        /// </summary>
        private void Update_rbcheked() {
            if (rb_vhd.Checked)
            {
                vdformatstr = "VHD";
            }
            if (rb_raw.Checked)
            {
                vdformatstr = "RAW";
            }
            
        }

        protected override void UpdateInfo()
        {
            _taskInfo.destpath = tb_imagedir.Text;
            _taskInfo.vdformat = vdformatstr;
            _taskInfo.exclude = exclude;
            // Commits a checkbox still in edit mode, so its IsClone value exists before
            // AddCloneInfoList reads it.
            dgv_dest.CommitEdit(DataGridViewDataErrorContexts.Commit);
            _taskInfo.AddCloneInfoList();
        }

        /// <summary>
        /// Only `rb_vhd` has this handler. Selecting `rb_raw` unchecks `rb_vhd`, which raises this
        /// event, so one handler catches both changes.
        /// </summary>
        private void rb_vhd_CheckedChanged(object sender, EventArgs e)
        {
            Update_rbcheked();
        }

        private void WindowDestInfo_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged fires on both show and hide, so the views refill both times.
            UpdateWindows();
        }

        private void btn_excludedir_Click(object sender, EventArgs e)
        {
            // Only Linux sources fetch the list, which is then only printed to the console.
            if (_taskInfo.OStype== BeltaRia.Common.OSType.linux)
            {
                ArrayList dirs = ExcludeFile.GetFileList(_taskInfo.srcIP, _taskInfo.user, _taskInfo.password);
                Console.WriteLine(dirs.ToString());
            }
        }

        protected override bool ParameterCheck()
        {
            // Message texts come from the localize resources.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(localize));
            // The format and any pending grid edit are applied first, so the checks below see
            // current values.
            _taskInfo.vdformat = vdformatstr;
            dgv_dest.CommitEdit(DataGridViewDataErrorContexts.Commit);
            if (!isSelectVolume())
            {
                MessageBox.Show(resources.GetString("lb_option_vol.Text"),
                            resources.GetString("lb_info.Text"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                return false;
            }
            string destPath = tb_imagedir.Text.Trim();
            if (destPath == "")
            {
                MessageBox.Show(resources.GetString("lb_option_dir.Text"),
                            resources.GetString("lb_info.Text"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                return false;
            }
            if (!Directory.Exists(destPath))
            {
                MessageBox.Show(resources.GetString("lb_option_notex.Text"),
                            resources.GetString("lb_info.Text"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                return false;
            }
            // The destination folder's free space is checked against the task's system disk size.
            double systemdisksize = _taskInfo.Getsysdisksize();
            if (!Utils.IsFreeSpaceEn(tb_imagedir.Text.Trim(), systemdisksize))
            {
                MessageBox.Show(resources.GetString("lb_option_store.Text"),
                            resources.GetString("lb_info.Text"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                return false;
            }
            // After every check has passed, RAW resets Size to OriginTotalSpace on every pilist
            // entry, not only the selected ones.
            if (_taskInfo.vdformat == "RAW")
            {
                foreach (PartInfo pi in _taskInfo.pilist)
                {
                    pi.Size = pi.OriginTotalSpace;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns true at the first partition marked for cloning; an empty pilist gives false.
        /// </summary>
        private bool isSelectVolume()
        {
            bool isSelect = false;
            foreach (PartInfo pi in _taskInfo.pilist)
            {
                if (pi.IsClone)
                {
                    isSelect = true;
                    break;
                }
            }
            return isSelect;
        }
        /// <summary>
        /// Slot 2 gets a new summary page before validation runs, so it is replaced even when
        /// ParameterCheck fails.
        /// </summary>
        protected override void GoNext(TaskInfo taskInfo)
        {
            WindowSummary summaryWindow = new WindowSummary();
            summaryWindow.Dock = DockStyle.Fill;
            _Controller.WizardWins[2] = summaryWindow;

            base.GoNext(taskInfo);
        }

        /// <summary>
        /// Refreshes the views, then prefills the folder from config; an empty saved value leaves
        /// the text box unchanged.
        /// </summary>
        public override void OnShowWindow()
        {
            UpdateWindows();
            string s = ConfigHelper.LastOutDir;
            if (!string.IsNullOrEmpty(s))
                tb_imagedir.Text = s;
        }
    }
}
