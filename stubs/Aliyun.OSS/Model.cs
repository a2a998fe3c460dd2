// Stand-in for Aliyun.OSS keeping data in a local folder: the requests and results OSSHelper uses.
using System.Collections.Generic;
using System.IO;

namespace Aliyun.OSS
{
    public class Bucket
    {
        public string Name { get; internal set; }
        public string Location { get; internal set; }
    }

    public class PartETag
    {
        public int PartNumber { get; set; }
        public string ETag { get; set; }

        public PartETag(int partNumber, string eTag)
        {
            PartNumber = partNumber;
            ETag = eTag;
        }
    }

    public class InitiateMultipartUploadRequest
    {
        public string BucketName { get; private set; }
        public string Key { get; private set; }

        public InitiateMultipartUploadRequest(string bucketName, string key)
        {
            BucketName = bucketName;
            Key = key;
        }
    }

    public class InitiateMultipartUploadResult
    {
        public string UploadId { get; internal set; }
    }

    public class UploadPartRequest
    {
        public string BucketName { get; private set; }
        public string Key { get; private set; }
        public string UploadId { get; private set; }
        public int? PartNumber { get; set; }
        public long? PartSize { get; set; }
        public Stream InputStream { get; set; }

        public UploadPartRequest(string bucketName, string key, string uploadId)
        {
            BucketName = bucketName;
            Key = key;
            UploadId = uploadId;
        }
    }

    public class UploadPartResult
    {
        public PartETag PartETag { get; internal set; }
    }

    public class ListPartsRequest
    {
        public string BucketName { get; private set; }
        public string Key { get; private set; }
        public string UploadId { get; private set; }

        public ListPartsRequest(string bucketName, string key, string uploadId)
        {
            BucketName = bucketName;
            Key = key;
            UploadId = uploadId;
        }
    }

    public class Part
    {
        public int PartNumber { get; internal set; }
        public string ETag { get; internal set; }
        public long Size { get; internal set; }
        public PartETag PartETag { get { return new PartETag(PartNumber, ETag); } }
    }

    public class PartListing
    {
        public IEnumerable<Part> Parts { get; internal set; }
    }

    public class CompleteMultipartUploadRequest
    {
        public string BucketName { get; private set; }
        public string Key { get; private set; }
        public string UploadId { get; private set; }
        public IList<PartETag> PartETags { get; private set; }

        public CompleteMultipartUploadRequest(string bucketName, string key, string uploadId)
        {
            BucketName = bucketName;
            Key = key;
            UploadId = uploadId;
            PartETags = new List<PartETag>();
        }
    }

    public class CompleteMultipartUploadResult
    {
        public string BucketName { get; internal set; }
        public string Key { get; internal set; }
    }

    public class ListMultipartUploadsRequest
    {
        public string BucketName { get; private set; }

        public ListMultipartUploadsRequest(string bucketName)
        {
            BucketName = bucketName;
        }
    }

    public class MultipartUpload
    {
        public string Key { get; internal set; }
        public string UploadId { get; internal set; }
    }

    public class MultipartUploadListing
    {
        public IEnumerable<MultipartUpload> MultipartUploads { get; internal set; }
    }
}
