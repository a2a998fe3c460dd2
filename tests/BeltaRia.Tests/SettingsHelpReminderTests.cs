/*
 * Covers the main menu's settings and help dialogs and the dependence-script reminder shown before
 * the source check. The tests open menu items through FormBase.MainMenuStrip and work with each
 * dialog through the callback given to Ui.Answer. Settings that a test changes are saved first and
 * restored in finally, so the other tests in the "Program" collection see the original values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BeltaRia.Forms;
using BeltaRia.Util;
using Xunit;

namespace BeltaRia.Tests
{
    [Collection("Program")]
    public class SettingsHelpReminderTests
    {
        static ToolStripItem Menu(FormBase form, string name)
        {
            // Looks up a top-level menu item by its Name; callers must pass an existing name.
            return form.MainMenuStrip.Items[name];
        }

        [Fact]
        public void SettingsShowTheStoredValuesAndSaveTheChangedOnes()
        {
            // The current values are saved here, because the dialog writes its changes straight to
            // ConfigHelper.
            int suggest = ConfigHelper.SuggestSpace, threads = ConfigHelper.ThreadCount;
            long part = ConfigHelper.PartSizeKB;
            try
            {
                using (FormBase form = new FormBase())
                {
                    form.Show();
                    List<decimal> shown = null;
                    Ui.Answer(Menu(form, "menu_setting").PerformClick, f =>
                    {
                        NumericUpDown s = Ui.Find<NumericUpDown>(f, "numericUpDown_suggest_size");
                        NumericUpDown t = Ui.Find<NumericUpDown>(f, "numericUpDown_thread_count");
                        NumericUpDown p = Ui.Find<NumericUpDown>(f, "numericUpDown_part_size");
                        shown = new List<decimal> { s.Value, t.Value, p.Value };
                        s.Value = 60;
                        t.Value = 3;
                        p.Value = 2048;
                        Ui.Find<Button>(f, "button_ok").PerformClick();
                        return f.DialogResult;
                    });
                    // The dialog must first show the stored values, in the order suggest size,
                    // thread count, part size.
                    Assert.Equal(new decimal[] { suggest, threads, part }, shown);
                    Assert.Equal(60, ConfigHelper.SuggestSpace);
                    Assert.Equal(3, ConfigHelper.ThreadCount);
                    Assert.Equal(2048, ConfigHelper.PartSizeKB);
                }
            }
            finally
            {
                // The original values are written back even when an assertion fails.
                ConfigHelper.SuggestSpace = suggest;
                ConfigHelper.ThreadCount = threads;
                ConfigHelper.PartSizeKB = part;
            }
        }

        [Fact]
        public void HelpOpensOnTheUserGuide()
        {
            using (FormBase form = new FormBase())
            {
                form.Show();
                Control viewer = null;
                // started from another folder, as from a shortcut
                string workDir = Environment.CurrentDirectory;
                // The working directory is moved to the temp folder, so the guide has to be found
                // without relying on it.
                Environment.CurrentDirectory = Path.GetTempPath();
                try
                {
                    Ui.Answer(Menu(form, "menu_help").PerformClick, f =>
                    {
                        viewer = Ui.Find<Control>(f, "pdfViewer_Help");
                        return DialogResult.Cancel;
                    });
                }
                finally
                {
                    Environment.CurrentDirectory = workDir;
                }
                // The viewer must have loaded P2V_User_Guide.pdf and list exactly one page entry,
                // "Page 1".
                Assert.Equal("Page 1", viewer.Controls.OfType<ListBox>().Single().Items.Cast<string>().Single());
                Assert.StartsWith("P2V_User_Guide.pdf", viewer.Controls.OfType<Label>().Single().Text);
            }
        }

        /// <summary>
        /// The source page's Next asks first: No stays on the page; OK or closing the reminder goes on
        /// to the checks, whose first (the source's reachability) fails for an empty address.
        /// </summary>
        [Theory]
        [InlineData("btn_No", false)]
        [InlineData("btn_Ok", true)]
        [InlineData(null, true)]
        public void ReminderAnswersDecideWhetherTheSourceStepGoesOn(string button, bool goesOn)
        {
            using (FormBase form = new FormBase())
            {
                form.Show();
                WindowSourceSys page = (WindowSourceSys)form.tp_p2v.Controls[0];
                Ui.Find<TextBox>(page, "tb_srcip").Text = "";
                List<string> texts = Ui.Answer(Ui.Find<Button>(page, "btn_next").PerformClick, f =>
                {
                    // Dialogs other than the reminder, such as the message box for the empty
                    // address, are acknowledged with OK.
                    if (!(f is DependenceScriptRemindForm))
                        return DialogResult.OK;
                    if (button == null)
                        f.Close();
                    else
                        Ui.Find<Button>(f, button).PerformClick();
                    // The dialog's own result after the click or close is passed on as the answer.
                    return f.DialogResult;
                });
                // When the step goes on, a second text follows the reminder: the message for the
                // failed reachability check.
                Assert.Equal(goesOn ? 2 : 1, texts.Count);
                if (goesOn)
                    Assert.Equal("对端不可达", texts[1]);
                // In every case the wizard stays on the same source page.
                Assert.Same(page, form.tp_p2v.Controls[0]);
            }
        }

        /// <summary>
        /// The link copies the script shipped beside BeltaRia.exe: the form finds it under
        /// Application.StartupPath, which in the program is BeltaRia.exe's folder (under the test host
        /// it is the host's, so the copy itself is seen by use, not here).
        /// </summary>
        [Theory]
        [InlineData(Common.OSType.linux, "linux-client/dependencescript/auto_check_dependence.sh")]
        [InlineData(Common.OSType.windows, "windows-client/dependencescript/dependencescript.zip")]
        public void ReminderLinkSavesTheScriptShippedForTheOS(Common.OSType os, string shipped)
        {
            using (DependenceScriptRemindForm f = new DependenceScriptRemindForm(os))
            {
                // The private scriprtPath field holds the full path the link copies from.
                string path = (string)typeof(DependenceScriptRemindForm)
                    .GetField("scriprtPath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                Assert.StartsWith(Application.StartupPath, path);
                // The path is made relative to the startup folder and rebuilt with forward
                // slashes, whichever separators it used.
                string relative = string.Join("/", path.Substring(Application.StartupPath.Length)
                    .Split(new[] { '\\', '/' }, System.StringSplitOptions.RemoveEmptyEntries));
                Assert.Equal(shipped, relative);
                // The same relative path must exist in the built program's folder.
                Assert.True(File.Exists(Path.Combine(ProgramFixture.ProgramDir, relative)));
            }
        }
    }
}
