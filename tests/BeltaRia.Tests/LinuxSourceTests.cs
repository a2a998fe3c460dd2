using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BeltaRia.Tasks;
using BeltaRia.Util;
using Xunit;

namespace BeltaRia.Tests
{
    /// <summary>
    /// A Linux server as the source: this machine through the SSH stand-in on 127.0.0.1:22.
    /// </summary>
    [Collection("Program")]
    public class LinuxSourceTests
    {
        /// <summary>
        /// The root password comes from SOURCE_ROOT_PASSWORD and otherwise falls back to a fixed
        /// default, so the same value must be set on the host's root account.
        /// </summary>
        static readonly string Password = Environment.GetEnvironmentVariable("SOURCE_ROOT_PASSWORD") ?? "p2v-source";

        // Answers the reminder, closes message boxes and failed wait dialogs, leaves working waits open.
        static DialogResult? Answer(Form f)
        {
            // The dependence-script reminder appears before every source check, so it is always
            // acknowledged.
            if (f is DependenceScriptRemindForm)
                return DialogResult.OK;
            // A visible tb_info means the wait dialog holds an error, so it is cancelled. While
            // tb_info is hidden, null is returned and the dialog stays up as long as its work is
            // running.
            if (f is FormWait)
                return Ui.Find<Control>(f, "tb_info").Visible ? DialogResult.Cancel : (DialogResult?)null;
            // Any other dialog, such as a message box, gets OK.
            return DialogResult.OK;
        }

        /// <summary>
        /// Presses the page's Next button and answers every dialog that follows with Answer.
        /// Callers assert on the returned list's last entry as the error text, or on its count.
        /// </summary>
        static List<string> Next(WindowBase page)
        {
            return Ui.Answer(() => Ui.Find<Button>(page, "btn_next").PerformClick(), Answer);
        }

        /// <summary>
        /// Fills the first control of the P2V tab, which must be the source page. The user is
        /// always root, and the page is returned so that callers can press Next on it.
        /// </summary>
        static WindowSourceSys FillSource(FormBase form, string ip, string password)
        {
            WindowSourceSys page = (WindowSourceSys)form.tp_p2v.Controls[0];
            Ui.Find<TextBox>(page, "tb_srcip").Text = ip;
            Ui.Find<TextBox>(page, "tb_srcUsername").Text = "root";
            Ui.Find<TextBox>(page, "tb_srcPassword").Text = password;
            return page;
        }

        /// <summary>
        /// The command is wrapped in double quotes for sh -c, and any quotes inside it are escaped.
        /// The command text doubles as the assertion message when the exit code is not zero.
        /// </summary>
        static string Sh(string command)
        {
            ProcessStartInfo psi = new ProcessStartInfo("/bin/sh", "-c \"" + command.Replace("\"", "\\\"") + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                // Standard output is read to the end before WaitForExit, because a child that
                // fills the pipe would otherwise block and never exit.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, command);
                return output;
            }
        }

        [Fact]
        public void SourceStepChecksTheAddressAndPasswordThenReadsTheSource()
        {
            using (FormBase form = new FormBase())
            {
                form.Show();
                WindowSourceSys page = FillSource(form, "", Password);
                // An empty address, a host name and a loopback address with no SSH listener are
                // all rejected with the same expected message.
                foreach (string ip in new[] { "", "localhost", "127.0.0.2" })
                {
                    Ui.Find<TextBox>(page, "tb_srcip").Text = ip;
                    List<string> texts = Next(page);
                    Assert.Equal("对端不可达", texts.Last());
                }

                // With a reachable address but a wrong password, the error must mention "denied",
                // and the wizard must stay on the same source page instance.
                FillSource(form, "127.0.0.1", "wrong-" + Password);
                List<string> failed = Next(page);
                Assert.Contains("denied", failed.Last(), StringComparison.OrdinalIgnoreCase);
                Assert.Same(page, form.tp_p2v.Controls[0]);

                // Both files are removed first, so their presence afterward (checked further down)
                // proves that a passing Next copied them to the source.
                Sh("rm -f /root/p2v /tmp/nbd-client");
                FillSource(form, "127.0.0.1", Password);
                List<string> passed = Next(page);
                // The list has only one entry, because a passing check shows nothing after the
                // reminder.
                Assert.Single(passed); // the reminder only
                WindowDestInfo dest = Assert.IsType<WindowDestInfo>(form.tp_p2v.Controls[0]);
                TaskInfo task = WizardController.CurrentTaskInfo;
                // The TaskInfo fields are compared with values read from the host itself: its
                // hostname, a name found in /etc/os-release, a 64-bit word size and the address
                // typed in.
                Assert.Equal(Sh("hostname").Trim(), task.hostname);
                Assert.Contains(task.OSName, Sh("cat /etc/os-release"));
                Assert.Equal("64", task.osBit);
                Assert.Equal("127.0.0.1", task.hostIP);
                PartInfo root = Assert.Single(task.pilist, p => p.DevId == "/");
                Assert.True(root.IsSystem);
                // Column 1 of dgv_dest holds the mount path, so the root partition must appear as
                // a row there.
                Assert.Contains(Ui.Find<DataGridView>(dest, "dgv_dest").Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[1].Value == "/");
                Assert.Equal("p2v-stand-in", Sh("test -x /root/p2v && test -f /tmp/nbd-client && echo p2v-stand-in").Trim());

                // A successful connection stores the address, user, password and OS type as the
                // last-used values.
                Assert.Equal(new[] { "127.0.0.1", "root", Password, "linux" },
                    new[] { ConfigHelper.LastIP, ConfigHelper.LastUser, ConfigHelper.LastPwd, ConfigHelper.LastOSType });
                // the password is kept encrypted in the settings file
                Assert.DoesNotContain(Password, File.ReadAllText(ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath).FilePath));
                // Restarting the wizard builds a new source page that is prefilled from those
                // stored values, the password included.
                WizardController.Instance.BeginWizard();
                WindowSourceSys again = (WindowSourceSys)form.tp_p2v.Controls[0];
                Assert.Equal("127.0.0.1", Ui.Find<TextBox>(again, "tb_srcip").Text);
                Assert.Equal(Password, Ui.Find<TextBox>(again, "tb_srcPassword").Text);
                task.Disconnect();
            }
        }

        [Fact]
        public void TheWaitDialogShowsTheErrorOfAReadThatThrows()
        {
            // The worker throws at once, and the test checks that FormWait shows the exception
            // text rather than hanging.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, e) => { throw new InvalidOperationException("source read failed"); };
            using (FormWait wait = new FormWait(worker))
            {
                worker.RunWorkerAsync();
                DialogResult result = DialogResult.None;
                DateTime end = DateTime.Now.AddSeconds(10);
                // The dialog stays open until tb_info becomes visible or ten seconds pass; either
                // way it is then cancelled. The deadline keeps a missing error from hanging the
                // test.
                List<string> texts = Ui.Answer(() => result = wait.ShowDialog(),
                    f => f == wait && !Ui.Find<Control>(f, "tb_info").Visible && DateTime.Now < end ? (DialogResult?)null : DialogResult.Cancel);
                // Exactly one text, the exception message, is expected to have been shown.
                Assert.Equal(new[] { "source read failed" }, texts);
                Assert.Equal(DialogResult.Cancel, result);
            }
        }

        [Fact]
        public void SubmitWithoutImportClonesTheTickedPartitionIntoTheImage()
        {
            // Each run gets its own temp folder, named with the first eight hex digits of a GUID,
            // so that leftover mounts or files from other runs do not collide.
            string dir = Path.Combine(Path.GetTempPath(), "p2v-linux-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            string mnt = Path.Combine(dir, "mnt"), outDir = Path.Combine(dir, "out");
            Directory.CreateDirectory(mnt);
            Directory.CreateDirectory(outDir);
            // An 8 MiB ext2 image is loop-mounted at mnt with one known file in it. The mount then
            // shows up on the source as a partition that can be ticked, and its content can be
            // looked for in the output image.
            Sh("truncate -s 8M " + dir + "/fs.img && mkfs.ext2 -q " + dir + "/fs.img && mount -o loop " + dir + "/fs.img " + mnt
                + " && echo cloned-data > " + mnt + "/hello.txt");
            JobItem job = null;
            TaskItem item = null;
            try
            {
                using (FormBase form = new FormBase())
                {
                    form.Show();
                    Next(FillSource(form, "127.0.0.1", Password));
                    WindowDestInfo dest = Assert.IsType<WindowDestInfo>(form.tp_p2v.Controls[0]);
                    DataGridView grid = Ui.Find<DataGridView>(dest, "dgv_dest");
                    // The row whose mount path (column 1) is mnt gets its checkbox (column 0)
                    // ticked. Single fails if the mount is not listed exactly once.
                    grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == mnt).Cells[0].Value = true;
                    Ui.Find<TextBox>(dest, "tb_imagedir").Text = outDir;
                    Assert.Empty(Next(dest));
                    WindowSummary summary = Assert.IsType<WindowSummary>(form.tp_p2v.Controls[0]);
                    // rb_no submits the task without importing it, so the wizard switches to the
                    // task list tab (index 1).
                    Ui.Find<RadioButton>(summary, "rb_no").Checked = true;
                    Assert.Empty(Next(summary));
                    Assert.Equal(1, form.tc_pages.SelectedIndex);

                    item = TaskMgr.Instance().tasklist.Last();
                    job = Assert.Single(item.JobList);
                    // The job is expected on port 10809; the cleanup in finally removes the
                    // matching /tmp/p2v_10809.txt log.
                    Assert.Equal(10809, job.port);
                    Assert.StartsWith(outDir, job.filepath);
                    // The list's private timer handler is invoked directly, so status polling
                    // follows the test's own schedule. The loop stops after 60 rounds or as soon
                    // as the task finishes or fails.
                    MethodInfo tick = typeof(WindowListBase).GetMethod("listTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance);
                    for (int i = 0; i < 60 && item.AllStatus != TaskStatus.TS_FINISH && item.AllStatus != TaskStatus.TS_FAILED; i++)
                    {
                        Ui.WaitFor(() => false, 1);
                        tick.Invoke(WizardController.Instance.WindowListBase, new object[] { null, EventArgs.Empty });
                    }
                    // The real timer is stopped before asserting, so it cannot change the status
                    // while the checks run.
                    WizardController.Instance.WindowListBase.StopCheckStatusTimer();
                    Assert.Equal(TaskStatus.TS_FINISH, item.AllStatus);
                    Assert.Equal("导出完成！", job.ProgressMsg);
                    ListViewItem row = Ui.Find<ListView>(WizardController.Instance.WindowListBase, "listView_jobs").Items[job.GetJobName()];
                    // Column 4 of the job's list row shows the job status name.
                    Assert.Equal("JS_FINISH", row.SubItems[4].Text);
                }
                // The job's process is killed before the VHD is opened for reading.
                Utils.KillProcess(job.pid);
                using (DiscUtils.Vhd.Disk disk = new DiscUtils.Vhd.Disk(job.filepath, FileAccess.Read))
                {
                    // The image content is read as a tar stream. The 12-byte file written at setup
                    // must come back unchanged under its ./hello.txt entry.
                    Assert.Equal("cloned-data\n", TarEntry(disk.Content, "./hello.txt"));
                }
            }
            finally
            {
                // The cleanup runs even when an assertion fails: it kills the job process, closes
                // the source session, unmounts the image and deletes the folder and log.
                if (job != null)
                    Utils.KillProcess(job.pid);
                if (item != null)
                    item.RelatedTaskInfo.Disconnect();
                Sh("umount " + mnt + "; rm -rf " + dir + " /tmp/p2v_10809.txt");
            }
        }

        [Fact]
        public void DfLinesBecomePartitions()
        {
            // Parses df output through the private static OsInfo.GetLinuxDiskInfo, which appends
            // one PartInfo per data line to ti.pilist and skips the header.
            TaskInfo ti = new TaskInfo(0);
            string df = "Filesystem Type Size Used Avail Use% Mounted on\n"
                + "overlay overlay 252G 14G 79G 15% /\n"
                + "/dev/sda1 ext4 1.5T 512M 1.4T 1% /data\n"
                + "/dev/sda2 xfs 7.5M 15K 7.1M 1% /mnt/small\n"
                + "/dev/mapper/centos-root xfs 50G 2.5G 48G 5% /srv\n";
            typeof(OsInfo).GetMethod("GetLinuxDiskInfo", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { df, ti });
            // The partition name is taken from the device path: /dev/sda1 gives sda,
            // /dev/mapper/centos-root gives mapper, and overlay stays as it is.
            Assert.Equal(new[] { "overlay", "sda", "sda", "mapper" }, ti.pilist.Select(p => p.PartitionName));
            Assert.Equal(new[] { "/", "/data", "/mnt/small", "/srv" }, ti.pilist.Select(p => p.DevId));
            Assert.Equal(new[] { "overlay", "ext4", "xfs", "xfs" }, ti.pilist.Select(p => p.FileSystem));
            // Only the partition mounted at / is marked as system, and its device name becomes
            // SystemDrive.
            Assert.Equal(new[] { true, false, false, false }, ti.pilist.Select(p => p.IsSystem));
            Assert.Equal("overlay", ti.SystemDrive);
            const double M = 1048576, G = 1024 * M;
            // Sizes use binary units: 252G is 252·1024³ bytes, 1.5T is 1.5·1024·G and 7.5M is
            // 7.5·1048576.
            Assert.Equal(new[] { 252 * G, 1.5 * 1024 * G, 7.5 * M, 50 * G }, ti.pilist.Select(p => p.OriginTotalSpace));
            Assert.Equal(new[] { 14 * G, 512 * M, 10 * G, 2.5 * G }, ti.pilist.Select(p => p.UsedSpace));
            // only the system partition takes the suggested size
            Assert.Equal(new[] { ConfigHelper.SuggestSpace * G, 1.5 * 1024 * G, 7.5 * M, 50 * G }, ti.pilist.Select(p => p.Size));
        }

        [Fact]
        public void ClonePlanGroupsTickedPartitionsByDiskAndNamesTheImages()
        {
            // The OS version, word size, source IP and disk format given here are the parts that
            // build each image file name.
            TaskInfo ti = new TaskInfo(0) { OSVersion = "Debian", osBit = "64", srcIP = "127.0.0.1", vdformat = "VHD" };
            ti.pilist = new List<PartInfo>
            {
                new PartInfo { PartitionName = "sda", DevId = "/", Size = 2 * 1073741824.0, IsClone = true },
                new PartInfo { PartitionName = "vdb", DevId = "/opt", Size = 1073741824, IsClone = false },
                new PartInfo { PartitionName = "mapper", DevId = "/srv", Size = 1048576, IsClone = true },
                new PartInfo { PartitionName = "sda", DevId = "/home", Size = 512 * 1048576.0, IsClone = true },
            };
            // AddCloneInfoList groups the ticked partitions by PartitionName. The unticked vdb row
            // is left out, so sda and mapper give two entries.
            ti.AddCloneInfoList();
            Assert.Equal(2, ti.CloneInfoList.Count);
            ImgCloneInfo sda = ti.GetCloneInfoByDev("sda"), mapper = ti.GetCloneInfoByDev("mapper");
            // An image name is OSVersion_osBit_srcIP_device_, then a 14-digit stamp, then the
            // format as the extension. For the mapper group, root takes the place of the device
            // name.
            Assert.Matches(@"^Debian_64_127\.0\.0\.1_sda_\d{14}\.VHD$", sda.imgfile);
            Assert.Matches(@"^Debian_64_127\.0\.0\.1_root_\d{14}\.VHD$", mapper.imgfile);
            // Each ticked partition of a disk becomes one --path/--size argument, in list order.
            // For example 536870912 bytes is written as 512.0M.
            Assert.Equal(new[] { "--path=/ --size=2.0G", "--path=/home --size=512.0M" }, sda.linuxcmds);
            // The image size is the sum of the disk's ticked partitions: 2 GiB + 0.5 GiB = 2.5
            // GiB.
            Assert.Equal(2.5 * 1073741824, sda.imgsize);
            // volumes and diskfiles list the groups in order of first appearance, each entry
            // followed by a space.
            Assert.Equal("sda mapper ", ti.volumes);
            Assert.Equal(sda.imgfile + " " + mapper.imgfile + " ", ti.diskfiles);
        }

        [Fact]
        public void EnvironmentCheckReturnsTheFailedLines()
        {
            TaskInfo ti = new TaskInfo(0);
            LinuxCmdHelper helper = ti.GetLinuxCmdHelper("127.0.0.1", "root", Password, "");
            try
            {
                Assert.True(helper.Connected, helper.ErrorMsg);
                // /root/p2v is replaced with a script that prints one passing line and three
                // failing ones, so CheckEnv's filtering can be seen.
                File.WriteAllText("/root/p2v", "#!/bin/sh\necho 'Check tar: OK'\necho 'Check qemu-io: FAILED, qemu-io not found'\n"
                    + "echo 'Check /tmp writable: FAILED, cannot write to /tmp'\necho 'Environment check: FAILED'\n");
                // CheckEnv keeps only the FAILED lines, each ending in a newline, and drops the OK
                // line.
                Assert.Equal("Check qemu-io: FAILED, qemu-io not found\nCheck /tmp writable: FAILED, cannot write to /tmp\nEnvironment check: FAILED\n", helper.CheckEnv());
                // After ProCopy, CheckEnv returns an empty string, so the copied program is
                // expected to replace the script and pass every check.
                Assert.True(helper.ProCopy());
                Assert.Equal("", helper.CheckEnv());
            }
            finally
            {
                ti.Disconnect();
            }
        }

        [Fact]
        public void ADroppedSessionReadsNoSourceInfo()
        {
            TaskInfo ti = new TaskInfo(0);
            LinuxCmdHelper helper = ti.GetLinuxCmdHelper("127.0.0.1", "root", Password, "");
            // While connected, GetLinuxInfo returns two elements.
            Assert.Equal(2, helper.GetLinuxInfo().Length);
            helper.Disconnect();
            // After Disconnect the same helper returns null and sets ErrorMsg instead of throwing.
            Assert.Null(helper.GetLinuxInfo());
            Assert.False(string.IsNullOrEmpty(helper.ErrorMsg));
        }

        [Fact]
        public void TaskListFollowsTheP2VLog()
        {
            TaskInfo ti = new TaskInfo(0);
            ti.GetLinuxCmdHelper("127.0.0.1", "root", Password, "");
            // The job reads its status from /tmp/p2v_<port>.txt, so port 10899 ties the job to
            // this log file.
            string log = "/tmp/p2v_10899.txt", image = Path.GetTempFileName();
            // The image is 3 × 1048576 zero bytes. The export-phase progress, 3.00MB, matches this
            // file size and not the 1-byte size reported in the log.
            File.WriteAllBytes(image, new byte[3 * 1048576]);
            // A sleeping process takes the place of the job's server, so the test can check that
            // the job ends it on failure.
            Process server = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false });
            JobItem job = new JobItem { port = 10899, pid = server.Id, filepath = image, Status = JobStatus.JS_VALID };
            TaskItem item = new TaskItem { ostype = "linux", RelatedTaskInfo = ti };
            item.AddJob(job);
            try
            {
                string text = "";
                foreach (var step in new[] {
                    Tuple.Create("Connect NBD server: 127.0.0.1 port 10899\n", "连接中..."),
                    Tuple.Create("Connect NBD server: OK, export size 1 bytes\nClone root filesystem: started, 1 path(s)\n", "导出中：3.00MB"),
                    Tuple.Create("Copy /srv (not a directory): FAILED\nClone root filesystem: FAILED\nP2V Enforcement: FAILED\n", "导出异常") })
                {
                    // Each step appends to the log, as the p2v program does, and then polls once.
                    // The expected progress text moves from connecting, to exporting with the
                    // size, to failed.
                    File.WriteAllText(log, text += step.Item1);
                    item.tmr_CheckStatus();
                    Assert.Equal(step.Item2, job.ProgressMsg);
                }
                Assert.Equal(JobStatus.JS_FAILED, job.Status);
                Assert.Equal(TaskStatus.TS_FAILED, item.AllStatus);
                // errorMsg gathers the text before the colon of each FAILED line, one per line,
                // and leaves out the P2V Enforcement line.
                Assert.Equal("Copy /srv (not a directory)\nClone root filesystem\n", job.errorMsg);
                // After a failure, the server process is expected to have been killed within five
                // seconds.
                Assert.True(server.WaitForExit(5000));

                // The job is reset to cloning, and a log that ends in SUCCEED then moves it to
                // JS_CLONE_FINISH.
                job.Status = JobStatus.JS_CLONEING;
                File.WriteAllText(log, "Clone root filesystem: OK, 10240 bytes written\nP2V Enforcement: SUCCEED\n");
                item.tmr_CheckStatus();
                Assert.Equal(JobStatus.JS_CLONE_FINISH, job.Status);
                Assert.Equal("导出完成！", job.ProgressMsg);
                // Two more polls are needed before the job reaches JS_FINISH and the whole task
                // reaches TS_FINISH.
                item.tmr_CheckStatus();
                item.tmr_CheckStatus();
                Assert.Equal(JobStatus.JS_FINISH, job.Status);
                Assert.Equal(TaskStatus.TS_FINISH, item.AllStatus);
            }
            finally
            {
                if (!server.HasExited)
                    server.Kill();
                File.Delete(log);
                File.Delete(image);
                ti.Disconnect();
            }
        }

        // The text of one file in the tar stream the p2v stand-in writes at the image's start.
        static string TarEntry(Stream s, string name)
        {
            // Tar headers are 512-byte blocks. An all-zero first byte marks the end of the
            // archive.
            byte[] header = new byte[512];
            while (s.Read(header, 0, 512) == 512 && header[0] != 0)
            {
                string entry = Encoding.ASCII.GetString(header, 0, 100).TrimEnd('\0');
                // The size field is 11 ASCII octal digits at offset 124. NUL and space padding is
                // trimmed before the number is parsed in base 8.
                int size = Convert.ToInt32(Encoding.ASCII.GetString(header, 124, 11).Trim('\0', ' '), 8);
                // File data is padded up to whole 512-byte blocks. For example, 12 bytes of data
                // take (12+511)/512·512 = 512 bytes, which are read so the next header lines up.
                byte[] data = new byte[(size + 511) / 512 * 512];
                s.Read(data, 0, data.Length);
                if (entry == name)
                    return Encoding.ASCII.GetString(data, 0, size);
            }
            return null;
        }
    }
}
