/*
 * Modal wait dialog bound to a BackgroundWorker's completion. It shows a title panel while the
 * worker runs. On completion it either closes with OK or Cancel, or switches to an info panel that
 * shows the error or result text next to a Cancel button.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BeltaRia
{
    public partial class FormWait : Form
    {
        public FormWait(BackgroundWorker bworker, String title = null)
        {
            InitializeComponent();

            // The handler is attached here, so a worker that finishes before this constructor runs
            // is never seen by the form.
            bworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Bworker_RunWorkerCompleted);

            // panel1 holds the waiting title; panel2, with the message box and Cancel button,
            // stays hidden until a completion that is not OK.
            this.panel1.Visible = true;
            this.panel2.Visible = false;

            if (!String.IsNullOrEmpty(title))
                this.label_title.Text = title;
        }

        private void Bworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled worker closes as Cancel. Only the string "OK" means success; an error's
            // message or any other Result stays shown until Cancel.
            if (e.Cancelled)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
            }
            else if (e.Error == null && Object.Equals(e.Result, "OK"))
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            else
            {
                this.panel1.Visible = false;
                this.panel2.Visible = true;
                this.tb_info.Text = e.Error != null ? e.Error.Message : e.Result.ToString();
            }
        }

        /// <summary>
        /// Closes only the form with Cancel; it does not call CancelAsync on the worker.
        /// </summary>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
    }
}
