// Stand-in for Aliyun.Acs.Core: a client that answers the compute requests from the local folder
// the Aliyun.OSS stand-in keeps (keys, buckets, objects), recording import tasks and images there.
using System;
using Aliyun.Acs.Core.Exceptions;
using Aliyun.Acs.Core.Profile;
using Aliyun.OSS.Common;

namespace Aliyun.Acs.Core
{
    public abstract class AcsRequest<T>
    {
        /// <summary>Null means the profile's region.</summary>
        public string RegionId { get; set; }

        internal abstract T Answer(string regionId);
    }

    public class DefaultAcsClient
    {
        private readonly DefaultProfile _profile;

        public DefaultAcsClient(IClientProfile profile)
        {
            _profile = (DefaultProfile)profile;
        }

        public T GetAcsResponse<T>(AcsRequest<T> request)
        {
            if (!LocalStore.IsAccount(_profile.AccessKeyId, _profile.AccessKeySecret))
                throw new ClientException("InvalidAccessKeyId.NotFound", "Specified access key is not found.");
            return request.Answer(request.RegionId ?? _profile.RegionId);
        }
    }
}

namespace Aliyun.Acs.Core.Profile
{
    public interface IClientProfile
    {
    }

    public class DefaultProfile : IClientProfile
    {
        internal string RegionId { get; private set; }
        internal string AccessKeyId { get; private set; }
        internal string AccessKeySecret { get; private set; }

        public static DefaultProfile GetProfile(string regionId, string accessKeyId, string secret)
        {
            return new DefaultProfile { RegionId = regionId, AccessKeyId = accessKeyId, AccessKeySecret = secret };
        }
    }
}

namespace Aliyun.Acs.Core.Exceptions
{
    /// <summary>A request the service refuses (bad key, missing bucket or object, unknown task).</summary>
    public class ClientException : Exception
    {
        public string ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }

        public ClientException(string errorCode, string errorMessage)
            : base(errorCode + " : " + errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }
    }

    /// <summary>A failure on the service's side, such as an image that cannot be built.</summary>
    public class ServerException : ClientException
    {
        public ServerException(string errorCode, string errorMessage)
            : base(errorCode, errorMessage)
        {
        }
    }
}
