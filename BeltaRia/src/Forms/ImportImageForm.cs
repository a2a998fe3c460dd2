/*
 * Drives an image import from a local file: the user logs in to OSS, picks a region and bucket,
 * fills in image metadata, then uploads the file in parts or resumes an earlier multipart upload.
 * OSSHelper.Instance holds the login and runs the upload task. It reports progress through
 * ImportProgressCallback into a shared ProgressParam. A one-second timer reads that object to
 * refresh the progress bar, speed, time labels and status text. Bucket lists are grouped by region
 * in _regionBucketsList, and choosing a region fills the bucket combo. Resume mode refills the
 * form from the image metadata saved for each pending upload id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BeltaRia.Util;

namespace BeltaRia.Forms
{
    public partial class ImportImageForm : Form
    {
        /// <summary>
        /// Progress state shared between the upload callback, which writes it, and
        /// timer_progress_Tick, which reads it; it is replaced by ResetUploadInfo before each run.
        /// </summary>
        ProgressParam _progressParam = null;
        /// <summary>
        /// Handle of the running upload, kept so Stop can reach its task; it stays null until an
        /// upload or resume starts successfully.
        /// </summary>
        OSSHelper.MultiUploadInfo _multiUploadInfo = null;

        public ImportImageForm()
        {
            InitializeComponent();
        }

        private void button_select_file_Click(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.Filter = "All Files(*.*)|*.*";
            if (dialog.ShowDialog() == DialogResult.OK)
                textBox_select_file.Text = dialog.FileName;
        }

        /// <summary>
        /// Toggles between logging in and logging out, depending on whether the shared OSSHelper is
        /// already logged in.
        /// </summary>
        private void button_login_Click(object sender, EventArgs e)
        {
            if (!OSSHelper.Instance.IsLogin)
            {
                // Empty fields are rejected before any call to OSS, so the form keeps the
                // logged-out layout.
                if (textBox_access_id.Text == "" || textBox_screct_key.Text == "")
                {
                    OnLogin(false);
                    ShowErrorStatus("Access Id或Secret Key为空！");
                }
                else if (!OSSHelper.Instance.Login(textBox_access_id.Text, textBox_screct_key.Text, "cn-hangzhou"))
                {
                    OnLogin(false);
                    ShowErrorStatus(OSSHelper.Instance.ErrorMsg);
                }
                else
                {
                    OnLogin(true);
                    LoadBucketList();
                }
            }
            else
            {
                OSSHelper.Instance.Logout();
                OnLogin(false);
            }
        }
        
        /// <summary>
        /// Maps a region id to the names of the buckets in that region; it is rebuilt on each
        /// bucket load and read by the region combo handler.
        /// </summary>
        private Dictionary<string, List<string>> _regionBucketsList = null;
        private void LoadBucketList()
        {
            // The returned table is read through its Name and Location columns; null means the
            // call failed and ErrorMsg holds the reason.
            var table = OSSHelper.Instance.GetBuckets(textBox_access_id.Text, textBox_screct_key.Text);
            if(table==null)
            {
                ShowErrorStatus(OSSHelper.Instance.ErrorMsg);
            }
            else
            {
                _regionBucketsList = new Dictionary<string, List<string>>();
                foreach (DataRow row in table.Rows)
                {
                    var bucketName = row["Name"].ToString();
                    var bucketLocation = row["Location"].ToString();
                    // The "oss-" prefix is removed to get the region id, so a Location of
                    // "oss-cn-hangzhou" is grouped under "cn-hangzhou".
                    var regionId = bucketLocation.Replace("oss-", "");
                    if (_regionBucketsList.ContainsKey(regionId))
                    {
                        _regionBucketsList[regionId].Add(bucketName);
                    }
                    else
                    {
                        _regionBucketsList.Add(regionId, new List<string>() { bucketName });
                    }
                }
                // Binding the region ids drives comboBox_region_list_SelectedIndexChanged, which
                // is what fills the bucket combo.
                comboBox_region_list.DataSource = _regionBucketsList.Keys.ToList();
                // The bucket saved by OnStart on an earlier run is reselected if it still exists.
                var savedBucketName = ConfigHelper.BucketName;
                if (savedBucketName != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        if (table.Rows[i]["Name"].ToString() == savedBucketName)
                        {
                            var savedRegionId = table.Rows[i]["Location"].ToString().Replace("oss-", "");
                            var index = comboBox_region_list.Items.IndexOf(savedRegionId);
                            if (index != -1)
                            {
                                // Selecting the region first lets the region handler load that
                                // region's buckets, so the IndexOf lookup on the next line
                                // searches the right list.
                                comboBox_region_list.SelectedIndex = index;
                                comboBox_bucket_list.SelectedIndex = comboBox_bucket_list.Items.IndexOf(savedBucketName);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts the form into its logged-in or logged-out layout: the credential boxes are locked
        /// while logged in, and the bucket, region and action controls are usable only then.
        /// </summary>
        private void OnLogin(bool success)
        {
            panel_action.Enabled = success;
            button_refresh_buckets.Enabled = success;
            comboBox_bucket_list.Enabled = success;
            comboBox_region_list.Enabled = success;
            textBox_access_id.Enabled = !success;
            textBox_screct_key.Enabled = !success;
            if (success)
            {
                // Credentials are written to ConfigHelper only after a successful login, so
                // ImportImageForm_Load can prefill them next time.
                ConfigHelper.AccessId = textBox_access_id.Text;
                ConfigHelper.SecretKey = textBox_screct_key.Text;
                button_login.Text = "登出OSS";
                ShowNormalStatus("登录成功！");
            }
            else
            {
                button_login.Text = "登录OSS";
                ShowNormalStatus("登出成功！");
            }
        }
        /// <summary>
        /// Status text colours: red for errors, blue for normal progress, green for completion.
        /// </summary>
        private void ShowErrorStatus(string msg)
        {
            label_msg.Text = msg;
            label_msg.ForeColor = Color.Red;
        }
        private void ShowNormalStatus(string msg)
        {
            label_msg.Text = msg;
            label_msg.ForeColor = Color.Blue;
        }
        private void ShowDoneStatus(string msg)
        {
            label_msg.Text = msg;
            label_msg.ForeColor = Color.Green;
        }
        /// <summary>
        /// Shows the full status text in a message box, since label_msg cuts long text off with an
        /// ellipsis.
        /// </summary>
        private void label_msg_Click(object sender, EventArgs e)
        {
            MessageBox.Show(label_msg.Text, "状态信息：");
        }
        /// <summary>
        /// Turns a byte count over a time span into a rate with binary units; for example 5,242,880
        /// bytes in 2 seconds gives 2,621,440 b/s, above 1,048,576, so "2.50mb/s".
        /// </summary>
        private string GetSpeedString(long size, double seconds)
        {
            var speed = size / seconds;
            if (speed > 1073741824.0)
                return (speed / 1073741824.0).ToString("0.00") + "gb/s";
            else if (speed > 1048576.0)
                return (speed / 1048576.0).ToString("0.00") + "mb/s";
            else if (speed > 1024.0)
                return (speed / 1024).ToString("0.00") + "kb/s";
            else
                return speed.ToString("0.00") + "b/s";
        }

        /// <summary>
        /// Upload progress sink: it only stores the counts and status in the ProgressParam passed
        /// in, and the timer does all UI updates.
        /// </summary>
        void ImportProgressCallback(object param, long total, long complete, OSSHelper.ProgressStatus status)
        {
            var paramEx = param as ProgressParam;
            paramEx.TotalCount = total;
            // The first nonzero complete count is kept as the starting point, so on a resume that
            // begins with 30 parts done, speed is measured only on parts sent after those 30.
            if (paramEx.BeginCompleteCount == 0)
                paramEx.BeginCompleteCount = complete;
            paramEx.CompleteCount = complete;
            paramEx.Status = status;
        }
        /// <summary>
        /// OnStart must run before the timer starts so the buttons switch before the first tick.
        /// </summary>
        void Start()
        {
            OnStart();
            timer_progress.Start();
        }
        /// <summary>
        /// Pushes the configured part size, converted from KB to bytes (1024 KB gives 1,048,576),
        /// and the thread count into the helper before the upload is built.
        /// </summary>
        void OnBeforeStart()
        {
            OSSHelper.Instance.PartSize = ConfigHelper.PartSizeKB * 1024;
            OSSHelper.Instance.ThreadCount = ConfigHelper.ThreadCount;
        }
        void OnStart()
        {
            // The chosen bucket is saved so LoadBucketList can reselect it later.
            ConfigHelper.BucketName = comboBox_bucket_list.Text;
            button_multi_upload.Enabled = false;
            button_stop.Enabled = true;
        }
        /// <summary>
        /// Asks the running task to stop, if one was started, then returns the buttons to their
        /// idle state; it also runs when the form closes.
        /// </summary>
        void Stop()
        {
            if (_multiUploadInfo != null)
                _multiUploadInfo.RelatedTaskInfo.Stop();
            OnStop();
        }
        void OnStop()
        {
            button_multi_upload.Enabled = true;
            button_stop.Enabled = false;
        }

        /// <summary>
        /// Checks the input, then starts either a fresh multipart upload or a resume of the
        /// selected pending upload, both carrying the image metadata for the image created after
        /// the upload.
        /// </summary>
        private void button_multi_upload_Click(object sender, EventArgs e)
        {
            if (textBox_image_name.Text == "")
            {
                MessageBox.Show("镜像名称信息不能为空！");
            }
            else if (comboBox_region_list.SelectedIndex == -1 || comboBox_region_list.SelectedIndex == -1)
            {
                MessageBox.Show("请选择Bucket！");
            }
            else if (comboBox_image_format.SelectedIndex == -1)
            {
                MessageBox.Show("请选择镜像格式！");
            }
            else
            {
                // ResetUploadInfo must come first, because it creates the ProgressParam handed to
                // the upload call below.
                ResetUploadInfo();
                OnBeforeStart();
                var fileName = textBox_select_file.Text;
                var regionId = comboBox_region_list.Text;
                var bucketName = comboBox_bucket_list.Text;
                //构建任务
                var task = TaskInfoList.Instance.NewTask();
                if (!checkBox_try_resume.Checked)
                {
                    // The object key is the file name after the last backslash, so
                    // "C:\img\disk.vhd" gives "disk.vhd"; with no backslash, LastIndexOf gives -1
                    // and the whole text is kept.
                    var objectName = fileName.Substring(fileName.LastIndexOf('\\') + 1);
                    var info = new ECSHelper.ImageInfo()
                    {
                        Description = textBox_image_desc.Text,
                        DiskDeviceMapping1DiskImSize = (int)numericUpDown_disk_size.Value,
                        DiskDeviceMapping1OSSBucket = bucketName,
                        DiskDeviceMapping1Format = comboBox_image_format.Text,
                        ImageName = textBox_image_name.Text,
                        OSType = comboBox_type_major.Text,
                        Platform = comboBox_type_minor.Text
                    };
                    _multiUploadInfo = OSSHelper.Instance.MultipartUploadFile(task, fileName
                        , bucketName, regionId, objectName
                        , ImportProgressCallback, _progressParam
                        , info);
                    // A null result means the upload could not be set up; the timer is not started
                    // in that case.
                    if (_multiUploadInfo == null)
                    {
                        ShowErrorStatus(OSSHelper.Instance.ErrorMsg);
                    }
                    else
                    {
                        Start();
                        ShowNormalStatus("准备中...");
                    }
                }
                else
                {
                    if (comboBox_resume_list.SelectedIndex == -1)
                        return;
                    // In resume mode the combo value is the upload id and the shown text is the
                    // object key, as bound in LoadResumeList.
                    var uploadId = comboBox_resume_list.SelectedValue.ToString();
                    var objectName = comboBox_resume_list.Text;
                    var info = new ECSHelper.ImageInfo()
                    {
                        Description = textBox_image_desc.Text,
                        DiskDeviceMapping1DiskImSize = (int)numericUpDown_disk_size.Value,
                        DiskDeviceMapping1OSSBucket = bucketName,
                        DiskDeviceMapping1Format = comboBox_image_format.Text,
                        ImageName = textBox_image_name.Text,
                        OSType = comboBox_type_major.Text,
                        Platform = comboBox_type_minor.Text
                    };
                    _multiUploadInfo = OSSHelper.Instance.ResumeMultipartUploadFile(task, fileName, comboBox_bucket_list.Text, regionId
                        , objectName
                        , ImportProgressCallback, _progressParam
                        , uploadId
                        , info);
                    if (_multiUploadInfo == null)
                    {
                        ShowErrorStatus(OSSHelper.Instance.ErrorMsg);
                    }
                    else
                    {
                        Start();
                        ShowNormalStatus("断点续传开始...");
                    }
                }
            }
        }

        /// <summary>
        /// Clears the progress display and creates a new ProgressParam, whose constructor records
        /// the start time used for elapsed time and speed.
        /// </summary>
        void ResetUploadInfo()
        {
            _progressParam = new ProgressParam();
            label_progress_value.Text = "0%";
            label_speed.Text = "速度：0kb/s";
            label_cost_time.Text = "已花时间：00:00:00";
            label_left_time.Text = "剩余时间：00:00:00";
            progressBar_upload.Value = 0;
            progressBar_upload.Maximum = 100;
        }

        /// <summary>
        /// Runs each second (the designer sets a 1000 ms interval) and turns the current
        /// ProgressParam status into labels, bar value and status text.
        /// </summary>
        private void timer_progress_Tick(object sender, EventArgs e)
        {
            string message;
            switch (_progressParam.Status)
            {
                case OSSHelper.ProgressStatus.Ready:
                    message = "准备中...";
                    break;
                case OSSHelper.ProgressStatus.Uploading:
                case OSSHelper.ProgressStatus.ImportedCreating:
                    {
                        // Elapsed time is counted from ProgressParam creation in ResetUploadInfo.
                        var elapsed = DateTime.Now.Subtract(_progressParam.BeginTime);
                        label_cost_time.Text = $"已花时间：{elapsed.Hours:D2}:{elapsed.Minutes:D2}:{elapsed.Seconds:D2}";
                        // With no total yet, only the elapsed time is updated, unless the image is
                        // already being created.
                        if (_progressParam.TotalCount == 0)
                        {
                            if (OSSHelper.ProgressStatus.ImportedCreating==_progressParam.Status)
                            {
                                label_speed.Text = "速度：--";
                                label_left_time.Text = "剩余时间：--:--:--";
                                message = "镜像创建中...";

                                progressBar_upload.Value = 0;
                                label_progress_value.Text = "0%";
                                ShowNormalStatus(message);
                            }
                        }
                        else
                        {
                            // Counts are turned into a percentage; for example 25 of 200 gives
                            // 12.50% and a bar value of 12 out of a maximum of 100.
                            var completePercent = (double)_progressParam.CompleteCount / _progressParam.TotalCount * 100;
                            progressBar_upload.Value = (int)((double)_progressParam.CompleteCount / _progressParam.TotalCount * progressBar_upload.Maximum);
                            label_progress_value.Text = completePercent.ToString("0.00") + "%";
                            if (_progressParam.Status == OSSHelper.ProgressStatus.Uploading)
                            {
                                // Bytes sent in this run are the parts completed since
                                // BeginCompleteCount plus one, times the part size: with 30 at
                                // start, 40 now and 1,048,576-byte parts, that is 11 × 1,048,576 =
                                // 11,534,336 bytes.
                                var partial_size = (_progressParam.CompleteCount - _progressParam.BeginCompleteCount + 1) * OSSHelper.Instance.PartSize;
                                label_speed.Text = "速度：" + GetSpeedString(partial_size, elapsed.TotalSeconds);
                                var speed = partial_size / elapsed.TotalSeconds;
                                // Remaining parts are divided by the byte rate and multiplied by
                                // the part size, then truncated to whole seconds for the
                                // remaining-time label.
                                var left_seconds = (int)((_progressParam.TotalCount - _progressParam.CompleteCount) / speed * OSSHelper.Instance.PartSize);
                                var leftTime = new TimeSpan(0, 0, left_seconds);
                                label_left_time.Text = $"剩余时间：{leftTime.Hours:D2}:{leftTime.Minutes:D2}:{leftTime.Seconds:D2}";
                                message = "镜像上传中...";
                            }
                            else
                            {
                                label_speed.Text = "速度：--";
                                label_left_time.Text = "剩余时间：--:--:--";
                                message = "镜像创建中...";
                            }
                            ShowNormalStatus(message);
                        }
                    }
                    break;
                case OSSHelper.ProgressStatus.ImportedCreateBegin:
                    {
                        progressBar_upload.Value = 0;
                        label_progress_value.Text = "0%";
                        label_left_time.Text = "剩余时间：--:--:--";
                        message = "镜像开始创建...";
                        ShowNormalStatus(message);
                    }
                    break;
                case OSSHelper.ProgressStatus.CloneFinished:
                    {
                        progressBar_upload.Value = progressBar_upload.Maximum;
                        label_speed.Text = "速度：--";
                        label_left_time.Text = "剩余时间：--:--:--";
                        label_progress_value.Text = "100%";
                        message = "镜像上传完成!";
                        ShowNormalStatus(message);
                    }
                    break;
                case OSSHelper.ProgressStatus.Importing:
                    message = "镜像导入中...";
                    ShowNormalStatus(message);
                    break;
                case OSSHelper.ProgressStatus.UploadStoped:
                    message = "镜像上传异常.";
                    ShowErrorStatus(message);
                    break;
                case OSSHelper.ProgressStatus.ImportStoped:
                    message = "镜像导入异常.";
                    ShowErrorStatus(message);
                    break;
                case OSSHelper.ProgressStatus.ImportedCreateStoped:
                    message = "镜像创建异常.";
                    ShowErrorStatus(message);
                    break;
                // Finished is the only status that stops the timer; the bar and labels are forced
                // to their full values.
                case OSSHelper.ProgressStatus.Finished:
                    timer_progress.Stop();

                    progressBar_upload.Value = progressBar_upload.Maximum;
                    label_speed.Text = "速度：--";
                    label_left_time.Text = "剩余时间：--:--:--";
                    label_progress_value.Text = "100%";
                    message = "镜像导入创建完成！";
                    ShowDoneStatus(message);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Lists pending multipart uploads in the current bucket, keeping only those with a saved
        /// local record whose file still exists on disk.
        /// </summary>
        void LoadResumeList()
        {
            var table = OSSHelper.Instance.GetMultipartUploadList(comboBox_bucket_list.Text);
            if (table == null)
            {
                ShowErrorStatus(OSSHelper.Instance.ErrorMsg);
            }
            else
            {
                var resumeTable = new DataTable();
                resumeTable.Columns.Add(new DataColumn("UploadId", typeof(string)));
                resumeTable.Columns.Add(new DataColumn("Key", typeof(string)));
                foreach (DataRow row in table.Rows)
                {
                    var uploadId = row["UploadId"].ToString();
                    ECSHelper.ImageInfo info = null;
                    var file = OSSHelper.Instance.GetUploadRecord(uploadId, out info);
                    if (file != null && System.IO.File.Exists(file))
                    {
                        // Each kept row pairs the upload id with its object key so the combo can
                        // show the key and return the id.
                        resumeTable.Rows.Add(new object[]{ uploadId, row["Key"]});

                    }
                }
                comboBox_resume_list.DataSource = resumeTable;
                comboBox_resume_list.DisplayMember = "Key";
                comboBox_resume_list.ValueMember = "UploadId";
                // The first entry is selected and loaded at once, which fills the form and enables
                // the start button.
                if (resumeTable.Rows.Count > 0)
                {
                    comboBox_resume_list.SelectedIndex = 0;
                    var uploadId = comboBox_resume_list.SelectedValue.ToString();
                    SetResumeFile(uploadId);
                }
            }
        }

        /// <summary>
        /// Resume mode locks the file path and disables the start button until SetResumeFile finds
        /// a saved record; leaving the mode clears the list and the path.
        /// </summary>
        private void checkBox_try_resume_CheckedChanged(object sender, EventArgs e)
        {
            comboBox_resume_list.Enabled = checkBox_try_resume.Checked;
            textBox_select_file.ReadOnly = checkBox_try_resume.Checked;
            button_select_file.Enabled = !checkBox_try_resume.Checked;
            button_multi_upload.Enabled = !checkBox_try_resume.Checked;
            if (checkBox_try_resume.Checked)
            {
                LoadResumeList();
                button_multi_upload.Text = "开始续传";
            }
            else
            {
                comboBox_resume_list.DataSource = null;
                textBox_select_file.Text = "";
                button_multi_upload.Text = "开始导入";
            }
        }

        private void comboBox_resume_list_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox_resume_list.SelectedIndex == -1)
                return;
            var uploadId = comboBox_resume_list.SelectedValue.ToString();
            SetResumeFile(uploadId);
        }
        /// <summary>
        /// Refills the form from the image metadata saved with the upload id; a null id or a
        /// missing record leaves the form unchanged.
        /// </summary>
        void SetResumeFile(string uploadId)
        {
            if (uploadId != null)
            {
                ECSHelper.ImageInfo info = null;
                var file = OSSHelper.Instance.GetUploadRecord(uploadId, out info);
                if (file != null)
                {
                    textBox_select_file.Text = file;
                    textBox_image_name.Text = info.ImageName;
                    for (int i = 0; i < comboBox_image_format.Items.Count; i++)
                    {
                        if (comboBox_image_format.Items[i].ToString() == info.DiskDeviceMapping1Format)
                        {
                            comboBox_image_format.SelectedIndex = i;
                            break;
                        }
                    }
                    // The OS type is selected before the platform loop, because its change handler
                    // replaces the platform list that the next loop searches.
                    for (int i = 0; i < comboBox_type_major.Items.Count; i++)
                    {
                        if (comboBox_type_major.Items[i].ToString() == info.OSType)
                        {
                            comboBox_type_major.SelectedIndex = i;
                            break;
                        }
                    }
                    for (int i = 0; i < comboBox_type_minor.Items.Count; i++)
                    {
                        if (comboBox_type_minor.Items[i].ToString() == info.Platform)
                        {
                            comboBox_type_minor.SelectedIndex = i;
                            break;
                        }
                    }
                    // The saved disk size must lie within the control's 40–500 range set in the
                    // designer, or the NumericUpDown setter throws.
                    numericUpDown_disk_size.Value = (decimal)info.DiskDeviceMapping1DiskImSize.Value;
                    button_multi_upload.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Changing the bucket leaves resume mode, since the resume list was loaded for the
        /// previous bucket.
        /// </summary>
        private void comboBox_buckets_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox_bucket_list.SelectedIndex != -1)
            {
                if (checkBox_try_resume.Checked)
                    checkBox_try_resume.Checked = false;
            }
        }

        private void button_refresh_buckets_Click(object sender, EventArgs e)
        {
            LoadBucketList();
        }

        /// <summary>
        /// Reuses an existing login session if there is one; otherwise it only prefills the
        /// credentials saved in ConfigHelper.
        /// </summary>
        private void ImportImageForm_Load(object sender, EventArgs e)
        {
            if (OSSHelper.Instance.IsLogin)
            {
                textBox_access_id.Text = OSSHelper.Instance.AccessId;
                textBox_screct_key.Text = OSSHelper.Instance.SecretKey;
                OnLogin(true);
                LoadBucketList();
            }
            else
            {
                textBox_access_id.Text = ConfigHelper.AccessId;
                textBox_screct_key.Text = ConfigHelper.SecretKey;
            }
            // Binding the OS types fires the type handler, which fills the platform list to match.
            comboBox_type_major.DataSource = ECSHelper.ESSOSTypes;
            comboBox_image_format.DataSource = ECSHelper.ESSFormatTypes;
        }

        /// <summary>
        /// Index 0 of the OS type list loads the Linux platforms and index 1 the Windows platforms;
        /// other indexes leave the list as it is.
        /// </summary>
        private void comboBox_type_major_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(comboBox_type_major.SelectedIndex== 0)
            {
                comboBox_type_minor.DataSource = ECSHelper.ESSLinuxTypes;
            }
            else if (comboBox_type_major.SelectedIndex == 1)
            {
                comboBox_type_minor.DataSource = ECSHelper.ESSWindowsTypes;
            }
        }

        private void ImportImageForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Stop();
        }

        private void button_stop_Click(object sender, EventArgs e)
        {
            Stop();
            ShowNormalStatus("已被主动停止！");
        }

        /// <summary>
        /// Shows the buckets of the chosen region; a region id missing from the map leaves the
        /// bucket list unchanged.
        /// </summary>
        private void comboBox_region_list_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox_region_list.SelectedIndex != -1)
            {
                var regionId = comboBox_region_list.Text;
                if (_regionBucketsList.ContainsKey(regionId))
                {
                    var buckets = _regionBucketsList[regionId];
                    comboBox_bucket_list.DataSource = buckets;
                }
            }
        }

        /// <summary>
        /// Mutable progress record: the upload callback writes the counts and status, and the timer
        /// tick reads them; BeginTime is taken when the object is created.
        /// </summary>
        public class ProgressParam
        {
            public DateTime BeginTime;
            public long TotalCount = 0;
            public long CompleteCount = 0;
            public long BeginCompleteCount = 0;
            public OSSHelper.ProgressStatus Status = OSSHelper.ProgressStatus.Ready;

            public ProgressParam()
            {
                BeginTime = DateTime.Now;
            }
        }
    }
}
