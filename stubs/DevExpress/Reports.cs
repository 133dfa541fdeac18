// Stand-in for DevExpress reports and printing (XtraReports, XtraPrinting). Report rendering is not rebuilt: the
// preview shows the report's name, and an export writes the file it is given as plain text.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraPrinting
{
    public class PrintingSystem : Component
    {
        internal string Title { get; set; }
    }

    public class DocxExportOptions
    {
        public bool TableLayout { get; set; }
    }
}

namespace DevExpress.XtraPrinting.Control
{
    public class PrintControl : Label
    {
        PrintingSystem printingSystem;
        public PrintControl() { TextAlign = ContentAlignment.MiddleCenter; }
        public PrintingSystem PrintingSystem { get => printingSystem; set { printingSystem = value; Text = value?.Title; } }
    }
}

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : Component
    {
        public XtraReport() { PrintingSystem = new PrintingSystem { Title = GetType().Name }; }
        public PrintingSystem PrintingSystem { get; }

        public void ExportToPdf(string path) => export(path, "PDF");
        public void ExportToXlsx(string path) => export(path, "XLSX");
        public void ExportToDocx(string path) => export(path, "DOCX");
        public void ExportToDocx(string path, DocxExportOptions options) => export(path, options.TableLayout ? "DOCX, table layout" : "DOCX");

        void export(string path, string format) => File.WriteAllText(path, $"{PrintingSystem.Title} ({format})");

        public void PrintDialog()
        {
            // Prints one page with the report's class name, where DevExpress prints the report's
            // own rendered pages.
            using (var dialog = new PrintDialog { Document = new PrintDocument { DocumentName = PrintingSystem.Title } })
            {
                dialog.Document.PrintPage += (s, e) => e.Graphics.DrawString(PrintingSystem.Title, SystemFonts.DefaultFont, Brushes.Black, e.MarginBounds.Location);
                if (dialog.ShowDialog() == DialogResult.OK) dialog.Document.Print();
            }
        }
    }
}
