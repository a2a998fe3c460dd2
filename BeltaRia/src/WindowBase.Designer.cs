namespace BeltaRia
{
    partial class WindowBase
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowBase));
            this.panelbtns = new System.Windows.Forms.Panel();
            this.btn_cancle = new System.Windows.Forms.Button();
            this.btn_next = new System.Windows.Forms.Button();
            this.btn_prev = new System.Windows.Forms.Button();
            this.panel_steps = new System.Windows.Forms.Panel();
            this.lb_3 = new System.Windows.Forms.Label();
            this.lb_2 = new System.Windows.Forms.Label();
            this.lb_1 = new System.Windows.Forms.Label();
            this.lb_importImage = new System.Windows.Forms.Label();
            this.lb_sum = new System.Windows.Forms.Label();
            this.lb_option = new System.Windows.Forms.Label();
            this.lb_source = new System.Windows.Forms.Label();
            this.gpb_windows = new System.Windows.Forms.Panel();
            this.panelbtns.SuspendLayout();
            this.panel_steps.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelbtns
            // 
            this.panelbtns.Controls.Add(this.btn_cancle);
            this.panelbtns.Controls.Add(this.btn_next);
            this.panelbtns.Controls.Add(this.btn_prev);
            resources.ApplyResources(this.panelbtns, "panelbtns");
            this.panelbtns.Name = "panelbtns";
            // 
            // btn_cancle
            // 
            resources.ApplyResources(this.btn_cancle, "btn_cancle");
            this.btn_cancle.BackColor = System.Drawing.Color.FromArgb(225, 225, 225);
            this.btn_cancle.FlatAppearance.BorderSize = 0;
            this.btn_cancle.Name = "btn_cancle";
            this.btn_cancle.UseVisualStyleBackColor = false;
            this.btn_cancle.Click += new System.EventHandler(this.btn_cancle_Click);
            // 
            // btn_next
            // 
            resources.ApplyResources(this.btn_next, "btn_next");
            this.btn_next.BackColor = System.Drawing.Color.FromArgb(0, 193, 222);
            this.btn_next.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 193, 222);
            this.btn_next.ForeColor = System.Drawing.Color.White;
            this.btn_next.Name = "btn_next";
            this.btn_next.UseVisualStyleBackColor = false;
            this.btn_next.Click += new System.EventHandler(this.btn_next_Click);
            // 
            // btn_prev
            // 
            resources.ApplyResources(this.btn_prev, "btn_prev");
            this.btn_prev.FlatAppearance.BorderSize = 0;
            this.btn_prev.Name = "btn_prev";
            this.btn_prev.UseVisualStyleBackColor = true;
            this.btn_prev.Click += new System.EventHandler(this.btn_prev_Click);
            // 
            // panel_steps
            // 
            this.panel_steps.Controls.Add(this.lb_3);
            this.panel_steps.Controls.Add(this.lb_2);
            this.panel_steps.Controls.Add(this.lb_1);
            this.panel_steps.Controls.Add(this.lb_importImage);
            this.panel_steps.Controls.Add(this.lb_sum);
            this.panel_steps.Controls.Add(this.lb_option);
            this.panel_steps.Controls.Add(this.lb_source);
            resources.ApplyResources(this.panel_steps, "panel_steps");
            this.panel_steps.Name = "panel_steps";
            // 
            // lb_3
            // 
            resources.ApplyResources(this.lb_3, "lb_3");
            this.lb_3.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.lb_3.Name = "lb_3";
            // 
            // lb_2
            // 
            resources.ApplyResources(this.lb_2, "lb_2");
            this.lb_2.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.lb_2.Name = "lb_2";
            // 
            // lb_1
            // 
            resources.ApplyResources(this.lb_1, "lb_1");
            this.lb_1.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.lb_1.Name = "lb_1";
            // 
            // lb_importImage
            // 
            resources.ApplyResources(this.lb_importImage, "lb_importImage");
            this.lb_importImage.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.lb_importImage.Name = "lb_importImage";
            // 
            // lb_sum
            // 
            resources.ApplyResources(this.lb_sum, "lb_sum");
            this.lb_sum.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.lb_sum.Name = "lb_sum";
            // 
            // lb_option
            // 
            resources.ApplyResources(this.lb_option, "lb_option");
            this.lb_option.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.lb_option.Name = "lb_option";
            // 
            // lb_source
            // 
            resources.ApplyResources(this.lb_source, "lb_source");
            this.lb_source.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.lb_source.Name = "lb_source";
            // 
            // gpb_windows
            // 
            this.gpb_windows.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.gpb_windows, "gpb_windows");
            this.gpb_windows.Name = "gpb_windows";
            // 
            // WindowBase
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.Controls.Add(this.gpb_windows);
            this.Controls.Add(this.panel_steps);
            this.Controls.Add(this.panelbtns);
            this.Name = "WindowBase";
            this.SizeChanged += new System.EventHandler(this.WindowBase_SizeChanged);
            this.panelbtns.ResumeLayout(false);
            this.panel_steps.ResumeLayout(false);
            this.panel_steps.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelbtns;
        private System.Windows.Forms.Button btn_cancle;
        public System.Windows.Forms.Button btn_next;
        private System.Windows.Forms.Panel panel_steps;
        public System.Windows.Forms.Panel gpb_windows;
        public System.Windows.Forms.Label lb_importImage;
        public System.Windows.Forms.Button btn_prev;
        public System.Windows.Forms.Label lb_3;
        public System.Windows.Forms.Label lb_2;
        public System.Windows.Forms.Label lb_1;
        public System.Windows.Forms.Label lb_sum;
        public System.Windows.Forms.Label lb_option;
        public System.Windows.Forms.Label lb_source;
    }
}
