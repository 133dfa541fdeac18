// Stand-in for the DevExpress tree list (XtraTreeList): a table of nodes whose cells are shown and edited through
// the repository items that the CustomNodeCellEdit events hand it.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn : Component
    {
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int MinWidth { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; }
        public int Width { get; set; }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        readonly object[] values;
        internal TreeListNode(object[] values) { this.values = values; }
        public object GetValue(int columnIndex) => values[columnIndex];
        internal void SetValue(int columnIndex, object value) => values[columnIndex] = value;
    }

    public class TreeListNodes : Collection<TreeListNode>
    {
        public TreeListNode Add(object[] nodeData)
        {
            var node = new TreeListNode(nodeData);
            Add(node);
            return node;
        }
    }
}

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsView
    {
        public bool ShowColumns { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowRoot { get; set; } = true;
    }

    public class GetCustomNodeCellEditEventArgs : EventArgs
    {
        internal GetCustomNodeCellEditEventArgs(TreeListColumn column, TreeListNode node) { Column = column; Node = node; }
        public TreeListColumn Column { get; }
        public TreeListNode Node { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public class CellValueChangedEventArgs : EventArgs
    {
        internal CellValueChangedEventArgs(TreeListColumn column, TreeListNode node, object value) { Column = column; Node = node; Value = value; }
        public TreeListColumn Column { get; }
        public TreeListNode Node { get; }
        public object Value { get; }
    }

    public class TreeList : UserControl, ISupportInitialize
    {
        readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };

        public TreeList()
        {
            BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(table);
        }

        public OwnedCollection<TreeListColumn> Columns { get; } = new OwnedCollection<TreeListColumn>();
        public TreeListNodes Nodes { get; } = new TreeListNodes();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        /// <summary>
        /// These widths and OptionsView are stored but never read here, so they change nothing on
        /// screen, unlike DevExpress, where they set the list's layout.
        /// </summary>
        public int FixedLineWidth { get; set; }
        public int MinWidth { get; set; }
        public int TreeLevelWidth { get; set; }

        public event EventHandler<GetCustomNodeCellEditEventArgs> CustomNodeCellEdit;
        public event EventHandler<GetCustomNodeCellEditEventArgs> CustomNodeCellEditForEditing;
        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// Cells are built once, when the control is created, so nodes or columns added afterwards
        /// never appear, whereas DevExpress redraws the list as its nodes change.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            var columns = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            table.ColumnCount = columns.Count;
            foreach (var node in Nodes)
                foreach (var column in columns)
                    table.Controls.Add(cell(node, column));
        }

        /// <summary>The editor that the events give for the cell, or its value as text.</summary>
        Control cell(TreeListNode node, TreeListColumn column)
        {
            var index = Columns.IndexOf(column);
            var e = new GetCustomNodeCellEditEventArgs(column, node);
            CustomNodeCellEdit?.Invoke(this, e);
            // Both events run for every cell as it is built, and a RepositoryItem set by the
            // second replaces the first, whereas DevExpress raises CustomNodeCellEditForEditing
            // only when a cell's editor opens.
            CustomNodeCellEditForEditing?.Invoke(this, e);
            if (e.RepositoryItem == null)
                return new Label { Text = node.GetValue(index)?.ToString(), AutoSize = true, Anchor = AnchorStyles.Left };
            return e.RepositoryItem.CreateEditor(node.GetValue(index), value =>
            {
                node.SetValue(index, value);
                CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(column, node, value));
            });
        }
    }
}
