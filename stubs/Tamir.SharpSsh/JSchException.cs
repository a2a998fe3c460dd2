// Stand-in for Tamir.SharpSsh's JSchException, handing on to SSH.NET: thrown by Connect when the
// SSH.NET session cannot be opened (refused, unreachable, authentication failed).
using System;

namespace Tamir.SharpSsh.jsch
{
    public class JSchException : Exception
    {
        public JSchException(string message, Exception inner) : base(message, inner) { }
    }
}
