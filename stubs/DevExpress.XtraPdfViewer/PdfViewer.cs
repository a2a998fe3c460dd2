// Plain stand-in for DevExpress.XtraPdfViewer's PdfViewer control: DevExpress is not served. It
// shows the document it was given: a navigation pane (NavigationPaneWidth wide) listing the pages,
// counted from the "/Type /Page" entries of the PDF, and the file name with the page count.
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevExpress.XtraPdfViewer
{
    public class PdfViewer : UserControl
    {
        readonly ListBox _pages = new ListBox { Dock = DockStyle.Left, Width = 168 };
        readonly Label _info = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public PdfViewer()
        {
            Controls.Add(_info);
            Controls.Add(_pages);
        }

        public int NavigationPaneWidth
        {
            get { return _pages.Width; }
            set { _pages.Width = value; }
        }

        public void LoadDocument(string path)
        {
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(path));
            int count = Regex.Matches(text, @"/Type\s*/Page(?![A-Za-z])").Count;
            _pages.Items.Clear();
            for (int i = 1; i <= count; i++)
                _pages.Items.Add("Page " + i);
            _info.Text = Path.GetFileName(path) + "\n" + count + (count == 1 ? " page" : " pages");
        }
    }
}
