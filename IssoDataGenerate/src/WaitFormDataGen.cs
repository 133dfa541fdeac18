/*
 * Wait window of the main form's splash screen manager: caption and description updates are copied
 * into its own labels, and the Stop button asks the DG service to stop the operation whose id was
 * last passed to SetID.
 */
using System;
using DGmodule;
using IAis7Connect;
using MelmeLix;

namespace IssoDataGenerate
{
    /// <summary>
    /// Окно ожидания главного окна; кнопка "Остановить" прерывает операцию, id которой передан в SetID
    /// </summary>
    public class WaitFormDataGen : DevExpress.XtraWaitForm.WaitForm
    {
        private Guid operationId;
        private System.Windows.Forms.Label labelCaption;
        private System.Windows.Forms.Label labelDescription;
        private DevExpress.XtraEditors.SimpleButton buttonStop;

        public WaitFormDataGen()
        {
            InitializeComponent();
        }

        public override void SetCaption(string caption)
        {
            base.SetCaption(caption);
            labelCaption.Text = caption;
        }

        public override void SetDescription(string description)
        {
            base.SetDescription(description);
            labelDescription.Text = description;
        }

        public void SetID(Guid id)
        {
            operationId = id;
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            try
            {
                // Until SetID is called the id is Guid.Empty; any connection or server failure is
                // only logged and the window stays open.
                aisBinding.Connect<IdgGetResults>(dgConfig.DGhost, dgConfig.DGport).StopOperation(operationId);
            }
            catch (Exception ex)
            {
                AisLog.aisLogger.Write(ex);
            }
        }

        private void InitializeComponent()
        {
            this.labelCaption = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.buttonStop = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = true;
            this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.labelCaption.Location = new System.Drawing.Point(12, 12);
            this.labelCaption.Name = "labelCaption";
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Location = new System.Drawing.Point(12, 42);
            this.labelDescription.Name = "labelDescription";
            // 
            // buttonStop
            // 
            this.buttonStop.Location = new System.Drawing.Point(12, 72);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(120, 28);
            this.buttonStop.Text = "Остановить";
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // WaitFormDataGen
            // 
            this.ClientSize = new System.Drawing.Size(420, 112);
            this.Controls.Add(this.labelCaption);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.buttonStop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "WaitFormDataGen";
            this.Text = "DGisso";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
