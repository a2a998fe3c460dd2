using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BeltaRia
{
    /// <summary>
    /// Shown when the client could not be copied to the Windows source: the user starts it there
    /// by hand with the start.bat written beside the client. OK goes on, Cancel fails the task.
    /// </summary>
    public class FormCommitBox : Form
    {
        public FormCommitBox(string taskID)
        {
            string bat = Path.Combine(Environment.CurrentDirectory, "windows-client\\start.bat");
            Text = "提交任务 " + taskID;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(460, 170);

            Label info = new Label();
            info.Location = new Point(15, 15);
            info.Size = new Size(430, 100);
            info.Text = "无法将客户端复制到源主机。\r\n请手动将本程序目录下的 windows-client 文件夹复制到源主机上 start.bat 所写的目录，"
                + "然后在源主机上运行其中的 start.bat 启动客户端：\r\n" + bat
                + "\r\n\r\n客户端启动后点击“确定”继续，点击“取消”终止任务。";

            Button ok = new Button();
            ok.Text = "确定";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(270, 130);

            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(360, 130);

            Controls.AddRange(new Control[] { info, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
