using System;
using System.Windows.Forms;
using DevExpress.XtraPdfViewer;

namespace BeltaRia.Forms
{
    public partial class PdfHelpForm :Form
    {
        public PdfHelpForm()
        {
            InitializeComponent();
            // The guide ships beside the executable, whatever the working directory.
            pdfViewer_Help.LoadDocument(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "P2V_User_Guide.pdf"));
        }

        private void PdfHelpForm_Load(object sender, EventArgs e)
        {
            
        }
    }
}
