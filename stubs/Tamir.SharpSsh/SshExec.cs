// Stand-in for Tamir.SharpSsh's SshExec, handing on to SSH.NET's SshClient: runs one command per
// call in the remote shell and returns what it wrote to standard output.
using Renci.SshNet;

namespace Tamir.SharpSsh
{
    public class SshExec : SshTransferProtocolBase
    {
        public SshExec(string host, string user) : base(host, user) { }

        protected override BaseClient Open(ConnectionInfo info)
        {
            return SshSession.Open(new SshClient(info));
        }

        public string RunCommand(string command)
        {
            using (SshCommand cmd = Client<SshClient>().CreateCommand(command))
            {
                return cmd.Execute();
            }
        }
    }
}
