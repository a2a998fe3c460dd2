/*
 * Runs the upload and import paths against a store kept in a local folder. Each test builds its
 * buckets as folders, then drives a window, the task list's status check or OSSHelper itself, and
 * finally reads the stored object and the image records back from that folder. OSSHelper.Instance
 * and the ConfigHelper settings are shared by every test. So the constructor logs out and blanks
 * the credentials, and Dispose logs out, restores part size, thread count and the saved settings,
 * and deletes the store, the temporary images and the upload records. The Program collection keeps
 * these tests from running in parallel with the other tests in it, which would race on that shared
 * state.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BeltaRia.Forms;
using BeltaRia.Tasks;
using BeltaRia.Util;
using Xunit;
using Status = BeltaRia.Util.OSSHelper.ProgressStatus;

namespace BeltaRia.Tests
{
    /// <summary>
    /// Upload to the object store and import as an image: the wizard's import through the task
    /// list, the Import image window's upload and its resume, and the rules under them. The
    /// stand-ins' store is made where oss_store_dir says and removed afterwards.
    /// </summary>
    [Collection("Program")]
    public class CloudImportTests : IDisposable
    {
        /// <summary>
        /// The only pair written to the accounts file. Tests that need a refused login pair this id
        /// with any other secret.
        /// </summary>
        const string Id = "ak-test", Secret = "sk-test";
        /// <summary>
        /// The constructor deletes and recreates this folder, so nothing from an earlier test
        /// survives. The asserts read objects and image records straight from it.
        /// </summary>
        readonly string _store = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["oss_store_dir"] ?? "oss_store");
        /// <summary>
        /// Deleted in Dispose so that each test starts without records left by another.
        /// </summary>
        readonly string _records = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "upload_records.xml");
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder for
        /// generated images.
        /// </summary>
        readonly string _temp = Path.Combine(Path.GetTempPath(), "cloudimport-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so these values are captured before
        /// the constructor blanks the credentials and bucket. Dispose writes them back along with
        /// the two settings the tests change.
        /// </summary>
        readonly string[] _saved = { ConfigHelper.AccessId, ConfigHelper.SecretKey, ConfigHelper.BucketName,
            ConfigHelper.GetAppSettingsValue("thread_count"), ConfigHelper.GetAppSettingsValue("part_size_kb") };

        public CloudImportTests()
        {
            // Logging out first keeps a session left on the singleton by another test from leaking
            // into this one.
            OSSHelper.Instance.Logout();
            if (Directory.Exists(_store))
                Directory.Delete(_store, true);
            Directory.CreateDirectory(_store);
            Directory.CreateDirectory(_temp);
            // One line per account, with id and secret separated by a space. Buckets are added per
            // test through Bucket.
            File.WriteAllText(Path.Combine(_store, "accounts"), Id + " " + Secret + "\n");
            // The windows fill their fields from these settings: the resume test's second window
            // shows Id because that test saved it.
            ConfigHelper.AccessId = ConfigHelper.SecretKey = ConfigHelper.BucketName = "";
        }

        public void Dispose()
        {
            OSSHelper.Instance.Logout();
            // Rule tests set PartSize and ThreadCount on the singleton directly. They go back to
            // 1024 * 1024 and 1 here whatever a test left.
            OSSHelper.Instance.PartSize = 1024 * 1024;
            OSSHelper.Instance.ThreadCount = 1;
            ConfigHelper.AccessId = _saved[0];
            ConfigHelper.SecretKey = _saved[1];
            ConfigHelper.BucketName = _saved[2];
            ConfigHelper.SetAppSettingsValue("thread_count", _saved[3]);
            ConfigHelper.SetAppSettingsValue("part_size_kb", _saved[4]);
            Directory.Delete(_store, true);
            Directory.Delete(_temp, true);
            File.Delete(_records);
        }

        void Bucket(string name, string location)
        {
            // A bucket is a folder under buckets plus a location file. For example, Bucket("beta",
            // "oss-cn-beijing") appears in the windows as region cn-beijing, with the oss- prefix
            // dropped.
            Directory.CreateDirectory(Path.Combine(_store, "buckets", name));
            File.WriteAllText(Path.Combine(_store, "buckets", name, "location"), location);
        }

        string Image(int length)
        {
            string file = Path.Combine(_temp, "disk" + length + ".raw");
            byte[] data = new byte[length];
            // Seeding Random with the length gives the same bytes for a given size on every run.
            // Distinct sizes also get distinct names: Image(3000) writes disk3000.raw.
            new Random(length).NextBytes(data);
            File.WriteAllBytes(file, data);
            return file;
        }

        /// <summary>The bucket's only object, and the imported images' records.</summary>
        byte[] StoredObject(string bucket)
        {
            // Assert.Single fails the test unless the bucket's objects folder holds exactly one
            // file.
            return File.ReadAllBytes(Assert.Single(Directory.GetFiles(Path.Combine(_store, "buckets", bucket, "objects"))));
        }

        List<string> Images()
        {
            string dir = Path.Combine(_store, "ecs", "images");
            // Each imported image is one file of Name=value lines ending in \n, such as
            // ImageName=web01. A missing folder means nothing was imported.
            return Directory.Exists(dir) ? Directory.GetFiles(dir).Select(File.ReadAllText).ToList() : new List<string>();
        }

        static void Click(Control parent, string name)
        {
            Ui.Find<Button>(parent, name).PerformClick();
        }

        static List<string> ClickAnswered(Control parent, string name)
        {
            // The click runs under Ui.Answer, which answers each window it raises with OK. The
            // returned list is compared with message texts, so an empty list means the click
            // raised no message.
            return Ui.Answer(() => Click(parent, name), f => DialogResult.OK);
        }

        [Fact]
        public void WizardImportUploadsAndImportsThroughTheTaskList()
        {
            // Three buckets in two regions. With gamma saved, the page must pick cn-beijing and
            // list only that region's buckets, beta and gamma, as the asserts below check.
            Bucket("alpha", "oss-cn-hangzhou");
            Bucket("beta", "oss-cn-beijing");
            Bucket("gamma", "oss-cn-beijing");
            ConfigHelper.BucketName = "gamma";
            // The task's OS name must reach the page, which shows it as the minor type Debian.
            TaskInfo task = TaskInfoList.Instance.NewTask();
            task.OSName = "Debian";
            task.srcIP = "127.0.0.1";
            // 3 MiB plus 5 bytes, so the size is not a multiple of 1 MiB and the byte-for-byte
            // check at the end also covers a part that is not full.
            string file = Image(3 * 1024 * 1024 + 5);
            using (Form host = new Form())
            {
                WindowImport page = new WindowImport { Dock = DockStyle.Fill };
                page.SetTaskInfo(task);
                host.Controls.Add(page);
                host.Show();
                page.OnShowWindow();
                // Before login, the next button stops at a message.
                Assert.Equal(new[] { "请先登录到OSS!" }, ClickAnswered(page, "btn_next"));

                // An empty id or secret is refused before any store call is made.
                Assert.Equal(new[] { "Access Id or Secret Key is empty!" }, ClickAnswered(page, "button_login_oss"));
                Ui.Find<TextBox>(page, "textBox_access_id").Text = Id;
                Ui.Find<TextBox>(page, "textBox_screct_key").Text = "wrong";
                // A wrong secret brings back the store's message, and the helper stays logged out.
                Assert.Contains("does not exist in our records", Assert.Single(ClickAnswered(page, "button_login_oss")));
                Assert.False(OSSHelper.Instance.IsLogin);
                Ui.Find<TextBox>(page, "textBox_screct_key").Text = Secret;
                Assert.Empty(ClickAnswered(page, "button_login_oss"));
                // A successful login saves the secret to the settings.
                Assert.Equal(Secret, ConfigHelper.SecretKey);

                ComboBox regions = Ui.Find<ComboBox>(page, "comboBox_region_list");
                ComboBox buckets = Ui.Find<ComboBox>(page, "comboBox_bucket_list");
                Assert.Equal(new[] { "cn-hangzhou", "cn-beijing" }, regions.Items.Cast<string>());
                Assert.Equal("cn-beijing", regions.Text);
                Assert.Equal(new[] { "beta", "gamma" }, buckets.Items.Cast<string>());
                Assert.Equal("gamma", buckets.Text);
                Assert.Equal("Debian", Ui.Find<ComboBox>(page, "comboBox_type_minor").Text);

                TextBox name = Ui.Find<TextBox>(page, "textBox_object_name");
                // A name of only whitespace is refused with exactly one message.
                name.Text = " ";
                Assert.Single(ClickAnswered(page, "btn_next"));
                name.Text = "web01";
                ConfigHelper.SetAppSettingsValue("thread_count", "2");
                // ParameterCheck is private, so it is reached by reflection. It must accept the
                // page once the name is valid.
                Assert.True((bool)typeof(WindowImport).GetMethod("ParameterCheck", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null));
            }

            // The job starts as if cloning had finished, with the item marked for the object
            // store, so polling the item takes it through upload and then import.
            JobItem job = new JobItem { filepath = file, format = "RAW", DiskSize = new FileInfo(file).Length, Status = JobStatus.JS_CLONE_FINISH };
            TaskItem item = new TaskItem { ostype = "linux", isOssUp = true, RelatedTaskInfo = task };
            item.AddJob(job);
            List<string> seen = new List<string>();
            // tmr_CheckStatus is called directly in place of its timer. Each change of ProgressMsg
            // is kept, so a failed wait reports the path taken together with OSSHelper's error.
            Assert.True(Ui.WaitFor(() =>
            {
                item.tmr_CheckStatus();
                if (seen.LastOrDefault() != job.ProgressMsg)
                    seen.Add(job.ProgressMsg);
                return item.AllStatus == Tasks.TaskStatus.TS_FINISH;
            }, 40), string.Join(" | ", seen) + " " + OSSHelper.Instance.ErrorMsg);

            Assert.Equal(JobStatus.JS_FINISH, job.Status);
            Assert.Contains(seen, m => m.StartsWith("导入创建中："));
            Assert.Equal("导入完成!", seen.Last());
            // The stored object must equal the image byte for byte. The record's region comes from
            // the chosen bucket's region, and its platform from the task's OS name.
            Assert.Equal(File.ReadAllBytes(file), StoredObject("gamma"));
            string image = Assert.Single(Images());
            Assert.Contains("ImageName=web01\n", image);
            Assert.Contains("RegionId=cn-beijing\n", image);
            Assert.Contains("Platform=Debian\n", image);
            // The upload must not change the saved bucket.
            Assert.Equal("gamma", ConfigHelper.BucketName);
        }

        [Fact]
        public void ImportWindowChecksItsFieldsThenUploadsAndImports()
        {
            string file = Image(5 * 1024 * 1024);
            using (ImportImageForm form = new ImportImageForm())
            {
                form.Show();
                Label msg = Ui.Find<Label>(form, "label_msg");
                // This window reports login results in label_msg instead of a message box.
                Click(form, "button_login");
                Assert.Equal("Access Id或Secret Key为空！", msg.Text);
                Ui.Find<TextBox>(form, "textBox_access_id").Text = Id;
                Ui.Find<TextBox>(form, "textBox_screct_key").Text = "wrong";
                Click(form, "button_login");
                Assert.Contains("does not exist in our records", msg.Text);
                Ui.Find<TextBox>(form, "textBox_screct_key").Text = Secret;
                Click(form, "button_login");
                Assert.Equal("登录成功！", msg.Text);
                Assert.Equal(Id, ConfigHelper.AccessId);

                // The checks run in order: name first, then bucket, then format. Each is met in
                // turn below before the next can show.
                Assert.Equal(new[] { "镜像名称信息不能为空！" }, ClickAnswered(form, "button_multi_upload"));
                Ui.Find<TextBox>(form, "textBox_image_name").Text = "win-img";
                Assert.Equal(new[] { "请选择Bucket！" }, ClickAnswered(form, "button_multi_upload"));

                // The buckets are made after login, so only the refresh button brings them in. The
                // saved bucket beta is then selected.
                Bucket("alpha", "oss-cn-hangzhou");
                Bucket("beta", "oss-cn-beijing");
                ConfigHelper.BucketName = "beta";
                Click(form, "button_refresh_buckets");
                Assert.Equal(new[] { "cn-hangzhou", "cn-beijing" }, Ui.Find<ComboBox>(form, "comboBox_region_list").Items.Cast<string>());
                Assert.Equal("beta", Ui.Find<ComboBox>(form, "comboBox_bucket_list").Text);
                ComboBox format = Ui.Find<ComboBox>(form, "comboBox_image_format");
                // The format is cleared so that its check can be seen.
                format.SelectedIndex = -1;
                Assert.Equal(new[] { "请选择镜像格式！" }, ClickAnswered(form, "button_multi_upload"));
                format.SelectedItem = "RAW";

                Ui.Find<TextBox>(form, "textBox_select_file").Text = file;
                Click(form, "button_multi_upload");
                // Success must also leave the bar full, 100% shown and the elapsed time moved from
                // zero.
                Assert.True(Ui.WaitFor(() => msg.Text == "镜像导入创建完成！", 30), msg.Text);
                ProgressBar bar = Ui.Find<ProgressBar>(form, "progressBar_upload");
                Assert.Equal(bar.Maximum, bar.Value);
                Assert.Equal("100%", Ui.Find<Label>(form, "label_progress_value").Text);
                Assert.NotEqual("已花时间：00:00:00", Ui.Find<Label>(form, "label_cost_time").Text);
            }
            Assert.Equal(File.ReadAllBytes(file), StoredObject("beta"));
            string image = Assert.Single(Images());
            Assert.Contains("ImageName=win-img\n", image);
            Assert.Contains("Format=RAW\n", image);
            Assert.Equal("beta", ConfigHelper.BucketName);
        }

        [Fact]
        public void ImportWindowStopsAnUploadAndResumesItAfterARestart()
        {
            Bucket("alpha", "oss-cn-hangzhou");
            ConfigHelper.AccessId = Id;
            ConfigHelper.SecretKey = Secret;
            // Credentials are saved beforehand so the window fills them in. With 100 KB parts, the
            // 16 MiB image would make 16 * 1024 / 100 = 163.84, so 164 parts, leaving time to stop
            // it midway.
            ConfigHelper.SetAppSettingsValue("part_size_kb", "100");
            string file = Image(16 * 1024 * 1024);
            using (ImportImageForm form = new ImportImageForm())
            {
                form.Show();
                Click(form, "button_login");
                Ui.Find<TextBox>(form, "textBox_image_name").Text = "resumed";
                Ui.Find<ComboBox>(form, "comboBox_image_format").SelectedItem = "VHD";
                Ui.Find<TextBox>(form, "textBox_select_file").Text = file;
                Click(form, "button_multi_upload");
                // The private progress state is read by reflection to see how many parts have
                // completed.
                var progress = (ImportImageForm.ProgressParam)typeof(ImportImageForm).GetField("_progressParam", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // Stopped while the shipped 8 threads send their parts: no part's report may
                // follow the stop's, and the clock stops.
                Assert.True(SpinWait.SpinUntil(() => progress.CompleteCount > 8, 20000));
                Click(form, "button_stop");
                Label msg = Ui.Find<Label>(form, "label_msg");
                Assert.Equal("已被主动停止！", msg.Text);
                // After the stop message, the label must change to the upload-failure message
                // within the wait.
                Assert.True(Ui.WaitFor(() => msg.Text == "镜像上传异常.", 2), msg.Text);
                string costTime = Ui.Find<Label>(form, "label_cost_time").Text;
                // The condition is always false, so this only lets time pass. The cost-time label
                // must stay unchanged, which shows the clock stopped.
                Ui.WaitFor(() => false, 2);
                Assert.Equal(Status.UploadStoped, progress.Status);
                Assert.Equal(costTime, Ui.Find<Label>(form, "label_cost_time").Text);
            }
            // The stopped upload stays open in the store as one multipart upload, which the next
            // window resumes.
            Assert.Equal(1, OSSHelper.Instance.GetMultipartUploadList("alpha").Rows.Count);
            // Logging out and opening a new window act as a restart.
            OSSHelper.Instance.Logout();

            using (ImportImageForm form = new ImportImageForm())
            {
                form.Show();
                Assert.Equal(Id, Ui.Find<TextBox>(form, "textBox_access_id").Text);
                Click(form, "button_login");
                Assert.Equal("alpha", Ui.Find<ComboBox>(form, "comboBox_bucket_list").Text);
                // Ticking resume must restore file, image name and format from the stopped upload,
                // and relabel the upload button to the resume text.
                Ui.Find<CheckBox>(form, "checkBox_try_resume").Checked = true;
                Assert.Equal(file, Ui.Find<ComboBox>(form, "comboBox_resume_list").Text);
                Assert.Equal(file, Ui.Find<TextBox>(form, "textBox_select_file").Text);
                Assert.Equal("resumed", Ui.Find<TextBox>(form, "textBox_image_name").Text);
                Assert.Equal("VHD", Ui.Find<ComboBox>(form, "comboBox_image_format").Text);
                Assert.Equal("开始续传", Ui.Find<Button>(form, "button_multi_upload").Text);
                Click(form, "button_multi_upload");
                Label msg = Ui.Find<Label>(form, "label_msg");
                Assert.True(Ui.WaitFor(() => msg.Text == "镜像导入创建完成！", 30), msg.Text);
            }
            Assert.Equal(File.ReadAllBytes(file), StoredObject("alpha"));
            Assert.Contains("ImageName=resumed\n", Assert.Single(Images()));
            // Completing the resumed upload leaves no open upload in the bucket.
            Assert.Equal(0, OSSHelper.Instance.GetMultipartUploadList("alpha").Rows.Count);
        }

        [Fact]
        public void AFailedImportFailsTheTaskListsJob()
        {
            Bucket("alpha", "oss-cn-hangzhou");
            // Logged in for cn-hangzhou while the task names cn-beijing, so the import fails after
            // the upload.
            Assert.True(OSSHelper.Instance.Login(Id, Secret, "cn-hangzhou"));
            TaskInfo task = new TaskInfo(-1)
            {
                // the region the user picked no longer holds the bucket
                InputImageInfo = new ECSHelper.ImageInfo { Region = "cn-beijing", DiskDeviceMapping1OSSBucket = "alpha", ImageName = "x" }
            };
            JobItem job = new JobItem { filepath = Image(3000), format = "RAW", Status = JobStatus.JS_CLONE_FINISH };
            TaskItem item = new TaskItem { ostype = "linux", isOssUp = true, RelatedTaskInfo = task };
            item.AddJob(job);
            Assert.True(Ui.WaitFor(() =>
            {
                item.tmr_CheckStatus();
                return item.AllStatus == Tasks.TaskStatus.TS_FAILED;
            }, 20), job.Status + " " + job.ProgressMsg);
            // The job's message and error must carry the store's error code, and no image may be
            // recorded.
            Assert.Equal("导入异常", job.ProgressMsg);
            Assert.Contains("InvalidOSSBucket.RegionMismatch", job.errorMsg);
            Assert.Empty(Images());
        }

        /// <summary>
        /// Starts an upload on one thread, reporting each callback into seen; throwing from the
        /// callback when stopAt says so stops it as a failed part does.
        /// </summary>
        OSSHelper.MultiUploadInfo Upload(string file, List<Tuple<long, long, Status>> seen, Func<long, Status, bool> stopAt,
            string uploadId = null, Action<Status> onStatus = null)
        {
            // Each report is recorded as (total, complete, status) under the list's lock. Throwing
            // IOException from the callback is how stopAt ends the upload.
            OSSHelper.ProgressCallback callback = (p, total, complete, status) =>
            {
                lock (seen)
                    seen.Add(Tuple.Create(total, complete, status));
                onStatus?.Invoke(status);
                if (stopAt(complete, status))
                    throw new IOException("stopped by the test");
            };
            var info = new ECSHelper.ImageInfo { ImageName = "rule", DiskDeviceMapping1OSSBucket = "alpha", DiskDeviceMapping1Format = "RAW" };
            // With one thread, parts are sent and reported in order, which the sequence asserts
            // below rely on.
            OSSHelper.Instance.ThreadCount = 1;
            // No upload id starts a new upload. An id resumes that upload instead.
            return uploadId == null
                ? OSSHelper.Instance.MultipartUploadFile(new TaskInfo(-1), file, "alpha", "cn-hangzhou", Path.GetFileName(file), callback, null, info)
                : OSSHelper.Instance.ResumeMultipartUploadFile(new TaskInfo(-1), file, "alpha", "cn-hangzhou", Path.GetFileName(file), callback, null, uploadId, info);
        }

        static bool Has(List<Tuple<long, long, Status>> seen, Status status)
        {
            // Locked because the callback appends from the upload's own thread.
            lock (seen)
                return seen.Any(s => s.Item3 == status);
        }

        [Fact]
        public void PartCountFollowsPartSizeAndTheLimitAndAResumeSendsOnlyTheMissingParts()
        {
            Bucket("alpha", "oss-cn-hangzhou");
            Assert.True(OSSHelper.Instance.Login(Id, Secret, "cn-hangzhou"));

            // More parts than the service takes: the part size grows so that 10000 parts hold it.
            OSSHelper.Instance.PartSize = 100;
            var seen = new List<Tuple<long, long, Status>>();
            // Stops at the first part's report. 1000001 bytes at 100 a part would need 10001
            // parts, one more than the limit.
            var big = Upload(Image(1000001), seen, (c, s) => s == Status.Uploading);
            Assert.True(Ui.WaitFor(() => Has(seen, Status.UploadStoped), 10));
            // The part size becomes ceil(1000001 / 10000) = 101, and 1000001 / 101 = 9901 parts
            // exactly, which is the total in the first report.
            Assert.Equal(101, big.PartSize);
            Assert.Equal(9901, seen[0].Item1);

            // 5 parts and a short sixth; stopped after the second.
            OSSHelper.Instance.PartSize = 1024;
            // 5 * 1024 + 10 = 5130 bytes: five 1024-byte parts and a 10-byte sixth.
            string file = Image(5 * 1024 + 10);
            seen = new List<Tuple<long, long, Status>>();
            // Stops on the report whose complete count is 2, so only parts 1 and 2 are reported as
            // uploading.
            var first = Upload(file, seen, (c, s) => s == Status.Uploading && c == 2);
            Assert.True(Ui.WaitFor(() => Has(seen, Status.UploadStoped), 10));
            Assert.Equal(new long[] { 1, 2 }, seen.Where(s => s.Item3 == Status.Uploading).Select(s => s.Item2));
            Assert.All(seen.Where(s => s.Item3 == Status.Uploading), s => Assert.Equal(6, s.Item1));

            // The resume keeps the part size the upload began with and sends parts 3 to 6 only.
            OSSHelper.Instance.PartSize = 4096;
            seen = new List<Tuple<long, long, Status>>();
            var resumed = Upload(file, seen, (c, s) => false, first.UploadId);
            // ImportStoped also ends the wait, so an import failure shows ErrorMsg instead of
            // timing out.
            Assert.True(Ui.WaitFor(() => Has(seen, Status.Finished) || Has(seen, Status.ImportStoped), 20), OSSHelper.Instance.ErrorMsg);
            Assert.Equal(new long[] { 3, 4, 5, 6 }, seen.Where(s => s.Item3 == Status.Uploading).Select(s => s.Item2));
            Assert.True(resumed.IsImported);
            // The stored object is named after the image file.
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Directory.GetFiles(Path.Combine(_store, "buckets", "alpha", "objects"))
                .Single(f => f.EndsWith(Path.GetFileName(file)))));
        }

        [Fact]
        public void AnImportGoesToTheRegionItNames()
        {
            Bucket("beta", "oss-cn-beijing");
            // The object is written straight into the store, so only the import is exercised here.
            Directory.CreateDirectory(Path.Combine(_store, "buckets", "beta", "objects"));
            File.WriteAllBytes(Path.Combine(_store, "buckets", "beta", "objects", "disk.vhd"), new byte[512]);
            // The client's profile names cn-hangzhou, yet the result must come from cn-beijing,
            // the region the import request names.
            var ecs = new ECSHelper(new Aliyun.Acs.Core.DefaultAcsClient(Aliyun.Acs.Core.Profile.DefaultProfile.GetProfile("cn-hangzhou", Id, Secret)));
            var res = ecs.ImportImage(new ECSHelper.ImageInfo
            {
                Region = "cn-beijing", ImageName = "img", DiskDeviceMapping1OSSBucket = "beta", DiskDeviceMapping1OSSObject = "disk.vhd", DiskDeviceMapping1Format = "VHD"
            });
            // A null result means the import failed, and ErrorMsg then says why.
            Assert.True(res != null, ecs.ErrorMsg);
            Assert.Equal("cn-beijing", res.RegionId);
        }

        [Fact]
        public void AnImportOfAMissingObjectEndsImportStoped()
        {
            Bucket("alpha", "oss-cn-hangzhou");
            Assert.True(OSSHelper.Instance.Login(Id, Secret, "cn-hangzhou"));
            var seen = new List<Tuple<long, long, Status>>();
            // The object goes away between the upload's completion and the import.
            var info = Upload(Image(3000), seen, (c, s) => false, null, s =>
            {
                if (s == Status.CloneFinished)
                    File.Delete(Directory.GetFiles(Path.Combine(_store, "buckets", "alpha", "objects")).Single());
            });
            Assert.True(Ui.WaitFor(() => Has(seen, Status.ImportStoped), 10));
            // A single Uploading report, because the 3000-byte image goes up as one part. After
            // ImportStoped no further report may follow.
            Assert.Equal(new[] { Status.Uploading, Status.CloneFinished, Status.Importing, Status.ImportStoped }, seen.Select(s => s.Item3).ToArray());
            // The upload stays recorded as completed even though the import failed.
            Assert.True(info.IsUploadCompleted);
            Assert.False(info.IsImported);
            Assert.Contains("InvalidOSSObject.NotFound", OSSHelper.Instance.ErrorMsg);
            Assert.Empty(Images());
        }
    }
}
