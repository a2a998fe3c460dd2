/*
 * Wraps an SFTP session built from a host, a user and an optional password or identity file, and
 * lists remote directories. Connect and Close act only when the connection state needs it.
 * GetFileList connects on demand, and on any failure it logs the error and returns null.
 */
using BeltaRia.Util;
using Tamir.SharpSsh;

namespace BeltaRia
{
    public class SFTPHelper
    {
        #region construct

        public struct SshConnectionInfo
        {
            public string Host;
            public string User;
            public string Pass;
            public string IdentityFile;
        }

        private SshTransferProtocolBase _sshCp;
        public SFTPHelper(SshConnectionInfo connectionInfo)
        {
            _sshCp = new Sftp(connectionInfo.Host, connectionInfo.User);
            // Password and identity file are each set only when given, so either one or both can
            // be used.
            if (connectionInfo.Pass != null)
            {
                _sshCp.Password = connectionInfo.Pass;
            }
            if (connectionInfo.IdentityFile != null)
            {
                _sshCp.AddIdentityFile(connectionInfo.IdentityFile);
            }
        }

        public bool Connected
        {
            get { return _sshCp.Connected; }
        }

        public void Connect()
        {
            if (!_sshCp.Connected)
            {
                _sshCp.Connect();
            }
        }

        public void Close()
        {
            if (_sshCp.Connected)
            {
                _sshCp.Close();
            }
        }

        public System.Collections.ArrayList GetFileList(string path)
        {
            try
            {
                if (!_sshCp.Connected)
                {
                    _sshCp.Connect();
                }
                // _sshCp is only assigned in the constructor, where it is created as Sftp, so this
                // cast holds.
                return ((Sftp)_sshCp).GetFileList(path);
            }
            catch (System.Exception ex)
            {
                LogHelper.Error("SFTPHelper::GetFileList Failed", ex);
                return null;
            }
        }
        #endregion
    }
}
