/*
 * Checks the main window's starting state and the switch to the task list when the wizard
 * finishes. Both tests belong to the shared "Program" collection, so xUnit runs them one after
 * another with the other tests that share WizardController.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Xunit;

namespace BeltaRia.Tests
{
    [Collection("Program")]
    public class MainWindowTests
    {
        [Fact]
        public void OpensOnTheSourcePageWithItsTexts()
        {
            using (FormBase form = new FormBase())
            {
                form.Show();
                // Showing the form registers it as WizardController's main form and starts the
                // wizard on tab 0, with a single source page on the P2V tab.
                Assert.Same(form, WizardController.Instance.MainForm);
                Assert.Equal(0, form.tc_pages.SelectedIndex);
                WindowSourceSys page = Assert.IsType<WindowSourceSys>(Assert.Single(form.tp_p2v.Controls));
                ComponentResourceManager resources = new ComponentResourceManager(typeof(WindowSourceSys));
                // The label text must come from the page's localized resources and must not be
                // empty.
                Assert.Equal(resources.GetString("SrcPcIPlabel.Text"), Ui.Find<Label>(page, "SrcPcIPlabel").Text);
                Assert.False(string.IsNullOrEmpty(Ui.Find<Label>(page, "SrcPcIPlabel").Text));
                // Prev is hidden because the source page is the first step.
                Assert.False(Ui.Find<Button>(page, "btn_prev").Visible);
                Assert.IsType<WindowListBase>(Assert.Single(form.tc_pages.TabPages[1].Controls));
            }
        }

        [Fact]
        public void AfterFinishingTheWizardShowsTheTaskListThenANewSourcePage()
        {
            using (FormBase form = new FormBase())
            {
                form.Show();
                Control first = form.tp_p2v.Controls[0];
                TaskInfo task = WizardController.CurrentTaskInfo;

                // Finishing the wizard selects the task list tab (index 1).
                WizardController.Instance.FinishWizard();
                Assert.Equal(1, form.tc_pages.SelectedIndex);

                // Going back to tab 0 is expected to show a new source page and a new TaskInfo,
                // not the ones from the finished run.
                form.tc_pages.SelectedIndex = 0;
                Control next = (Control)Assert.Single(form.tp_p2v.Controls);
                Assert.IsType<WindowSourceSys>(next);
                Assert.NotSame(first, next);
                Assert.NotSame(task, WizardController.CurrentTaskInfo);
                // The task list's status timer is stopped, so it does not keep running after the
                // form is disposed.
                WizardController.Instance.WindowListBase.StopCheckStatusTimer();
            }
        }
    }
}
