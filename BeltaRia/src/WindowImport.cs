/*
 * Import step of a wizard: it gathers OSS credentials, a region and bucket, an image name and
 * description, and an OS type and platform, then records them as the task's ImageInfo when the
 * user proceeds. Logging in through the OSSHelper singleton enables the action panel and loads the
 * account's buckets grouped by region. Picking a region fills the bucket list, and picking a major
 * OS type fills the minor list. OnShowWindow preselects the types from the task info, restores
 * credentials and proposes a name and description. ParameterCheck validates the input, stores it,
 * pushes transfer settings to OSSHelper and then defers to the base check.
 */
using BeltaRia.Util;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using static BeltaRia.Util.ECSHelper;

namespace BeltaRia
{
    public class WindowImport : WindowBase
    {
        private System.Windows.Forms.Panel panel_action;
        private System.Windows.Forms.Label label_object_desc;
        private System.Windows.Forms.TextBox textBox_object_desc;
        private System.Windows.Forms.Label label_object_name;
        private System.Windows.Forms.TextBox textBox_object_name;
        private System.Windows.Forms.ComboBox comboBox_bucket_list;
        private System.Windows.Forms.Label label_buckets;
        private System.Windows.Forms.Button button_login_oss;
        private System.Windows.Forms.Label label_screct_key;
        private System.Windows.Forms.TextBox textBox_screct_key;
        private System.Windows.Forms.Label label_access_id;
        private System.Windows.Forms.TextBox textBox_access_id;
        private System.Windows.Forms.Button button_refresh_buckets;
        private System.Windows.Forms.Label label_minor_type;
        private System.Windows.Forms.ComboBox comboBox_type_minor;
        private System.Windows.Forms.Label label_image_type;
        private System.Windows.Forms.ComboBox comboBox_type_major;
        private System.Windows.Forms.Label label_regin_bucket;
        private System.Windows.Forms.ComboBox comboBox_region_list;
 
        /// <summary>
        /// Maps a region key, with the "oss-" prefix stripped, to its bucket names. It stays null
        /// until the first successful LoadBucketList, which rebuilds it on each call, and the
        /// region combo's change handler reads it.
        /// </summary>
        Dictionary<string, List<string>> _regionBucketsList = null;


        public WindowImport()
        {
            // Builds the controls and wires the login, refresh, region and major-type handlers
            // that drive the rest of the class.
            InitializeComponent();
        }
        //input	check
        protected override bool ParameterCheck()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(localize));
            // The login check comes first, so a user who is not logged in is stopped before any
            // field is checked.
            if (!OSSHelper.Instance.IsLogin)
            {
                MessageBox.Show("请先登录到OSS!",
                    resources.GetString("lb_warning.Text"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // All three combos and both type combos need a selection. The name is trimmed, so a
            // name of only spaces fails, while the description may be empty.
            if (comboBox_bucket_list.SelectedIndex == -1
                ||comboBox_region_list.SelectedIndex == -1
                ||textBox_object_name.Text.Trim() == ""
                ||comboBox_type_major.SelectedIndex == -1
                ||comboBox_type_minor.SelectedIndex == -1)
            {
                MessageBox.Show(resources.GetString("lb_import_input.Text"),
                    resources.GetString("lb_warning.Text"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            //record image info
            _taskInfo.InputImageInfo = new ImageInfo()
            {
                Region = comboBox_region_list.Text,
                DiskDeviceMapping1OSSBucket = comboBox_bucket_list.Text,
                ImageName = textBox_object_name.Text.Trim(),
                Description = textBox_object_desc.Text,
                OSType = comboBox_type_major.Text,
                Platform = comboBox_type_minor.Text
                
            };

            // These steps run only after validation passes, so helper settings and the remembered
            // bucket change only for accepted input.
            OnBeforeStart();

            OnStart();

            return base.ParameterCheck();
        }

        private void OnBeforeStart()
        {
            //update threadcount
            OSSHelper.Instance.PartSize = ConfigHelper.PartSizeKB * 1024L;
            // Part size is configured in KB and stored in bytes, so 512 becomes 524288. The 1024L
            // keeps the product in long.
            OSSHelper.Instance.ThreadCount = ConfigHelper.ThreadCount;
        }

        private void OnStart()
        {
            // This remembered bucket name is what LoadBucketList searches for to reselect the same
            // bucket on a later load.
            ConfigHelper.BucketName = this.comboBox_bucket_list.Text;
        }

        //windows show
        protected override void UpdateInfo()
        {


        }

        //login and register oss
        private void button_login_oss_Click(object sender, EventArgs e)
        {
            //login or logout
            if (!OSSHelper.Instance.IsLogin)
            {
                // Empty credentials return before any login attempt, and OnLogin(false) keeps the
                // action controls disabled.
                if (this.textBox_access_id.Text == "" ||this.textBox_screct_key.Text == "")
                {
                    ShowMsg("Access Id or Secret Key is empty!");
                    OnLogin(false);
                    return;
                }//default cn-hangzhou
                else if (!OSSHelper.Instance.Login(this.textBox_access_id.Text, this.textBox_screct_key.Text, "cn-hangzhou"))
                {
                    // A failed login, which always uses region "cn-hangzhou", shows the helper's
                    // error text and leaves the form logged out.
                    ShowMsg(OSSHelper.Instance.ErrorMsg);
                    OnLogin(false);
                    return;
                }
                else
                {
                    // Enabling the controls before loading lets the region and bucket combos take
                    // the newly loaded lists.
                    OnLogin(true);
                    //try refresh buckets.
                    LoadBucketList();
                }

            }
            else //already log in, then log off
            {
                // Logging out clears the helper's session and disables the action panel again, but
                // the text boxes keep their contents.
                OSSHelper.Instance.Logout();
                OnLogin(false);
            }
        }

        private void LoadBucketList()
        {
            // Uses the text-box credentials. A null table means the call failed, and the old
            // region map and combos are left as they were.
            DataTable dt = OSSHelper.Instance.GetBuckets(this.textBox_access_id.Text, this.textBox_screct_key.Text);
            if (dt == null) { ShowMsg(OSSHelper.Instance.ErrorMsg); return; }
            else
            {
                if (_regionBucketsList == null)
                    _regionBucketsList = new Dictionary<string, List<string>>();
                else
                    _regionBucketsList.Clear();
                foreach (DataRow row in dt.Rows)
                {
                    string bucket = row["Name"].ToString();
                    string oldRegion = row["Location"].ToString();
                    // A Location of "oss-cn-beijing" becomes key "cn-beijing". Buckets that share
                    // a key are appended to one list in row order.
                    string region = oldRegion.Replace("oss-", "");
                    if (_regionBucketsList.ContainsKey(region))
                    {
                        _regionBucketsList[region].Add(bucket);
                    }
                    else
                    {
                        _regionBucketsList.Add(region, new List<string>() { bucket });
                    }
                }
                comboBox_region_list.DataSource = _regionBucketsList.Keys.ToList();
                //查找历史记录定位
                string strHistoryBucketName = ConfigHelper.BucketName;
                // The first row whose name matches the remembered bucket decides the region. The
                // loop breaks only once that region is found in the combo.
                if (strHistoryBucketName != null)
                {
                    for (int i = 0, iLen = dt.Rows.Count; i < iLen; i++)
                    {
                        DataRow row = dt.Rows[i];
                        if (row["Name"].ToString() == strHistoryBucketName)
                        {
                            string oldRegion = row["Location"].ToString();
                            string region = oldRegion.Replace("oss-", "");
                            int idx = comboBox_region_list.Items.IndexOf(region);
                            if (idx != -1)
                            {
                                // The region is selected before the bucket lookup so the region
                                // handler can swap in that region's buckets. The IndexOf below
                                // then searches the right list.
                                comboBox_region_list.SelectedIndex = idx;
                                int bucketIdx = comboBox_bucket_list.Items.IndexOf(strHistoryBucketName);
                                // If the bucket is absent, bucketIdx is -1, which leaves no bucket
                                // selected.
                                comboBox_bucket_list.SelectedIndex = bucketIdx;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Action controls are on only when logged in, and the credential boxes only when logged
        /// out, so credentials can't change mid-session. Credentials are saved to ConfigHelper only
        /// on success, and the button text toggles between logout and login labels.
        /// </summary>
        private void OnLogin(bool success)
        {
            this.panel_action.Enabled = success;
            this.button_refresh_buckets.Enabled = success;
            this.comboBox_bucket_list.Enabled = success;
            this.comboBox_region_list.Enabled = success;

            this.textBox_access_id.Enabled = !success;
            this.textBox_screct_key.Enabled = !success;
            if (success)
            {
                ConfigHelper.AccessId = this.textBox_access_id.Text;
                ConfigHelper.SecretKey = this.textBox_screct_key.Text;
                this.button_login_oss.Text = "登出OSS";
            }
            else
                this.button_login_oss.Text = "登录OSS";
        }

        /// <summary>
        /// Shows a warning box whose title comes from the localize resources.
        /// </summary>
        private void ShowMsg(string msg)
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(localize));
            MessageBox.Show(msg, resources.GetString("lb_warning.Text"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void button_refresh_buckets_Click(object sender, EventArgs e)
        {

            LoadBucketList();


        }

        private void comboBox_type_major_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is handled as Linux and 1 as Windows. Any other index leaves the minor list
            // unchanged.
            if (comboBox_type_major.SelectedIndex == 0)
            {
                comboBox_type_minor.DataSource = ECSHelper.ESSLinuxTypes;
            }
            else if (comboBox_type_major.SelectedIndex == 1)
            {//windows
                comboBox_type_minor.DataSource = ECSHelper.ESSWindowsTypes;
            }
        }

        public override void OnShowWindow()
        {
            // The major list is bound on every show, before the task's OS type is matched against
            // it.
            comboBox_type_major.DataSource = ECSHelper.ESSOSTypes;
            //第一次加载的时候要去自动选择
            var type = _taskInfo.OStype;
            var os = _taskInfo.OSName;
            int idx = ECSHelper.ESSOSTypes.IndexOf(type.ToString());
            if (idx != -1)
            {
                // Setting the major index lets the type handler load the matching minor list, so
                // idx2 indexes the list now bound.
                comboBox_type_major.SelectedIndex = idx;
                int idx2 = -1;
                if (idx == 0) //linux
                {
                    idx2 = ECSHelper.ESSLinuxTypes.IndexOf(os);
                }
                else if (idx == 1) //win
                {
                    idx2 = ECSHelper.ESSWindowsTypes.IndexOf(os);
                }
                if (idx2 != -1)
                {
                    comboBox_type_minor.SelectedIndex = idx2;
                }
            }

            // An existing session reuses the helper's credentials and reloads the buckets.
            // Otherwise the saved config credentials are only prefilled, without logging in.
            if (OSSHelper.Instance.IsLogin)
            {
                textBox_access_id.Text = OSSHelper.Instance.AccessId;
                textBox_screct_key.Text = OSSHelper.Instance.SecretKey;
                OnLogin(true);
                LoadBucketList();
            }
            else
            {
                this.textBox_access_id.Text = ConfigHelper.AccessId;
                this.textBox_screct_key.Text = ConfigHelper.SecretKey;
            }

            // The name joins OS name, hostname and source IP with underscores. Every dot and space
            // then becomes an underscore, so "CentOS 7.4" turns into "CentOS_7_4", and a 14-digit
            // local timestamp is appended.
            string strObjectName = _taskInfo.OSName + "_" + _taskInfo.hostname + "_" + _taskInfo.srcIP;
            //名字不支持"空格"
            strObjectName = (strObjectName.Replace('.', '_').Replace(' ', '_')) + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
            textBox_object_name.Text = strObjectName;
            // The description keeps the raw values without the underscore substitution.
            string description = "OS Type: " + _taskInfo.OSName + " HostName: " + _taskInfo.hostname + " HostIP: " + _taskInfo.srcIP;
            textBox_object_desc.Text = description;
        }

        private void comboBox_region_list_SelectedIndexChanged(object sender, EventArgs e)
        {//region改变的时候将对应的bucket列表加入到bucket list中
            // An index of -1 can occur while the combo's items are being replaced. In that case
            // the bucket list is left alone.
            if (comboBox_region_list.SelectedIndex != -1)
            {
                string region = comboBox_region_list.Text;
                // A region with no entry in the map leaves the previous bucket list bound.
                if (_regionBucketsList.ContainsKey(region))
                {
                    List<string> bucketlist = _regionBucketsList[region];
                    comboBox_bucket_list.DataSource = bucketlist;
                }
            }
        }

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowImport));
            this.panel_action = new System.Windows.Forms.Panel();
            this.label_regin_bucket = new System.Windows.Forms.Label();
            this.comboBox_region_list = new System.Windows.Forms.ComboBox();
            this.label_minor_type = new System.Windows.Forms.Label();
            this.comboBox_type_minor = new System.Windows.Forms.ComboBox();
            this.label_image_type = new System.Windows.Forms.Label();
            this.comboBox_type_major = new System.Windows.Forms.ComboBox();
            this.label_object_desc = new System.Windows.Forms.Label();
            this.textBox_object_desc = new System.Windows.Forms.TextBox();
            this.label_object_name = new System.Windows.Forms.Label();
            this.textBox_object_name = new System.Windows.Forms.TextBox();
            this.comboBox_bucket_list = new System.Windows.Forms.ComboBox();
            this.label_buckets = new System.Windows.Forms.Label();
            this.button_login_oss = new System.Windows.Forms.Button();
            this.label_screct_key = new System.Windows.Forms.Label();
            this.textBox_screct_key = new System.Windows.Forms.TextBox();
            this.label_access_id = new System.Windows.Forms.Label();
            this.textBox_access_id = new System.Windows.Forms.TextBox();
            this.button_refresh_buckets = new System.Windows.Forms.Button();
            this.gpb_windows.SuspendLayout();
            this.panel_action.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_next
            // 

            this.btn_next.FlatAppearance.BorderColor = Color.FromArgb(0, 193, 222);
            resources.ApplyResources(this.btn_next, "btn_next");
            // 
            // gpb_windows
            // 
            this.gpb_windows.Controls.Add(this.button_refresh_buckets);
            this.gpb_windows.Controls.Add(this.panel_action);
            this.gpb_windows.Controls.Add(this.button_login_oss);
            this.gpb_windows.Controls.Add(this.label_screct_key);
            this.gpb_windows.Controls.Add(this.textBox_screct_key);
            this.gpb_windows.Controls.Add(this.label_access_id);
            this.gpb_windows.Controls.Add(this.textBox_access_id);
            resources.ApplyResources(this.gpb_windows, "gpb_windows");
            // 
            // lb_importImage
            // 
            resources.ApplyResources(this.lb_importImage, "lb_importImage");
            this.lb_importImage.ForeColor = Color.FromArgb(0, 193, 222);
            // 
            // btn_prev
            // 

            this.btn_prev.FlatAppearance.BorderSize = 0;
            // 
            // lb_3
            // 
            resources.ApplyResources(this.lb_3, "lb_3");
            this.lb_3.ForeColor = Color.FromArgb(0, 193, 222);
            // 
            // lb_2
            // 
            resources.ApplyResources(this.lb_2, "lb_2");
            this.lb_2.ForeColor = Color.FromArgb(0, 193, 222);
            // 
            // lb_1
            // 
            resources.ApplyResources(this.lb_1, "lb_1");
            this.lb_1.ForeColor = Color.FromArgb(0, 193, 222);
            // 
            // lb_sum
            // 
            resources.ApplyResources(this.lb_sum, "lb_sum");
            this.lb_sum.ForeColor = Color.FromArgb(0, 193, 222);
            // 
            // lb_option
            // 
            resources.ApplyResources(this.lb_option, "lb_option");
            this.lb_option.ForeColor = Color.FromArgb(0, 193, 222);
            // 
            // lb_source
            // 
            resources.ApplyResources(this.lb_source, "lb_source");
            this.lb_source.ForeColor = Color.FromArgb(0, 193, 222);
            // 
            // panel_action
            // 
            this.panel_action.Controls.Add(this.label_regin_bucket);
            this.panel_action.Controls.Add(this.comboBox_region_list);
            this.panel_action.Controls.Add(this.label_minor_type);
            this.panel_action.Controls.Add(this.comboBox_type_minor);
            this.panel_action.Controls.Add(this.label_image_type);
            this.panel_action.Controls.Add(this.comboBox_type_major);
            this.panel_action.Controls.Add(this.label_object_desc);
            this.panel_action.Controls.Add(this.textBox_object_desc);
            this.panel_action.Controls.Add(this.label_object_name);
            this.panel_action.Controls.Add(this.textBox_object_name);
            this.panel_action.Controls.Add(this.comboBox_bucket_list);
            this.panel_action.Controls.Add(this.label_buckets);
            resources.ApplyResources(this.panel_action, "panel_action");
            this.panel_action.Name = "panel_action";
            // 
            // label_regin_bucket
            // 
            resources.ApplyResources(this.label_regin_bucket, "label_regin_bucket");
            this.label_regin_bucket.Name = "label_regin_bucket";
            // 
            // comboBox_region_list
            // 
            this.comboBox_region_list.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_region_list, "comboBox_region_list");
            this.comboBox_region_list.FormattingEnabled = true;
            this.comboBox_region_list.Name = "comboBox_region_list";
            this.comboBox_region_list.SelectedIndexChanged += new System.EventHandler(this.comboBox_region_list_SelectedIndexChanged);
            // 
            // label_minor_type
            // 
            resources.ApplyResources(this.label_minor_type, "label_minor_type");
            this.label_minor_type.Name = "label_minor_type";
            // 
            // comboBox_type_minor
            // 
            this.comboBox_type_minor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_type_minor.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_type_minor, "comboBox_type_minor");
            this.comboBox_type_minor.Name = "comboBox_type_minor";
            // 
            // label_image_type
            // 
            resources.ApplyResources(this.label_image_type, "label_image_type");
            this.label_image_type.Name = "label_image_type";
            // 
            // comboBox_type_major
            // 
            this.comboBox_type_major.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_type_major.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_type_major, "comboBox_type_major");
            this.comboBox_type_major.Name = "comboBox_type_major";
            this.comboBox_type_major.SelectedIndexChanged += new System.EventHandler(this.comboBox_type_major_SelectedIndexChanged);
            // 
            // label_object_desc
            // 
            resources.ApplyResources(this.label_object_desc, "label_object_desc");
            this.label_object_desc.Name = "label_object_desc";
            // 
            // textBox_object_desc
            // 
            resources.ApplyResources(this.textBox_object_desc, "textBox_object_desc");
            this.textBox_object_desc.Name = "textBox_object_desc";
            // 
            // label_object_name
            // 
            resources.ApplyResources(this.label_object_name, "label_object_name");
            this.label_object_name.Name = "label_object_name";
            // 
            // textBox_object_name
            // 
            resources.ApplyResources(this.textBox_object_name, "textBox_object_name");
            this.textBox_object_name.Name = "textBox_object_name";
            // 
            // comboBox_bucket_list
            // 
            this.comboBox_bucket_list.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_bucket_list, "comboBox_bucket_list");
            this.comboBox_bucket_list.FormattingEnabled = true;
            this.comboBox_bucket_list.Name = "comboBox_bucket_list";
            // 
            // label_buckets
            // 
            resources.ApplyResources(this.label_buckets, "label_buckets");
            this.label_buckets.Name = "label_buckets";
            // 
            // button_login_oss
            // 
            resources.ApplyResources(this.button_login_oss, "button_login_oss");
            this.button_login_oss.Name = "button_login_oss";
            this.button_login_oss.UseVisualStyleBackColor = true;
            this.button_login_oss.Click += new System.EventHandler(this.button_login_oss_Click);
            // 
            // label_screct_key
            // 
            resources.ApplyResources(this.label_screct_key, "label_screct_key");
            this.label_screct_key.Name = "label_screct_key";
            // 
            // textBox_screct_key
            // 
            resources.ApplyResources(this.textBox_screct_key, "textBox_screct_key");
            this.textBox_screct_key.Name = "textBox_screct_key";
            // 
            // label_access_id
            // 
            resources.ApplyResources(this.label_access_id, "label_access_id");
            this.label_access_id.Name = "label_access_id";
            // 
            // textBox_access_id
            // 
            resources.ApplyResources(this.textBox_access_id, "textBox_access_id");
            this.textBox_access_id.Name = "textBox_access_id";
            // 
            // button_refresh_buckets
            // 
            resources.ApplyResources(this.button_refresh_buckets, "button_refresh_buckets");
            this.button_refresh_buckets.Name = "button_refresh_buckets";
            this.button_refresh_buckets.UseVisualStyleBackColor = true;
            this.button_refresh_buckets.Click += new System.EventHandler(this.button_refresh_buckets_Click);
            // 
            // WindowImport
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WindowImport";
            this.gpb_windows.ResumeLayout(false);
            this.gpb_windows.PerformLayout();
            this.panel_action.ResumeLayout(false);
            this.panel_action.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
