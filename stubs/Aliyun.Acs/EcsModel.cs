// Stand-in for Aliyun.Acs.Ecs (API version 2014-05-26): the image import, region and task requests
// ECSHelper sends, answered from the Aliyun.OSS stand-in's local folder (see EcsStore).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aliyun.Acs.Core;
using Aliyun.Acs.Core.Exceptions;
using Aliyun.Acs.Core.Http;
using Aliyun.OSS.Common;

namespace Aliyun.Acs.Ecs.Model.V20140526
{
    public class ImportImageRequest : AcsRequest<ImportImageResponse>
    {
        public string ImageName { get; set; }
        public string Description { get; set; }
        public string OSType { get; set; }
        public string Platform { get; set; }
        public List<DiskDeviceMapping> DiskDeviceMappings { get; set; }

        public class DiskDeviceMapping
        {
            public int? DiskImageSize { get; set; }
            public string OSSBucket { get; set; }
            public string OSSObject { get; set; }
            public string Format { get; set; }
            public string Device { get; set; }
        }

        /// <summary>
        /// The request is checked and recorded in local files here; the real SDK sends it over HTTP
        /// and the ECS service does the checks.
        /// </summary>
        internal override ImportImageResponse Answer(string regionId)
        {
            if (string.IsNullOrEmpty(ImageName))
                throw new ClientException("MissingParameter", "ImageName is mandatory for this action.");
            if (DiskDeviceMappings == null || DiskDeviceMappings.Count == 0)
                throw new ClientException("MissingParameter", "DiskDeviceMapping is mandatory for this action.");
            foreach (var m in DiskDeviceMappings)
            {
                string location = LocalStore.BucketLocation(m.OSSBucket);
                if (location == null)
                    throw new ServerException("InvalidOSSBucket.NotFound", "The specified OSS bucket \"" + m.OSSBucket + "\" does not exist.");
                if (location != "oss-" + regionId)
                    throw new ServerException("InvalidOSSBucket.RegionMismatch", "The OSS bucket \"" + m.OSSBucket + "\" is in " + location + ", not in the region " + regionId + ".");
                if (string.IsNullOrEmpty(m.OSSObject) || !File.Exists(LocalStore.ObjectFile(m.OSSBucket, m.OSSObject)))
                    throw new ServerException("InvalidOSSObject.NotFound", "The specified OSS object \"" + m.OSSObject + "\" does not exist in bucket \"" + m.OSSBucket + "\".");
            }

            var response = new ImportImageResponse { RegionId = regionId, ImageId = EcsStore.NewId("m-"), TaskId = EcsStore.NewId("t-") };
            // Only the first disk mapping is stored, whereas the real service imports every
            // mapping.
            var m1 = DiskDeviceMappings[0];
            EcsStore.Write(EcsStore.ImageFile(response.ImageId), new Dictionary<string, string>
            {
                { "RegionId", regionId }, { "ImageName", ImageName }, { "Description", Description },
                { "OSType", OSType }, { "Platform", Platform }, { "OSSBucket", m1.OSSBucket }, { "OSSObject", m1.OSSObject },
                { "Format", m1.Format }, { "Device", m1.Device }, { "DiskImageSize", m1.DiskImageSize?.ToString() }, { "TaskId", response.TaskId },
            });
            EcsStore.Write(EcsStore.TaskFile(response.TaskId), new Dictionary<string, string>
            {
                { "RegionId", regionId }, { "ImageId", response.ImageId }, { "Started", DateTime.UtcNow.Ticks.ToString() },
            });
            return response;
        }
    }

    public class ImportImageResponse
    {
        public string ImageId { get; set; }
        public string RegionId { get; set; }
        public string TaskId { get; set; }
    }

    /// <summary>The regions are those the store's buckets are in.</summary>
    public class DescribeRegionsRequest : AcsRequest<DescribeRegionsResponse>
    {
        internal override DescribeRegionsResponse Answer(string regionId)
        {
            var regions = new List<DescribeRegionsResponse.Region>();
            if (Directory.Exists(LocalStore.BucketsDir))
            {
                regions = Directory.GetDirectories(LocalStore.BucketsDir)
                    .Select(d => LocalStore.BucketLocation(Path.GetFileName(d)))
                    .Where(l => l != null && l.StartsWith("oss-"))
                    .Select(l => l.Substring(4)).Distinct().OrderBy(r => r, StringComparer.Ordinal)
                    .Select(r => new DescribeRegionsResponse.Region { RegionId = r, LocalName = r }).ToList();
            }
            return new DescribeRegionsResponse { Regions = regions };
        }
    }

    public class DescribeRegionsResponse
    {
        public List<Region> Regions { get; set; }

        public class Region
        {
            public string RegionId { get; set; }
            public string LocalName { get; set; }
        }
    }

    /// <summary>An import task runs for EcsStore.ImportDuration from its import call.</summary>
    public class DescribeTaskAttributeRequest : AcsRequest<DescribeTaskAttributeResponse>
    {
        public string TaskId { get; set; }

        internal override DescribeTaskAttributeResponse Answer(string regionId)
        {
            var task = string.IsNullOrEmpty(TaskId) || TaskId.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
                ? null : EcsStore.Read(EcsStore.TaskFile(TaskId));
            if (task == null || task["RegionId"] != regionId)
                throw new ClientException("InvalidTaskId.NotFound", "The specified task \"" + TaskId + "\" does not exist in region " + regionId + ".");
            var elapsed = TimeSpan.FromTicks(DateTime.UtcNow.Ticks - long.Parse(task["Started"]));
            // Progress here is computed from elapsed time alone; the real service reports the
            // actual import progress.
            int process = (int)Math.Min(100, Math.Max(0, elapsed.TotalMilliseconds * 100 / EcsStore.ImportDuration.TotalMilliseconds));
            return new DescribeTaskAttributeResponse
            {
                TaskId = TaskId,
                RegionId = regionId,
                TaskProcess = process + "%",
                TaskStatus = process < 100 ? "Processing" : "Finished",
            };
        }
    }

    public class DescribeTaskAttributeResponse
    {
        public string TaskId { get; set; }
        public string RegionId { get; set; }
        public string TaskProcess { get; set; }
        public string TaskStatus { get; set; }
    }
}
