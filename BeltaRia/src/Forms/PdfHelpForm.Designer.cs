namespace BeltaRia.Forms
{
    partial class PdfHelpForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pdfViewer_Help = new DevExpress.XtraPdfViewer.PdfViewer();
            this.SuspendLayout();
            // 
            // pdfViewer_Help
            // 
            this.pdfViewer_Help.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pdfViewer_Help.Location = new System.Drawing.Point(0, 0);
            this.pdfViewer_Help.Name = "pdfViewer_Help";
            this.pdfViewer_Help.NavigationPaneWidth = 168;
            this.pdfViewer_Help.Size = new System.Drawing.Size(841, 636);
            this.pdfViewer_Help.TabIndex = 0;
            // 
            // PdfHelpForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(841, 636);
            this.Controls.Add(this.pdfViewer_Help);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PdfHelpForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "P2VUserGuide";
            this.Load += new System.EventHandler(this.PdfHelpForm_Load);
            this.ResumeLayout(false);
        }

        private DevExpress.XtraPdfViewer.PdfViewer pdfViewer_Help;
    }
}
