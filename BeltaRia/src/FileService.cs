/*
 * Receives files, directory entries and whole disk images from remote clients and writes them
 * either to plain files or into NTFS volumes inside virtual disk images. Every request finds its
 * JobItem through the TaskMgr singleton, by file name or by job id, and the job supplies the image
 * path, its format and the mapping from client partition index to logical volume. Opened images
 * are cached in TaskMgr.vhds by path: openVhd adds an entry and closeVhd disposes and removes it.
 * That cache is shared by every method here, so an image opened by one call is reused by later
 * calls until something closes it. A typical job runs InitImageRemote, then FormatDrive for each
 * partition, then the upload and metadata calls, then FixBCDFileRemote, which marks the job
 * finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;


using DiscUtils.Ntfs;
using DiscUtils;
using DiscUtils.Core.WindowsSecurity.AccessControl;
using BeltaRia.Tasks;
using BeltaRia.Util;

namespace BeltaRia
{
  public class FileService : IFilesLoad
  {
    /// <summary>
    /// Maps a source file id to the first path created for it, so that later entries with the same
    /// id in CopyDir2Server become hard links to that path. Entries stay for the lifetime of this
    /// instance.
    /// </summary>
    private Dictionary<long, string> _uniqueFiles = new Dictionary<long, string>();

    private TaskMgr tm = TaskMgr.Instance();

    #region old

    /// <summary>
    /// Lists only the files directly inside FILE_PATH, without subdirectories. If the folder does
    /// not exist, the list comes back empty instead of an exception being thrown.
    /// </summary>
    public List<FileDiskInfo> GetFilesList()
    {
      string path = Properties.Resources.FILE_PATH;
      List<FileDiskInfo> fileList = new List<FileDiskInfo>();
      if (Directory.Exists(path))
      {
        String[] files = Directory.GetFiles(path);
        foreach (String file in files)
        {
          FileInfo fi = new FileInfo(file);
          fileList.Add(new FileDiskInfo()
          {
            filename = fi.Name,
            length = fi.Length,
            createtime = fi.CreationTime
          });
        }
      }
      return fileList;
    }

    public FileDiskInfo GetFiles(string fileName)
    {
      // The requested name is joined to the folder as it is given, so any "..", rooted path or
      // other escape from the folder is caught by isInsideFolder and not here.
      string path = Properties.Resources.FILE_PATH + "/" + fileName;
      // The file is opened only to read its current length. Since File.Exists has already passed,
      // OpenOrCreate opens the existing file. The length goes back in offset so a client can
      // resume an upload at that point.
      if (isInsideFolder(Properties.Resources.FILE_PATH, path) && File.Exists(path))
      {
        FileStream fs = new FileStream(path, FileMode.OpenOrCreate);

        FileDiskInfo f = new FileDiskInfo();
        f.filename = fileName;
        f.offset = fs.Length;
        fs.Close();
        return f;
      }
      else
        return null;
    }

    /// <summary>
    /// Both paths are made absolute before comparing, and the base gets a trailing separator. For
    /// base "files" and path "files/a.txt" the full path is longer and starts with the root, so the
    /// result is true. "files/../x" resolves outside the root, and "files/" has the same length as
    /// the root; both give false. A malformed path makes GetFullPath throw, which also gives false.
    /// </summary>
    private static bool isInsideFolder(string baseFolder, string path)
    {
      try
      {
        string root = Path.GetFullPath(baseFolder + "/");
        string full = Path.GetFullPath(path);
        return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
      }
      catch (Exception)
      {
        return false;
      }
    }

    public FileDiskInfo UploadFile(FileDiskInfo file)
    {
      Console.WriteLine("UploadFile");
      TaskMgr tm = TaskMgr.Instance();
      JobItem ji = new JobItem();
      if (tm != null)
      {
        ji = tm.GetJobItemByFile(file.filename);
      }

      if (ji == null)
      {
        return null;
      }

      // The write goes to the job's own filepath and not to the name the client sent, so the
      // client's filename only selects the job.
      string path = ji.filepath;

      LogHelper.Info("保存的文件：" + path);

      using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate))
      {
        // Chunks can come in at any offset. Offset 4096 with 1024 bytes writes bytes 4096 through
        // 5119. The reply carries the file's total length, not pos plus the chunk size, and data
        // is cleared so the chunk is not echoed back.
        long pos = file.offset;
        fs.Seek(pos, SeekOrigin.Begin);
        fs.Write(file.data, 0, file.data.Length);

        file.offset = fs.Length;
        file.data = null;
      }
      return file;
    }

    public FileDiskInfo UploadDisk(FileDiskInfo disk)
    {
      Console.WriteLine("UploadDisk");

      // getNtfsByID leaves the image open in the shared cache, so chunks that follow reuse the
      // same disk.
      NtfsFileSystem destNtfs = getNtfsByID(disk.partIndex, disk.jobid);

      using (Stream inStream = destNtfs.OpenFile(disk.filename, FileMode.OpenOrCreate, FileAccess.ReadWrite))
      {
        long pos = disk.offset;
        inStream.Seek(pos, SeekOrigin.Begin);
        inStream.Write(disk.data, 0, disk.data.Length);
        disk.offset = inStream.Length;
        disk.data = null;
      }

      // Metadata is applied only once the write position reaches the declared total length. With
      // length 10000 and 4096-byte chunks, that happens after the third chunk, when offset becomes
      // 10000.
      if (disk.offset == disk.length)
      {
        setMetaData(destNtfs, disk);
      }
      return disk;
    }

    #endregion old

    /// <summary>
    /// Returns null when the task is unknown and an empty list when the task has no jobs, so
    /// callers can tell the two cases apart. Each entry starts at offset 0 and carries only the
    /// image's file name, not its full path.
    /// </summary>
    public List<FileDiskInfo> GetCloneInfo(string taskname)
    {
      List<FileDiskInfo> fileList = new List<FileDiskInfo>();
      TaskMgr tm = TaskMgr.Instance();

      TaskItem task = tm.GetTaskByName(taskname);
      if (task == null)
      {
        LogHelper.Debug("No Task found : " + taskname);
        return null;
      }
      foreach (JobItem ji in task.JobList)
      {
        FileDiskInfo fi = new FileDiskInfo();
        fi.filename = System.IO.Path.GetFileName(ji.filepath);
        fi.offset = 0;
        fi.vdformat = ji.format;
        fi.volumelist = ji.volumelist;
        fi.jobid = ji.GetJobName();

        fileList.Add(fi);
      }
      return fileList;
    }

    public string InitImageRemote(FileDiskInfo fdi)
    {
      TaskMgr tm = TaskMgr.Instance();
      JobItem ji = new JobItem();
      if (tm != null)
      {
        ji = tm.GetJobItemByID(fdi.jobid);
      }

      if (ji == null)
      {
        return "ERROR";
      }
      try
      {
        ji.vhdsize = fdi.imgsize;
        double size = 0;

        // RAW images are sized from each partition's OriginTotalSpace and VHD images from Size.
        // For example, RAW partitions of 50 and 30 give 80. Any other format string adds nothing
        // and leaves size at 0.
        foreach (PartInfo pi in ji.partlist)
        {
          if (fdi.vdformat == "RAW")
          {
            size = size + pi.OriginTotalSpace;
          }
          else if (fdi.vdformat == "VHD")
          {
            size = size + pi.Size;
          }

        }

        // FileMode.Create builds the image from scratch at the job's path, so an existing file
        // there is replaced.
        DiskMgr dm = new DiskMgr(ji.filepath, FileMode.Create, size, fdi.vdformat, null, null);
        dm.InitImageByServer(size, true, fdi.data, ji);

      }
      catch (Exception ex)
      {
        LogHelper.Error("Fail to InitImageRemote.", ex);
        return "ERROR";
      }

      return "OK";
    }

    public string FormatDrive(FileDiskInfo fdi)
    {
      string result = "";

      JobItem ji = null;
      TaskMgr tm = TaskMgr.Instance();
      if (tm != null)
      {
        ji = tm.GetJobItemByID(fdi.jobid);
      }

      if (ji == null)
      {
        // A missing job gives null here, while a formatting failure gives "ERROR".
        return null;
      }
      try
      {
        VirtualDisk vDisk_NEW = openVhd(ji.filepath, ji.format);
        VolumeManager volumeMgrNew = new VolumeManager(vDisk_NEW);

        // The client's partition index goes through partindexs to reach the logical volume. Client
        // index 0 might map to volume 2 if the job's first cloned partition is the third volume in
        // the image.
        int partIndex = ji.partindexs[fdi.partIndex];
        // fdi.data is passed as the third argument of Format. The root directory's security
        // descriptor then comes from the client's raw bytes, starting at offset 0.
        NtfsFileSystem destNtfs = NtfsFileSystem.Format(volumeMgrNew.GetLogicalVolumes()[partIndex], fdi.VolumeLabel, fdi.data);
        RawSecurityDescriptor secDesc = new RawSecurityDescriptor(fdi.securityDescriptorByte, 0);
        destNtfs.SetSecurity("\\", secDesc);

        ji.WindowCloneMsg = "Format OK";
        result = "OK";
      }
      catch (Exception ex)
      {
        LogHelper.Error("Format partindex :" + fdi.partIndex + " ERROR  :" + ex.Message);

        // The job is marked failed so its status shows the formatting error to anyone polling it.
        ji.Status = JobStatus.JS_FAILED;
        ji.errorMsg = "Format ERROR";

        result = "ERROR";
      }
      // The image is closed whether formatting succeeded or not, so the next call reopens it from
      // disk.
      closeVhd(ji.filepath);

      return result;
    }

    private VirtualDisk openVhd(string filepath, string format)
    {
      VirtualDisk d;
      TaskMgr tm = TaskMgr.Instance();

      if (tm.vhds.TryGetValue(filepath, out d))
      {
        return d;
      }
      else
      {
        try
        {
          // RAW images are opened with an explicit type. For other formats, the type is left to
          // OpenDisk to work out from the file. If opening fails, the error is logged and rethrown
          // and nothing is cached.
          if (format == "RAW")
          {
            d = VirtualDisk.OpenDisk(filepath, "RAW", FileAccess.ReadWrite, null, null);
          }
          else
          {
            d = VirtualDisk.OpenDisk(filepath, FileAccess.ReadWrite);
          }
        }
        catch (Exception ex)
        {
          LogHelper.Info("OpenVhd error:" + ex.Message);
          throw;
        }

        tm.vhds.Add(filepath, d);
        return d;
      }
    }

    private void closeVhd(string filepath)
    {
      VirtualDisk d;
      TaskMgr tm = TaskMgr.Instance();

      // Closing a path that is not cached only logs a message, so calling this twice is harmless.
      if (tm.vhds.TryGetValue(filepath, out d))
      {
        d.Dispose();
        tm.vhds.Remove(filepath);
        LogHelper.Debug("CloseVhd end: " + filepath);
      }
      else
      {
        LogHelper.Debug("CloseVhd : not found  " + filepath);
      }
    }

    #region old

    /// <summary>
    /// Looks up the job by image file name and opens the NTFS volume mapped from partIndex. The
    /// image stays cached for later calls. On a failure after the image opens, the job is marked
    /// failed, the image is closed and null is returned.
    /// </summary>
    private NtfsFileSystem getNtfsByFile(int partIndex, string file)
    {
      TaskMgr tm = TaskMgr.Instance();
      JobItem ji = new JobItem();
      if (tm != null)
      {
        ji = tm.GetJobItemByFile(file);
      }

      if (ji == null)
        return null;

      VirtualDisk vd = openVhd(ji.filepath, ji.format);
      try
      {
        VolumeManager volumeMgr = new VolumeManager(vd);
        LogicalVolumeInfo[] logVols = volumeMgr.GetLogicalVolumes();
        int destpartIndex = ji.partindexs[partIndex];
        NtfsFileSystem destNtfs = new NtfsFileSystem(logVols[destpartIndex].Open());

        return destNtfs;
      }
      catch (Exception ex)
      {
        ji.Status = JobStatus.JS_FAILED;
        ji.errorMsg = "OpenVhd ERROR";
        LogHelper.Error("OpenVhd ERROR: file :" + file + " ex:" + ex.Message);
        closeVhd(ji.filepath);
        return null;
      }
    }

    #endregion old

    /// <summary>
    /// Unlike getNtfsByFile, this has no catch, so open or index errors reach the caller.
    /// UploadFiles and UploadDisks turn them into "ERROR". A job id that is not found gives null.
    /// </summary>
    private NtfsFileSystem getNtfsByID(int partIndex, string jobID)
    {
      TaskMgr tm = TaskMgr.Instance();
      JobItem ji = new JobItem();
      if (tm != null)
      {
        ji = tm.GetJobItemByID(jobID);
      }

      if (ji == null)
        return null;

      VirtualDisk vd = openVhd(ji.filepath, ji.format);
      VolumeManager volumeMgr = new VolumeManager(vd);
      LogicalVolumeInfo[] logVols = volumeMgr.GetLogicalVolumes();
      NtfsFileSystem destNtfs = new NtfsFileSystem(logVols[ji.partindexs[partIndex]].Open());

      return destNtfs;
    }

    #region v1.2.1

    /// <summary>
    /// Recreates one directory in the first physical volume of the image, or links it to an earlier
    /// one. The image is opened and then always closed in finally. Returns true only when a new
    /// directory was created.
    /// </summary>
    public

  bool CopyDir2Server(string diskfile, string dir, int hardLinkCount, long fileId,
        FileAttributes attributes, string shortname,
        WindowsFileInformation fileStandardInformation)
    {
      TaskMgr tm = TaskMgr.Instance();
      JobItem ji = new JobItem();
      if (tm != null)
      {
        ji = tm.GetJobItemByFile(diskfile);
      }

      if (ji == null)
        return false;

      VirtualDisk vd = openVhd(ji.filepath, ji.format);
      VolumeManager volumeMgr = new VolumeManager(vd);
      PhysicalVolumeInfo[] phyVols = volumeMgr.GetPhysicalVolumes();
      NtfsFileSystem destNtfs = new NtfsFileSystem(phyVols[0].Open());
      bool newdir = false;

      try
      {
        // linkCount counts the names still expected for this id after the one being created now.
        int linkCount = hardLinkCount - 1;
        string directory = dir;
        // If this file id was seen before, the entry becomes a hard link to the recorded path
        // instead of a new directory.
        if (_uniqueFiles.ContainsKey(fileId))
        {
          destNtfs.CreateHardLink(_uniqueFiles[fileId], directory);
        }
        else
        {
          destNtfs.CreateDirectory(directory);
          newdir = true;
        }
        string shortName = shortname;
        // A short name is set only when it is present and differs from the long name. A failure
        // here is logged as a warning and does not stop the copy. Either way it counts as one of
        // the remaining names.
        if (!string.IsNullOrEmpty(shortName) && shortName != directory)
        {
          try
          {
            destNtfs.SetShortName(directory, shortName);
          }
          catch (Exception ex)
          {
            LogHelper.Warn("CopyDir2Server", ex);
          }
          linkCount--;
        }
        // The path is remembered only if more names will follow. hardLinkCount 3 with a short name
        // leaves linkCount 1, so it is recorded. hardLinkCount 2 with a short name leaves 0, so it
        // is not.
        if (newdir)
        {
          if (linkCount > 0)
          {
            _uniqueFiles[fileId] = directory;
          }
        }

        destNtfs.SetFileStandardInformation(directory, fileStandardInformation);
      }
      finally
      {
        closeVhd(ji.filepath);
      }

      return newdir;
    }

    public void CreateHardLinkRemote(int partIndex, string filepath, string refPath, string dir)
    {
      // Each of these Remote helpers opens the volume through getNtfsByFile, runs one NTFS
      // operation, logs and rethrows on failure, and leaves the image in the cache for the next
      // call.
      NtfsFileSystem destNtfs = getNtfsByFile(partIndex, filepath);
      try
      {
        destNtfs.CreateHardLink(refPath, dir);
      }
      catch (Exception ex)
      {
        LogHelper.Error("CreateHardLink:" + dir + " " + refPath + "  " + ex.Message);
        throw;
      }
      return;
    }

    public void CreateDirectoryRemote(int partIndex, string filepath, string dir)
    {
      NtfsFileSystem destNtfs = getNtfsByFile(partIndex, filepath);
      try
      {
        destNtfs.CreateDirectory(dir);
      }
      catch (Exception ex)
      {
        LogHelper.Error("CreateDirectory:" + dir + "    " + ex.Message);
        throw;
      }

      return;
    }

    public void SetAttributesRemote(int partIndex, string filepath, string dir, FileAttributes fileAttrs)
    {

      NtfsFileSystem destNtfs = getNtfsByFile(partIndex, filepath);
      try
      {
        destNtfs.SetAttributes(dir, fileAttrs);
      }
      catch (Exception ex)
      {
        LogHelper.Error("SetAttributes:" + dir + "    " + ex.Message);
        throw;
      }

      return;
    }

    public void SetReparsePointRemote(int partIndex, string filepath, string dir, byte[] Content, int Tag)
    {

      NtfsFileSystem destNtfs = getNtfsByFile(partIndex, filepath);
      try
      {
        ReparsePoint rePoint = new ReparsePoint(Tag, Content);
        destNtfs.SetReparsePoint(dir, rePoint);
      }
      catch (Exception ex)
      {
        LogHelper.Error("SetReparsePoint:" + dir + "   " + ex.Message);
        throw;
      }

      return;
    }

    public void SetSecurityRemote(int partIndex, string filepath, string dir, byte[] rsdcode)
    {

      NtfsFileSystem destNtfs = getNtfsByFile(partIndex, filepath);
      try
      {
        // The descriptor is parsed from the client's raw bytes starting at offset 0, so the bytes
        // must hold a complete self-relative descriptor.
        RawSecurityDescriptor rsdDir_NEW = new RawSecurityDescriptor(rsdcode, 0);
        destNtfs.SetSecurity(dir, rsdDir_NEW);

      }
      catch (Exception ex)
      {
        LogHelper.Error("SetSecurity:" + dir + "    " + ex.Message);
        throw;
      }
      return;

    }

    public void SetShortNameRemote(int partIndex, string filepath, string dir, string shortName)
    {
      NtfsFileSystem destNtfs = getNtfsByFile(partIndex, filepath);
      try
      {
        // Unlike the other Remote helpers, a short name failure is logged at debug level and
        // swallowed, so the caller always sees success.
        destNtfs.SetShortName(dir, shortName);

      }
      catch (Exception ex)
      {
        LogHelper.Debug("SetShortName:" + dir + "  " + shortName + "   " + ex.Message);
        return;
      }
      return;
    }

    public void SetFileStandardInformationRemote(int partIndex, string filepath, string dir,
        WindowsFileInformation windowsFileInformation)
    {
      NtfsFileSystem destNtfs = getNtfsByFile(partIndex, filepath);
      try
      {
        destNtfs.SetFileStandardInformation(dir, windowsFileInformation);

      }
      catch (Exception ex)
      {
        LogHelper.Error("SetFileStandardInformation:" + dir + "  " + ex.Message);
        throw;
      }

      return;
    }

    public void FixBCDFileRemote(string jobid)
    {

      TaskMgr tm = TaskMgr.Instance();
      JobItem ji = null;
      if (tm != null)
      {
        ji = tm.GetJobItemByID(jobid);
      }

      if (ji == null)
      {
        LogHelper.Debug("jobid null");
        return;
      }

      // The whole image is used here, not a single partition, because the fixes go through the
      // VolumeManager.
      VirtualDisk vd = openVhd(ji.filepath, ji.format);

      VolumeManager volumeMgr = new VolumeManager(vd);

      try
      {
        // The job becomes finished only after both steps succeed. If either throws, the image is
        // still closed in finally, the status stays as it was and the exception reaches the
        // caller.
        Clone.Fix_BCD_File(volumeMgr);
        Clone.RemoveAWSPVDriver(volumeMgr);
        LogHelper.Info("FixBCDFile Over");
        ji.WindowCloneMsg = "100%";
        ji.Status = JobStatus.JS_CLONE_FINISH;
      }
      finally
      {
        closeVhd(ji.filepath);
      }


    }

    public void UpdateProgress(string jobid, string progress)
    {

      JobItem ji = getJobItermByID(jobid);
      if (ji == null)
      {
        LogHelper.Debug("jobid null");
        return;
      }
      // Any progress text containing "Error:" marks the job failed and is kept as its error
      // message. Other text becomes the displayed clone progress.
      if (progress.Contains("Error:"))
      {
        ji.Status = JobStatus.JS_FAILED;
        ji.errorMsg = progress;
      }
      else
      {
        ji.WindowCloneMsg = progress;
      }

    }

    /// <summary>
    /// Returns null when TaskMgr has no job with this id. When there is no TaskMgr, the fresh empty
    /// JobItem is returned instead.
    /// </summary>
    internal JobItem getJobItermByID(string jobid)
    {
      TaskMgr tm = TaskMgr.Instance();
      JobItem ji = new JobItem();
      if (tm != null)
      {
        ji = tm.GetJobItemByID(jobid);
      }
      return ji;
    }
    public bool InitVirtEnvRemote(int partindex, string jobid)
    {
      LogHelper.Info("inject partindex:" + partindex + ",jobid:" + jobid);
      NtfsFileSystem destNtfs = getNtfsByID(partindex, jobid);
      if (destNtfs == null)
      {
        LogHelper.Info("inject not found the dest by jobid:" + jobid);
        return false;
      }
      Clone c = new Clone();
      // The driver folder is a relative path, so it resolves against the process's current working
      // directory.
      bool inject = c.InitVirtEnv("KVM", destNtfs, string.Format(@".\windows-client\drv\{0}", "KVM"));
      LogHelper.Info("InitVirtEnv Over");
      return inject;
    }

    public string UploadFiles(int partIndex, string jobid, FileDiskInfo[] files)
    {
      Console.WriteLine("UploadFiles");


      try
      {
        NtfsFileSystem destNtfs = getNtfsByID(partIndex, jobid);

        foreach (FileDiskInfo fdi in files)
        {
          // FileMode.Create truncates any existing file, so each entry must carry its whole
          // content in one piece and is written from position 0.
          using (Stream inStream = destNtfs.OpenFile(fdi.filename, FileMode.Create, FileAccess.ReadWrite))
          {
            inStream.Position = 0;
            inStream.Write(fdi.data, 0, fdi.data.Length);
          }
          setMetaData(destNtfs, fdi);
        }
      }
      catch (Exception ex)
      {
        LogHelper.Error("UploadFiles EX: " + ex.Message);
        return "ERROR";
      }

      return "OK";
    }

    /// <summary>
    /// Each metadata step has its own try, so one failure is logged and the remaining steps still
    /// run. Nothing is reported back to the caller. Attributes are applied last, after security,
    /// timestamps and short name.
    /// </summary>
    private void setMetaData(NtfsFileSystem destNtfs, FileDiskInfo fdi)
    {
      try
      {
        RawSecurityDescriptor secur = new RawSecurityDescriptor(fdi.securityDescriptorByte, 0);
        destNtfs.SetSecurity(fdi.filename, secur);
        LogHelper.Info("set SetSecurity ok");
      }
      catch (Exception ex)
      {
        LogHelper.Error("SetSecurity ex:" + ex.Message);
      }

      try
      {
        destNtfs.SetFileStandardInformation(fdi.filename, fdi.windowsFileInformation);
      }
      catch (Exception ex)
      {
        LogHelper.Error("SetFileStandardInformation ex:" + ex.Message);
      }

      if (!string.IsNullOrEmpty(fdi.shortName) && fdi.shortName != fdi.filename)
      {
        try
        {
          destNtfs.SetShortName(fdi.filename, fdi.shortName);
        }
        catch (Exception ex)
        {
          LogHelper.Error("SetShortName ex:" + ex.Message);
        }
      }

      try
      {
        destNtfs.SetAttributes(fdi.filename, fdi.fileAttrs);
      }
      catch (Exception ex)
      {
        LogHelper.Error("SetAttributes ex:" + ex.Message);
      }

    }
    #endregion
    #region v20

    /// <summary>
    /// The short name is set only if the hard link was created. Any failure is logged and
    /// swallowed.
    /// </summary>
    public void CreateHardLinkAndSetShortName(int partIndex, string filepath, string refPath, string shortName, string dir)
    {
      NtfsFileSystem destNtfs = getNtfsByFile(partIndex, filepath);
      try
      {
        destNtfs.CreateHardLink(refPath, dir);
        if (!string.IsNullOrEmpty(shortName) && shortName != dir)
        {
          destNtfs.SetShortName(dir, shortName);
        }
      }
      catch (Exception ex)
      {
        LogHelper.Error("CreateHardLinkAndSetShortName", ex);
      }
    }

    /// <summary>
    /// A reparse point is attached only when the ReparsePoint bit is set, and it is attached before
    /// the attributes are written. A failure skips the remaining steps but is not rethrown.
    /// </summary>
    public void CreateDirectoryPlusRemote(int partIndex, string filepath, string dir, FileAttributes fileAttrs, byte[] content, int tag, byte[] rsdcode)
    {
      NtfsFileSystem destNtfs = getNtfsByFile(partIndex, filepath);
      try
      {
        destNtfs.CreateDirectory(dir);
        if ((fileAttrs & FileAttributes.ReparsePoint) != 0)
        {
          ReparsePoint rePoint = new ReparsePoint(tag, content);
          destNtfs.SetReparsePoint(dir, rePoint);
        }
        destNtfs.SetAttributes(dir, fileAttrs);

        RawSecurityDescriptor rsd = new RawSecurityDescriptor(rsdcode, 0);
        destNtfs.SetSecurity(dir, rsd);
      }
      catch (Exception ex)
      {
        LogHelper.Error("CreateDirectoryPlusRemote:" + dir + " ex: " + ex.Message);
      }
    }

    public string UploadDisks(FileDiskInfo[] files)
    {
      Console.WriteLine("UploadDisks");


      try
      {
        // The whole batch uses the partition and job of its first entry, so all entries must
        // belong to the same volume. An empty array makes files[0] throw, and the call returns
        // "ERROR".
        NtfsFileSystem destNtfs = getNtfsByID(files[0].partIndex, files[0].jobid);


        // Failures in createFile and setDir stop the rest of the batch and return "ERROR".
        // createDir and createHardLink log their failures and let the batch continue.
        foreach (FileDiskInfo fdi in files)
        {
          switch (fdi.fdtype)
          {
            case 0: //hardlink
              createHardLink(fdi, destNtfs);
              break;
            case 1: //file
              createFile(fdi, destNtfs);
              break;
            case 2: //dir
              createDir(fdi, destNtfs);
              break;
            case 3: //setdir
              setDir(fdi, destNtfs);
              break;
            default:
              LogHelper.Error("not support type of fileinfo.");
              break;
          }
        }

      }
      catch (Exception ex)
      {
        LogHelper.Error("UploadDisks EX: " + ex.Message);
        return "ERROR";
      }


      return "OK";

    }

    /// <summary>
    /// Returns immediately without touching any job or image.
    /// </summary>
    public void CloneCompleted()
    {
    }
    // 设置文件/文件夹 属性
    private void setDir(FileDiskInfo fdi, NtfsFileSystem destNtfs)
    {
      // The rethrow ends the UploadDisks batch at this entry.
      try
      {
        destNtfs.SetFileStandardInformation(fdi.filename, fdi.windowsFileInformation);
      }
      catch (Exception ex)
      {
        LogHelper.Error("SetFileStandardInformation:" + fdi.filename + "  " + ex.Message);
        throw;
      }
    }
    // 创建文件夹
    private void createDir(FileDiskInfo fdi, NtfsFileSystem destntfs)
    {
      // The steps match CreateDirectoryPlusRemote, but the input comes from the entry's own
      // fields. Errors are logged and the batch moves on.
      try
      {
        destntfs.CreateDirectory(fdi.filename);
        if ((fdi.fileAttrs & FileAttributes.ReparsePoint) != 0)
        {
          ReparsePoint rePoint = new ReparsePoint(fdi.tag, fdi.content);
          destntfs.SetReparsePoint(fdi.filename, rePoint);
        }
        destntfs.SetAttributes(fdi.filename, fdi.fileAttrs);

        RawSecurityDescriptor rsd = new RawSecurityDescriptor(fdi.rsdcode, 0);
        destntfs.SetSecurity(fdi.filename, rsd);
      }
      catch (Exception ex)
      {
        LogHelper.Error("CreateDirectoryPlusRemote:" + fdi.filename + " ex: " + ex.Message);
      }
    }
    //创建文件
    private void createFile(FileDiskInfo fdi, NtfsFileSystem destntfs)
    {
      // There is no catch here, so a write failure stops the UploadDisks batch. Metadata failures
      // inside setMetaData do not stop it.
      using (Stream inStream = destntfs.OpenFile(fdi.filename, FileMode.Create, FileAccess.ReadWrite))
      {
        inStream.Position = 0;
        inStream.Write(fdi.data, 0, fdi.data.Length);
      }
      setMetaData(destntfs, fdi);
    }
    // 创建硬链接
    private void createHardLink(FileDiskInfo fdi, NtfsFileSystem destntfs)
    {
      // A failure to create the link or set its short name is only logged as a warning, so one bad
      // link does not stop the batch.
      try
      {
        destntfs.CreateHardLink(fdi.refPath, fdi.filename);
        if (!string.IsNullOrEmpty(fdi.shortName) && fdi.shortName != fdi.filename)
        {
          destntfs.SetShortName(fdi.filename, fdi.shortName);
        }
      }
      catch (Exception ex)
      {
        LogHelper.Warn("createHardLink", ex);
      }
    }

    #endregion
  }
}
