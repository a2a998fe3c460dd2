// Stand-in for Tamir.SharpSsh's Sftp, handing on to SSH.NET's SftpClient: lists the names in a
// remote directory.
using System.Collections;
using Renci.SshNet;
using Renci.SshNet.Sftp;

namespace Tamir.SharpSsh
{
    public class Sftp : SshTransferProtocolBase
    {
        public Sftp(string host, string user) : base(host, user) { }

        protected override BaseClient Open(ConnectionInfo info)
        {
            return SshSession.Open(new SftpClient(info));
        }

        public ArrayList GetFileList(string path)
        {
            ArrayList names = new ArrayList();
            foreach (SftpFile f in Client<SftpClient>().ListDirectory(path))
            {
                if (f.Name != "." && f.Name != "..")
                    names.Add(f.Name);
            }
            return names;
        }
    }
}
