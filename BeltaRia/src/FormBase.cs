using System;
using System.Windows.Forms;
using BeltaRia.Forms;

namespace BeltaRia
{
    /// <summary>
    /// Main window: the wizard page and the task list in two tabs, and the menu opening the
    /// settings, the image import and the help.
    /// </summary>
    public partial class FormBase : Form
    {
        public FormBase()
        {
            InitializeComponent();
            WizardController.Instance.MainForm = this;
            WizardController.Instance.BeginWizard();
        }

        private void tc_pages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // FinishWizard empties the wizard; coming back to it starts the next task.
            if (tc_pages.SelectedIndex == 0 && WizardController.Instance.WizardWins[0] == null)
            {
                WizardController.Instance.BeginWizard();
            }
        }

        private void menu_setting_Click(object sender, EventArgs e)
        {
            new SettingForm().ShowDialog(this);
        }

        private void menu_import_Click(object sender, EventArgs e)
        {
            new ImportImageForm().ShowDialog(this);
        }

        private void menu_help_Click(object sender, EventArgs e)
        {
            new PdfHelpForm().ShowDialog(this);
        }

        private void FormBase_FormClosing(object sender, FormClosingEventArgs e)
        {
            TaskInfoList.Instance.StopAll();
            TaskInfoList.Instance.DisconnectAll();
        }
    }
}
