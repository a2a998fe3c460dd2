namespace BeltaRia.Forms
{
    partial class ImportImageForm
    {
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.textBox_access_id = new System.Windows.Forms.TextBox();
            this.label_access_id = new System.Windows.Forms.Label();
            this.label_screct_key = new System.Windows.Forms.Label();
            this.textBox_screct_key = new System.Windows.Forms.TextBox();
            this.button_login = new System.Windows.Forms.Button();
            this.label_buckets = new System.Windows.Forms.Label();
            this.comboBox_bucket_list = new System.Windows.Forms.ComboBox();
            this.panel_action = new System.Windows.Forms.Panel();
            this.comboBox_image_format = new System.Windows.Forms.ComboBox();
            this.label_image_format = new System.Windows.Forms.Label();
            this.numericUpDown_disk_size = new System.Windows.Forms.NumericUpDown();
            this.label__disk_size_gb = new System.Windows.Forms.Label();
            this.label_disk_size = new System.Windows.Forms.Label();
            this.label_image_desc = new System.Windows.Forms.Label();
            this.textBox_image_desc = new System.Windows.Forms.TextBox();
            this.label_image_name = new System.Windows.Forms.Label();
            this.textBox_image_name = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label_left_time = new System.Windows.Forms.Label();
            this.label_cost_time = new System.Windows.Forms.Label();
            this.label_speed = new System.Windows.Forms.Label();
            this.label_progress_value = new System.Windows.Forms.Label();
            this.progressBar_upload = new System.Windows.Forms.ProgressBar();
            this.button_stop = new System.Windows.Forms.Button();
            this.label_minor_type = new System.Windows.Forms.Label();
            this.comboBox_type_minor = new System.Windows.Forms.ComboBox();
            this.label_image_type = new System.Windows.Forms.Label();
            this.comboBox_type_major = new System.Windows.Forms.ComboBox();
            this.checkBox_try_resume = new System.Windows.Forms.CheckBox();
            this.comboBox_resume_list = new System.Windows.Forms.ComboBox();
            this.label_resume_list = new System.Windows.Forms.Label();
            this.button_multi_upload = new System.Windows.Forms.Button();
            this.label_select_file = new System.Windows.Forms.Label();
            this.button_select_file = new System.Windows.Forms.Button();
            this.textBox_select_file = new System.Windows.Forms.TextBox();
            this.timer_progress = new System.Windows.Forms.Timer(this.components);
            this.button_refresh_buckets = new System.Windows.Forms.Button();
            this.label_status = new System.Windows.Forms.Label();
            this.label_msg = new System.Windows.Forms.Label();
            this.label_regin_bucket = new System.Windows.Forms.Label();
            this.comboBox_region_list = new System.Windows.Forms.ComboBox();
            this.panel_action.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_disk_size)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox_access_id
            // 
            this.textBox_access_id.Location = new System.Drawing.Point(145, 25);
            this.textBox_access_id.Name = "textBox_access_id";
            this.textBox_access_id.Size = new System.Drawing.Size(292, 21);
            this.textBox_access_id.TabIndex = 0;
            // 
            // label_access_id
            // 
            this.label_access_id.AutoSize = true;
            this.label_access_id.Location = new System.Drawing.Point(71, 28);
            this.label_access_id.Name = "label_access_id";
            this.label_access_id.Size = new System.Drawing.Size(71, 12);
            this.label_access_id.TabIndex = 1;
            this.label_access_id.Text = "Access Id：";
            // 
            // label_screct_key
            // 
            this.label_screct_key.AutoSize = true;
            this.label_screct_key.Location = new System.Drawing.Point(62, 67);
            this.label_screct_key.Name = "label_screct_key";
            this.label_screct_key.Size = new System.Drawing.Size(77, 12);
            this.label_screct_key.TabIndex = 3;
            this.label_screct_key.Text = "Secret Key：";
            // 
            // textBox_screct_key
            // 
            this.textBox_screct_key.Location = new System.Drawing.Point(145, 64);
            this.textBox_screct_key.Name = "textBox_screct_key";
            this.textBox_screct_key.Size = new System.Drawing.Size(292, 21);
            this.textBox_screct_key.TabIndex = 2;
            // 
            // button_login
            // 
            this.button_login.Location = new System.Drawing.Point(443, 23);
            this.button_login.Name = "button_login";
            this.button_login.Size = new System.Drawing.Size(75, 23);
            this.button_login.TabIndex = 14;
            this.button_login.Text = "登录OSS";
            this.button_login.UseVisualStyleBackColor = true;
            this.button_login.Click += new System.EventHandler(this.button_login_Click);
            // 
            // label_buckets
            // 
            this.label_buckets.AutoSize = true;
            this.label_buckets.Location = new System.Drawing.Point(68, 105);
            this.label_buckets.Name = "label_buckets";
            this.label_buckets.Size = new System.Drawing.Size(71, 12);
            this.label_buckets.TabIndex = 15;
            this.label_buckets.Text = "Bucke列表：";
            // 
            // comboBox_bucket_list
            // 
            this.comboBox_bucket_list.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_bucket_list.Enabled = false;
            this.comboBox_bucket_list.FormattingEnabled = true;
            this.comboBox_bucket_list.Location = new System.Drawing.Point(284, 105);
            this.comboBox_bucket_list.Name = "comboBox_bucket_list";
            this.comboBox_bucket_list.Size = new System.Drawing.Size(153, 20);
            this.comboBox_bucket_list.TabIndex = 16;
            this.comboBox_bucket_list.SelectedIndexChanged += new System.EventHandler(this.comboBox_buckets_SelectedIndexChanged);
            // 
            // panel_action
            // 
            this.panel_action.Controls.Add(this.comboBox_image_format);
            this.panel_action.Controls.Add(this.label_image_format);
            this.panel_action.Controls.Add(this.numericUpDown_disk_size);
            this.panel_action.Controls.Add(this.label__disk_size_gb);
            this.panel_action.Controls.Add(this.label_disk_size);
            this.panel_action.Controls.Add(this.label_image_desc);
            this.panel_action.Controls.Add(this.textBox_image_desc);
            this.panel_action.Controls.Add(this.label_image_name);
            this.panel_action.Controls.Add(this.textBox_image_name);
            this.panel_action.Controls.Add(this.groupBox1);
            this.panel_action.Controls.Add(this.button_stop);
            this.panel_action.Controls.Add(this.label_minor_type);
            this.panel_action.Controls.Add(this.comboBox_type_minor);
            this.panel_action.Controls.Add(this.label_image_type);
            this.panel_action.Controls.Add(this.comboBox_type_major);
            this.panel_action.Controls.Add(this.checkBox_try_resume);
            this.panel_action.Controls.Add(this.comboBox_resume_list);
            this.panel_action.Controls.Add(this.label_resume_list);
            this.panel_action.Controls.Add(this.button_multi_upload);
            this.panel_action.Controls.Add(this.label_select_file);
            this.panel_action.Controls.Add(this.button_select_file);
            this.panel_action.Controls.Add(this.textBox_select_file);
            this.panel_action.Enabled = false;
            this.panel_action.Location = new System.Drawing.Point(0, 174);
            this.panel_action.Name = "panel_action";
            this.panel_action.Size = new System.Drawing.Size(566, 374);
            this.panel_action.TabIndex = 17;
            // 
            // comboBox_image_format
            // 
            this.comboBox_image_format.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_image_format.FormattingEnabled = true;
            this.comboBox_image_format.Location = new System.Drawing.Point(437, 144);
            this.comboBox_image_format.Name = "comboBox_image_format";
            this.comboBox_image_format.Size = new System.Drawing.Size(51, 20);
            this.comboBox_image_format.TabIndex = 61;
            // 
            // label_image_format
            // 
            this.label_image_format.AutoSize = true;
            this.label_image_format.Location = new System.Drawing.Point(366, 148);
            this.label_image_format.Name = "label_image_format";
            this.label_image_format.Size = new System.Drawing.Size(65, 12);
            this.label_image_format.TabIndex = 60;
            this.label_image_format.Text = "镜像格式：";
            // 
            // numericUpDown_disk_size
            // 
            this.numericUpDown_disk_size.Location = new System.Drawing.Point(437, 107);
            this.numericUpDown_disk_size.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.numericUpDown_disk_size.Minimum = new decimal(new int[] {
            40,
            0,
            0,
            0});
            this.numericUpDown_disk_size.Name = "numericUpDown_disk_size";
            this.numericUpDown_disk_size.Size = new System.Drawing.Size(48, 21);
            this.numericUpDown_disk_size.TabIndex = 59;
            this.numericUpDown_disk_size.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown_disk_size.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
            // 
            // label__disk_size_gb
            // 
            this.label__disk_size_gb.AutoSize = true;
            this.label__disk_size_gb.Location = new System.Drawing.Point(491, 111);
            this.label__disk_size_gb.Name = "label__disk_size_gb";
            this.label__disk_size_gb.Size = new System.Drawing.Size(17, 12);
            this.label__disk_size_gb.TabIndex = 58;
            this.label__disk_size_gb.Text = "GB";
            // 
            // label_disk_size
            // 
            this.label_disk_size.AutoSize = true;
            this.label_disk_size.Location = new System.Drawing.Point(354, 111);
            this.label_disk_size.Name = "label_disk_size";
            this.label_disk_size.Size = new System.Drawing.Size(77, 12);
            this.label_disk_size.TabIndex = 57;
            this.label_disk_size.Text = "系统盘大小：";
            // 
            // label_image_desc
            // 
            this.label_image_desc.AutoSize = true;
            this.label_image_desc.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_image_desc.Location = new System.Drawing.Point(67, 147);
            this.label_image_desc.Name = "label_image_desc";
            this.label_image_desc.Size = new System.Drawing.Size(65, 12);
            this.label_image_desc.TabIndex = 56;
            this.label_image_desc.Text = "镜像描述：";
            // 
            // textBox_image_desc
            // 
            this.textBox_image_desc.Location = new System.Drawing.Point(138, 145);
            this.textBox_image_desc.Multiline = true;
            this.textBox_image_desc.Name = "textBox_image_desc";
            this.textBox_image_desc.Size = new System.Drawing.Size(194, 21);
            this.textBox_image_desc.TabIndex = 55;
            // 
            // label_image_name
            // 
            this.label_image_name.AutoSize = true;
            this.label_image_name.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_image_name.Location = new System.Drawing.Point(67, 110);
            this.label_image_name.Name = "label_image_name";
            this.label_image_name.Size = new System.Drawing.Size(65, 12);
            this.label_image_name.TabIndex = 54;
            this.label_image_name.Text = "镜像名称：";
            // 
            // textBox_image_name
            // 
            this.textBox_image_name.Location = new System.Drawing.Point(138, 108);
            this.textBox_image_name.Name = "textBox_image_name";
            this.textBox_image_name.Size = new System.Drawing.Size(194, 21);
            this.textBox_image_name.TabIndex = 53;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label_left_time);
            this.groupBox1.Controls.Add(this.label_cost_time);
            this.groupBox1.Controls.Add(this.label_speed);
            this.groupBox1.Controls.Add(this.label_progress_value);
            this.groupBox1.Controls.Add(this.progressBar_upload);
            this.groupBox1.Location = new System.Drawing.Point(36, 229);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(518, 84);
            this.groupBox1.TabIndex = 38;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "上传进度信息：";
            // 
            // label_left_time
            // 
            this.label_left_time.AutoSize = true;
            this.label_left_time.Location = new System.Drawing.Point(336, 62);
            this.label_left_time.Name = "label_left_time";
            this.label_left_time.Size = new System.Drawing.Size(113, 12);
            this.label_left_time.TabIndex = 31;
            this.label_left_time.Text = "剩余时间：00:00:00";
            // 
            // label_cost_time
            // 
            this.label_cost_time.AutoSize = true;
            this.label_cost_time.Location = new System.Drawing.Point(183, 62);
            this.label_cost_time.Name = "label_cost_time";
            this.label_cost_time.Size = new System.Drawing.Size(113, 12);
            this.label_cost_time.TabIndex = 30;
            this.label_cost_time.Text = "已花时间：00:00:00";
            // 
            // label_speed
            // 
            this.label_speed.AutoSize = true;
            this.label_speed.Location = new System.Drawing.Point(27, 62);
            this.label_speed.Name = "label_speed";
            this.label_speed.Size = new System.Drawing.Size(71, 12);
            this.label_speed.TabIndex = 29;
            this.label_speed.Text = "速度：0kb/s";
            // 
            // label_progress_value
            // 
            this.label_progress_value.AutoSize = true;
            this.label_progress_value.Location = new System.Drawing.Point(459, 33);
            this.label_progress_value.Name = "label_progress_value";
            this.label_progress_value.Size = new System.Drawing.Size(17, 12);
            this.label_progress_value.TabIndex = 28;
            this.label_progress_value.Text = "0%";
            // 
            // progressBar_upload
            // 
            this.progressBar_upload.Location = new System.Drawing.Point(27, 27);
            this.progressBar_upload.Name = "progressBar_upload";
            this.progressBar_upload.Size = new System.Drawing.Size(425, 23);
            this.progressBar_upload.TabIndex = 26;
            // 
            // button_stop
            // 
            this.button_stop.Location = new System.Drawing.Point(381, 342);
            this.button_stop.Name = "button_stop";
            this.button_stop.Size = new System.Drawing.Size(75, 23);
            this.button_stop.TabIndex = 37;
            this.button_stop.Text = "停止";
            this.button_stop.UseVisualStyleBackColor = true;
            this.button_stop.Click += new System.EventHandler(this.button_stop_Click);
            // 
            // label_minor_type
            // 
            this.label_minor_type.AutoSize = true;
            this.label_minor_type.Location = new System.Drawing.Point(276, 185);
            this.label_minor_type.Name = "label_minor_type";
            this.label_minor_type.Size = new System.Drawing.Size(35, 12);
            this.label_minor_type.TabIndex = 36;
            this.label_minor_type.Text = "---->";
            // 
            // comboBox_type_minor
            // 
            this.comboBox_type_minor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_type_minor.FormattingEnabled = true;
            this.comboBox_type_minor.Location = new System.Drawing.Point(317, 182);
            this.comboBox_type_minor.Name = "comboBox_type_minor";
            this.comboBox_type_minor.Size = new System.Drawing.Size(171, 20);
            this.comboBox_type_minor.TabIndex = 35;
            // 
            // label_image_type
            // 
            this.label_image_type.AutoSize = true;
            this.label_image_type.Location = new System.Drawing.Point(67, 185);
            this.label_image_type.Name = "label_image_type";
            this.label_image_type.Size = new System.Drawing.Size(65, 12);
            this.label_image_type.TabIndex = 34;
            this.label_image_type.Text = "镜像类型：";
            // 
            // comboBox_type_major
            // 
            this.comboBox_type_major.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_type_major.FormattingEnabled = true;
            this.comboBox_type_major.Items.AddRange(new object[] {
            "linux",
            "windows"});
            this.comboBox_type_major.Location = new System.Drawing.Point(138, 182);
            this.comboBox_type_major.Name = "comboBox_type_major";
            this.comboBox_type_major.Size = new System.Drawing.Size(123, 20);
            this.comboBox_type_major.TabIndex = 33;
            this.comboBox_type_major.SelectedIndexChanged += new System.EventHandler(this.comboBox_type_major_SelectedIndexChanged);
            // 
            // checkBox_try_resume
            // 
            this.checkBox_try_resume.AutoSize = true;
            this.checkBox_try_resume.ForeColor = System.Drawing.Color.Green;
            this.checkBox_try_resume.Location = new System.Drawing.Point(494, 28);
            this.checkBox_try_resume.Name = "checkBox_try_resume";
            this.checkBox_try_resume.Size = new System.Drawing.Size(48, 16);
            this.checkBox_try_resume.TabIndex = 29;
            this.checkBox_try_resume.Text = "启用";
            this.checkBox_try_resume.UseVisualStyleBackColor = true;
            this.checkBox_try_resume.CheckedChanged += new System.EventHandler(this.checkBox_try_resume_CheckedChanged);
            // 
            // comboBox_resume_list
            // 
            this.comboBox_resume_list.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_resume_list.Enabled = false;
            this.comboBox_resume_list.FormattingEnabled = true;
            this.comboBox_resume_list.Location = new System.Drawing.Point(138, 26);
            this.comboBox_resume_list.Name = "comboBox_resume_list";
            this.comboBox_resume_list.Size = new System.Drawing.Size(350, 20);
            this.comboBox_resume_list.TabIndex = 28;
            this.comboBox_resume_list.SelectedIndexChanged += new System.EventHandler(this.comboBox_resume_list_SelectedIndexChanged);
            // 
            // label_resume_list
            // 
            this.label_resume_list.AutoSize = true;
            this.label_resume_list.Location = new System.Drawing.Point(43, 29);
            this.label_resume_list.Name = "label_resume_list";
            this.label_resume_list.Size = new System.Drawing.Size(89, 12);
            this.label_resume_list.TabIndex = 27;
            this.label_resume_list.Text = "断点续传列表：";
            // 
            // button_multi_upload
            // 
            this.button_multi_upload.Location = new System.Drawing.Point(138, 342);
            this.button_multi_upload.Name = "button_multi_upload";
            this.button_multi_upload.Size = new System.Drawing.Size(123, 23);
            this.button_multi_upload.TabIndex = 20;
            this.button_multi_upload.Text = "开始导入";
            this.button_multi_upload.UseVisualStyleBackColor = true;
            this.button_multi_upload.Click += new System.EventHandler(this.button_multi_upload_Click);
            // 
            // label_select_file
            // 
            this.label_select_file.AutoSize = true;
            this.label_select_file.Location = new System.Drawing.Point(43, 72);
            this.label_select_file.Name = "label_select_file";
            this.label_select_file.Size = new System.Drawing.Size(89, 12);
            this.label_select_file.TabIndex = 16;
            this.label_select_file.Text = "选择镜像文件：";
            // 
            // button_select_file
            // 
            this.button_select_file.Location = new System.Drawing.Point(494, 67);
            this.button_select_file.Name = "button_select_file";
            this.button_select_file.Size = new System.Drawing.Size(37, 23);
            this.button_select_file.TabIndex = 15;
            this.button_select_file.Text = "...";
            this.button_select_file.UseVisualStyleBackColor = true;
            this.button_select_file.Click += new System.EventHandler(this.button_select_file_Click);
            // 
            // textBox_select_file
            // 
            this.textBox_select_file.Location = new System.Drawing.Point(138, 69);
            this.textBox_select_file.Name = "textBox_select_file";
            this.textBox_select_file.Size = new System.Drawing.Size(350, 21);
            this.textBox_select_file.TabIndex = 14;
            // 
            // timer_progress
            // 
            this.timer_progress.Interval = 1000;
            this.timer_progress.Tick += new System.EventHandler(this.timer_progress_Tick);
            // 
            // button_refresh_buckets
            // 
            this.button_refresh_buckets.Enabled = false;
            this.button_refresh_buckets.Location = new System.Drawing.Point(443, 103);
            this.button_refresh_buckets.Name = "button_refresh_buckets";
            this.button_refresh_buckets.Size = new System.Drawing.Size(53, 23);
            this.button_refresh_buckets.TabIndex = 18;
            this.button_refresh_buckets.Text = "刷新";
            this.button_refresh_buckets.UseVisualStyleBackColor = true;
            this.button_refresh_buckets.Click += new System.EventHandler(this.button_refresh_buckets_Click);
            // 
            // label_status
            // 
            this.label_status.AutoSize = true;
            this.label_status.Location = new System.Drawing.Point(74, 145);
            this.label_status.Name = "label_status";
            this.label_status.Size = new System.Drawing.Size(65, 12);
            this.label_status.TabIndex = 25;
            this.label_status.Text = "状态信息：";
            // 
            // label_msg
            // 
            this.label_msg.AutoEllipsis = true;
            this.label_msg.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_msg.ForeColor = System.Drawing.Color.Blue;
            this.label_msg.Location = new System.Drawing.Point(143, 145);
            this.label_msg.Name = "label_msg";
            this.label_msg.Size = new System.Drawing.Size(327, 16);
            this.label_msg.TabIndex = 24;
            this.label_msg.Text = "未登录。";
            // 
            // label_regin_bucket
            // 
            this.label_regin_bucket.AutoSize = true;
            this.label_regin_bucket.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_regin_bucket.Location = new System.Drawing.Point(243, 108);
            this.label_regin_bucket.Name = "label_regin_bucket";
            this.label_regin_bucket.Size = new System.Drawing.Size(35, 12);
            this.label_regin_bucket.TabIndex = 65;
            this.label_regin_bucket.Text = "---->";
            // 
            // comboBox_region_list
            // 
            this.comboBox_region_list.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_region_list.Enabled = false;
            this.comboBox_region_list.FormattingEnabled = true;
            this.comboBox_region_list.Location = new System.Drawing.Point(145, 105);
            this.comboBox_region_list.Name = "comboBox_region_list";
            this.comboBox_region_list.Size = new System.Drawing.Size(92, 20);
            this.comboBox_region_list.TabIndex = 64;
            this.comboBox_region_list.SelectedIndexChanged += new System.EventHandler(this.comboBox_region_list_SelectedIndexChanged);
            // 
            // ImportImageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(566, 551);
            this.Controls.Add(this.label_regin_bucket);
            this.Controls.Add(this.comboBox_region_list);
            this.Controls.Add(this.label_status);
            this.Controls.Add(this.label_msg);
            this.Controls.Add(this.button_refresh_buckets);
            this.Controls.Add(this.panel_action);
            this.Controls.Add(this.comboBox_bucket_list);
            this.Controls.Add(this.label_buckets);
            this.Controls.Add(this.button_login);
            this.Controls.Add(this.label_screct_key);
            this.Controls.Add(this.textBox_screct_key);
            this.Controls.Add(this.label_access_id);
            this.Controls.Add(this.textBox_access_id);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportImageForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "镜像导入";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ImportImageForm_FormClosed);
            this.Load += new System.EventHandler(this.ImportImageForm_Load);
            this.panel_action.ResumeLayout(false);
            this.panel_action.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_disk_size)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textBox_access_id;
        private System.Windows.Forms.Label label_access_id;
        private System.Windows.Forms.Label label_screct_key;
        private System.Windows.Forms.TextBox textBox_screct_key;
        private System.Windows.Forms.Button button_login;
        private System.Windows.Forms.Label label_buckets;
        private System.Windows.Forms.ComboBox comboBox_bucket_list;
        private System.Windows.Forms.Panel panel_action;
        private System.Windows.Forms.Button button_multi_upload;
        private System.Windows.Forms.Label label_select_file;
        private System.Windows.Forms.Button button_select_file;
        private System.Windows.Forms.TextBox textBox_select_file;
        private System.Windows.Forms.Timer timer_progress;
        private System.Windows.Forms.CheckBox checkBox_try_resume;
        private System.Windows.Forms.ComboBox comboBox_resume_list;
        private System.Windows.Forms.Label label_resume_list;
        private System.Windows.Forms.Button button_stop;
        private System.Windows.Forms.Label label_minor_type;
        private System.Windows.Forms.ComboBox comboBox_type_minor;
        private System.Windows.Forms.Label label_image_type;
        private System.Windows.Forms.ComboBox comboBox_type_major;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label_left_time;
        private System.Windows.Forms.Label label_cost_time;
        private System.Windows.Forms.Label label_speed;
        private System.Windows.Forms.Label label_progress_value;
        private System.Windows.Forms.ProgressBar progressBar_upload;
        private System.Windows.Forms.Button button_refresh_buckets;
        private System.Windows.Forms.Label label_status;
        private System.Windows.Forms.Label label_msg;
        private System.Windows.Forms.Label label_image_desc;
        private System.Windows.Forms.TextBox textBox_image_desc;
        private System.Windows.Forms.Label label_image_name;
        private System.Windows.Forms.TextBox textBox_image_name;
        private System.Windows.Forms.NumericUpDown numericUpDown_disk_size;
        private System.Windows.Forms.Label label__disk_size_gb;
        private System.Windows.Forms.Label label_disk_size;
        private System.Windows.Forms.ComboBox comboBox_image_format;
        private System.Windows.Forms.Label label_image_format;
        private System.Windows.Forms.Label label_regin_bucket;
        private System.Windows.Forms.ComboBox comboBox_region_list;
    }
}
