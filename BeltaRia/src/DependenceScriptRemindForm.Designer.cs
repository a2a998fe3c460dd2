namespace BeltaRia
{
    partial class DependenceScriptRemindForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DependenceScriptRemindForm));
            this.panel2 = new System.Windows.Forms.Panel();
            this.lik_download = new System.Windows.Forms.LinkLabel();
            this.lb_remind = new System.Windows.Forms.Label();
            this.btn_Ok = new System.Windows.Forms.Button();
            this.btn_No = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lik_download);
            this.panel2.Controls.Add(this.lb_remind);
            this.panel2.Controls.Add(this.btn_Ok);
            this.panel2.Controls.Add(this.btn_No);
            this.panel2.Controls.Add(this.pictureBox2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // lik_download
            // 
            resources.ApplyResources(this.lik_download, "lik_download");
            this.lik_download.BackColor = System.Drawing.Color.Transparent;
            this.lik_download.Name = "lik_download";
            this.lik_download.TabStop = true;
            this.lik_download.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lik_download_LinkClicked);
            // 
            // lb_remind
            // 
            resources.ApplyResources(this.lb_remind, "lb_remind");
            this.lb_remind.ForeColor = System.Drawing.Color.Red;
            this.lb_remind.Name = "lb_remind";
            // 
            // btn_Ok
            // 
            resources.ApplyResources(this.btn_Ok, "btn_Ok");
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.UseVisualStyleBackColor = true;
            this.btn_Ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_No
            // 
            resources.ApplyResources(this.btn_No, "btn_No");
            this.btn_No.Name = "btn_No";
            this.btn_No.UseVisualStyleBackColor = true;
            this.btn_No.Click += new System.EventHandler(this.btn_No_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::BeltaRia.Properties.Resources.warning;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // DependenceScriptRemindForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DependenceScriptRemindForm";
            this.ShowInTaskbar = false;
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btn_No;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label lb_remind;
        private System.Windows.Forms.LinkLabel lik_download;
        private System.Windows.Forms.Button btn_Ok;
    }
}
