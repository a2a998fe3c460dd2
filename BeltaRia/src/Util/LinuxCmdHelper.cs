/*
 * Drives a remote Linux host over SSH, using SharpSsh's SshExec to run commands and Scp to upload
 * files, so that a physical-to-virtual clone can be set up, run and watched. Every command method
 * runs on the SshExec that Connect creates; until Connect has run they fail into their catch
 * blocks. Each upload opens its own Scp connection with the stored host, user and password. The
 * code also needs a set order: ProCopy places /root/p2v and /tmp/nbd-client, CheckEnv then runs
 * /root/p2v, the nbd module is loaded by ModprobeNbd or CopyNbdToClent, StartP2VClone runs the
 * clone on a background thread, and CheckP2VStatus and GetP2VFaildInfo read its log in /tmp.
 * Failures are mostly swallowed: ExecCommand returns an empty string, and success checks depend on
 * the exit status the shell echoes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using BeltaRia.Common;
using System.Threading;
using Tamir.SharpSsh;

namespace BeltaRia.Util
{
    /// <summary>
    /// Linux命令行帮助类
    /// </summary>
    public class LinuxCmdHelper
    {
        // 3.10.0-327.28.3.el7.x86_64 => {N1:3, N2:10, N3:0, N4:327}
        public class KernelInfo   
        {
            /// <summary>
            /// N1 to N4 are compared in this order, most significant first.
            /// </summary>
            public int N1 { get; set; }
            public int N2 { get; set; }
            public int N3 { get; set; }
            public int N4 { get; set; }

            /// <summary>
            /// Lexicographic greater-than over N1..N4. For example, 3.10.0-327 against 3.10.0-229
            /// differs only in N4, and 327 &gt; 229 gives true; equal versions give false.
            /// </summary>
            public bool LargeThan(KernelInfo info)
            {
                if( (N1 > info.N1) || (N1 == info.N1 && N2 > info.N2) || (N1 == info.N1 && N2 == info.N2 && N3 > info.N3) ||
                    (N1 == info.N1 && N2 == info.N2 && N3 == info.N3 && N4 > info.N4) )
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Mirror of LargeThan, so for any pair exactly one of LargeThan, SmallerThan and
            /// EqualThan is true.
            /// </summary>
            public bool SmallerThan(KernelInfo info)
            {
                if ((N1 < info.N1) || (N1 == info.N1 && N2 < info.N2) || (N1 == info.N1 && N2 == info.N2 && N3 < info.N3) ||
                    (N1 == info.N1 && N2 == info.N2 && N3 == info.N3 && N4 < info.N4))
                {
                    return true;
                }

                return false;
            }

            public bool EqualThan(KernelInfo info)
            {
                if (N1 == info.N1 && N2 == info.N2 && N3 == info.N3 && N4 == info.N4)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Ignores N4, so 3.10.0-327 and 3.10.0-229 count as equal here but not in EqualThan.
            /// </summary>
            public bool MajorEqualThan(KernelInfo info)
            {
                if(N1 == info.N1 && N2 == info.N2 && N3 == info.N3)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Null until Connect runs; each later Connect replaces it with a new session.
        /// </summary>
        private SshExec _sshExec = null;

        public string HostIP { get; private set; }
        public string UserName { get; private set; }
        public string Password { get; private set; }
        public string IdentityFile { get; private set; }
        /// <summary>
        /// When false, IsFileExist returns false and GetOSName returns null without running any
        /// command.
        /// </summary>
        public bool IsLinux { get; private set; }
        /// <summary>
        /// Set when Connect or ExecCommands fails and never cleared, so after a success it can
        /// still hold an older message.
        /// </summary>
        public string ErrorMsg { get; private set; }
        /// <summary>
        /// Both paths are built from the application base directory, not the current directory that
        /// ProCopy and CopyNbdToClent use.
        /// </summary>
        private static string s_nbdModuleDir = AppDomain.CurrentDomain.BaseDirectory + "nbd-ko";

        private static string s_nbdClientFile = AppDomain.CurrentDomain.BaseDirectory + @"nbd-client\64\nbd-client";

        /// <summary>
        /// Only stores the settings; no connection is made until Connect.
        /// </summary>
        public LinuxCmdHelper(string hostIP, string userName, string password, string identityFile, bool isLinux = true)
        {
            Update(hostIP, userName, password, identityFile);
            IsLinux = isLinux;
        }

        /// <summary>
        /// Closes a still-open session when the object is finalized; the garbage collector decides
        /// when that happens.
        /// </summary>
        ~LinuxCmdHelper()
        {
            if(Connected)
                Disconnect();
        }

        /// <summary>
        /// Only stores the values; an open session keeps its old host and user until Connect runs
        /// again.
        /// </summary>
        public void Update(string hostIP, string userName, string password, string identityFile)
        {
            HostIP = hostIP;
            UserName = userName;
            Password = password;
            IdentityFile = identityFile;
        }

        public bool Connected { get { return _sshExec != null && _sshExec.Connected; } }

        public bool Connect()
        {
            try
            {
                // Closes a live session before making a new one, so reconnecting does not leave
                // the old one open.
                if (_sshExec != null && _sshExec.Connected)
                    _sshExec.Close();

                _sshExec = new SshExec(HostIP, UserName);
                // An empty or null password leaves SshExec's password unset.
                if (!string.IsNullOrEmpty(Password))
                    _sshExec.Password = Password;

                _sshExec.Connect();
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("LinuxCmdHelper::Connect Failed", ex);
                ErrorMsg = ex.Message;
                return false; // cannot connect
            }
        }

        public void Disconnect()
        {
            try
            {
                if (_sshExec != null && _sshExec.Connected)
                {
                    _sshExec.Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("LinuxCmdHelper::Disconnect Failed", ex);
            }
        }

        /// <summary>
        /// Returns centos5 when grep finds a line in /etc/issue matching "centos", then anything,
        /// then a space and a 5, ignoring case; otherwise it returns common, and so does a failed
        /// command.
        /// </summary>
        public LinuxOS CheckLinuxOS()
        {
            LinuxOS os = LinuxOS.common;
            string ret = null;
            try
            {
                LogHelper.Debug("exec check CheckLinuxOS", null);
                LogHelper.Debug("grep -i 'centos.* 5.*' /etc/issue", null);
                ret = _sshExec.RunCommand("grep -i 'centos.* 5.*' /etc/issue");
                LogHelper.Debug(ret, null);
                LogHelper.Debug("OK", null);

            }
            catch (Exception e)
            {
                LogHelper.Error("check CheckLinuxOS:" + e.Message, null);
            }

            if (ret == null)
            {
                ret = "";
            }

            // grep prints only the lines that match, so output that is not blank means a match;
            // trimming the newline and spaces lets no-match output compare equal to "".
            ret = ret.TrimEnd(new char[] { '\r', '\n' });
            ret = ret.Trim(new char[] { ' ' });

            if ("" != ret)
            {
                os = LinuxOS.centos5;
            }

            return os;
        }


        /// <summary>
        /// Returns 1 for a 64-bit host and 0 for anything else, a failed command included; callers
        /// test for 1.
        /// </summary>
        public int CheckLinuxBit()
        {
            int bit = 1;
            string ret = null;
            try
            {
                LogHelper.Debug("exec check linuxbit", null);
                LogHelper.Debug("getconf LONG_BIT", null);
                ret = _sshExec.RunCommand("getconf LONG_BIT");
                LogHelper.Debug(ret, null);
                LogHelper.Debug("OK", null);

            }
            catch (Exception e)
            {
                LogHelper.Error("check LinuxBit:" + e.Message, null);
            }

            if (ret == null)
            {
                ret = "";
            }

            // getconf prints "64" and a newline; once the newline is trimmed, only the exact text
            // 64 counts.
            ret = ret.TrimEnd(new char[] { '\r', '\n' });

            if (!ret.Equals("64"))
            {
                bit = 0;
            }

            return bit;
        }

        /// <summary>
        /// Returns the command's output, or an empty string if the session throws, so a failure
        /// reads the same as a command with no output.
        /// </summary>
        public string ExecCommand(string cmd)
        {
            try
            {
                LogHelper.Debug2("LinuxCmdHelper::ExecCommand: {0}", cmd);
                string ret = _sshExec.RunCommand(cmd);
                LogHelper.Debug2("LinuxCmdHelper::ExecCommand return: {0}", ret);
                return ret;
            }
            catch (Exception ex)
            {
                LogHelper.Error("LinuxCmdHelper::ExecCommand Failed", ex);
            }

            return "";
        }

        // 返回执行命令的最后一个退出状态
        public bool IsExecCommandSuccess(string cmd)
        {
            // Appends echo $? so that the last output line is the exit status of the command
            // before it. Output "foo\n0\n" splits into ["foo","0",""], element Length-2 is "0", so
            // the result is true. A failed ExecCommand returns "", which splits into one element,
            // so the result is false.
            string ret = ExecCommand(cmd + "; echo $?");
            string[] split = ret.Split(new Char[] { '\n' });
            if (split.Length >= 2)
            {
                return split[split.Length - 2] == "0";
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null if any command throws, with the reason in ErrorMsg, and discards the
        /// results of earlier commands.
        /// </summary>
        private List<string> ExecCommands(params string[] cmds)
        {
            try
            {
                List<string> ret = new List<string>();
                foreach (string cmd in cmds)
                {
                    // Each command is echoed to the console, not to the log.
                    Console.WriteLine(cmd);
                    string r = _sshExec.RunCommand(cmd);
                    ret.Add(r);
                }
                return ret;
            }
            catch (Exception ex)
            {
                LogHelper.Error("LinuxCmdHelper::ExecCommand Failed", ex);
                ErrorMsg = ex.Message;
            }
            return null;
        }

        // 将参数用单引号包裹，供shell安全使用
        private static string QuoteArg(string arg)
        {
            // Wraps the text in single quotes and turns every embedded ' into '\'' (close quote,
            // escaped quote, reopen). For example, a'b becomes 'a'\''b', and null becomes ''.
            return "'" + (arg ?? "").Replace("'", "'\\''") + "'";
        }

        public bool IsFileExist(string filePath)
        {
            if (IsLinux)
            {
                // Lists the path, then greps the listing for the same text as an extended regular
                // expression; success means ls printed a line that matches it.
                string cmd = string.Format("ls {0} | grep -qE {0}", QuoteArg(filePath));
                return IsExecCommandSuccess(cmd);
            }

            return false;
        }

        public string GetOSName()
        {
            if (IsLinux)
            {
                string ret = "";
                // The file check is a separate SSH round trip that runs before the read.
                if (IsFileExist("/etc/os-release"))
                {
                    // 不同Linux发行版优先读取/etc/os-release
                    ret = ExecCommand("cat /etc/os-release | grep \"PRETTY_NAME\" | awk -F\\\" '{print $2}'");
                }
                else
                {
                    // 从/etc/issue读取OS类型(老式读取方法)
                    ret = ExecCommand("read -r _os <<< $(sed '/^[[:blank:]]*$/d' /etc/issue) && echo $_os");
                }

                // Lowercased before matching. Order matters: opensuse is tested before suse, so
                // OpenSUSE output is not reported as SUSE. For example, "CentOS Linux 7 (Core)"
                // becomes "centos linux 7 (core)" and then CentOS. Unmatched text, including the
                // empty string from a failed command, becomes Other Linux.
                ret = ret.ToLower();
                if (ret.IndexOf("centos") != -1) ret = "CentOS";
                else if (ret.IndexOf("ubuntu") != -1) ret = "Ubuntu";
                else if (ret.IndexOf("red hat") != -1) ret = "RedHat";
                else if (ret.IndexOf("opensuse") != -1) ret = "OpenSUSE";
                else if (ret.IndexOf("suse") != -1) ret = "SUSE";
                else if (ret.IndexOf("debian") != -1) ret = "Debian";
                else if (ret.IndexOf("coreos") != -1) ret = "CoreOS";
                else if (ret.IndexOf("aliyun linux") != -1) ret = "Aliyun Linux";
                else ret = "Other Linux";

                return ret;
            }

            return null;
        }

        /// <summary>
        /// 获取内核版本号
        /// </summary>
        /// <example>
        /// LinuxCmdHelper.GetOSKernelInfo("3.10.0-327.28.3.el7.x86_64")
        /// </example>
        public static KernelInfo GetOSKernelInfo(string kernel)
        {
            // Takes N1 and N2 from the text before the first two dots, N3 from the text up to the
            // next '-', and N4 from the digits after that '-' up to the next dot. Tracing
            // 3.10.0-327.28.3.el7.x86_64: n1=3, n2=10, n3=0, and n4=327.
            if (kernel == null) return null;
            int index = kernel.IndexOf('.');
            if (index == -1) return null;

            string n1 = kernel.Substring(0, index);
            kernel = kernel.Substring(index + 1);
            index = kernel.IndexOf('.');
            if (index == -1) return null;

            string n2 = kernel.Substring(0, index);
            kernel = kernel.Substring(index + 1);

            // kernel: 0.el7.x86_64 
            index = kernel.IndexOf('-');
            string n3;
            string n4;
            if (index != -1)
            {
                n3 = kernel.Substring(0, index);
                kernel = kernel.Substring(index + 1);

                // kernel: 327.28.3.el7.x86_64 
                index = kernel.IndexOf('.');
                if (index != -1)
                {
                    n4 = kernel.Substring(0, index);

                }
                else
                {
                    n4 = kernel;
                }
            }
            else
            {
                // With no '-' after the second dot, as in 4.4.0, the whole remainder is N3 and N4
                // defaults to 0.
                n3 = kernel;
                n4 = "0";
            }

            int i1, i2 = 0, i3 = 0, i4 = 0;
            // If any part is not an integer, the whole result is null; 5.x.1, for example, fails
            // on n2.
            bool ret = int.TryParse(n1, out i1) && int.TryParse(n2, out i2) && int.TryParse(n3, out i3) && int.TryParse(n4, out i4);
            if (ret)
                return new KernelInfo() { N1 = i1, N2 = i2, N3 = i3, N4 = i4 };
            return null;
        }

        /// <summary>
        /// 获取当前linux系统内核版本
        /// </summary>
        public KernelInfo GetOSKernelInfo()
        {
            // Parses the remote uname -r output; a failed command gives "" and so null.
            string kernel = ExecCommand("uname -r");
            return GetOSKernelInfo(kernel);
        }


        /// <summary>
        /// 从某个文件夹下查询系统内核版本
        /// </summary>
        public void GetOSKernelInfoByDir(string dirPath, ref Dictionary<string, KernelInfo> nbdKernelList)
        {
            // Walks the local directory tree depth first. A subdirectory whose name parses as a
            // kernel version adds its first .ko file, keyed by that file's path and mapped to the
            // parsed version. The walk goes on into every subdirectory, whether its name matched
            // or not.
            string[] subDirs = Directory.GetDirectories(dirPath);
            foreach (string path in subDirs)
            {
                DirectoryInfo info = new DirectoryInfo(path);
                KernelInfo kinfo = GetOSKernelInfo(info.Name);
                if (kinfo != null)
                {
                    string[] files = Directory.GetFiles(path, "*.ko");
                    if (files.Length != 0)
                        nbdKernelList.Add(files[0], kinfo);
                }
                GetOSKernelInfoByDir(path, ref nbdKernelList);
            }
        }

        /// <summary>
        /// 获取系统内核版本，截取到第count个'.'之前的部分
        /// </summary>
        public string GetKernelVersion(string kernel, uint count)
        {
            // Returns the text before the count-th dot. For 3.10.0-327.el7 with count 3: the first
            // dot gives length 1; the first pass adds 3 ("10.") to make 4; the second pass adds 6
            // ("0-327.") to make 10; the result is 3.10.0-327. With count 1 the result is 3.
            string version = "";
            if (kernel == null) return null;
            string temp = kernel;
            int index = temp.IndexOf('.');
            if (index == -1) return null;
            int length = index;
            index++;

            // Each pass moves past the next dot and adds that distance to length.
            for (int i = 0; i < count - 1; i++)
            {
                temp = temp.Substring(index);
                index = temp.IndexOf('.') + 1;
                length += index;
            }

            version = kernel.Substring(0, length);
            return version;
        }

        /// <summary>
        /// 先查nbd是否已加载，没有则用modprobe加载
        /// </summary>
        public bool ModprobeNbd()
        {
            try
            {
                LogHelper.Debug("LinuxCmdHelper::ModprobeNbd start", null);

                // Short-circuits, so modprobe runs only when lsmod shows no nbd module. The
                // max_part=16 option lets each nbd device expose up to 16 partitions.
                return IsExecCommandSuccess("lsmod | grep nbd") || IsExecCommandSuccess("modprobe nbd max_part=16");
            }
            catch (Exception ex)
            {
                LogHelper.Error("LinuxCmdHelper::ModprobeNbd Failed", ex);
                return false;
            }
        }

        public bool CopyNbdToClent()
        {
            try
            {
                LogHelper.Debug("LinuxCmdHelper::CopyNbdToClent start", null);

                bool ret = false;
                string nbdFilePath = "";

                // If the module is already loaded there is nothing to upload, and the method
                // returns true.
                if (IsExecCommandSuccess("lsmod | grep nbd"))
                {
                    ret = true;
                    return ret;
                }

                string hostVersion = ExecCommand("uname -r");
                // The local module build is chosen by the first three dot-separated parts of uname
                // -r, under a 64 or 32 folder picked by CheckLinuxBit. For example,
                // 3.10.0-327.el7.x86_64 on a 64-bit host looks in
                // linux-client\nbd.ko\64\3.10.0-327\nbd.ko.
                string hostkernelVersion = GetKernelVersion(hostVersion, 3);
                int linuxbit = CheckLinuxBit();

                if (linuxbit == 1)
                {
                    nbdFilePath = Environment.CurrentDirectory + "\\linux-client\\nbd.ko\\64\\" + hostkernelVersion + "\\nbd.ko";
                }
                else
                {
                    nbdFilePath = Environment.CurrentDirectory + "\\linux-client\\nbd.ko\\32\\" + hostkernelVersion + "\\nbd.ko";
                }

                // When no matching local build exists, the method returns false without touching
                // the host.
                if (File.Exists(nbdFilePath))
                {
                    Scp scp = new Scp(HostIP, UserName);

                    if (Password != null) scp.Password = Password;
                    try
                    {
                        scp.Connect();

                        // Any earlier copy is deleted over the SSH session before the Scp upload,
                        // so that session must already be connected.
                        ExecCommand("rm -rf /root/nbd.ko");                    
                        Thread.Sleep(200);
                        scp.Put(nbdFilePath, "/root/nbd.ko");
                        Thread.Sleep(200);
                        // Loaded only when insmod succeeds.
                        ret = IsExecCommandSuccess("insmod /root/nbd.ko max_part=16");
                    }
                    finally
                    {
                        // Closed whether or not the upload or insmod throws; an exception still
                        // reaches the outer catch, which returns false.
                        scp.Close();
                    }
                }

                return ret;
            }
            catch (Exception ex)
            {
                LogHelper.Error("LinuxCmdHelper::CopyNbdToClent Failed", ex);
                return false;
            }
        }

        public bool CopyFile(string fromFilePath, string toFilePath)
        {
            try
            {
                LogHelper.Debug2("LinuxCmdHelper::CopyFile: {0} -> {1}", fromFilePath, toFilePath);
                // Opens its own Scp connection for each call, apart from the SSH session; returns
                // true only when Put returns without throwing.
                Scp scp = new Scp(HostIP, UserName);
                if (Password != null) scp.Password = Password;
                try
                {
                    scp.Connect();
                    scp.Put(fromFilePath, toFilePath);
                }
                finally
                {
                    scp.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("LinuxCmdHelper::CopyFile Failed", ex);
            }
            return false;
        }

        public bool ProCopy()
        {
            bool doCopyP2V = true;
            Console.WriteLine(System.Environment.CurrentDirectory);
            // Both local paths sit under the process's current directory as
            // linux-client\{centos5|common}\{64|32}\, followed by p2v or nbd-client. For example,
            // a 64-bit host that is not CentOS 5 gets linux-client\common\64\p2v.
            string p2vpath = Environment.CurrentDirectory + "\\linux-client\\";
            string localnbdcpath = Environment.CurrentDirectory + "\\linux-client\\";

            if (LinuxOS.centos5 == CheckLinuxOS())
            {
                p2vpath += "centos5\\";
                localnbdcpath += "centos5\\";
            }
            else
            {
                p2vpath += "common\\";
                localnbdcpath += "common\\";
            }

            int linuxbit = CheckLinuxBit();

            if (linuxbit == 1) // linux x64
            {
                p2vpath += "64\\p2v";
                localnbdcpath += "64\\nbd-client";
                LogHelper.Debug("Linux bit 64, p2vpath: " + p2vpath, null);
            }
            else
            {
                p2vpath += "32\\p2v";
                localnbdcpath += "32\\nbd-client";
                LogHelper.Debug("Linux bit 32, p2vpath: " + p2vpath, null);
            }

            try
            {
                Scp scp = new Scp(HostIP, UserName);
                if (Password != null) scp.Password = Password;

                try
                {
                    scp.Connect();

                    // Old copies are removed over the SSH session, which must already be
                    // connected; the uploads go over the separate Scp connection.
                    ExecCommand("rm -rf /root/p2v");
                    ExecCommand("rm -rf /tmp/nbd-client");
                    Thread.Sleep(500);
                    scp.Put(p2vpath, "/root/p2v");
                    scp.Put(localnbdcpath, "/tmp/nbd-client");
                }
                finally
                {
                    scp.Close();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged only at Info level and show up to the caller only as false.
                LogHelper.Info("Copy err:" + ex.Message, null);
                doCopyP2V = false;
            }

            return doCopyP2V;
        }

        public string CheckEnv()
        {
            string ret = "";
            // Runs /root/p2v with -c 1, sends its standard output to a file, and reads that file
            // back after a one-second wait.
            string cmd
                = "/root/p2v -c  1 >/tmp/p2v_CheckResult.txt";

            string errInfo = "";

            // The uploaded binary is made executable before it runs.
            ExecCommand("chmod +x /root/p2v");
            LogHelper.Debug("chmod +x /root/p2v:" + ret, null);

            ret = ExecCommand(cmd);
            LogHelper.Debug("/root/p2v -c 1>/tmp/p2v_CheckResult.txt:" + ret, null);

            Thread.Sleep(1000);

            ret = ExecCommand("cat /tmp/p2v_CheckResult.txt");
            LogHelper.Debug("cat /tmp/p2v_CheckResult.txt:" + ret, null);
            // Collects every line that contains FAILED, each followed by a newline. An empty
            // result means no line failed, or the result file could not be read.
            string[] rets = ret.Split(new char[] { '\n' });

            // Every line counts, the final one too.
            for (int i = 0; i < rets.Length; i++)
            {
                if (rets[i].Contains("FAILED"))
                {
                    errInfo = errInfo + rets[i] + "\n";
                }
            }

            if ("" != errInfo)
            {
                LogHelper.Debug("Environmental test result:FAILED", null);
                LogHelper.Debug(ret, null);
            }

            return errInfo;
        }


        /// <summary>
        /// 查看克隆任务是否已完成
        /// </summary>
        /// <param name="p2vLogFileName"></param>
        /// <param name="cloneStatus">Connecting | Connected | ConnectFailed | Processing | Finished</param>
        /// <returns>p2v Log enforcement context</returns>
        public string CheckP2VStatus(string p2vLogFileName, out string cloneStatus)
        {
            // Reads the named log in /tmp with grep. A "Clone root filesystem:" line takes
            // priority: with OK on it the status is Finished, otherwise Processing. Only when that
            // line is missing is "Connect NBD server:" checked: OK gives Connected, FAILED gives
            // ConnectFailed, and anything else gives Connecting. With neither line the status
            // stays empty.
            cloneStatus = "";
            // The return value is the third whitespace-separated field of each line containing
            // Enforcement; the file name passes through QuoteArg so that it stays one shell
            // argument.
            string cmd1 = "cat " + QuoteArg("/tmp/" + p2vLogFileName) + " | grep Enforcement | awk '{print $3}'";
            string EnforcementRet = ExecCommand(cmd1);

            string cmd2 = "cat " + QuoteArg("/tmp/" + p2vLogFileName) + " | grep 'Clone root filesystem: '";
            string cloneProcess = ExecCommand(cmd2);
            if (cloneProcess.IndexOf("Clone root filesystem:") != -1)
            {
                if (cloneProcess.IndexOf("OK") != -1)
                    cloneStatus = "Finished";
                else cloneStatus = "Processing";
            }
            else
            {
                cmd2 = "cat " + QuoteArg("/tmp/" + p2vLogFileName) + " | grep 'Connect NBD server: '";
                cloneProcess = ExecCommand(cmd2);
                if (cloneProcess.IndexOf("Connect NBD server:") != -1)
                {
                    if (cloneProcess.IndexOf("OK") != -1)
                        cloneStatus = "Connected";
                    else if (cloneProcess.IndexOf("FAILED") != -1)
                        cloneStatus = "ConnectFailed";
                    else cloneStatus = "Connecting";
                }
                else
                {
                    cloneStatus = "";
                }
            }
            return EnforcementRet.TrimEnd(new char[] { '\r', '\n' });
        }

        /// <summary>
        /// 获取迁移失败的信息
        /// </summary>
        public string GetP2VFaildInfo(string p2vLogFileName)
        {
            // Returns the text before the first colon of each FAILED line, leaving out lines that
            // mention Enforcement, one per output line.
            string cmd = "cat " + QuoteArg("/tmp/" + p2vLogFileName) + "  | grep FAILED | grep -v Enforcement |  cut -d ':' -f1";
            return ExecCommand(cmd);
        }

        public string[] GetLinuxInfo()
        {
            string hostname = "hostname";
            // Returns two elements, the hostname output and then df output in POSIX format with
            // filesystem types, with pseudo and ISO filesystems filtered out; null if either
            // command throws.
            string diskinfo = "df -hPT | awk '!/tmpfs|iso9660|devpts|debugfs|rootfs|sysfs|proc/ '";
            List<string> ret = ExecCommands(hostname, diskinfo);
            return ret == null ? null : ret.ToArray();
        }

        public void StartP2VClone(TaskInfo taskInfo, string cmd)
        {
            LogHelper.Debug("DoCloneP2V begin!", null);

            // The clone runs on a new thread that is registered with taskInfo before it starts, so
            // this call returns at once; that thread uses this object's SSH session.
            Thread cloneThread = new Thread(() => P2VCloneMethod(cmd));
            
            taskInfo.AddThread(cloneThread);
            cloneThread.Start();
        }

        private void P2VCloneMethod(string cmd)
        {            
            // Stops without running cmd when chmod on p2v, resolved against the remote shell's
            // working directory, fails.
            if (!IsExecCommandSuccess("chmod a+x p2v"))
                return;

            ExecCommand(cmd);
        }

        


    }
}
