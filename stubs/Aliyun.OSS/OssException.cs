// Stand-in for Aliyun.OSS keeping data in a local folder: the error the service answers with.
using System;

namespace Aliyun.OSS.Common
{
    public class OssException : Exception
    {
        public string ErrorCode { get; private set; }

        public OssException(string errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
