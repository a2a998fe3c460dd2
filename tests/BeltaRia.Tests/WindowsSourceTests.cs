/*
 * Tests the path by which a Windows source is cloned into task images. Each test records a Windows
 * task in TaskMgr by calling WizardController's private updateTaskList and updateJobList through
 * reflection. It then drives FileService either through a hosted ServiceHost and the client proxy
 * or by calling it directly. The clone test follows the client's call order: GetCloneInfo,
 * InitImageRemote, FormatDrive per volume, UploadDisks batches, UpdateProgress, FixBCDFileRemote,
 * then the status checks that move the job to JS_FINISH, after which it opens the VHD with
 * DiscUtils. The tests share the TaskMgr and WizardController singletons, and xUnit never runs
 * tests of one collection in parallel; each instance works in its own temp directory, which
 * Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.ServiceModel;
using System.Text;
using System.Windows.Forms;
using BeltaRia.Common;
using BeltaRia.Tasks;
using DiscUtils;
using DiscUtils.Fat;
using DiscUtils.Ntfs;
using DiscUtils.Partitions;
using DiscUtils.Registry;
using Xunit;
using Client = DorleTia.ServiceReferenceFile;

namespace BeltaRia.Tests
{
    /// <summary>
    /// A Windows source: BeltaRia hosts FileService as DoWindowsP2V does and DorleTia, on the
    /// source, fills the task's images through it.
    /// </summary>
    [Collection("Program")]
    public class WindowsSourceTests : IDisposable
    {
        const long MB = 1024 * 1024;
        /// <summary>
        /// Security descriptor in SDDL form. Binary turns it into the bytes sent with FormatDrive
        /// and UploadDisks, and the clone test compares it, again in SDDL form, with what the image
        /// reports for \Data\a.txt.
        /// </summary>
        const string Sddl = "O:BAG:SYD:(A;OICI;FA;;;SY)(A;OICI;FA;;;BA)(A;OICI;0x1200a9;;;BU)";
        /// <summary>
        /// Unique for each test instance, so images never collide between tests; RecordWindowsTask
        /// makes it the task's destpath.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "wint-" + Guid.NewGuid().ToString("N"));

        public WindowsSourceTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // Recursive, so the VHD images written under the directory go with it.
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void DorleTiaClonesAVolumeIntoTheHostedTasksImage()
        {
            // Two volumes on one disk give one job holding both, whose id is the task id followed
            // by -Job-01.
            TaskInfo ti = RecordWindowsTask("C:", "D:");
            using (ServiceHost host = new ServiceHost(typeof(FileService)))
            {
                host.Open();
                Client.FilesLoadClient client = NewClient();

                List<Client.FileDiskInfo> jobs = client.GetCloneInfo(ti.taskID);
                Client.FileDiskInfo job = Assert.Single(jobs);
                // The JobItem that FileService updates, held here so its status and messages can
                // be checked.
                JobItem ji = TaskMgr.Instance().GetJobItemByID(job.jobid);
                Assert.Equal(ti.taskID + "-Job-01", job.jobid);
                Assert.Equal(new[] { "C:", "D:" }, job.volumelist);
                Assert.Equal("VHD", job.vdformat);
                Assert.Equal(Path.GetFileName(ji.filepath), job.filename);
                // The image name is built from the OSVersion and Systembite that RecordWindowsTask
                // sets.
                Assert.StartsWith("Windows 10_64_", job.filename);

                // the source disk's MBR (boot code and table) and its length, as DorleTia reads them
                byte[] mbr = new byte[512];
                // Only the 446 boot-code bytes get a pattern; the four partition entries stay
                // zero, and 0x55 0xAA is the standard MBR signature.
                for (int i = 0; i < 446; i++)
                    mbr[i] = (byte)(i % 251);
                mbr[510] = 0x55;
                mbr[511] = 0xAA;
                // 500 MiB matches the disk size RecordWindowsTask records; each service call
                // answers the string OK on success.
                Assert.Equal("OK", client.InitImageRemote(new Client.FileDiskInfo { jobid = job.jobid, vdformat = job.vdformat, data = mbr, imgsize = 500 * MB }));

                byte[] sd = Binary(Sddl);
                // One call per volume, chosen by partIndex, each with its own label and the binary
                // descriptor; the labels are read back later as Vol0 and Vol1.
                for (int p = 0; p < 2; p++)
                    Assert.Equal("OK", client.FormatDrive(new Client.FileDiskInfo { jobid = job.jobid, partIndex = p, VolumeLabel = "Vol" + p, data = new byte[8192], securityDescriptorByte = sd }));

                // The last write time is nine days after the creation time, so the two can be told
                // apart in the image.
                DateTime created = new DateTime(2015, 3, 4, 5, 6, 7, DateTimeKind.Utc), written = created.AddDays(9);
                Client.WindowsFileInformation times = new Client.WindowsFileInformation
                {
                    CreationTime = created, LastAccessTime = written, LastWriteTime = written, ChangeTime = written,
                    FileAttributes = FileAttributes.ReadOnly | FileAttributes.Archive
                };
                Client.WindowsFileInformation dirTimes = new Client.WindowsFileInformation
                {
                    CreationTime = created, LastAccessTime = created, LastWriteTime = created, ChangeTime = created,
                    FileAttributes = FileAttributes.Directory | FileAttributes.Hidden
                };
                // Entries follow the client's order: the directory (type 2, descriptor in
                // rsdcode), its file (type 1, with data), a second name for that file through
                // refPath (type 0), then \Data again (type 3). The checks below expect a link
                // count of 2 on a.txt and a last write time on \Data still equal to created.
                Assert.Equal("OK", client.UploadDisks(new List<Client.FileDiskInfo>
                {
                    Entry(job.jobid, 2, @"\Data", dirTimes.FileAttributes, dirTimes, rsdcode: sd),
                    Entry(job.jobid, 1, @"\Data\a.txt", times.FileAttributes, times, Encoding.ASCII.GetBytes("hello"), sd),
                    Entry(job.jobid, 0, @"\b.txt", times.FileAttributes, times, refPath: @"\Data\a.txt"),
                    Entry(job.jobid, 3, @"\Data", dirTimes.FileAttributes, dirTimes),
                }));
                // a file that cannot be written fails its batch
                Assert.Equal("ERROR", client.UploadDisks(new List<Client.FileDiskInfo> { Entry(job.jobid, 1, @"\NoDir\c.txt", times.FileAttributes, times, new byte[1], sd) }));
                // UpdateProgress stores the text on the job as WindowCloneMsg.
                client.UpdateProgress(job.jobid, "42%");
                Assert.Equal("42%", ji.WindowCloneMsg);
                // an export at 100% is finished, and the next check uploads it or ends the job
                client.UpdateProgress(job.jobid, "100%");
                TaskItem task = TaskMgr.Instance().GetTaskByName(ti.taskID);
                // A status check made by hand rather than by the timer; with progress at 100% it
                // moves the job to JS_CLONE_FINISH.
                task.tmr_CheckStatus();
                Assert.Equal(JobStatus.JS_CLONE_FINISH, ji.Status);

                // The boot fix leaves the status at JS_CLONE_FINISH; the next checks finish the
                // job.
                client.FixBCDFileRemote(job.jobid);
                client.Close();
                Assert.Equal(JobStatus.JS_CLONE_FINISH, ji.Status);
                // After two further checks the job reaches JS_FINISH and the task TS_FINISH.
                task.tmr_CheckStatus();
                task.tmr_CheckStatus();
                Assert.Equal(JobStatus.JS_FINISH, ji.Status);
                Assert.Equal(TaskStatus.TS_FINISH, task.AllStatus);

                using (VirtualDisk disk = VirtualDisk.OpenDisk(ji.filepath, FileAccess.Read))
                {
                    byte[] sector0 = disk.GetMasterBootRecord();
                    // Only the boot code before byte 440 must come from mbr; the disk signature
                    // and partition table after it are not compared.
                    Assert.Equal(mbr.Take(440), sector0.Take(440));
                    BiosPartitionTable table = new BiosPartitionTable(disk);
                    Assert.Equal(2, table.Partitions.Count);
                    // The first partition starts at sector 64 and is active, being the boot
                    // volume.
                    Assert.Equal(64, table.Partitions[0].FirstSector);
                    Assert.True(((BiosPartitionInfo)table.Partitions[0]).IsActive);
                    using (NtfsFileSystem ntfs = new NtfsFileSystem(table.Partitions[0].Open()))
                    {
                        Assert.Equal("Vol0", ntfs.VolumeLabel);
                        using (StreamReader r = new StreamReader(ntfs.OpenFile(@"\b.txt", FileMode.Open, FileAccess.Read)))
                            Assert.Equal("hello", r.ReadToEnd());
                        // Two names for one file: \Data\a.txt and \b.txt, which was created
                        // through refPath.
                        Assert.Equal(2, ntfs.GetHardLinkCount(@"\Data\a.txt"));
                        Assert.Equal(times.FileAttributes, ntfs.GetAttributes(@"\Data\a.txt"));
                        Assert.Equal(created, ntfs.GetCreationTimeUtc(@"\Data\a.txt"));
                        Assert.Equal(written, ntfs.GetLastWriteTimeUtc(@"\Data\a.txt"));
                        // Both sides are compared as SDDL strings because the image returns
                        // DiscUtils's own descriptor type.
                        Assert.Equal(new RawSecurityDescriptor(Sddl).GetSddlForm(AccessControlSections.All),
                            ntfs.GetSecurity(@"\Data\a.txt").GetSddlForm(DiscUtils.Core.WindowsSecurity.AccessControl.AccessControlSections.All));
                        // \Data keeps the attributes and creation time of dirTimes even after its
                        // file was written.
                        Assert.Equal(FileAttributes.Directory | FileAttributes.Hidden, ntfs.GetAttributes(@"\Data"));
                        Assert.Equal(created, ntfs.GetLastWriteTimeUtc(@"\Data"));
                    }
                    using (NtfsFileSystem ntfs = new NtfsFileSystem(table.Partitions[1].Open()))
                        Assert.Equal("Vol1", ntfs.VolumeLabel);
                }
                host.Close();
            }
        }

        [Fact]
        public void DorleTiaReportsTheVolumeItCannotReadAndTheJobFails()
        {
            TaskInfo ti = RecordWindowsTask("C:");
            JobItem ji = TaskMgr.Instance().GetTaskByName(ti.taskID).JobList[0];
            string output;
            using (ServiceHost host = new ServiceHost(typeof(FileService)))
            {
                host.Open();
                // Runs the client as a separate process with the host address and the task id as
                // arguments.
                ProcessStartInfo psi = new ProcessStartInfo("mono", string.Format("windows-client/DorleTia.exe 127.0.0.1 {0}", ti.taskID))
                {
                    UseShellExecute = false, RedirectStandardOutput = true
                };
                using (Process p = Process.Start(psi))
                {
                    // The output is read to its end before WaitForExit, so a full redirected pipe
                    // cannot hold up the child process.
                    output = p.StandardOutput.ReadToEnd();
                    Assert.True(p.WaitForExit(60000));
                    // Exit code 1 is the failure the client reports when it cannot read the
                    // volume.
                    Assert.Equal(1, p.ExitCode);
                }
                host.Close();
            }
            Assert.Equal(JobStatus.JS_FAILED, ji.Status);
            Assert.StartsWith("Error: ", ji.errorMsg);
            // The job's errorMsg is Error: followed by the same message the client printed.
            Assert.Contains(ji.errorMsg.Substring("Error: ".Length), output);
        }

        [Fact]
        public void PartitionsAreAlignedAtMostFourAndOnlyTheBootOneActive()
        {
            // five 1 MiB source partitions, the third the boot one
            JobItem ji = new JobItem { partlist = new List<PartInfo>() };
            // SuggestSize is 1 MiB plus 512 times i bytes, so partition i asks for i more sectors
            // than partition 0; only index 2 is the boot one.
            for (int i = 0; i < 5; i++)
                ji.partlist.Add(new PartInfo { Index = i, Size = MB, SuggestSize = MB + 512 * i, BootPartition = i == 2 });
            string file = Path.Combine(_dir, "five.vhd");
            // A 5 MiB image has room for four of these partitions, and an MBR table holds at most
            // four entries.
            new DiskMgr(file, FileMode.Create, 5 * MB, "VHD").InitImageByServer(5 * MB, true, new byte[512], ji);

            using (VirtualDisk disk = VirtualDisk.OpenDisk(file, FileAccess.Read))
            {
                BiosPartitionTable table = new BiosPartitionTable(disk);
                Assert.Equal(4, table.Partitions.Count);
                // Worked layout: 63 rounds up to 64, and partition 0 covers 64 to 2112 (2049
                // sectors). The next start, 2113, rounds up to 2120, so partition 1 runs from 2120
                // to 4169, and the next start, 4170, rounds up to 4176.
                long next = 63;
                for (int i = 0; i < 4; i++)
                {
                    BiosPartitionInfo p = (BiosPartitionInfo)table.Partitions[i];
                    Assert.Equal((next + 7) / 8 * 8, p.FirstSector);
                    Assert.Equal(p.FirstSector + 2048 + i, p.LastSector);
                    Assert.Equal(i == 2, p.IsActive);
                    Assert.Equal(0x07, p.BiosType);
                    next = p.LastSector + 1;
                }
            }
            // partindexs still gets a key for all five partitions, including the one left out of
            // the table.
            Assert.Equal(Enumerable.Range(0, 5), ji.partindexs.Keys.OrderBy(k => k));

            // a partition that does not fit ends the table
            ji = new JobItem { partlist = new List<PartInfo> { new PartInfo { Index = 0, SuggestSize = MB }, new PartInfo { Index = 1, SuggestSize = 8 * MB } } };
            file = Path.Combine(_dir, "small.vhd");
            // A 2 MiB image holds the 1 MiB partition but not the 8 MiB one, so the table stops
            // after the first entry.
            new DiskMgr(file, FileMode.Create, 2 * MB, "VHD").InitImageByServer(2 * MB, true, new byte[512], ji);
            using (VirtualDisk disk = VirtualDisk.OpenDisk(file, FileAccess.Read))
                Assert.Single(new BiosPartitionTable(disk).Partitions);
        }

        /// <summary>
        /// Registry export text: one service key with dword, string, expand-string, multi-string,
        /// binary (continued over lines with a trailing backslash), qword and quoted-string values,
        /// then a subkey with a default value.
        /// </summary>
        const string Reg =
            "Windows Registry Editor Version 5.00\r\n" +
            "\r\n" +
            "[HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\services\\wintvio]\r\n" +
            "\"Type\"=dword:00000001\r\n" +
            "\"ImagePath\"=\"system32\\\\drivers\\\\wintvio.sys\"\r\n" +
            "\"Group\"=hex(2):53,00,43,00,53,00,49,00,00,00\r\n" +
            "\"Deps\"=hex(7):61,00,00,00,62,00,63,00,00,00,00,00\r\n" +
            "\"Blob\"=hex:01,02,03,\\\r\n" +
            "  04,05,\\\r\n" +
            "  ff\r\n" +
            "\"Big\"=hex(b):08,07,06,05,04,03,02,01\r\n" +
            "\"Drive\"=\"C:\\\\boot\"\r\n" +
            "\"a=b\"=\"x=y\"\r\n" +
            "\r\n" +
            "[HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\services\\wintvio\\Parameters]\r\n" +
            "@=\"default\"\r\n";

        [Fact]
        public void RegFileLinesBecomeKeysInBothControlSetsAndTypedValues()
        {
            // RegFile yields one item per key line and one per value line: 2 keys and 9 values
            // make 11.
            List<object> items = new RegFile(new MemoryStream(Encoding.ASCII.GetBytes(Reg))).Cast<object>().ToList();
            Assert.Equal(11, items.Count);

            RegKey svc = Assert.IsType<RegKey>(items[0]);
            // The HKEY_LOCAL_MACHINE\SYSTEM prefix is dropped, and CurrentControlSet becomes both
            // ControlSet001 and ControlSet002.
            Assert.Equal(new[] { @"\ControlSet001\services\wintvio", @"\ControlSet002\services\wintvio" }, svc.Key);
            RegValue[] v = items.Skip(1).Take(8).Cast<RegValue>().ToArray();
            // Each value holds a reference to the RegKey it follows.
            Assert.All(v, x => Assert.Same(svc, x.Key));
            Assert.Equal(new object[] { "Type", RegistryValueType.Dword, 1 }, new object[] { v[0].Name, v[0].Type, v[0].Value });
            Assert.Equal(@"system32\drivers\wintvio.sys", v[1].Value);
            Assert.Equal(RegistryValueType.ExpandString, v[2].Type);
            // The expand string keeps its terminating null character.
            Assert.Equal("SCSI\0", v[2].Value);
            Assert.Equal(new[] { "a", "bc" }, ((string[])v[3].Value).Take(2));   // (a last "" follows for the closing 00,00)
            Assert.Equal(new object[] { "Blob", RegistryValueType.Binary }, new object[] { v[4].Name, v[4].Type });
            // The three continued lines join into one six-byte value.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 0xff }, v[4].Value);
            Assert.Equal(RegistryValueType.QWord, v[5].Type);
            // a quoted string with a ':' in it, and '=' in a name and in a string
            Assert.Equal(new object[] { "Drive", RegistryValueType.String, @"C:\boot" }, new object[] { v[6].Name, v[6].Type, v[6].Value });
            Assert.Equal(new object[] { "a=b", "x=y" }, new object[] { v[7].Name, v[7].Value });

            // The second key starts at index 9, after the first key and its eight values; its
            // default value comes next, under the empty name.
            RegKey par = Assert.IsType<RegKey>(items[9]);
            Assert.Equal(@"\ControlSet002\services\wintvio\Parameters", par.Key[1]);
            RegValue def = Assert.IsType<RegValue>(items[10]);
            Assert.Equal(new object[] { "", "default" }, new object[] { def.Name, def.Value });
        }

        [Fact]
        public void MergeRegWritesTheKeysAndValuesIntoTheHive()
        {
            // The hive already holds Type as a string, and MergeReg has to replace it with the
            // dword 1 from Reg.
            MemoryStream hive = new MemoryStream();
            using (RegistryHive h = new RegistryHive(hive))
                h.Root.CreateSubKey(@"ControlSet001\services\wintvio").SetValue("Type", "old", RegistryValueType.String);

            Assert.True(new RegUtil(new MemoryStream(Encoding.ASCII.GetBytes(Reg)), hive).MergeReg("SYSTEM"));

            // Reopened from the same stream to read back what MergeReg wrote into both control
            // sets.
            RegistryHive merged = new RegistryHive(hive);
            foreach (string set in new[] { "ControlSet001", "ControlSet002" })
            {
                RegistryKey svc = merged.Root.OpenSubKey(set + @"\services\wintvio");
                Assert.Equal(1, svc.GetValue("Type"));
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 0xff }, svc.GetValue("Blob"));
                Assert.Equal("default", merged.Root.OpenSubKey(set + @"\services\wintvio\Parameters").GetValue(""));
            }
        }

        [Fact]
        public void BootFixPassesOverAVolumeThatIsNotNtfsAndTakesTheXenDriversOut()
        {
            // The job's image is built here by hand: a 16 MiB active FAT partition, then an NTFS
            // partition holding \boot\BCD, the xenvbd.sys driver file and a SYSTEM hive with an
            // xenvbd service key.
            TaskInfo ti = RecordWindowsTask("C:");
            JobItem ji = TaskMgr.Instance().GetTaskByName(ti.taskID).JobList[0];
            using (VirtualDisk disk = VirtualDisk.CreateDisk("VHD", "dynamic", ji.filepath, 64 * MB, null, null))
            {
                BiosPartitionTable table = BiosPartitionTable.Initialize(disk);
                table.Create(16 * MB, WellKnownPartitionType.WindowsFat, true);
                table.Create(40 * MB, WellKnownPartitionType.WindowsNtfs, false);
                FatFileSystem.FormatPartition(disk, 0, "RESERVED").Dispose();
                using (NtfsFileSystem ntfs = NtfsFileSystem.Format(new VolumeManager(disk).GetLogicalVolumes()[1], "Windows", (byte[])null))
                {
                    ntfs.CreateDirectory(@"\boot");
                    ntfs.OpenFile(@"\boot\BCD", FileMode.Create).Dispose();
                    ntfs.CreateDirectory(@"\Windows\System32\config");
                    ntfs.CreateDirectory(@"\Windows\System32\drivers");
                    ntfs.OpenFile(@"\Windows\System32\drivers\xenvbd.sys", FileMode.Create).Dispose();
                    using (Stream s = ntfs.OpenFile(@"\Windows\System32\config\SYSTEM", FileMode.Create, FileAccess.ReadWrite))
                    using (RegistryHive h = new RegistryHive(s))
                        h.Root.CreateSubKey(@"ControlSet001\Services\xenvbd");
                }
            }

            // Called directly, with no host; the fix must pass over the FAT volume and still act
            // on the NTFS one.
            new FileService().FixBCDFileRemote(ji.GetJobName());

            // The job is marked JS_CLONE_FINISH after the fix.
            Assert.Equal(JobStatus.JS_CLONE_FINISH, ji.Status);
            using (VirtualDisk disk = VirtualDisk.OpenDisk(ji.filepath, FileAccess.Read))
            using (NtfsFileSystem ntfs = new NtfsFileSystem(new BiosPartitionTable(disk).Partitions[1].Open()))
            {
                // Both the driver file and its service key are gone from the NTFS volume.
                Assert.False(ntfs.FileExists(@"\Windows\System32\drivers\xenvbd.sys"));
                using (Stream s = ntfs.OpenFile(@"\Windows\System32\config\SYSTEM", FileMode.Open, FileAccess.Read))
                    Assert.Null(new RegistryHive(s).Root.OpenSubKey(@"ControlSet001\Services\xenvbd"));
            }
        }

        [Fact]
        public void GroupPolicyScriptIsWrittenUnderTheScriptsKeys()
        {
            MemoryStream hive = new MemoryStream();
            // Starts from an empty stream; C: forms the root of FileSysPath.
            Assert.True(RegKey.InstallGroupPolicyScript(hive, "C:", "start.bat", "-q"));
            RegistryKey root = new RegistryHive(hive).Root;
            // Four places are checked: the native and Wow6432Node views, each under Scripts and
            // State\Machine\Scripts, and each also gets a Shutdown key.
            foreach (string view in new[] { "", @"Wow6432Node\" })
                foreach (string branch in new[] { "Scripts", @"State\Machine\Scripts" })
                {
                    string gp = view + @"Microsoft\Windows\CurrentVersion\Group Policy\" + branch;
                    Assert.NotNull(root.OpenSubKey(gp + @"\Shutdown"));
                    Assert.Equal(@"C:\Windows\System32\GroupPolicy\Machine", root.OpenSubKey(gp + @"\Startup\0").GetValue("FileSysPath"));
                    RegistryKey script = root.OpenSubKey(gp + @"\Startup\0\0");
                    // ExecTime is stored as the long value 0.
                    Assert.Equal(new object[] { "start.bat", "-q", 0L }, new[] { script.GetValue("Script"), script.GetValue("Parameters"), script.GetValue("ExecTime") });
                }
        }

        [Fact]
        public void AFailedPushFailsItsOwnTaskAndNotOneCommittedMeanwhile()
        {
            TaskInfo first = RecordWindowsTask("C:");
            TaskInfo second = null;
            // The push stops at its first step here (the client's runtime files do not ship); another
            // task is committed while its error is shown.
            List<string> texts = Ui.Answer(() => Invoke(WizardController.Instance, "DoWindowsP2V", first), f =>
            {
                second = second ?? RecordWindowsTask("D:");
                return DialogResult.OK;
            });
            // The failed push raises exactly one dialog.
            Assert.Single(texts);
            TaskItem failed = TaskMgr.Instance().GetTaskByName(first.taskID), other = TaskMgr.Instance().GetTaskByName(second.taskID);
            Assert.Equal(TaskStatus.TS_FAILED, failed.AllStatus);
            // Only the failed task's last job becomes JS_INVALID; every job of the other task
            // stays JS_VALID.
            Assert.Equal(JobStatus.JS_INVALID, failed.JobList.Last().Status);
            Assert.NotEqual(TaskStatus.TS_FAILED, other.AllStatus);
            Assert.All(other.JobList, j => Assert.Equal(JobStatus.JS_VALID, j.Status));
        }

        /// <summary>
        /// A Windows task with one disk holding the given volumes (the first the boot one, 64 MiB
        /// each), recorded as MainWorkMethod and DoWindowsP2V record it.
        /// </summary>
        private TaskInfo RecordWindowsTask(params string[] volumes)
        {
            TaskInfo ti = TaskInfoList.Instance.NewTask();
            ti.OStype = OSType.windows;
            ti.srcLoction = "remote";
            ti.srcIP = "127.0.0.1";
            ti.Systembite = "64";
            ti.OSVersion = "Microsoft Windows 10 Pro 10.0.17763";
            ti.destpath = _dir;
            ti.vdformat = "VHD";
            // The format pads the ID to four digits.
            ti.taskID = "Task-" + string.Format("{0,-4:D4}", ti.ID);   // as WindowSummary names it
            DiskInfo di = new DiskInfo { Index = 0, Size = 500 * MB };
            ti.pilist = new List<PartInfo>();
            for (int i = 0; i < volumes.Length; i++)
            {
                // Each volume is its own partition of disk 0, 64 MiB each; only the first is the
                // boot partition and bootable.
                PartInfo pi = new PartInfo { Index = i, DevId = volumes[i], DriveLetter = volumes[i], PartitionName = "Disk #0, Partition #" + i,
                    BootPartition = i == 0, Bootable = i == 0, Size = 64 * MB, OriginTotalSpace = 64 * MB, IsClone = true, diskinfo = di };
                di.AddPart(pi);
                ti.pilist.Add(pi);
            }
            // Fills CloneInfoList from pilist; each entry then becomes a job whose image path lies
            // under destpath.
            ti.AddCloneInfoList();

            WizardController wc = WizardController.Instance;
            Invoke(wc, "updateTaskList", ti);
            foreach (ImgCloneInfo ci in ti.CloneInfoList)
                Invoke(wc, "updateJobList", ci, Path.Combine(ti.destpath, ci.imgfile), -1, -1);
            return ti;
        }

        private static void Invoke(object target, string method, params object[] args)
        {
            // Looks only at non-public instance methods; if the name is not found, GetMethod
            // returns null and the call throws.
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>
        /// DorleTia's own proxy, with the binding its App.config gives it.
        /// </summary>
        private static Client.FilesLoadClient NewClient()
        {
            // Security is off and every size limit is int.MaxValue so that large upload batches
            // fit; the host's configured binding has to agree.
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None)
            {
                MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue, SendTimeout = TimeSpan.FromMinutes(2)
            };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
            return new Client.FilesLoadClient(binding, new EndpointAddress("net.tcp://127.0.0.1:8733/FileService"));
        }

        private static byte[] Binary(string sddl)
        {
            // Converts the SDDL to its binary form, in a buffer sized by BinaryLength.
            RawSecurityDescriptor sd = new RawSecurityDescriptor(sddl);
            byte[] b = new byte[sd.BinaryLength];
            sd.GetBinaryForm(b, 0);
            return b;
        }

        private static Client.FileDiskInfo Entry(string jobid, int fdtype, string name, FileAttributes attrs, Client.WindowsFileInformation times,
            byte[] data = null, byte[] sd = null, byte[] rsdcode = null, string refPath = null)
        {
            // length follows data, 0 when there is none; partIndex is always 0, the first volume.
            return new Client.FileDiskInfo
            {
                jobid = jobid, partIndex = 0, fdtype = fdtype, filename = name, fileAttrs = attrs, windowsFileInformation = times,
                data = data, length = data == null ? 0 : data.Length, securityDescriptorByte = sd, rsdcode = rsdcode, refPath = refPath
            };
        }
    }
}
