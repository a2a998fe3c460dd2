/*
 * Starts the Windows Forms application: it sets visual-style and text-rendering defaults,
 * initialises logging under the name BeltaRia, registers the DiscUtils disk and file-system
 * assemblies, and then runs FormBase as the main window until it closes.
 */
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
            Util.LogHelper.Init("BeltaRia");
            // Registration runs before Application.Run, so it precedes anything FormBase does.
            RegisterDiskTypes();
            Application.Run(new FormBase());
        }

        /// <summary>
        /// DiscUtils knows the disk and file system types only once their assemblies are registered.
        /// </summary>
        internal static void RegisterDiskTypes()
        {
            DiscUtils.Setup.SetupHelper.RegisterAssembly(typeof(DiscUtils.Raw.Disk).Assembly);
            DiscUtils.Setup.SetupHelper.RegisterAssembly(typeof(DiscUtils.Vhd.Disk).Assembly);
            DiscUtils.Setup.SetupHelper.RegisterAssembly(typeof(DiscUtils.Ntfs.NtfsFileSystem).Assembly);
            DiscUtils.Setup.SetupHelper.RegisterAssembly(typeof(DiscUtils.Fat.FatFileSystem).Assembly);
        }
    }
}
