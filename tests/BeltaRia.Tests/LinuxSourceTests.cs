using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BeltaRia.Tasks;
using BeltaRia.Util;
using Xunit;

namespace BeltaRia.Tests
{
    /// <summary>
    /// A Linux server as the source: this machine through the SSH stand-in on 127.0.0.1:22.
    /// </summary>
    [Collection("Program")]
    public class LinuxSourceTests
    {
        static readonly string Password = Environment.GetEnvironmentVariable("SOURCE_ROOT_PASSWORD") ?? "p2v-source";

        // Answers the reminder, closes message boxes and failed wait dialogs, leaves working waits open.
        static DialogResult? Answer(Form f)
        {
            if (f is DependenceScriptRemindForm)
                return DialogResult.OK;
            if (f is FormWait)
                return Ui.Find<Control>(f, "tb_info").Visible ? DialogResult.Cancel : (DialogResult?)null;
            return DialogResult.OK;
        }

        static List<string> Next(WindowBase page)
        {
            return Ui.Answer(() => Ui.Find<Button>(page, "btn_next").PerformClick(), Answer);
        }

        static WindowSourceSys FillSource(FormBase form, string ip, string password)
        {
            WindowSourceSys page = (WindowSourceSys)form.tp_p2v.Controls[0];
            Ui.Find<TextBox>(page, "tb_srcip").Text = ip;
            Ui.Find<TextBox>(page, "tb_srcUsername").Text = "root";
            Ui.Find<TextBox>(page, "tb_srcPassword").Text = password;
            return page;
        }

        static string Sh(string command)
        {
            ProcessStartInfo psi = new ProcessStartInfo("/bin/sh", "-c \"" + command.Replace("\"", "\\\"") + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, command);
                return output;
            }
        }

        [Fact]
        public void SourceStepChecksTheAddressAndPasswordThenReadsTheSource()
        {
            using (FormBase form = new FormBase())
            {
                form.Show();
                WindowSourceSys page = FillSource(form, "", Password);
                foreach (string ip in new[] { "", "localhost", "127.0.0.2" })
                {
                    Ui.Find<TextBox>(page, "tb_srcip").Text = ip;
                    List<string> texts = Next(page);
                    Assert.Equal("对端不可达", texts.Last());
                }

                FillSource(form, "127.0.0.1", "wrong-" + Password);
                List<string> failed = Next(page);
                Assert.Contains("denied", failed.Last(), StringComparison.OrdinalIgnoreCase);
                Assert.Same(page, form.tp_p2v.Controls[0]);

                Sh("rm -f /root/p2v /tmp/nbd-client");
                FillSource(form, "127.0.0.1", Password);
                List<string> passed = Next(page);
                Assert.Single(passed); // the reminder only
                WindowDestInfo dest = Assert.IsType<WindowDestInfo>(form.tp_p2v.Controls[0]);
                TaskInfo task = WizardController.CurrentTaskInfo;
                Assert.Equal(Sh("hostname").Trim(), task.hostname);
                Assert.Contains(task.OSName, Sh("cat /etc/os-release"));
                Assert.Equal("64", task.osBit);
                Assert.Equal("127.0.0.1", task.hostIP);
                PartInfo root = Assert.Single(task.pilist, p => p.DevId == "/");
                Assert.True(root.IsSystem);
                Assert.Contains(Ui.Find<DataGridView>(dest, "dgv_dest").Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[1].Value == "/");
                Assert.Equal("p2v-stand-in", Sh("test -x /root/p2v && test -f /tmp/nbd-client && echo p2v-stand-in").Trim());

                Assert.Equal(new[] { "127.0.0.1", "root", Password, "linux" },
                    new[] { ConfigHelper.LastIP, ConfigHelper.LastUser, ConfigHelper.LastPwd, ConfigHelper.LastOSType });
                WizardController.Instance.BeginWizard();
                WindowSourceSys again = (WindowSourceSys)form.tp_p2v.Controls[0];
                Assert.Equal("127.0.0.1", Ui.Find<TextBox>(again, "tb_srcip").Text);
                Assert.Equal(Password, Ui.Find<TextBox>(again, "tb_srcPassword").Text);
                task.Disconnect();
            }
        }
    }
}
