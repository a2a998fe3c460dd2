/*
 * Static helpers for networking, processes and sizes. The network helpers pick a local IPv4
 * address that shares a subnet with, or can ping, a destination, and they probe a remote SSH or
 * RPC port. The process helpers start and kill child programs and keep the last started Process in
 * a shared static field. The size helpers parse strings such as 20G into bytes, round byte counts
 * up to whole GiB and check free disk space. They format sizes as M or G through ConvertSize,
 * whose SizeUnit values are exponents of two.
 */
using BeltaRia.Util;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Linq;

namespace BeltaRia
{
    class Utils
    {
        // 小于1G，那么单位M，否则单位G
        public enum SizeUnit
        {
            /// <summary>
            /// Each value is the power of two that the unit holds, so ConvertSize divides by 2
            /// raised to it; for example, SIZE_MB is 20, a divisor of 1048576.
            /// </summary>
            SIZE_B = 0,
            SIZE_KB = 10,
            SIZE_MB = 20,
            SIZE_GB = 30,
            SIZE_TB = 40,
            SIZE_PB = 50,
            SIZE_EB = 60
        }

        //获取当前主机的IP（仅IPV4）
        public static string GetIP()
        {
            string hostName = Dns.GetHostName();   //获取本机名
            IPAddress[] addresses = Dns.GetHostAddresses(hostName);//会返回所有地址，包括IPv4和IPv6
            foreach (IPAddress ip in addresses)
            {
                // Takes the first IPv4 address in the order DNS returns them.
                if (ip.AddressFamily.ToString() == "InterNetwork") return ip.ToString();
            }

            return "";//如果有多层NAT的话，这个方法拿到的是本机的内网IP
        }

        /// <summary>
        /// 获得当前主机IPv4，子网掩码等于目的IP，实现各种需要多IP情况的主机IP获取
        /// </summary>
        /// <param name="ip">目的IP</param>
        /// <returns></returns>
        public static string GetHostIPv4ByMask(string ip)
        {
            try
            {
                NetworkInterface[] adapterArr = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface adapter in adapterArr)
                {
                    // Adapters that are not up, and loopback adapters, are skipped.
                    if (adapter.OperationalStatus != OperationalStatus.Up || adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    {
                        continue;
                    }
                    IPInterfaceProperties properties = adapter.GetIPProperties();
                    UnicastIPAddressInformationCollection infos = properties.UnicastAddresses;
                    if (infos.Count > 0)
                    {
                        foreach (UnicastIPAddressInformation info in infos)
                        {
                            if (info.Address.AddressFamily != AddressFamily.InterNetwork)
                            {
                                continue;
                            }

                            byte[] bMask = info.IPv4Mask.GetAddressBytes();

                            byte[] bAnd1 = System.Net.IPAddress.Parse(ip).GetAddressBytes().Zip(bMask, (i, j) => (byte)(i & j)).ToArray();
                            byte[] bAnd2 = info.Address.GetAddressBytes().Zip(bMask, (i, j) => (byte)(i & j)).ToArray();

                            string ip1 = new System.Net.IPAddress(bAnd1).ToString();
                            string ip2 = new System.Net.IPAddress(bAnd2).ToString();

                            if (ip1 == ip2)
                            {
                                return info.Address.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A target string that IPAddress.Parse rejects, or any adapter error, ends the
                // whole search; the error is logged and an empty string is returned.
                LogHelper.Error("GetHostIPv4ByMask ex:" + ex.Message, null);
            }
            return "";
        }

        public static bool CheckRemotePort(int iOsType, string DestIpOrName)
        {
            bool status = true;
            int port = 0;
            // iOsType 0 selects the SSH port; any other value selects the RPC port.
            if (iOsType == 0)//linux检查SSH
            {
                port = Common.p2vUnit.SSH_PORT;
            }
            else//windows检查RPC
            {
                port = Common.p2vUnit.RPC_PORT;
            }

            try
            {
                // Only a literal IP address parses; a host name makes Parse throw, which is
                // reported as false, the same as a refused connection.
                IPAddress address = IPAddress.Parse(DestIpOrName.Trim());
                IPEndPoint iep = new IPEndPoint(address, port);
                using (TcpClient tcpC = new TcpClient())
                {
                    tcpC.Connect(iep);
                    tcpC.Close();
                }
            }
            catch (Exception )
            {
                status = false;
            }
            return status;
        }

        /// <summary>
        /// windows上获取能ping通目的IP的本机IP，有时存在一个主机多IP的情况
        /// </summary>
        /// <param name="DestIpOrName"></param>
        /// <returns></returns>
        public static string GetHostIPv4ByPing(string DestIpOrName)
        {
            NetworkInterface[] adapterArr = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adapter in adapterArr)
            {
                // Linux reports its loopback (which Windows shows as Up) as Unknown.
                if (adapter.OperationalStatus != OperationalStatus.Up && adapter.OperationalStatus != OperationalStatus.Unknown)
                {
                    continue;
                }
                IPInterfaceProperties properties = adapter.GetIPProperties();
                UnicastIPAddressInformationCollection infos = properties.UnicastAddresses;
                if (infos.Count > 0)
                {
                    foreach (UnicastIPAddressInformation info in infos)
                    {
                        if (info.Address.AddressFamily != AddressFamily.InterNetwork)
                        {
                            continue;
                        }

                        string srcip = info.Address.ToString();

                        // Each IPv4 address is tried as the ping source in adapter order, and the
                        // first one that reaches the target wins; every attempt runs ping.exe, so
                        // the search can take one ping timeout per address.
                        if (IPv4Ping(srcip, DestIpOrName))
                        {
                            return srcip;
                        }
                    }
                }
            }
            return "";
        }

        //IPv4 Ping
        /// <summary>
        /// IPv4通过Ping判断网络是否可达
        /// <param name="DestIpOrName">目标IP或主机名</param>
        /// </summary>
        public static bool IPv4Ping(string sourceIP, string remoteHost)
        {
            bool reachable = false;
            Process process = new Process();
            try
            {
                // A value with whitespace or a quote makes the method return false before ping.exe
                // starts, so each value stays a single argument.
                if (IsUnsafeArg(sourceIP) || IsUnsafeArg(remoteHost))
                    return false;
                string strCmdArgs = "-n 1 -S " + sourceIP + " " + remoteHost;
                process.StartInfo.Arguments = strCmdArgs;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.FileName = "ping.exe";
                process.StartInfo.RedirectStandardInput = true;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.Start();
                string result = process.StandardOutput.ReadToEnd();
                // ReadToEnd returns only once ping closes its output. The host counts as reachable
                // only if that output contains "(0% ".
                if (result.IndexOf("(0% ") != -1)
                {
                    reachable = true;
                }
                process.StandardOutput.Close();
            }
            catch (Exception)
            {
            }
            finally
            {
                try
                {
                    // Errors while closing are ignored, so the result computed above is still
                    // returned.
                    process.Close();
                    process.Dispose();
                }
                catch
                {
                }
            }
            return reachable;
        }

        // 参数中不允许出现空白和引号
        private static bool IsUnsafeArg(string s)
        {
            return s != null && s.IndexOfAny(new char[] { ' ', '\t', '\r', '\n', '"' }) >= 0;
        }

        /// <summary>
        /// Holds the last Process started by StartProcess; each call replaces it.
        /// </summary>
        internal static Process myprocess = null;
        // 启动App
        internal static int StartProcess(string filename, string[] args)
        {
            try
            {
                // 指定要启动的进程名称，先从Process开始，然后是一个用来设置进程信息的选项列表
                myprocess = new Process();
                //filename 是要调用的应用程序名称（包含扩展名），如notepad.exe
                ProcessStartInfo startinfo = new ProcessStartInfo(filename);
                // 设置属性，指定启动参数
                foreach (string arg in args)
                {
                    // Each argument is followed by a space and nothing is quoted, so {"-a", "x"}
                    // becomes "-a x " and an argument that contains spaces becomes several.
                    startinfo.Arguments = startinfo.Arguments + arg + " ";
                }
                myprocess.StartInfo = startinfo;
                myprocess.StartInfo.UseShellExecute = false;
                myprocess.StartInfo.CreateNoWindow = true;
                myprocess.Start();
                LogHelper.Info("启动应用程序成功，pid：" + myprocess.Id);
                return myprocess.Id;
            }
            catch (Exception se)
            {
                LogHelper.Error("启动应用程序时出错！", se);
                // The error is logged and rethrown, so the caller still sees the failure.
                throw;
            }
        }

        // 杀死App
        internal static void KillProcess(int pid)
        {
            try
            {
                // GetProcessById throws for an unknown pid; that error, like a failed Kill, is
                // only logged. The info line is also written when the process had already exited.
                Process process = Process.GetProcessById(pid);
                if (process != null && !process.HasExited)
                {
                    process.Kill();
                }
                LogHelper.Info("销毁进程：" + pid);
            }
            catch (Exception se)
            {
                LogHelper.Error("销毁进程" + pid + "失败", se);
            }
        }

        /// <summary>
        /// 获取指定的TCP端口的可用性
        /// </summary>
        /// <param name="startPort"></param>
        /// <returns></returns>
        public static int FindaFreeTCPPort(int startPort)
        {
            int portStartIndex = startPort;

            bool portFree = true;
            try
            {
                IPGlobalProperties ipGlobalProperties
                        = IPGlobalProperties.GetIPGlobalProperties();

                IPEndPoint[] ipsEndPoints = ipGlobalProperties.GetActiveTcpListeners();

                // The search moves up from startPort against one snapshot of the active TCP
                // listeners. Example: with listeners on 8000 and 8001, a start of 8000 returns
                // 8002.
                do
                {
                    if (!portFree)
                    {
                        portStartIndex++;
                        portFree = true;
                    }

                    foreach (IPEndPoint ipEndPoint in ipsEndPoints)
                    {
                        if (ipEndPoint.Port == portStartIndex)
                        {
                            portFree = false;
                            break;
                        }
                    }
                }
                while (!portFree && portStartIndex < System.Net.IPEndPoint.MaxPort);

                // If the scan reaches IPEndPoint.MaxPort (65535) and that port is also busy, it
                // throws; the message is printed to the console and the exception rethrown.
                if (!portFree)
                    throw new System.ApplicationException("没有找到可用的TCP端口。");

                return portStartIndex;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                throw;
            }
        }
#region Disk and Paths

        // 格式化主机size
        public static double SizeParse(string s)
        {
            double M = 1048576;
            double G = M * 1024;
            double T = G * 1024;
            // The last character picks a binary unit: "20G" gives 20 × 1073741824 = 21474836480
            // bytes. Any other last character, including a digit, gives a 10 GiB default, and an
            // empty string makes Substring throw.
            switch (s.Substring(s.Length - 1, 1))
            {
                case "T":
                    return double.Parse(s.TrimEnd('T')) * T;
                case "G":
                    return double.Parse(s.TrimEnd('G')) * G;
                case "M":
                    return double.Parse(s.TrimEnd('M')) * M;
                default:
                    return 10 * G;
            }
        }

        // 格式化主机size
        public static int GetSizeInGB(double size)
        {
            long M = 1048576;
            long G = M * 1024;
            // The size is truncated to whole MiB, 4 MiB are added, and the result is rounded up to
            // whole GiB with a minimum of 1. Example: exactly 10 GiB is 10240 MiB, plus 4 gives
            // 10244, and 10244 / 1024 = 10.004, so 11. Zero bytes give 1.
            long sizeMB = (long)(size / M);

            // VHD格式还会有两段常数大小的空间
            sizeMB += 4;
            double flt_G = sizeMB / 1024.0;
            int int_G = (int)Math.Ceiling(flt_G);
            return int_G<1?1:int_G;
        }

        public static bool IsFreeSpaceEn(string path, double StoreSize)
        {
            string pathRoot = System.IO.Path.GetPathRoot(path);
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            long util = 1024L * 1024L * 1024L;
            foreach (DriveInfo d in allDrives)
            {
                if (d.Name == pathRoot)
                {
                    // The check fails only when free space falls short of StoreSize by more than 2
                    // GiB. A root that matches no drive, such as the empty root of a relative
                    // path, returns true.
                    if (d.AvailableFreeSpace < StoreSize - 2 * util)
                    {
                        return false;
                    }
                    break;
                }
            }
            return true;
        }

        public static void WriteStartBat(string dir, string ip, string taskname)
        {
            string start = "@echo off\r\n";
            start += string.Format("set dir={0}\\windows-client\\ \r\n", BatSafe(dir));
            start += string.Format("start /d \"%dir%\" DorleTia.exe {0} {1} \r\n", BatSafe(ip), BatSafe(taskname));
            start += "exit";

            // The batch file is written relative to the current directory and replaces any
            // existing start.bat there; it starts the client executable from <dir>\windows-client\
            // with ip and taskname as its arguments.
            System.IO.File.WriteAllText(@".\windows-client\start.bat", start);
        }

        // 去掉批处理中有特殊含义的字符
        private static string BatSafe(string s)
        {
            if (s == null)
                return s;
            // Characters are removed, not escaped, so a&b becomes ab; null is returned as it is.
            foreach (char ch in new char[] { '\r', '\n', '&', '|', '<', '>', '^', '"', '%' })
            {
                s = s.Replace(ch.ToString(), "");
            }
            return s;
        }

        public static string FormatSize(double size)
        {
            double G = 1024*1024*1024;
            string unit = "G";
            SizeUnit su = SizeUnit.SIZE_GB;
            // Below 1 GiB the size is shown in MiB, otherwise in GiB, with one decimal: 536870912
            // gives "512.0M" and 3221225472 gives "3.0G".
            if(size < G)
            {
                unit = "M";
                su = SizeUnit.SIZE_MB;
            }
            size = ConvertSize(size, su);
            return String.Format("{0:0.0}{1}", size, unit);
        }
#endregion
        public static double ConvertSize(double size, SizeUnit su = SizeUnit.SIZE_B)
        {
            // An out-of-range unit falls back to SIZE_B, which divides by 2^0 and leaves byte
            // counts as they are; SIZE_KB..SIZE_EB divide by 2^10..2^60.
            if (su > SizeUnit.SIZE_EB || (int)su <=1)
                su = SizeUnit.SIZE_B;
            // The result is rounded to one decimal: 1610612736 with SIZE_GB gives 1.5. Math.Round
            // rounds midpoints to even, so 0.25 gives 0.2.
            return Math.Round(size / Math.Pow(2, (int)su), 1);
        }
    }
}
