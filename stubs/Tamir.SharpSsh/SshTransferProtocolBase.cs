// Stand-in for Tamir.SharpSsh's SshTransferProtocolBase, handing on to SSH.NET: host, user,
// password and identity files of one SSH session on port 22, and its Connect/Close.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Renci.SshNet;
using Renci.SshNet.Common;
using Tamir.SharpSsh.jsch;

namespace Tamir.SharpSsh
{
    public abstract class SshTransferProtocolBase
    {
        private readonly string _host;
        private readonly string _user;
        private readonly List<string> _identityFiles = new List<string>();
        private BaseClient _client;

        protected SshTransferProtocolBase(string host, string user)
        {
            _host = host;
            _user = user;
        }

        public string Password { get; set; }

        public void AddIdentityFile(string privateKeyFile)
        {
            _identityFiles.Add(privateKeyFile);
        }

        public bool Connected { get { return _client != null && _client.IsConnected; } }

        public void Connect()
        {
            _client = Open(SshSession.Info(_host, _user, Password, _identityFiles));
        }

        public void Close()
        {
            if (_client != null)
            {
                _client.Dispose();
                _client = null;
            }
        }

        protected T Client<T>() where T : BaseClient
        {
            if (!Connected)
                throw new InvalidOperationException("Not connected to " + _host);
            return (T)_client;
        }

        protected abstract BaseClient Open(ConnectionInfo info);
    }

    // Builds SSH.NET connection info and opens clients, turning connect failures into JSchException.
    internal static class SshSession
    {
        public static ConnectionInfo Info(string host, string user, string password, List<string> identityFiles)
        {
            List<AuthenticationMethod> methods = new List<AuthenticationMethod>();
            if (identityFiles.Count > 0)
            {
                PrivateKeyFile[] keys = identityFiles.ConvertAll(f => new PrivateKeyFile(f)).ToArray();
                methods.Add(new PrivateKeyAuthenticationMethod(user, keys));
            }
            if (password != null)
                methods.Add(new PasswordAuthenticationMethod(user, password));
            if (methods.Count == 0)
                methods.Add(new NoneAuthenticationMethod(user));
            return new ConnectionInfo(host, 22, user, methods.ToArray());
        }

        public static T Open<T>(T client) where T : BaseClient
        {
            try
            {
                client.Connect();
                return client;
            }
            catch (Exception ex) when (ex is SshException || ex is SocketException || ex is ProxyException)
            {
                client.Dispose();
                throw new JSchException(ex.Message, ex);
            }
        }
    }
}
