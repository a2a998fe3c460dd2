/*
 * Runs on the source Windows machine and asks the BeltaRia host named on the command line for the
 * jobs of a task. For each job it sends the disk's first sector and length, formats each listed
 * volume remotely from its own boot sectors, and streams the volume's directory tree and file
 * contents to the host's FileService. Entries collect in a static batch that Add fills and Flush
 * sends; files larger than ChunkBytes are sent separately in chunks after a flush. Per-job byte
 * counters drive the percentage reported after each flush. A failed job is reported and the
 * remaining jobs still run; the exit code is 1 if any job failed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Microsoft.Win32.SafeHandles;
using DorleTia.ServiceReferenceFile;

namespace DorleTia
{
    /// <summary>
    /// DorleTia.exe &lt;hostIP&gt; &lt;task name&gt;: clones this Windows machine's volumes into the
    /// images of a BeltaRia task through BeltaRia's FileService. Progress and errors go to
    /// UpdateProgress; "Error: ..." fails the job.
    /// </summary>
    class Program
    {
        /// <summary>
        /// A batch is sent once it holds 500 entries or 32 MiB of file data, whichever comes first;
        /// entries without data count only toward the 500.
        /// </summary>
        const int BatchCount = 500;
        const long BatchBytes = 32L * 1024 * 1024;  // data in one UploadDisks call
        /// <summary>
        /// Those larger files are also sent in chunks of this size, so no single call carries more
        /// than 4 MiB of one file.
        /// </summary>
        const int ChunkBytes = 4 * 1024 * 1024;     // bigger files go by UploadDisk in chunks

        /// <summary>
        /// Replaced through NewClient when a job fails on a faulted channel, since a faulted WCF
        /// client cannot be used again.
        /// </summary>
        static FilesLoadClient client;
        static string host;
        static string jobid;
        /// <summary>
        /// Shared by all the methods below and reset by CloneImage for each job: sentBytes counts
        /// flushed and chunked data, totalBytes the used space of the job's volumes.
        /// </summary>
        static List<FileDiskInfo> batch = new List<FileDiskInfo>();
        static long batchBytes, sentBytes, totalBytes;

        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: {0}.exe <hostIP> <task name>", Properties.Resources.app);
                return 1;
            }
            host = args[0];
            client = NewClient();
            List<FileDiskInfo> jobs;
            try
            {
                // Null means the host has no task of that name; an exception means the host could
                // not be reached.
                jobs = client.GetCloneInfo(args[1]);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Cannot reach {0}: {1}", client.Endpoint.Address, ex.Message);
                return 1;
            }
            if (jobs == null)
            {
                Console.WriteLine("No task {0} at {1}", args[1], host);
                return 1;
            }
            int ret = 0;
            // Jobs run one after another; a failed job is reported and the next one still runs.
            foreach (FileDiskInfo job in jobs)
            {
                jobid = job.jobid;
                try
                {
                    CloneImage(job);
                    Console.WriteLine("{0}: done", jobid);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("{0}: {1}", jobid, ex);
                    // A faulted channel is replaced first so that the error report can still be
                    // sent.
                    if (client.State == CommunicationState.Faulted)
                        client = NewClient();
                    client.UpdateProgress(jobid, "Error: " + ex.Message);
                    ret = 1;
                }
            }
            client.Close();
            return ret;
        }

        /// <summary>
        /// The App.config endpoint, with the host IP given on the command line.
        /// </summary>
        static FilesLoadClient NewClient()
        {
            FilesLoadClient c = new FilesLoadClient();
            // Only the host is replaced; the scheme, port and path stay as in App.config.
            c.Endpoint.Address = new EndpointAddress(new UriBuilder(c.Endpoint.Address.Uri) { Host = host }.Uri);
            return c;
        }

        static void CloneImage(FileDiskInfo job)
        {
            batch.Clear();
            // Clearing here means entries or counts left by a failed job do not carry over into
            // the next one.
            batchBytes = sentBytes = totalBytes = 0;

            // The source partition index of each volume ("C:"); the image's volumes are on one disk.
            Dictionary<string, int> parts = new Dictionary<string, int>();
            int disk = 0;
            foreach (string vol in job.volumelist)
            {
                using (SafeFileHandle h = OpenRaw(@"\\.\" + vol, 0))
                {
                    // The device number structure holds the disk number at offset 4 and the
                    // 1-based partition number at offset 8, which is made 0-based for the service.
                    byte[] sdn = Ioctl(h, IOCTL_STORAGE_GET_DEVICE_NUMBER, 12);
                    disk = BitConverter.ToInt32(sdn, 4);
                    parts[vol] = BitConverter.ToInt32(sdn, 8) - 1;
                }
                DriveInfo di = new DriveInfo(vol);
                // Used space on each volume; the sum is what the progress percentage is measured
                // against.
                totalBytes += di.TotalSize - di.TotalFreeSpace;
            }

            FileDiskInfo img = new FileDiskInfo { jobid = jobid, vdformat = job.vdformat };
            // The disk of the last volume read; the image gets that disk's first 512-byte sector
            // and its length in bytes.
            using (FileStream fs = new FileStream(OpenRaw(@"\\.\PhysicalDrive" + disk, 0), FileAccess.Read))
            {
                img.data = Read(fs, 512);
                img.imgsize = BitConverter.ToInt64(Ioctl(fs.SafeFileHandle, IOCTL_DISK_GET_LENGTH_INFO, 8), 0);
            }
            // The image must be set up before any volume is formatted in it.
            if (client.InitImageRemote(img) != "OK")
                throw new Exception("InitImageRemote failed");

            foreach (KeyValuePair<string, int> p in parts)
                CloneVolume(p.Key, p.Value);

            // For a system directory on C:, the root becomes C:, which matches only a volume key
            // written the same way.
            string sys = Path.GetPathRoot(Environment.SystemDirectory).TrimEnd('\\').ToUpper();
            if (parts.ContainsKey(sys))
                Console.WriteLine("InitVirtEnvRemote: {0}", client.InitVirtEnvRemote(parts[sys], jobid));
            // Called for every job, after all of its volumes have been copied.
            client.FixBCDFileRemote(jobid);
        }

        static void CloneVolume(string vol, int partIndex)
        {
            string root = vol + "\\";
            // The target partition is formatted using the source volume's label, boot sectors and
            // root security descriptor.
            FileDiskInfo fmt = new FileDiskInfo { jobid = jobid, partIndex = partIndex, VolumeLabel = new DriveInfo(vol).VolumeLabel };
            using (FileStream fs = new FileStream(OpenRaw(@"\\.\" + vol, 0), FileAccess.Read))
                fmt.data = Read(fs, 8192);  // the NTFS boot sectors with their boot code
            fmt.securityDescriptorByte = Directory.GetAccessControl(root).GetSecurityDescriptorBinaryForm();
            if (client.FormatDrive(fmt) != "OK")
                throw new Exception("FormatDrive " + vol + " failed");

            // Every entry of this volume is flushed before the next volume is formatted.
            CopyDir(root, partIndex);
            Flush();
        }

        static void CopyDir(string dir, int partIndex)
        {
            // Subfolders come before files, and each subfolder is written before its contents.
            foreach (string d in Directory.GetDirectories(dir))
            {
                try
                {
                    DirectoryInfo di = new DirectoryInfo(d);
                    FileDiskInfo fdi = Entry(di, partIndex, 2);
                    fdi.rsdcode = Directory.GetAccessControl(d).GetSecurityDescriptorBinaryForm();
                    // A reparse-point folder is sent once with its tag and data and is not
                    // entered.
                    if ((di.Attributes & FileAttributes.ReparsePoint) != 0)
                    {
                        // A junction is copied as itself, not followed.
                        using (SafeFileHandle h = OpenRaw(d, FILE_FLAG_BACKUP_SEMANTICS | FILE_FLAG_OPEN_REPARSE_POINT))
                        {
                            byte[] rp = Ioctl(h, FSCTL_GET_REPARSE_POINT, 16 * 1024);
                            // The reparse buffer holds the tag at offset 0 and the data length at
                            // offset 4, with the data starting at offset 8.
                            fdi.tag = BitConverter.ToInt32(rp, 0);
                            fdi.content = new byte[BitConverter.ToUInt16(rp, 4)];
                            Array.Copy(rp, 8, fdi.content, 0, fdi.content.Length);
                        }
                        Add(fdi, 0);
                        continue;
                    }
                    Add(fdi, 0);
                    CopyDir(d, partIndex);
                    Add(Entry(di, partIndex, 3), 0);  // its times, now that its contents are written
                }
                catch (UnauthorizedAccessException ex)
                {
                    // Only access errors skip a folder; any other error ends the job.
                    Console.WriteLine("skip {0}: {1}", d, ex.Message);
                }
            }
            foreach (string f in Directory.GetFiles(dir))
            {
                try
                {
                    FileInfo fi = new FileInfo(f);
                    FileDiskInfo fdi = Entry(fi, partIndex, 1);
                    fdi.length = fi.Length;
                    // Files carry their descriptor in securityDescriptorByte, while folders use
                    // rsdcode.
                    fdi.securityDescriptorByte = File.GetAccessControl(f).GetSecurityDescriptorBinaryForm();
                    SendFile(fdi, f);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    // files in use, such as the page file, are left out
                    Console.WriteLine("skip {0}: {1}", f, ex.Message);
                }
            }
        }

        /// <summary>
        /// fdtype is 1 for a file, 2 for a folder before its contents and 3 for the same folder
        /// after them; ChangeTime takes the last write time.
        /// </summary>
        static FileDiskInfo Entry(FileSystemInfo fi, int partIndex, int fdtype)
        {
            return new FileDiskInfo
            {
                jobid = jobid,
                partIndex = partIndex,
                fdtype = fdtype,
                filename = fi.FullName.Substring(2),  // "C:\Windows" -> "\Windows"
                fileAttrs = fi.Attributes,
                windowsFileInformation = new WindowsFileInformation
                {
                    CreationTime = fi.CreationTimeUtc,
                    LastAccessTime = fi.LastAccessTimeUtc,
                    LastWriteTime = fi.LastWriteTimeUtc,
                    ChangeTime = fi.LastWriteTimeUtc,
                    FileAttributes = fi.Attributes
                }
            };
        }

        static void SendFile(FileDiskInfo fdi, string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // Files up to 4 MiB go whole into the batch, and their bytes can trigger a flush.
                if (fdi.length <= ChunkBytes)
                {
                    fdi.data = Read(fs, (int)fdi.length);
                    Add(fdi, fdi.data.Length);
                    return;
                }
                Flush();  // its folder must exist first
                // offset is never advanced here; the loop moves on only through the record
                // UploadDisk returns, and a read of 0 bytes ends it early.
                while (fdi.offset < fdi.length)
                {
                    fdi.data = Read(fs, (int)Math.Min(ChunkBytes, fdi.length - fdi.offset));
                    if (fdi.data.Length == 0)
                        break;
                    // Chunked bytes are counted toward progress directly, since they never pass
                    // through the batch.
                    sentBytes += fdi.data.Length;
                    fdi = client.UploadDisk(fdi);
                }
            }
        }

        static void Add(FileDiskInfo fdi, long bytes)
        {
            batch.Add(fdi);
            batchBytes += bytes;
            if (batch.Count >= BatchCount || batchBytes >= BatchBytes)
                Flush();
        }

        static void Flush()
        {
            // An empty batch sends nothing and reports no progress.
            if (batch.Count == 0)
                return;
            if (client.UploadDisks(batch) != "OK")
                throw new Exception("UploadDisks failed");
            // Progress example: 50 MiB sent of 200 MiB used gives 25%; a totalBytes of 0 is
            // treated as 1 so the division never fails.
            sentBytes += batchBytes;
            batch.Clear();
            batchBytes = 0;
            // never "100%": FixBCDFileRemote says that
            client.UpdateProgress(jobid, string.Format("{0}%", Math.Min(99, sentBytes * 100 / Math.Max(1, totalBytes))));
        }

        /// <summary>
        /// Reads until count bytes are in or the stream ends, then returns a shorter array: a
        /// 512-byte request with 300 bytes left gives 300.
        /// </summary>
        static byte[] Read(Stream s, int count)
        {
            byte[] buf = new byte[count];
            int n = 0, r;
            while (n < count && (r = s.Read(buf, n, count - n)) > 0)
                n += r;
            if (n < count)
                Array.Resize(ref buf, n);
            return buf;
        }

        #region raw volumes (Win32)
        const int IOCTL_STORAGE_GET_DEVICE_NUMBER = 0x2D1080;
        const int IOCTL_DISK_GET_LENGTH_INFO = 0x7405C;
        const int FSCTL_GET_REPARSE_POINT = 0x900A8;
        const int FILE_FLAG_BACKUP_SEMANTICS = 0x02000000;
        const int FILE_FLAG_OPEN_REPARSE_POINT = 0x00200000;

        static SafeFileHandle OpenRaw(string path, int flags)
        {
            // GENERIC_READ, FILE_SHARE_READ | FILE_SHARE_WRITE, OPEN_EXISTING
            SafeFileHandle h = CreateFile(path, 0x80000000, 3, IntPtr.Zero, 3, flags, IntPtr.Zero);
            // The Win32 error is read right after the call, which works because SetLastError is
            // declared on the import.
            if (h.IsInvalid)
                throw new IOException(path + ": " + new Win32Exception(Marshal.GetLastWin32Error()).Message);
            return h;
        }

        /// <summary>
        /// An output-only control call with no input buffer; the buffer is returned whole, whatever
        /// byte count the call reports.
        /// </summary>
        static byte[] Ioctl(SafeFileHandle h, int code, int size)
        {
            byte[] buf = new byte[size];
            int n;
            if (!DeviceIoControl(h, code, IntPtr.Zero, 0, buf, size, out n, IntPtr.Zero))
                throw new Win32Exception(Marshal.GetLastWin32Error());
            return buf;
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern SafeFileHandle CreateFile(string name, uint access, int share, IntPtr security, int creation, int flags, IntPtr template);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool DeviceIoControl(SafeFileHandle h, int code, IntPtr inBuf, int inSize, byte[] outBuf, int outSize, out int returned, IntPtr overlapped);
        #endregion
    }
}
