// Stand-in for the DevExpress editors (XtraEditors, Repository, Utils, Skins, LookAndFeel) on System.Windows.Forms:
// only the members the project calls, each doing its work with plain WinForms controls.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    /// <summary>A list that tells its owner of each item added.</summary>
    public class OwnedCollection<T> : Collection<T>
    {
        readonly Action<T> added;
        public OwnedCollection(Action<T> added = null) { this.added = added; }
        public void AddRange(T[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); added?.Invoke(item); }
    }
}

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        static bool formSkins;
        /// <summary>
        /// Only sets a flag that nothing reads, so forms keep the system title bar, whereas in
        /// DevExpress this lets XtraForm draw skinned borders.
        /// </summary>
        public static void EnableFormSkins() => formSkins = true;
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        string skinName;
        public bool UseDefaultLookAndFeel { get; set; } = true;
        /// <summary>
        /// Only stores the name and no control changes its look, unlike DevExpress, which repaints
        /// controls in the chosen skin.
        /// </summary>
        public void SetSkinStyle(string skinName) => this.skinName = skinName;
    }
}

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form { }

    public class GroupControl : GroupBox { }

    public class SimpleButton : Button
    {
        readonly ToolTip tip = new ToolTip();
        public string ToolTip { get => tip.GetToolTip(this); set => tip.SetToolTip(this, value); }
        public string ToolTipTitle { get => tip.ToolTipTitle; set => tip.ToolTipTitle = value; }
    }

    public class ComboBoxEdit : ComboBox
    {
        readonly ToolTip tip = new ToolTip();
        public ComboBoxEdit() { Properties = new RepositoryItemComboBox(Items); }
        public RepositoryItemComboBox Properties { get; }
        public event CloseUpEventHandler CloseUp;
        public string ToolTip { get => tip.GetToolTip(this); set => tip.SetToolTip(this, value); }
        public string ToolTipTitle { get => tip.ToolTipTitle; set => tip.ToolTipTitle = value; }
        /// <summary>An index past the list selects nothing instead of throwing.</summary>
        public new int SelectedIndex { get => base.SelectedIndex; set => base.SelectedIndex = value < Items.Count ? value : -1; }
        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            CloseUp?.Invoke(this, new CloseUpEventArgs(SelectedItem));
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo, Plus }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; }
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption) { FieldName = fieldName; Caption = caption; }
        public string FieldName { get; }
        public string Caption { get; }
    }

    public class CloseUpEventArgs : EventArgs
    {
        public CloseUpEventArgs(object value) { Value = value; }
        public object Value { get; set; }
    }
    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value) { Value = value; DisplayText = value?.ToString(); }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of an editor; a tree list cell asks it for the control that shows and edits a value.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public bool ReadOnly { get; set; }
        public event EventHandler<CustomDisplayTextEventArgs> CustomDisplayText;
        public void BeginInit() { }
        public void EndInit() { }

        internal virtual Control CreateEditor(object value, Action<object> changed)
        {
            var e = new CustomDisplayTextEventArgs(value);
            CustomDisplayText?.Invoke(this, e);
            return new Label { Text = e.DisplayText, AutoSize = true };
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItem
    {
        public OwnedCollection<EditorButton> Buttons { get; } = new OwnedCollection<EditorButton>();
        public event EventHandler<ButtonPressedEventArgs> ButtonClick;
        internal void PerformClick(EditorButton button) => ButtonClick?.Invoke(this, new ButtonPressedEventArgs(button));
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox(ComboBox.ObjectCollection items) { Items = items; }
        public ComboBox.ObjectCollection Items { get; }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        public string ValueMember { get; set; }
        public string DisplayMember { get; set; }
        public string NullText { get; set; }
        public object DataSource { get; set; }
        /// <summary>
        /// Columns are stored but never shown: the drop-down lists items by DisplayMember alone,
        /// whereas the DevExpress lookup editor shows these columns in its drop-down.
        /// </summary>
        public OwnedCollection<LookUpColumnInfo> Columns { get; } = new OwnedCollection<LookUpColumnInfo>();

        static object member(object item, string name) => item?.GetType().GetProperty(name)?.GetValue(item);

        /// <summary>A drop-down list of DataSource shown by DisplayMember, valued by ValueMember, NullText while no
        /// value is chosen, with a button for each editor button but the drop-down's own.</summary>
        internal override Control CreateEditor(object value, Action<object> changed)
        {
            var items = ((IEnumerable)DataSource ?? new object[0]).Cast<object>().ToList();
            var box = new ComboBox { DisplayMember = DisplayMember, Enabled = !ReadOnly, Width = 220 };
            box.Items.AddRange(items.ToArray());
            box.SelectedIndex = items.FindIndex(i => Equals(member(i, ValueMember), value));
            if (box.SelectedIndex < 0) box.Text = NullText;
            box.SelectedIndexChanged += (s, e) => changed(member(box.SelectedItem, ValueMember));
            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = Padding.Empty };
            panel.Controls.Add(box);
            foreach (var b in Buttons.Where(b => b.Kind != ButtonPredefines.Combo))
            {
                var button = new Button { Text = b.Kind == ButtonPredefines.Plus ? "+" : b.Kind.ToString(), Width = 28 };
                button.Click += (s, e) => PerformClick(b);
                panel.Controls.Add(button);
            }
            return panel;
        }
    }
}
