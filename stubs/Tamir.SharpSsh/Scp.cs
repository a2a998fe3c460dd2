// Stand-in for Tamir.SharpSsh's Scp, handing on to SSH.NET's ScpClient: uploads one local file to
// a remote file path.
using System.IO;
using Renci.SshNet;

namespace Tamir.SharpSsh
{
    public class Scp : SshTransferProtocolBase
    {
        public Scp(string host, string user) : base(host, user) { }

        protected override BaseClient Open(ConnectionInfo info)
        {
            return SshSession.Open(new ScpClient(info));
        }

        public void Put(string fromFilePath, string toFilePath)
        {
            Client<ScpClient>().Upload(new FileInfo(fromFilePath), toFilePath);
        }
    }
}
