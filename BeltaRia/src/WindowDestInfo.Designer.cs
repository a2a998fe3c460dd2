namespace BeltaRia
{
    partial class WindowDestInfo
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowDestInfo));
            this.rb_raw = new System.Windows.Forms.RadioButton();
            this.rb_vhd = new System.Windows.Forms.RadioButton();
            this.tb_imagedir = new System.Windows.Forms.TextBox();
            this.lb_dir = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btn_browse = new System.Windows.Forms.Button();
            this.fbd_imagedir = new System.Windows.Forms.FolderBrowserDialog();
            this.lv_source = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.dgv_dest = new System.Windows.Forms.DataGridView();
            this.isCloneDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.partitionNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VolumeSizeStr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UsedStr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FreeStr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileSystem = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.partInfoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.gpb_windows.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_dest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.partInfoBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_next
            // 
            resources.ApplyResources(this.btn_next, "btn_next");
            this.btn_next.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 193, 222);
            // 
            // gpb_windows
            // 
            resources.ApplyResources(this.gpb_windows, "gpb_windows");
            this.gpb_windows.Controls.Add(this.rb_raw);
            this.gpb_windows.Controls.Add(this.dgv_dest);
            this.gpb_windows.Controls.Add(this.rb_vhd);
            this.gpb_windows.Controls.Add(this.label1);
            this.gpb_windows.Controls.Add(this.label3);
            this.gpb_windows.Controls.Add(this.lv_source);
            this.gpb_windows.Controls.Add(this.lb_dir);
            this.gpb_windows.Controls.Add(this.tb_imagedir);
            this.gpb_windows.Controls.Add(this.btn_browse);
            // 
            // lb_importImage
            // 
            resources.ApplyResources(this.lb_importImage, "lb_importImage");
            // 
            // btn_prev
            // 
            resources.ApplyResources(this.btn_prev, "btn_prev");
            this.btn_prev.FlatAppearance.BorderSize = 0;
            // 
            // lb_3
            // 
            resources.ApplyResources(this.lb_3, "lb_3");
            // 
            // lb_2
            // 
            resources.ApplyResources(this.lb_2, "lb_2");
            // 
            // lb_1
            // 
            resources.ApplyResources(this.lb_1, "lb_1");
            this.lb_1.ForeColor = System.Drawing.Color.FromArgb(0, 193, 222);
            // 
            // lb_sum
            // 
            resources.ApplyResources(this.lb_sum, "lb_sum");
            // 
            // lb_option
            // 
            resources.ApplyResources(this.lb_option, "lb_option");
            this.lb_option.ForeColor = System.Drawing.Color.FromArgb(0, 193, 222);
            // 
            // lb_source
            // 
            resources.ApplyResources(this.lb_source, "lb_source");
            this.lb_source.ForeColor = System.Drawing.Color.FromArgb(0, 193, 222);
            // 
            // rb_raw
            // 
            resources.ApplyResources(this.rb_raw, "rb_raw");
            this.rb_raw.Name = "rb_raw";
            this.rb_raw.UseVisualStyleBackColor = true;
            // 
            // rb_vhd
            // 
            resources.ApplyResources(this.rb_vhd, "rb_vhd");
            this.rb_vhd.Checked = true;
            this.rb_vhd.Name = "rb_vhd";
            this.rb_vhd.TabStop = true;
            this.rb_vhd.UseVisualStyleBackColor = true;
            this.rb_vhd.CheckedChanged += new System.EventHandler(this.rb_vhd_CheckedChanged);
            // 
            // tb_imagedir
            // 
            resources.ApplyResources(this.tb_imagedir, "tb_imagedir");
            this.tb_imagedir.Name = "tb_imagedir";
            // 
            // lb_dir
            // 
            resources.ApplyResources(this.lb_dir, "lb_dir");
            this.lb_dir.Name = "lb_dir";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btn_browse
            // 
            resources.ApplyResources(this.btn_browse, "btn_browse");
            this.btn_browse.BackColor = System.Drawing.Color.FromArgb(225, 225, 225);
            this.btn_browse.FlatAppearance.BorderSize = 0;
            this.btn_browse.Name = "btn_browse";
            this.btn_browse.UseVisualStyleBackColor = false;
            this.btn_browse.Click += new System.EventHandler(this.btn_browse_Click);
            // 
            // fbd_imagedir
            // 
            resources.ApplyResources(this.fbd_imagedir, "fbd_imagedir");
            // 
            // lv_source
            // 
            resources.ApplyResources(this.lv_source, "lv_source");
            this.lv_source.BackColor = System.Drawing.Color.White;
            this.lv_source.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.lv_source.FullRowSelect = true;
            this.lv_source.GridLines = true;
            this.lv_source.MultiSelect = false;
            this.lv_source.Name = "lv_source";
            this.lv_source.UseCompatibleStateImageBehavior = false;
            this.lv_source.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // dgv_dest
            // 
            resources.ApplyResources(this.dgv_dest, "dgv_dest");
            this.dgv_dest.AllowUserToAddRows = false;
            this.dgv_dest.AllowUserToDeleteRows = false;
            this.dgv_dest.AllowUserToResizeColumns = false;
            this.dgv_dest.AllowUserToResizeRows = false;
            this.dgv_dest.AutoGenerateColumns = false;
            this.dgv_dest.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_dest.BackgroundColor = System.Drawing.Color.White;
            this.dgv_dest.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgv_dest.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_dest.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.isCloneDataGridViewCheckBoxColumn,
            this.partitionNameDataGridViewTextBoxColumn,
            this.VolumeSizeStr,
            this.UsedStr,
            this.FreeStr,
            this.FileSystem});
            this.dgv_dest.DataSource = this.partInfoBindingSource;
            this.dgv_dest.GridColor = System.Drawing.SystemColors.Control;
            this.dgv_dest.MultiSelect = false;
            this.dgv_dest.Name = "dgv_dest";
            this.dgv_dest.RowHeadersVisible = false;
            this.dgv_dest.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.dgv_dest.RowTemplate.Height = 23;
            // 
            // isCloneDataGridViewCheckBoxColumn
            // 
            this.isCloneDataGridViewCheckBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.isCloneDataGridViewCheckBoxColumn.DataPropertyName = "IsClone";
            resources.ApplyResources(this.isCloneDataGridViewCheckBoxColumn, "isCloneDataGridViewCheckBoxColumn");
            this.isCloneDataGridViewCheckBoxColumn.Name = "isCloneDataGridViewCheckBoxColumn";
            // 
            // partitionNameDataGridViewTextBoxColumn
            // 
            this.partitionNameDataGridViewTextBoxColumn.DataPropertyName = "DevId";
            resources.ApplyResources(this.partitionNameDataGridViewTextBoxColumn, "partitionNameDataGridViewTextBoxColumn");
            this.partitionNameDataGridViewTextBoxColumn.Name = "partitionNameDataGridViewTextBoxColumn";
            this.partitionNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // VolumeSizeStr
            // 
            this.VolumeSizeStr.DataPropertyName = "SizeStr";
            resources.ApplyResources(this.VolumeSizeStr, "SizeStr");
            this.VolumeSizeStr.Name = "SizeStr";
            this.VolumeSizeStr.ReadOnly = true;
            // 
            // UsedStr
            // 
            this.UsedStr.DataPropertyName = "UsedStr";
            resources.ApplyResources(this.UsedStr, "UsedStr");
            this.UsedStr.Name = "UsedStr";
            this.UsedStr.ReadOnly = true;
            // 
            // FreeStr
            // 
            this.FreeStr.DataPropertyName = "FreeStr";
            resources.ApplyResources(this.FreeStr, "FreeStr");
            this.FreeStr.Name = "FreeStr";
            this.FreeStr.ReadOnly = true;
            // 
            // FileSystem
            // 
            this.FileSystem.DataPropertyName = "FileSystem";
            resources.ApplyResources(this.FileSystem, "FileSystem");
            this.FileSystem.Name = "FileSystem";
            this.FileSystem.ReadOnly = true;
            // 
            // partInfoBindingSource
            // 
            this.partInfoBindingSource.DataSource = typeof(PartInfo);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(0, 193, 222);
            this.label1.Image = global::BeltaRia.Properties.Resources.down;
            this.label1.Name = "label1";
            // 
            // WindowDestInfo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WindowDestInfo";
            this.VisibleChanged += new System.EventHandler(this.WindowDestInfo_VisibleChanged);
            this.gpb_windows.ResumeLayout(false);
            this.gpb_windows.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_dest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.partInfoBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.RadioButton rb_raw;
        private System.Windows.Forms.RadioButton rb_vhd;
        private System.Windows.Forms.TextBox tb_imagedir;
        private System.Windows.Forms.Label lb_dir;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btn_browse;
        private System.Windows.Forms.FolderBrowserDialog fbd_imagedir;
        private System.Windows.Forms.ListView lv_source;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.DataGridView dgv_dest;
        private System.Windows.Forms.BindingSource partInfoBindingSource;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isCloneDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn partitionNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn VolumeSizeStr;
        private System.Windows.Forms.DataGridViewTextBoxColumn UsedStr;
        private System.Windows.Forms.DataGridViewTextBoxColumn FreeStr;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileSystem;
    }
}
