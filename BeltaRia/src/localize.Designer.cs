namespace BeltaRia
{
    partial class localize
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(localize));
            this.lb_option_vol = new System.Windows.Forms.Label();
            this.lb_info = new System.Windows.Forms.Label();
            this.lb_warning = new System.Windows.Forms.Label();
            this.lb_error = new System.Windows.Forms.Label();
            this.lb_option_dir = new System.Windows.Forms.Label();
            this.lb_option_notex = new System.Windows.Forms.Label();
            this.lb_option_store = new System.Windows.Forms.Label();
            this.lb_import_input = new System.Windows.Forms.Label();
            this.lb_import_oss = new System.Windows.Forms.Label();
            this.lb_import_over = new System.Windows.Forms.Label();
            this.lb_base_exit = new System.Windows.Forms.Label();
            this.lb_fix_file = new System.Windows.Forms.Label();
            this.lb_fix_ex = new System.Windows.Forms.Label();
            this.lb_fix_over = new System.Windows.Forms.Label();
            this.lb_dump_invalid = new System.Windows.Forms.Label();
            this.lb_dump_notex = new System.Windows.Forms.Label();
            this.lb_dump_file = new System.Windows.Forms.Label();
            this.lb_src_os = new System.Windows.Forms.Label();
            this.lb_src_net = new System.Windows.Forms.Label();
            this.lb_src_ip = new System.Windows.Forms.Label();
            this.lb_src_input = new System.Windows.Forms.Label();
            this.lb_wc_client = new System.Windows.Forms.Label();
            this.lb_wc_commit = new System.Windows.Forms.Label();
            this.lb_sum_next = new System.Windows.Forms.Label();
            this.lb_sum_submit = new System.Windows.Forms.Label();
            this.lb_list_jobid = new System.Windows.Forms.Label();
            this.lb_list_taskid = new System.Windows.Forms.Label();
            this.lb_list_err = new System.Windows.Forms.Label();
            this.lb_list_end = new System.Windows.Forms.Label();
            this.lb_list_src = new System.Windows.Forms.Label();
            this.lb_list_start = new System.Windows.Forms.Label();
            this.lb_list_dest = new System.Windows.Forms.Label();
            this.lb_list_state = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lb_option_vol
            // 
            resources.ApplyResources(this.lb_option_vol, "lb_option_vol");
            this.lb_option_vol.Name = "lb_option_vol";
            // 
            // lb_info
            // 
            resources.ApplyResources(this.lb_info, "lb_info");
            this.lb_info.Name = "lb_info";
            // 
            // lb_warning
            // 
            resources.ApplyResources(this.lb_warning, "lb_warning");
            this.lb_warning.Name = "lb_warning";
            // 
            // lb_error
            // 
            resources.ApplyResources(this.lb_error, "lb_error");
            this.lb_error.Name = "lb_error";
            // 
            // lb_option_dir
            // 
            resources.ApplyResources(this.lb_option_dir, "lb_option_dir");
            this.lb_option_dir.Name = "lb_option_dir";
            // 
            // lb_option_notex
            // 
            resources.ApplyResources(this.lb_option_notex, "lb_option_notex");
            this.lb_option_notex.Name = "lb_option_notex";
            // 
            // lb_option_store
            // 
            resources.ApplyResources(this.lb_option_store, "lb_option_store");
            this.lb_option_store.Name = "lb_option_store";
            // 
            // lb_import_input
            // 
            resources.ApplyResources(this.lb_import_input, "lb_import_input");
            this.lb_import_input.Name = "lb_import_input";
            // 
            // lb_import_oss
            // 
            resources.ApplyResources(this.lb_import_oss, "lb_import_oss");
            this.lb_import_oss.Name = "lb_import_oss";
            // 
            // lb_import_over
            // 
            resources.ApplyResources(this.lb_import_over, "lb_import_over");
            this.lb_import_over.Name = "lb_import_over";
            // 
            // lb_base_exit
            // 
            resources.ApplyResources(this.lb_base_exit, "lb_base_exit");
            this.lb_base_exit.Name = "lb_base_exit";
            // 
            // lb_fix_file
            // 
            resources.ApplyResources(this.lb_fix_file, "lb_fix_file");
            this.lb_fix_file.Name = "lb_fix_file";
            // 
            // lb_fix_ex
            // 
            resources.ApplyResources(this.lb_fix_ex, "lb_fix_ex");
            this.lb_fix_ex.Name = "lb_fix_ex";
            // 
            // lb_fix_over
            // 
            resources.ApplyResources(this.lb_fix_over, "lb_fix_over");
            this.lb_fix_over.Name = "lb_fix_over";
            // 
            // lb_dump_invalid
            // 
            resources.ApplyResources(this.lb_dump_invalid, "lb_dump_invalid");
            this.lb_dump_invalid.Name = "lb_dump_invalid";
            // 
            // lb_dump_notex
            // 
            resources.ApplyResources(this.lb_dump_notex, "lb_dump_notex");
            this.lb_dump_notex.Name = "lb_dump_notex";
            // 
            // lb_dump_file
            // 
            resources.ApplyResources(this.lb_dump_file, "lb_dump_file");
            this.lb_dump_file.Name = "lb_dump_file";
            // 
            // lb_src_os
            // 
            resources.ApplyResources(this.lb_src_os, "lb_src_os");
            this.lb_src_os.Name = "lb_src_os";
            // 
            // lb_src_net
            // 
            resources.ApplyResources(this.lb_src_net, "lb_src_net");
            this.lb_src_net.Name = "lb_src_net";
            // 
            // lb_src_ip
            // 
            resources.ApplyResources(this.lb_src_ip, "lb_src_ip");
            this.lb_src_ip.Name = "lb_src_ip";
            // 
            // lb_src_input
            // 
            resources.ApplyResources(this.lb_src_input, "lb_src_input");
            this.lb_src_input.Name = "lb_src_input";
            // 
            // lb_wc_client
            // 
            resources.ApplyResources(this.lb_wc_client, "lb_wc_client");
            this.lb_wc_client.Name = "lb_wc_client";
            // 
            // lb_wc_commit
            // 
            resources.ApplyResources(this.lb_wc_commit, "lb_wc_commit");
            this.lb_wc_commit.Name = "lb_wc_commit";
            // 
            // lb_sum_next
            // 
            resources.ApplyResources(this.lb_sum_next, "lb_sum_next");
            this.lb_sum_next.Name = "lb_sum_next";
            // 
            // lb_sum_submit
            // 
            resources.ApplyResources(this.lb_sum_submit, "lb_sum_submit");
            this.lb_sum_submit.Name = "lb_sum_submit";
            // 
            // lb_list_jobid
            // 
            resources.ApplyResources(this.lb_list_jobid, "lb_list_jobid");
            this.lb_list_jobid.Name = "lb_list_jobid";
            // 
            // lb_list_taskid
            // 
            resources.ApplyResources(this.lb_list_taskid, "lb_list_taskid");
            this.lb_list_taskid.Name = "lb_list_taskid";
            // 
            // lb_list_err
            // 
            resources.ApplyResources(this.lb_list_err, "lb_list_err");
            this.lb_list_err.Name = "lb_list_err";
            // 
            // lb_list_end
            // 
            resources.ApplyResources(this.lb_list_end, "lb_list_end");
            this.lb_list_end.Name = "lb_list_end";
            // 
            // lb_list_src
            // 
            resources.ApplyResources(this.lb_list_src, "lb_list_src");
            this.lb_list_src.Name = "lb_list_src";
            // 
            // lb_list_start
            // 
            resources.ApplyResources(this.lb_list_start, "lb_list_start");
            this.lb_list_start.Name = "lb_list_start";
            // 
            // lb_list_dest
            // 
            resources.ApplyResources(this.lb_list_dest, "lb_list_dest");
            this.lb_list_dest.Name = "lb_list_dest";
            // 
            // lb_list_state
            // 
            resources.ApplyResources(this.lb_list_state, "lb_list_state");
            this.lb_list_state.Name = "lb_list_state";
            // 
            // localize
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lb_list_state);
            this.Controls.Add(this.lb_list_dest);
            this.Controls.Add(this.lb_list_start);
            this.Controls.Add(this.lb_list_src);
            this.Controls.Add(this.lb_list_end);
            this.Controls.Add(this.lb_list_err);
            this.Controls.Add(this.lb_list_taskid);
            this.Controls.Add(this.lb_list_jobid);
            this.Controls.Add(this.lb_sum_submit);
            this.Controls.Add(this.lb_sum_next);
            this.Controls.Add(this.lb_wc_commit);
            this.Controls.Add(this.lb_wc_client);
            this.Controls.Add(this.lb_src_input);
            this.Controls.Add(this.lb_src_ip);
            this.Controls.Add(this.lb_src_net);
            this.Controls.Add(this.lb_src_os);
            this.Controls.Add(this.lb_dump_file);
            this.Controls.Add(this.lb_dump_notex);
            this.Controls.Add(this.lb_dump_invalid);
            this.Controls.Add(this.lb_fix_over);
            this.Controls.Add(this.lb_fix_ex);
            this.Controls.Add(this.lb_fix_file);
            this.Controls.Add(this.lb_base_exit);
            this.Controls.Add(this.lb_import_over);
            this.Controls.Add(this.lb_import_oss);
            this.Controls.Add(this.lb_import_input);
            this.Controls.Add(this.lb_option_store);
            this.Controls.Add(this.lb_option_notex);
            this.Controls.Add(this.lb_option_dir);
            this.Controls.Add(this.lb_error);
            this.Controls.Add(this.lb_warning);
            this.Controls.Add(this.lb_info);
            this.Controls.Add(this.lb_option_vol);
            this.Name = "localize";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lb_option_vol;
        private System.Windows.Forms.Label lb_info;
        private System.Windows.Forms.Label lb_warning;
        private System.Windows.Forms.Label lb_error;
        private System.Windows.Forms.Label lb_option_dir;
        private System.Windows.Forms.Label lb_option_notex;
        private System.Windows.Forms.Label lb_option_store;
        private System.Windows.Forms.Label lb_import_input;
        private System.Windows.Forms.Label lb_import_oss;
        private System.Windows.Forms.Label lb_import_over;
        private System.Windows.Forms.Label lb_base_exit;
        private System.Windows.Forms.Label lb_fix_file;
        private System.Windows.Forms.Label lb_fix_ex;
        private System.Windows.Forms.Label lb_fix_over;
        private System.Windows.Forms.Label lb_dump_invalid;
        private System.Windows.Forms.Label lb_dump_notex;
        private System.Windows.Forms.Label lb_dump_file;
        private System.Windows.Forms.Label lb_src_os;
        private System.Windows.Forms.Label lb_src_net;
        private System.Windows.Forms.Label lb_src_ip;
        private System.Windows.Forms.Label lb_src_input;
        private System.Windows.Forms.Label lb_wc_client;
        private System.Windows.Forms.Label lb_wc_commit;
        private System.Windows.Forms.Label lb_sum_next;
        private System.Windows.Forms.Label lb_sum_submit;
        private System.Windows.Forms.Label lb_list_jobid;
        private System.Windows.Forms.Label lb_list_taskid;
        private System.Windows.Forms.Label lb_list_err;
        private System.Windows.Forms.Label lb_list_end;
        private System.Windows.Forms.Label lb_list_src;
        private System.Windows.Forms.Label lb_list_start;
        private System.Windows.Forms.Label lb_list_dest;
        private System.Windows.Forms.Label lb_list_state;
    }
}
