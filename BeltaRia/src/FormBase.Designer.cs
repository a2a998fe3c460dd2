namespace BeltaRia
{
    partial class FormBase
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

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.menuStrip_main = new System.Windows.Forms.MenuStrip();
            this.menu_setting = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_import = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_help = new System.Windows.Forms.ToolStripMenuItem();
            this.tc_pages = new System.Windows.Forms.TabControl();
            this.tp_p2v = new System.Windows.Forms.TabPage();
            this.tp_list = new System.Windows.Forms.TabPage();
            this.windowListBase = new BeltaRia.WindowListBase();
            this.menuStrip_main.SuspendLayout();
            this.tc_pages.SuspendLayout();
            this.tp_list.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip_main
            // 
            this.menuStrip_main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_setting,
            this.menu_import,
            this.menu_help});
            this.menuStrip_main.Location = new System.Drawing.Point(0, 0);
            this.menuStrip_main.Name = "menuStrip_main";
            this.menuStrip_main.Size = new System.Drawing.Size(800, 24);
            this.menuStrip_main.TabIndex = 0;
            // 
            // menu_setting
            // 
            this.menu_setting.Name = "menu_setting";
            this.menu_setting.Text = "设置";
            this.menu_setting.Click += new System.EventHandler(this.menu_setting_Click);
            // 
            // menu_import
            // 
            this.menu_import.Name = "menu_import";
            this.menu_import.Text = "导入镜像";
            this.menu_import.Click += new System.EventHandler(this.menu_import_Click);
            // 
            // menu_help
            // 
            this.menu_help.Name = "menu_help";
            this.menu_help.Text = "帮助";
            this.menu_help.Click += new System.EventHandler(this.menu_help_Click);
            // 
            // tc_pages
            // 
            this.tc_pages.Controls.Add(this.tp_p2v);
            this.tc_pages.Controls.Add(this.tp_list);
            this.tc_pages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc_pages.Name = "tc_pages";
            this.tc_pages.SelectedIndex = 0;
            this.tc_pages.TabIndex = 1;
            this.tc_pages.SelectedIndexChanged += new System.EventHandler(this.tc_pages_SelectedIndexChanged);
            // 
            // tp_p2v
            // 
            this.tp_p2v.Name = "tp_p2v";
            this.tp_p2v.Text = "迁移向导";
            this.tp_p2v.UseVisualStyleBackColor = true;
            // 
            // tp_list
            // 
            this.tp_list.Controls.Add(this.windowListBase);
            this.tp_list.Name = "tp_list";
            this.tp_list.Text = "任务列表";
            this.tp_list.UseVisualStyleBackColor = true;
            // 
            // windowListBase
            // 
            this.windowListBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowListBase.Name = "windowListBase";
            // 
            // FormBase
            // 
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.tc_pages);
            this.Controls.Add(this.menuStrip_main);
            this.MainMenuStrip = this.menuStrip_main;
            this.Name = "FormBase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BeltaRia 服务器迁移";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormBase_FormClosing);
            this.menuStrip_main.ResumeLayout(false);
            this.menuStrip_main.PerformLayout();
            this.tc_pages.ResumeLayout(false);
            this.tp_list.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip_main;
        private System.Windows.Forms.ToolStripMenuItem menu_setting;
        private System.Windows.Forms.ToolStripMenuItem menu_import;
        private System.Windows.Forms.ToolStripMenuItem menu_help;
        public System.Windows.Forms.TabControl tc_pages;
        public System.Windows.Forms.TabPage tp_p2v;
        private System.Windows.Forms.TabPage tp_list;
        private WindowListBase windowListBase;
    }
}
