using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BeltaRia.Tests
{
    /// <summary>
    /// Drives the forms on the test's thread as a user would: modal dialogs that open while an
    /// action runs are read and answered from a timer ticking inside their modal loop.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Runs action; every modal form that opens meanwhile is passed to answer, and closed with
        /// the result it returns (null leaves it open for now, e.g. a wait dialog still working).
        /// Returns the texts of the dialogs answered, in order.
        /// </summary>
        public static List<string> Answer(Action action, Func<Form, DialogResult?> answer)
        {
            List<string> texts = new List<string>();
            HashSet<Form> answered = new HashSet<Form>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Modal || !f.Visible || answered.Contains(f))
                        continue;
                    DialogResult? result = answer(f);
                    if (result == null)
                        continue;
                    answered.Add(f);
                    texts.Add(TextOf(f));
                    f.DialogResult = result.Value;
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return texts;
        }

        /// <summary>
        /// The message a dialog shows: a message box's text, the wait dialog's result, else the caption.
        /// </summary>
        public static string TextOf(Form f)
        {
            FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (text != null)
                return (string)text.GetValue(f);
            Control info = f.Controls.Find("tb_info", true).FirstOrDefault();
            if (info != null && info.Visible)
                return info.Text;
            return f.Text;
        }

        /// <summary>
        /// Keeps the message loop running until condition holds or the time is up.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            return true;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).First();
        }
    }
}
