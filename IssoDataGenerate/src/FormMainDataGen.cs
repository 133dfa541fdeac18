/*
 * Main window of the data generation client. On load it asks the coordinator for the dgHelper
 * module and registers ribbon commands through it: an About command in the main group and five
 * print and export commands in the DoPrint group. Each time a tab becomes active, ribbon groups
 * are enabled or disabled according to the active document. When the window closes it tells the
 * server to disconnect, and a failure there is only logged.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AisModuleCore;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraSplashScreen;
using DGmodule;
using MelmeLix;

namespace IssoDataGenerate
{
    public partial class FormMainDataGen : DevExpress.XtraEditors.XtraForm
    {
        public FormMainDataGen()
        {
            InitializeComponent();
        }

        // Свойства, которые dgHelper читает через отражение
        public System.ComponentModel.Container Components => (System.ComponentModel.Container)components;

        public DocumentManager DocumentManagerMain => documentManager1;

        public TabbedView TabbedViewMain => tabbedView1;

        public SplashScreenManager SplashScreenManager => splashScreenManager1;

        /// <summary>
        /// Wraps an action into a ribbon button whose click runs it; the item is not placed on the
        /// ribbon here, since Load hands it to dgHelper.AddRibbonItem.
        /// </summary>
        private BarItem command(string caption, Action action)
        {
            var item = new BarButtonItem { Caption = caption };
            item.ItemClick += (s, e) => action();
            return item;
        }

        // Команда активного отчета
        private BarItem reportCommand(string caption, Action<dgReportDocument> action)
        {
            // The type test runs at click time, so the command acts on whichever tab is active
            // then; with no active tab or a non-report document the click does nothing.
            return command(caption, () => { if (tabbedView1.ActiveDocument is dgReportDocument report) action(report); });
        }

        /// <summary>
        /// Доступны только группы ленты, названные активным документом (без документа - только главная)
        /// </summary>
        private void enableGroups()
        {
            // A document that is not a dgDocument, or no document at all, falls back to the main
            // group only; for example, with every tab closed the DoPrint group holding the export
            // commands is disabled.
            var bars = (tabbedView1.ActiveDocument as dgDocument)?.Bars ?? new[] { dgBarItem.dgMain };
            foreach (RibbonPage page in ribbonControl1.Pages)
                foreach (RibbonPageGroup group in page.Groups)
                    group.Enabled = bars.Contains((dgBarItem)group.Tag);
        }

        private void FormMainDataGen_Load(object sender, EventArgs e)
        {
            var helper = aisAppCoordinator.Instance.GetModule<dgHelper>();
            helper.AddRibbonItem(command("О программе", () => { using (var about = new FormAbout()) about.ShowDialog(this); }), dgBarItem.dgMain);
            helper.AddRibbonItem(new[] {
                reportCommand("Печать", r => r.DoPrint()),
                reportCommand("Экспорт в PDF", r => r.DoSavePdf()),
                reportCommand("Экспорт в XLSX", r => r.DoSaveXlsx()),
                reportCommand("Экспорт в DOCX", r => r.DoSaveDocx()),
                reportCommand("Экспорт в DOCX (таблица)", r => r.DoSaveDocxTable()) }, dgBarItem.DoPrint);
            // Runs after the commands are registered, so the groups present at that point get
            // their enabled state before any tab is activated.
            enableGroups();
        }

        private void tabbedView1_DocumentActivated(object sender, DocumentEventArgs e)
        {
            enableGroups();
        }

        private void FormMainDataGen_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // The error is caught and logged so that a lost connection cannot stop the window
                // from closing.
                aisAppCoordinator.Instance.GetModule<aisClientStart>().Disconnect();
            }
            catch (Exception ex)
            {
                AisLog.aisLogger.Write(ex);
            }
        }
    }
}
