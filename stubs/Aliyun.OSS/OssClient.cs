// Stand-in for Aliyun.OSS keeping data in a local folder: the client, serving buckets, objects and
// multipart uploads from the folder LocalStore names instead of the service at the endpoint.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Aliyun.OSS.Common;

namespace Aliyun.OSS
{
    public class OssClient
    {
        private readonly string _accessKeyId;
        private readonly string _accessKeySecret;

        /// <summary>
        /// The endpoint is ignored in this stub: every call reads and writes the local folder
        /// LocalStore names, whereas the real client sends its requests to the endpoint.
        /// </summary>
        public OssClient(string endpoint, string accessKeyId, string accessKeySecret)
        {
            _accessKeyId = accessKeyId;
            _accessKeySecret = accessKeySecret;
        }

        public IEnumerable<Bucket> ListBuckets()
        {
            CheckAccount();
            if (!Directory.Exists(LocalStore.BucketsDir))
                return new List<Bucket>();
            return Directory.GetDirectories(LocalStore.BucketsDir)
                .Select(d => new Bucket { Name = Path.GetFileName(d), Location = LocalStore.BucketLocation(Path.GetFileName(d)) })
                .Where(b => b.Location != null)
                .OrderBy(b => b.Name, StringComparer.Ordinal)
                .ToList();
        }

        public InitiateMultipartUploadResult InitiateMultipartUpload(InitiateMultipartUploadRequest request)
        {
            CheckBucket(request.BucketName);
            string uploadId = Guid.NewGuid().ToString("N");
            string dir = UploadDir(request.BucketName, uploadId);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "key"), request.Key);
            return new InitiateMultipartUploadResult { UploadId = uploadId };
        }

        public UploadPartResult UploadPart(UploadPartRequest request)
        {
            string dir = CheckUpload(request.BucketName, request.Key, request.UploadId);
            int number = request.PartNumber ?? 0;
            if (number < 1 || number > 10000)
                throw new OssException("InvalidArgument", "Part number must be an integer between 1 and 10000.");
            long size = request.PartSize ?? long.MaxValue;
            string file = Path.Combine(dir, number.ToString());
            string tmp = file + "." + Guid.NewGuid().ToString("N") + ".tmp";
            using (var output = File.Create(tmp))
            {
                var buffer = new byte[81920];
                int read;
                while (size > 0 && (read = request.InputStream.Read(buffer, 0, (int)Math.Min(buffer.Length, size))) > 0)
                {
                    output.Write(buffer, 0, read);
                    size -= read;
                }
            }
            File.Delete(file);
            File.Move(tmp, file);
            return new UploadPartResult { PartETag = new PartETag(number, ETagOf(file)) };
        }

        /// <summary>
        /// Every part comes back in one listing with no paging, whereas the service returns at most
        /// 1000 parts per call.
        /// </summary>
        public PartListing ListParts(ListPartsRequest request)
        {
            string dir = CheckUpload(request.BucketName, request.Key, request.UploadId);
            var parts = new List<Part>();
            foreach (var file in Directory.GetFiles(dir))
            {
                int number;
                if (int.TryParse(Path.GetFileName(file), out number))
                    parts.Add(new Part { PartNumber = number, ETag = ETagOf(file), Size = new FileInfo(file).Length });
            }
            return new PartListing { Parts = parts.OrderBy(p => p.PartNumber).ToList() };
        }

        /// <summary>
        /// The service rejects a part list that is not in ascending order, and rejects parts other
        /// than the last that are smaller than 100 KB. This stub sorts the list itself and checks
        /// no part size, so the tests' 100-byte and 1024-byte parts pass here.
        /// </summary>
        public CompleteMultipartUploadResult CompleteMultipartUpload(CompleteMultipartUploadRequest request)
        {
            string dir = CheckUpload(request.BucketName, request.Key, request.UploadId);
            if (request.PartETags.Count == 0)
                throw new OssException("InvalidRequest", "The part list is empty.");
            string target = LocalStore.ObjectFile(request.BucketName, request.Key);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            string tmp = target + "." + request.UploadId + ".tmp";
            using (var output = File.Create(tmp))
            {
                foreach (var tag in request.PartETags.OrderBy(t => t.PartNumber))
                {
                    string file = Path.Combine(dir, tag.PartNumber.ToString());
                    if (!File.Exists(file) || ETagOf(file) != tag.ETag)
                    {
                        output.Close();
                        File.Delete(tmp);
                        throw new OssException("InvalidPart", "Part " + tag.PartNumber + " was not uploaded or its ETag does not match.");
                    }
                    using (var input = File.OpenRead(file))
                        input.CopyTo(output);
                }
            }
            File.Delete(target);
            File.Move(tmp, target);
            Directory.Delete(dir, true);
            return new CompleteMultipartUploadResult { BucketName = request.BucketName, Key = request.Key };
        }

        /// <summary>
        /// Every upload comes back in one listing with no paging, whereas the service returns at
        /// most 1000 uploads per call.
        /// </summary>
        public MultipartUploadListing ListMultipartUploads(ListMultipartUploadsRequest request)
        {
            CheckBucket(request.BucketName);
            var uploads = new List<MultipartUpload>();
            string root = Path.Combine(LocalStore.BucketsDir, request.BucketName, "uploads");
            if (Directory.Exists(root))
            {
                foreach (var dir in Directory.GetDirectories(root))
                {
                    string keyFile = Path.Combine(dir, "key");
                    if (File.Exists(keyFile))
                        uploads.Add(new MultipartUpload { Key = File.ReadAllText(keyFile), UploadId = Path.GetFileName(dir) });
                }
            }
            return new MultipartUploadListing { MultipartUploads = uploads.OrderBy(u => u.Key, StringComparer.Ordinal).ToList() };
        }

        private void CheckAccount()
        {
            if (!LocalStore.IsAccount(_accessKeyId, _accessKeySecret))
                throw new OssException("InvalidAccessKeyId", "The OSS Access Key Id you provided does not exist in our records, or its secret does not match.");
        }

        private void CheckBucket(string bucketName)
        {
            CheckAccount();
            if (LocalStore.BucketLocation(bucketName) == null)
                throw new OssException("NoSuchBucket", "The specified bucket does not exist.");
        }

        private string CheckUpload(string bucketName, string key, string uploadId)
        {
            CheckBucket(bucketName);
            string dir = uploadId == null || uploadId.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ? null : UploadDir(bucketName, uploadId);
            string keyFile = dir == null ? null : Path.Combine(dir, "key");
            if (keyFile == null || !File.Exists(keyFile) || File.ReadAllText(keyFile) != key)
                throw new OssException("NoSuchUpload", "The specified upload does not exist.");
            return dir;
        }

        private static string UploadDir(string bucketName, string uploadId)
        {
            return Path.Combine(LocalStore.BucketsDir, bucketName, "uploads", uploadId);
        }

        private static string ETagOf(string file)
        {
            using (var md5 = MD5.Create())
            using (var input = File.OpenRead(file))
                return BitConverter.ToString(md5.ComputeHash(input)).Replace("-", "");
        }
    }
}
