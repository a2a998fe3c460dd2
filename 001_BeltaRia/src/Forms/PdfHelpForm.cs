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
            // The relative path resolves against the current working directory, which may differ
            // from the executable's folder.
            pdfViewer_Help.LoadDocument("./P2V_User_Guide.pdf");
        }

        private void PdfHelpForm_Load(object sender, EventArgs e)
        {
            
        }
    }
}
