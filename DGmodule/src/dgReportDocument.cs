/*
 * Shows an XtraReport as a tab in the application's tabbed view through a print-preview control
 * bound to the report's printing system. It adds a print button to the inherited toolbar set and
 * offers print, PDF, XLSX and DOCX export. Each export asks for a file name, writes the file, and
 * then offers to open it with the system's associated program. The static AddDocument builds the
 * tab, hands it to dgHelper so it is added on the UI thread, and then activates it.
 */
using AisModuleCoreUI;
using MelmeLix;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraReports.UI;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using AisModuleCore;

namespace DGmodule
{
    public class dgReportDocument : MelmeLix.dgDocument
    {
        XtraReport _report;
        /// <summary>
        /// Fills the whole tab. GetControls returns it as the document's only control.
        /// </summary>
        DevExpress.XtraPrinting.Control.PrintControl pControl = new DevExpress.XtraPrinting.Control.PrintControl() { Dock = DockStyle.Fill };

        public dgReportDocument(Container components, XtraReport report) : base(components)
        {
            _report = report;

            // The preview and the report share one printing system, so the preview shows the pages
            // the report generates.
            pControl.PrintingSystem = _report.PrintingSystem;
        }

        public override dgBarItem[] Bars
        {
            get
            {
                // Copies the inherited buttons and appends DoPrint, so the base list is not
                // modified.
                var tbars = new List<dgBarItem>(base.Bars);
                tbars.Add(dgBarItem.DoPrint);
                return tbars.ToArray();
            }
        }

        protected override Control[] GetControls()
        {
            return new System.Windows.Forms.Control[] { pControl };
        }

        public void DoPrint()
        {
            // Opens the standard print dialog for the report.
            _report.PrintDialog();
        }

        public void DoSavePdf()
        {
            SaveFileDialog sFile = new SaveFileDialog();
            sFile.Filter = "pdf документы|*.pdf";

            // Cancelling the dialog writes nothing.
            if (sFile.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
            {
                _report.ExportToPdf(sFile.FileName);
                // Process.Start opens the saved file with its associated program.
                if (MessageBox.Show("Открыть сохраненный документ?", "Экспорт документа", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    Process.Start(sFile.FileName);
            }
        }

        public void DoSaveXlsx()
        {
            SaveFileDialog sFile = new SaveFileDialog();
            sFile.Filter = "xlsx документы|*.xlsx";

            if (sFile.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
            {
                _report.ExportToXlsx(sFile.FileName);
                if (MessageBox.Show("Открыть сохраненный документ?", "Экспорт документа", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    Process.Start(sFile.FileName);
            }
        }

        public void DoSaveDocx()
        {
            SaveFileDialog sFile = new SaveFileDialog();
            sFile.Filter = "docx документы|*.docx";

            if (sFile.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
            {
                _report.ExportToDocx(sFile.FileName);
                if (MessageBox.Show("Открыть сохраненный документ?", "Экспорт документа", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    Process.Start(sFile.FileName);
            }
        }

        public void DoSaveDocxTable()
        {
            // Declining the warning returns before any file dialog is shown.
            if (MessageBox.Show("Экспортирование документа в формат docx в режиме \"таблицы\" в некоторых случаях формирует не корректный документ, обратите на это внимание. Продолжить?", "Экспорт документа", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No) return;

            SaveFileDialog sFile = new SaveFileDialog();
            sFile.Filter = "docx документы|*.docx";

            if (sFile.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
            {
                var cfg = new DocxExportOptions();
                // TableLayout exports the report as Word tables instead of positioned elements.
                cfg.TableLayout = true;
                _report.ExportToDocx(sFile.FileName, cfg);
                if (MessageBox.Show("Открыть сохраненный документ?", "Экспорт документа", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    Process.Start(sFile.FileName);
            }
        }

        /// <summary>
        /// Requires that dgHelper.Start has already run, because it uses the Components and
        /// TabbedViewMain values that Start obtains.
        /// </summary>
        public static void AddDocument(XtraReport data, string name)
        {
            var dgHelper = aisAppCoordinator.Instance.GetModule<dgHelper>();

            var t = newDocument(dgHelper.Components, data, name);
            dgHelper.AddDocument(t);

            // Activation is done through the document's MainControl, not the document object
            // itself.
            dgHelper.TabbedViewMain.ActivateDocument((t as dgDocument).MainControl);
        }

        /// <summary>
        /// Caption and ControlName both take the given name. The tab can be closed, and it can
        /// float by drag or double-click.
        /// </summary>
        private static DevExpress.XtraBars.Docking2010.Views.Tabbed.Document newDocument(Container components, XtraReport data, string name)
        {
            var mReportDocument = new dgReportDocument(components, data);

            mReportDocument.Caption = name;
            mReportDocument.ControlName = name;
            // These values apply when the tab is floated: the window appears at the origin, sized
            // 200 by 200.
            mReportDocument.FloatLocation = new Point(0, 0);
            mReportDocument.FloatSize = new Size(200, 200);

            mReportDocument.Properties.AllowClose = DevExpress.Utils.DefaultBoolean.True;
            mReportDocument.Properties.AllowFloat = DevExpress.Utils.DefaultBoolean.True;
            mReportDocument.Properties.AllowFloatOnDoubleClick = DevExpress.Utils.DefaultBoolean.True;

            return mReportDocument;
        }
    }
}
