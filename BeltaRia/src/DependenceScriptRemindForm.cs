/*
 * Modal prompt with OK and No buttons that offers the dependency script for the chosen OS. Each
 * button closes the dialog with its matching DialogResult. The download link copies the bundled
 * script, a .sh for linux or a .zip for windows, from under the application folder to a path the
 * user picks.
 */
using System;
using System.Windows.Forms;

namespace BeltaRia
{
    public partial class DependenceScriptRemindForm : Form
    {
        /// <summary>
        /// The OS type is stored first because the script path chosen here and the save dialog's
        /// filter and default name both branch on it.
        /// </summary>
        public DependenceScriptRemindForm(Common.OSType ostype)
        {
            this.ostype = ostype;
            InitializeComponent();
            panel2.Visible = true;
            if (this.ostype == Common.OSType.linux)
            {
                scriprtPath = Application.StartupPath + "\\linux-client\\dependencescript\\auto_check_dependence.sh";
            }
            else if (this.ostype == Common.OSType.windows)
            {
                scriprtPath = Application.StartupPath + "\\\\windows-client\\\\dependencescript\\\\dependencescript.zip";
            }
        }

        /// <summary>
        /// Source file that the download link copies; it stays empty when ostype is neither linux
        /// nor windows.
        /// </summary>
        private string scriprtPath = "";

        private Common.OSType ostype = Common.OSType.linux;

        /// <summary>
        /// The result is set before Close, so the caller's ShowDialog returns OK.
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void btn_No_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.No;
            this.Close();
        }

        /// <summary>
        /// Cancelling the save dialog copies nothing; an existing file at the chosen path is
        /// overwritten because File.Copy is passed true.
        /// </summary>
        private void lik_download_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FilterIndex = 2;
            saveFileDialog.RestoreDirectory = true;
            if (ostype == Common.OSType.linux)
            {
                saveFileDialog.Filter = "sh files   (*.sh)|*.sh";
                saveFileDialog.FileName = "auto_check_dependence.sh";
            }
            else if (ostype == Common.OSType.windows)
            {
                saveFileDialog.Filter = "zip files   (*.zip)|*.zip";
                saveFileDialog.FileName = "dependencescript.zip";
            }
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string dest = saveFileDialog.FileName;
                System.IO.File.Copy(scriprtPath, dest, true);
            }
        }
    }
}
