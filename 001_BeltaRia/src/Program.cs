using System;
using System.Windows.Forms;

namespace BeltaRia
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Logging is set up before the main form is created so the form can log while loading.
            Util.LogHelper.Init("BeltaRia");
            Application.Run(new FormBase());
        }
    }
}
