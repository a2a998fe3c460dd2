/*
 * Connects to a remote host over SFTP with the given credentials and returns the entries of its
 * root directory, as listed by SFTPHelper.
 */
using System.Collections;
using BeltaRia;

namespace BeltaRia
{
    /// <summary>
    /// 根据配置在列表中的排除掉的文件
    /// </summary>
    public class ExcludeFile
    {
        /// <summary>
        /// 通过SFTP获取远程主机根目录下的文件列表
        /// </summary>
        /// <param name="host"></param>
        /// <param name="user"></param>
        /// <param name="password"></param>
        public static ArrayList GetFileList(string host, string user, string password)
        {
            var sc = new SFTPHelper(new SFTPHelper.SshConnectionInfo()
            {
                Host = host,
                User = user,
                Pass = password
            });

            // "/" lists the remote root; the ArrayList comes straight from SFTPHelper.GetFileList.
            return sc.GetFileList("/");
        }
    }
}
