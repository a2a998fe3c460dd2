/*
 * Groups two port constants: 22 for SSH and 135 for RPC connections.
 */
using Aliyun.Acs.Ecs.Model.V20140526;
using Aliyun.Acs.Core;
using Aliyun.Acs.Core.Http;
using Aliyun.Acs.Core.Profile;
using System.Security.Cryptography;
using BeltaRia;

namespace BeltaRia.Common
{
    public class p2vUnit
    {
        public const int SSH_PORT = 22;
        public const int RPC_PORT = 135;
    }
}
