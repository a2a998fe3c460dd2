/*
 * Base control for each wizard page, giving it shared Previous/Next/Cancel buttons, a row of step
 * labels and a centred content panel. Button clicks go to virtual hooks that derived pages
 * override. Next runs ParameterCheck, then UpdateInfo, then asks the controller to advance.
 * Previous saves through UpdateInfo without validating. Both `_Controller` and `_taskInfo` are
 * taken from WizardController when the page is built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BeltaRia
{
    public partial class WindowBase : System.Windows.Forms.UserControl
    {
        protected WizardController _Controller = null;
        protected TaskInfo _taskInfo = null;

        public WindowBase()
        {
            InitializeComponent();
            _Controller = WizardController.Instance;
            // The page starts with the controller's current task; SetTaskInfo can later point it
            // at a different TaskInfo.
            _taskInfo = WizardController.CurrentTaskInfo;
        }

        public void SetTaskInfo(TaskInfo taskInfo)
        {
            _taskInfo = taskInfo;
        }

        private void btn_prev_Click(object sender, EventArgs e)
        {
            GoPrev();
        }


        private void btn_next_Click(object sender, EventArgs e)
        {
            GoNext(_taskInfo);
        }

        private void btn_cancle_Click(object sender, EventArgs e)
        {
            Cancel();
        }

        public void UpdateButtons()
        {
            // With no controller the buttons keep their designer state.
            if (_Controller == null)
                return;
            if (_Controller.IsFirstWindow)
            {
                btn_prev.Visible = false;
            }
            else
            {
                btn_prev.Visible = true;
            }
            // On the last page Next reads "Submit", but Enabled is only set to true in the other
            // branch, so a disabled Next stays disabled there.
            if (_Controller.IsLastWindow)
            {
                btn_next.Text = "Submit";
            }
            else
            {
                btn_next.Text = "Next";
                btn_next.Enabled = true;
            }
        }

        protected virtual bool ParameterCheck()
        {
            return true;
        }

        protected virtual void GoNext(TaskInfo taskInfo)
        {
            // A false check stops both saving and advancing, so the page stays put with its input
            // as entered.
            if (ParameterCheck())
            {
                UpdateInfo();

                _Controller.GoNext(taskInfo);
            }
        }
        protected virtual void GoPrev()
        {
            // Going back saves without ParameterCheck, so half-filled input is kept on return.
            UpdateInfo();
            _Controller.GoPrev();
        }

        protected virtual void Finish()
        {
            _Controller.FinishWizard();

            this.Visible = false;
        }
        protected virtual void Cancel()
        {
            // Ends the wizard through the same FinishWizard call as Finish, but leaves this
            // control visible.
            if (_Controller != null)
            {
                _Controller.FinishWizard();
            }
        }

        protected virtual void UpdateInfo()
        {
        }
        public virtual void OnShowWindow()
        {
        }

        private void WindowBase_SizeChanged(object sender, EventArgs e)
        {
            // Centres horizontally: width 800 and panel 600 give Left 100; a narrower control
            // gives a negative offset.
            panel_steps.Left = (this.Width - panel_steps.Width) / 2;
            gpb_windows.Location = new Point((this.Width - gpb_windows.Width) / 2, (this.Height - gpb_windows.Height) / 2);
        }
    }
}
