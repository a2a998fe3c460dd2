namespace BeltaRia.Forms
{
    partial class SettingForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.numericUpDown_suggest_size = new System.Windows.Forms.NumericUpDown();
            this.label__suggest_size_gb = new System.Windows.Forms.Label();
            this.label_suggest_size = new System.Windows.Forms.Label();
            this.button_ok = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.groupBox_upload = new System.Windows.Forms.GroupBox();
            this.numericUpDown_part_size = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_thread_count = new System.Windows.Forms.NumericUpDown();
            this.label_part_size_kb = new System.Windows.Forms.Label();
            this.label_part_size = new System.Windows.Forms.Label();
            this.label_thread_count = new System.Windows.Forms.Label();
            this.groupBox_export = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_suggest_size)).BeginInit();
            this.groupBox_upload.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_part_size)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_thread_count)).BeginInit();
            this.groupBox_export.SuspendLayout();
            this.SuspendLayout();
            // 
            // numericUpDown_suggest_size
            // 
            this.numericUpDown_suggest_size.Location = new System.Drawing.Point(106, 20);
            this.numericUpDown_suggest_size.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numericUpDown_suggest_size.Name = "numericUpDown_suggest_size";
            this.numericUpDown_suggest_size.Size = new System.Drawing.Size(48, 21);
            this.numericUpDown_suggest_size.TabIndex = 65;
            this.numericUpDown_suggest_size.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label__suggest_size_gb
            // 
            this.label__suggest_size_gb.AutoSize = true;
            this.label__suggest_size_gb.ForeColor = System.Drawing.Color.Black;
            this.label__suggest_size_gb.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label__suggest_size_gb.Location = new System.Drawing.Point(160, 24);
            this.label__suggest_size_gb.Name = "label__suggest_size_gb";
            this.label__suggest_size_gb.Size = new System.Drawing.Size(239, 12);
            this.label__suggest_size_gb.TabIndex = 64;
            this.label__suggest_size_gb.Text = "GB (默认为0不设置，输出格式为RAW时无效)";
            // 
            // label_suggest_size
            // 
            this.label_suggest_size.AutoSize = true;
            this.label_suggest_size.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_suggest_size.Location = new System.Drawing.Point(15, 24);
            this.label_suggest_size.Name = "label_suggest_size";
            this.label_suggest_size.Size = new System.Drawing.Size(89, 12);
            this.label_suggest_size.TabIndex = 63;
            this.label_suggest_size.Text = "建议分区大小：";
            // 
            // button_ok
            // 
            this.button_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_ok.Location = new System.Drawing.Point(274, 167);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(75, 23);
            this.button_ok.TabIndex = 66;
            this.button_ok.Text = "确定";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_cancel.Location = new System.Drawing.Point(362, 167);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(75, 23);
            this.button_cancel.TabIndex = 67;
            this.button_cancel.Text = "取消";
            this.button_cancel.UseVisualStyleBackColor = true;
            // 
            // groupBox_upload
            // 
            this.groupBox_upload.Controls.Add(this.numericUpDown_part_size);
            this.groupBox_upload.Controls.Add(this.numericUpDown_thread_count);
            this.groupBox_upload.Controls.Add(this.label_part_size_kb);
            this.groupBox_upload.Controls.Add(this.label_part_size);
            this.groupBox_upload.Controls.Add(this.label_thread_count);
            this.groupBox_upload.Location = new System.Drawing.Point(25, 88);
            this.groupBox_upload.Name = "groupBox_upload";
            this.groupBox_upload.Size = new System.Drawing.Size(412, 59);
            this.groupBox_upload.TabIndex = 68;
            this.groupBox_upload.TabStop = false;
            this.groupBox_upload.Text = "上传";
            // 
            // numericUpDown_part_size
            // 
            this.numericUpDown_part_size.Increment = new decimal(new int[] { 32, 0, 0, 0 });
            this.numericUpDown_part_size.Location = new System.Drawing.Point(261, 25);
            this.numericUpDown_part_size.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.numericUpDown_part_size.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numericUpDown_part_size.Name = "numericUpDown_part_size";
            this.numericUpDown_part_size.Size = new System.Drawing.Size(65, 21);
            this.numericUpDown_part_size.TabIndex = 58;
            this.numericUpDown_part_size.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown_part_size.Value = new decimal(new int[] { 2048, 0, 0, 0 });
            // 
            // numericUpDown_thread_count
            // 
            this.numericUpDown_thread_count.Location = new System.Drawing.Point(106, 25);
            this.numericUpDown_thread_count.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown_thread_count.Name = "numericUpDown_thread_count";
            this.numericUpDown_thread_count.Size = new System.Drawing.Size(53, 21);
            this.numericUpDown_thread_count.TabIndex = 57;
            this.numericUpDown_thread_count.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown_thread_count.Value = new decimal(new int[] { 8, 0, 0, 0 });
            // 
            // label_part_size_kb
            // 
            this.label_part_size_kb.AutoSize = true;
            this.label_part_size_kb.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_part_size_kb.Location = new System.Drawing.Point(332, 28);
            this.label_part_size_kb.Name = "label_part_size_kb";
            this.label_part_size_kb.Size = new System.Drawing.Size(17, 12);
            this.label_part_size_kb.TabIndex = 56;
            this.label_part_size_kb.Text = "KB";
            // 
            // label_part_size
            // 
            this.label_part_size.AutoSize = true;
            this.label_part_size.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_part_size.Location = new System.Drawing.Point(190, 28);
            this.label_part_size.Name = "label_part_size";
            this.label_part_size.Size = new System.Drawing.Size(65, 12);
            this.label_part_size.TabIndex = 55;
            this.label_part_size.Text = "分片大小：";
            // 
            // label_thread_count
            // 
            this.label_thread_count.AutoSize = true;
            this.label_thread_count.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_thread_count.Location = new System.Drawing.Point(39, 28);
            this.label_thread_count.Name = "label_thread_count";
            this.label_thread_count.Size = new System.Drawing.Size(65, 12);
            this.label_thread_count.TabIndex = 54;
            this.label_thread_count.Text = "线程数量：";
            // 
            // groupBox_export
            // 
            this.groupBox_export.Controls.Add(this.numericUpDown_suggest_size);
            this.groupBox_export.Controls.Add(this.label_suggest_size);
            this.groupBox_export.Controls.Add(this.label__suggest_size_gb);
            this.groupBox_export.Location = new System.Drawing.Point(25, 16);
            this.groupBox_export.Name = "groupBox_export";
            this.groupBox_export.Size = new System.Drawing.Size(412, 59);
            this.groupBox_export.TabIndex = 69;
            this.groupBox_export.TabStop = false;
            this.groupBox_export.Text = "导出";
            // 
            // SettingForm
            // 
            this.AcceptButton = this.button_ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(455, 199);
            this.Controls.Add(this.groupBox_export);
            this.Controls.Add(this.groupBox_upload);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.button_ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "设置";
            this.Load += new System.EventHandler(this.SettingForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_suggest_size)).EndInit();
            this.groupBox_upload.ResumeLayout(false);
            this.groupBox_upload.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_part_size)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_thread_count)).EndInit();
            this.groupBox_export.ResumeLayout(false);
            this.groupBox_export.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.NumericUpDown numericUpDown_suggest_size;
        private System.Windows.Forms.Label label__suggest_size_gb;
        private System.Windows.Forms.Label label_suggest_size;
        private System.Windows.Forms.Button button_ok;
        private System.Windows.Forms.Button button_cancel;
        private System.Windows.Forms.GroupBox groupBox_upload;
        private System.Windows.Forms.NumericUpDown numericUpDown_part_size;
        private System.Windows.Forms.NumericUpDown numericUpDown_thread_count;
        private System.Windows.Forms.Label label_part_size_kb;
        private System.Windows.Forms.Label label_part_size;
        private System.Windows.Forms.Label label_thread_count;
        private System.Windows.Forms.GroupBox groupBox_export;
    }
}
