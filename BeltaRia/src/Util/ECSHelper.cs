/*
 * Wraps a caller-supplied Alibaba Cloud ECS client (DefaultAcsClient) to import a disk image from
 * an OSS object, check on the import task that follows, and list regions as a DataTable.
 * ImportImage copies an ImageInfo into an ImportImageRequest with one disk device mapping and
 * returns the image, region and task ids. That task id and region id are the inputs
 * GetImportTaskProcess sends to DescribeTaskAttribute to read progress and status. All three calls
 * catch every exception, return null and put the message in ErrorMsg, so callers test for null
 * before reading ErrorMsg.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

using Aliyun.Acs.Core;
using Aliyun.Acs.Core.Profile;
using Aliyun.Acs.Ecs.Model.V20140526;

namespace BeltaRia.Util
{
    #region ECSHelper

    /// <summary>
    /// 阿里云ECS接口工具类
    /// </summary>
    public class ECSHelper
    {
        #region class ImageInfo, ImportImageResponseInfo, TaskAttributeInfo

        /// <summary>
        /// Flat input for ImportImage; every field with the DiskDeviceMapping1 prefix goes into the
        /// single mapping entry that the request carries.
        /// </summary>
        public class ImageInfo
        {

            /// <summary>
            /// Sent as the request's RegionId; ImportImage does not check it.
            /// </summary>
            public string Region { get; set; } // cn-qingdao, see: https://help.aliyun.com/document_detail/33689.html?spm=a2c4g.11186623.6.971.6EAA9E27l7Sfmc

            public string Description { get; set; } // 导入镜像的描述，长度不超过256个英文或中文字符。 

            public string ImageName { get; set; } // 导入镜像的名称

            public string OSType { get; set; } // 操作系统类型，windows | linux. 当windows时可设置的值：Windows Server 2003 | Windows Server 2008 | Windows Server 2012 | Windows 7 | Windows 10 | Windows Server 2016；当linux时可设置的值：CentOS | Ubuntu | SUSE | OpenSUSE | RedHat | Debian | CoreOS | Aliyun Linux | Others Linux

            public string Platform { get; set; } //操作系统版本平台，text文本类型，指定位数（64位与32位）

            public string DiskDeviceMapping1Device { get; set; } // 磁盘镜像文件映射设备，从 /dev/sda1 到/dev/sdz16

            /// <summary>
            /// Nullable, so it can be left unset; it is passed straight through as DiskImageSize
            /// with no range check in this class.
            /// </summary>
            public int? DiskDeviceMapping1DiskImSize { get; set; } // 【选填】磁盘镜像文件大小设置，用于阿里云格式化磁盘镜像：Linux 系统默认 30GB, 范围是: [20GB,500GB], Windows 系统默认 40GB，范围是: [40GB, 500GB]。当 DiskImSize 设置超出范围时，为默认值。

            public string DiskDeviceMapping1Format { get; set; } // “ VHD|RAW”,镜像文件格式
            public string DiskDeviceMapping1OSSBucket { get; set; } // 存储镜像的OSS Bucket

            public string DiskDeviceMapping1OSSObject { get; set; } // 存储镜像的OSS Object，即镜像文件名
        }

        /// <summary>
        /// Ids copied from the ImportImage response; TaskId and RegionId are what
        /// GetImportTaskProcess takes.
        /// </summary>
        public class ImportImageResponseInfo
        {
            public string ImageId { get; set; }
            public string RegionId { get; set; }
            public string TaskId { get; set; }
        }

        /// <summary>
        /// Snapshot of one DescribeTaskAttribute call; TaskProcess and TaskStatus are kept as the
        /// service's strings and are not parsed.
        /// </summary>
        public class TaskAttributeInfo
        {
            public string TaskId { get; set; }
            public string RegionId { get; set; }
            public string TaskProcess { get; set; } // 输出格式为：该任务的执行进度，取值范围为0～100，单位为%；
            public string TaskStatus { get; set; } // Failed : 任务执行失败; Finished : 任务执行成功; Processing : 任务执行中

        }

        #endregion

        /// <summary>
        /// Size bounds in GB, 40 to 500, the same range the DiskDeviceMapping1DiskImSize note gives
        /// for Windows.
        /// </summary>
        public const int MinImageDiskSizeGB = 40;
        public const int MaxImageDiskSizeGB = 500;
        /// <summary>
        /// Set once by the constructor and shared by every call; this class neither creates nor
        /// disposes the client.
        /// </summary>
        private DefaultAcsClient _ecsClient = null;

        public ECSHelper(DefaultAcsClient ecsClient)
        {
            _ecsClient = ecsClient;
        }

        /// <summary>
        /// Last failure text. ImportImage and GetImportTaskProcess only ever set it, so after one
        /// of them succeeds it can still hold an older error; GetRegions clears it when it
        /// succeeds.
        /// </summary>
        public string ErrorMsg { get; private set; }

        public ImportImageResponseInfo ImportImage(ImageInfo imageInfo)
        {
            ImportImageRequest req = new ImportImageRequest();
            req.ImageName = imageInfo.ImageName;
            req.Description = imageInfo.Description;
            req.OSType = imageInfo.OSType;
            req.Platform = imageInfo.Platform;
            req.RegionId = imageInfo.Region;

            // The request expects a list, but exactly one mapping is built here, from the
            // DiskDeviceMapping1 fields.
            ImportImageRequest.DiskDeviceMapping mapping = new ImportImageRequest.DiskDeviceMapping();
            mapping.DiskImageSize = imageInfo.DiskDeviceMapping1DiskImSize;
            mapping.OSSBucket = imageInfo.DiskDeviceMapping1OSSBucket;
            mapping.OSSObject = imageInfo.DiskDeviceMapping1OSSObject;
            mapping.Format = imageInfo.DiskDeviceMapping1Format;
            mapping.Device = imageInfo.DiskDeviceMapping1Device;
            List<ImportImageRequest.DiskDeviceMapping> mappings = new List<ImportImageRequest.DiskDeviceMapping>();
            mappings.Add(mapping);
            req.DiskDeviceMappings = mappings;

            try
            {
                // Any SDK or network failure lands in the catch below, and the caller gets null
                // instead of an exception.
                var ret = _ecsClient.GetAcsResponse<ImportImageResponse>(req);
                return new ImportImageResponseInfo()
                {
                    ImageId = ret.ImageId,
                    RegionId = ret.RegionId,
                    TaskId = ret.TaskId
                };
            }
            catch (Exception ex)
            {
                // Unlike GetImportTaskProcess, this path also writes the exception to the log.
                ErrorMsg = "ImportImage Exception: Message=" + ex.Message;
                LogHelper.Error("ImportImage failed", ex);
                return null;
            }
        }


        public DataTable GetRegions()
        {
            DataTable dt = null;
            try
            {
                DescribeRegionsRequest req = new DescribeRegionsRequest();
                var res = _ecsClient.GetAcsResponse<DescribeRegionsResponse>(req);
                // The table is created only after the request returns, so a request that throws
                // leaves dt null. RegionId and LocalName fill columns 0 and 1 in the loop below.
                dt = new DataTable();

                dt.Columns.Add(new DataColumn("RegionId", typeof(string)));
                dt.Columns.Add(new DataColumn("LocalName", typeof(string)));

                foreach (var r in res.Regions)
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = r.RegionId;
                    dr[1] = r.LocalName;
                    dt.Rows.Add(dr);
                }
            }
            catch (Exception ex)
            {
                ErrorMsg = "GetRegions Exception: Message=" + ex.Message;
                // Drops a partly filled table when the loop throws, so the caller gets either
                // every region or null.
                dt = null;
            }

            // Cleared only on success, so a failure keeps its reason.
            if (dt != null)
                ErrorMsg = "";
            return dt;
        }

        // taskId is ImportImageResponseInfo.TaskId
        public TaskAttributeInfo GetImportTaskProcess(string taskId, string regionId)
        {
            // Ids are not checked here; an id the service rejects comes back as null, with the
            // reason in ErrorMsg.
            DescribeTaskAttributeRequest req = new DescribeTaskAttributeRequest();
            req.TaskId = taskId;
            req.RegionId = regionId;
            try
            {
                var res = _ecsClient.GetAcsResponse<DescribeTaskAttributeResponse>(req);
                return new TaskAttributeInfo()
                {
                    TaskStatus = res.TaskStatus,
                    TaskProcess = res.TaskProcess,
                    RegionId = res.RegionId,
                    TaskId = res.TaskId
                };
            }
            catch (Exception ex)
            {
                ErrorMsg = "GetImportTaskProcess Exception: Message=" + ex.Message;
                return null;
            }
        }

        // 请求迁移Linux VM到ECS时使用
        public static List<string> ESSOSTypes = new List<string>() { "linux", "windows" };
        /// <summary>
        /// Names exactly as listed for OSType in ImageInfo, spaces included, such as Aliyun Linux
        /// and Others Linux.
        /// </summary>
        public static List<string> ESSLinuxTypes = new List<string>() { "CentOS", "Ubuntu", "SUSE", "OpenSUSE", "RedHat", "Debian", "CoreOS", "Aliyun Linux", "Others Linux" };        
        public static List<string> ESSWindowsTypes = new List<string>() { "Windows Server 2003", "Windows Server 2008", "Windows Server 2012", "Windows Server 2016", "Windows 7", "Windows 10" };
        /// <summary>
        /// Image file formats accepted for DiskDeviceMapping1Format.
        /// </summary>
        public static List<string> ESSFormatTypes = new List<string>() { "VHD", "RAW" };

    #endregion
    }
}
