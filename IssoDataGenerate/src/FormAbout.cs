/*
 * Shows the application version and an editable list of application settings in the about dialog.
 * The version is read from the assembly that defines IdgModule. Each entry of parameter.pList
 * becomes a tree node with the parameter object in cell 0 and its value in cell 1. The editor and
 * change handlers read that object back from cell 0 to choose an editor and store edits.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using MelmeLix;
using DGmodule;
using AisConnect = IAis7Connect.aisBinding;

namespace IssoDataGenerate
{
    public partial class FormAbout : DevExpress.XtraEditors.XtraForm
    {
        public FormAbout()
        {
            InitializeComponent();
            labelVersion.Text = String.Format("DGisso версия {0}", Assembly.GetAssembly(typeof(IdgModule)).GetName().Version);

            linkLabel1.LinkClicked += (s, e) => {
                System.Diagnostics.Process.Start("https://portal.example");
            };
            linkLabel2.LinkClicked += (s, e) => {
                System.Diagnostics.Process.Start(dgHelper.RegisterLink);
            };

            // Cell 0 holds the object itself, not text, so the handlers below can cast it back to
            // parameter.
            foreach (var i in parameter.pList)
                treeList1.Nodes.Add(new[] { i, i.Value });

            // Only the value column (visible index 1) gets the parameter's own Editor, for both
            // display and editing; column 0 keeps the default editor.
            treeList1.CustomNodeCellEdit += (s, e) => {
                if (e.Column.VisibleIndex == 1)
                    e.RepositoryItem = ((parameter)e.Node.GetValue(0)).Editor;
            };
            treeList1.CustomNodeCellEditForEditing += (s, e) => {
                if (e.Column.VisibleIndex == 1)
                    e.RepositoryItem = ((parameter)e.Node.GetValue(0)).Editor;
            };
            // Each edited value goes straight back into its parameter through SetValue.
            treeList1.CellValueChanged += (s, e)=> {
                parameter updateField = (parameter)e.Node.GetValue(0);
                updateField.SetValue(e.Value);
            };
        }
    }
}
