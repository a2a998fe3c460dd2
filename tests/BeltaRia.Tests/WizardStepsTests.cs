/*
 * Drives two wizard pages on a shown FormBase through WizardController. The destination page
 * checks the chosen volumes, the output directory and the free space before it builds the task's
 * clone list. The summary page either leads to the import page or submits the task to TaskMgr.
 * Pages are placed in WizardWins slots and reached through GoNext, and message boxes are answered
 * through Ui.Answer, whose collected texts are compared with the localized strings. Both tests use
 * the shared CurrentTaskInfo and TaskMgr, and afterwards they restore the config value or remove
 * the submitted task.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BeltaRia.Common;
using BeltaRia.Tasks;
using BeltaRia.Util;
using Xunit;

namespace BeltaRia.Tests
{
    [Collection("Program")]
    public class WizardStepsTests
    {
        /// <summary>
        /// Reads the localized texts the pages show, for comparison with what the dialogs
        /// displayed.
        /// </summary>
        static readonly ComponentResourceManager Localize = new ComponentResourceManager(typeof(localize));

        /// <summary>
        /// Both sizes are gb GiB expressed in bytes; UsedSpace is 1 MiB.
        /// </summary>
        static PartInfo Part(string name, string devId, double gb)
        {
            // As OsInfo.GetLinuxDiskInfo fills them from df: disk name, mount point, sizes.
            return new PartInfo { PartitionName = name, DevId = devId, OriginTotalSpace = gb * (1L << 30),
                                  Size = gb * (1L << 30), UsedSpace = (1L << 20), FileSystem = "ext4" };
        }

        [Fact]
        public void DestinationStepChecksItsInputAndBuildsTheCloneList()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string lastOutDir = ConfigHelper.LastOutDir;
            try
            {
                ConfigHelper.LastOutDir = dir;
                using (FormBase form = new FormBase())
                {
                    form.Show();
                    WizardController c = WizardController.Instance;
                    TaskInfo task = WizardController.CurrentTaskInfo;
                    task.srcLoction = "remote";
                    task.srcIP = "127.0.0.1";
                    task.OSVersion = "Debian";
                    task.osBit = "64";
                    PartInfo root = Part("sda", "/", 10), data = Part("sdb", "/data", 5);
                    // The root and data mounts sit on their own disks, /boot shares sda with root,
                    // and sdc has no mount point; only two entries reach the source list.
                    task.pilist = new List<PartInfo> { root, Part("sda", "/boot", 1), Part("sdc", "", 1), data };

                    // As WindowSourceSys.GoNext: a new destination page in slot 1, then forward.
                    WindowDestInfo page = new WindowDestInfo { Dock = DockStyle.Fill };
                    c.WizardWins[1] = page;
                    // Slot 1 holds the new page, so GoNext shows it in tp_p2v.
                    c.GoNext(task);
                    Assert.Same(page, form.tp_p2v.Controls[0]);
                    Assert.Equal(new[] { "sda(/)", "sdb(/data)" },
                                 Ui.Find<ListView>(page, "lv_source").Items.Cast<ListViewItem>().Select(i => i.Text));
                    DataGridView grid = Ui.Find<DataGridView>(page, "dgv_dest");
                    Assert.Equal(2, grid.Rows.Count);
                    TextBox tbDir = Ui.Find<TextBox>(page, "tb_imagedir");
                    Assert.Equal(dir, tbDir.Text);
                    Button next = Ui.Find<Button>(page, "btn_next");

                    List<string> texts = new List<string>();
                    Func<Form, DialogResult?> ok = f => DialogResult.OK;
                    // Each click is answered OK and adds its message text. The clicks in order: no
                    // volume checked, a blank directory, a directory that does not exist, then a
                    // used space far larger than any free space.
                    texts.AddRange(Ui.Answer(next.PerformClick, ok));
                    // A click on the check box: the cell is changed in edit mode; Next commits it.
                    grid.CurrentCell = grid.Rows[0].Cells[0];
                    grid.BeginEdit(false);
                    ((DataGridViewCheckBoxCell)grid.CurrentCell).EditingCellFormattedValue = true;
                    tbDir.Text = " ";
                    texts.AddRange(Ui.Answer(next.PerformClick, ok));
                    tbDir.Text = Path.Combine(dir, "missing");
                    texts.AddRange(Ui.Answer(next.PerformClick, ok));
                    tbDir.Text = dir;
                    root.UsedSpace = 1e18;
                    texts.AddRange(Ui.Answer(next.PerformClick, ok));
                    Assert.Equal(new[] { "lb_option_vol.Text", "lb_option_dir.Text", "lb_option_notex.Text", "lb_option_store.Text" }
                                 .Select(k => Localize.GetString(k)), texts);
                    // Failed checks leave the wizard at index 1, although Next has already
                    // committed the check box to root.IsClone.
                    Assert.True(root.IsClone);
                    Assert.Equal(1, c.CurrentFormIndex);

                    root.UsedSpace = 1L << 20;
                    Ui.Find<RadioButton>(page, "rb_raw").Checked = true;
                    Assert.Empty(Ui.Answer(next.PerformClick, ok));
                    Assert.IsType<WindowSummary>(form.tp_p2v.Controls[0]);
                    Assert.Equal(dir, task.destpath);
                    // Only root was checked, so there is one clone, of disk sda.
                    ImgCloneInfo clone = Assert.Single(task.CloneInfoList);
                    Assert.Equal("sda", clone.drvhome);
                    Assert.StartsWith("Debian_64_127.0.0.1_sda_", clone.imgfile);
                    Assert.EndsWith(".RAW", clone.imgfile);
                    // RAW images take the whole partition.
                    Assert.Equal(root.OriginTotalSpace, clone.imgsize);
                    // root.SizeStr goes into the single command for the / mount.
                    Assert.Equal(new[] { "--path=/ --size=" + root.SizeStr }, clone.linuxcmds);
                }
            }
            finally
            {
                // Restores the shared config value even when an assertion fails.
                ConfigHelper.LastOutDir = lastOutDir;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void SummaryLeadsToTheImportPageOrSubmitsTheTask()
        {
            using (FormBase form = new FormBase())
            {
                form.Show();
                WizardController c = WizardController.Instance;
                TaskInfo task = WizardController.CurrentTaskInfo;
                task.srcIP = "127.0.0.1";
                task.destpath = Path.GetTempPath();
                task.vdformat = "VHD";
                task.CloneInfoList = new List<ImgCloneInfo> { new ImgCloneInfo { imgfile = "a.VHD" }, new ImgCloneInfo { imgfile = "b.VHD" } };
                WindowSummary page = new WindowSummary { Dock = DockStyle.Fill };
                c.WizardWins[2] = page;
                c.CurrentFormIndex = 1;
                // With CurrentFormIndex at 1 and the page in slot 2, GoNext shows the summary.
                c.GoNext(task);

                Assert.Equal(Environment.MachineName, Ui.Find<TextBox>(page, "tb_srchostname").Text);
                Assert.Equal("127.0.0.1", Ui.Find<TextBox>(page, "tb_srcIP").Text);
                Assert.Equal(task.destpath, Ui.Find<TextBox>(page, "tb_destdir").Text);
                Assert.Equal("VHD", Ui.Find<TextBox>(page, "tb_desttype").Text);
                Assert.Equal(new[] { "a.VHD", "b.VHD" }, Ui.Find<ListBox>(page, "lb_files").Items.Cast<string>());
                Assert.Equal("Task-" + task.ID.ToString("D4"), Ui.Find<TextBox>(page, "tb_taskid").Text);

                // Yes: the import page comes next, and is the last one.
                Ui.Find<Button>(page, "btn_next").PerformClick();
                WindowImport import = Assert.IsType<WindowImport>(form.tp_p2v.Controls[0]);
                Assert.True(c.IsLastWindow);
                // Choosing Yes sets isOssUp on the task.
                Assert.True(task.isOssUp);

                // Back on the summary, No makes its Next the Submit that commits the task.
                Ui.Find<Button>(import, "btn_prev").PerformClick();
                Assert.Same(page, form.tp_p2v.Controls[0]);
                Ui.Find<RadioButton>(page, "rb_no").Checked = true;
                Button next = Ui.Find<Button>(page, "btn_next");
                Assert.Equal(Localize.GetString("lb_sum_submit.Text"), next.Text);
                // Submitting raises no dialog, so the answer callback never has to return
                // anything.
                Assert.Empty(Ui.Answer(next.PerformClick, f => null));
                TaskMgr mgr = TaskMgr.Instance();
                TaskItem item = mgr.tasklist.Single(t => t.RelatedTaskInfo == task);
                // The submitted task is removed from the shared manager and the status timer is
                // stopped, so later tests neither see nor check it.
                mgr.tasklist.Remove(item);
                c.WindowListBase.StopCheckStatusTimer();
                // No leaves isOssUp false, switches to tab 1 and starts a fresh CurrentTaskInfo.
                Assert.False(item.isOssUp);
                Assert.Equal(1, form.tc_pages.SelectedIndex);
                Assert.NotSame(task, WizardController.CurrentTaskInfo);
            }
        }
    }
}
