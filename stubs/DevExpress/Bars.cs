// Stand-in for the DevExpress ribbon and tabbed documents (XtraBars, Ribbon, Docking2010) on System.Windows.Forms:
// a ribbon is a tab control whose groups show their items as buttons, in one row that scrolls sideways; a tabbed
// view shows each document's controls in a tab and knows the active one.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;

namespace DevExpress.XtraBars
{
    public class BarItem : Component
    {
        public string Caption { get; set; }
        public event ItemClickEventHandler ItemClick;
        public void PerformClick() => ItemClick?.Invoke(this, new ItemClickEventArgs(this));
    }

    public class BarButtonItem : BarItem { }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
}

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonControl : TabControl, ISupportInitialize
    {
        public RibbonControl()
        {
            Dock = DockStyle.Top;
            Height = 155;
            Pages = new OwnedCollection<RibbonPage>(p => TabPages.Add(p));
        }
        public OwnedCollection<RibbonPage> Pages { get; }
        public OwnedCollection<BarItem> Items { get; } = new OwnedCollection<BarItem>();
        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, while the DevExpress ribbon holds back
        /// its layout between them.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RibbonPage : TabPage
    {
        readonly FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
        public RibbonPage()
        {
            Controls.Add(flow);
            Groups = new OwnedCollection<RibbonPageGroup>(g => flow.Controls.Add(g));
        }
        public OwnedCollection<RibbonPageGroup> Groups { get; }
    }

    public class RibbonPageGroup : GroupBox
    {
        readonly FlowLayoutPanel flow = new FlowLayoutPanel { Location = new Point(3, 16), WrapContents = false, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
        public RibbonPageGroup(string text)
        {
            Text = text;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(flow);
            ItemLinks = new OwnedCollection<BarItem>(item =>
            {
                var button = new Button { Text = item.Caption, AutoSize = true };
                button.Click += (s, e) => item.PerformClick();
                flow.Controls.Add(button);
            });
        }
        public OwnedCollection<BarItem> ItemLinks { get; }
    }
}

namespace DevExpress.XtraBars.Docking2010
{
    public class DocumentManager : Component, ISupportInitialize
    {
        Control containerControl;
        TabbedView view;
        public DocumentManager(IContainer container) { container?.Add(this); }
        public Control ContainerControl { get => containerControl; set { containerControl = value; attach(); } }
        public TabbedView View { get => view; set { view = value; attach(); } }
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>The view's tabs fill what the container's docked controls leave.</summary>
        void attach()
        {
            if (containerControl == null || view == null) return;
            containerControl.Controls.Add(view.Tabs);
            view.Tabs.BringToFront();
        }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    public class DocumentProperties
    {
        /// <summary>
        /// These flags are only stored in this stub: a tab never gets a close button and never
        /// floats, unlike DevExpress, where they decide whether a document can be closed or
        /// floated.
        /// </summary>
        public DefaultBoolean AllowClose { get; set; }
        public DefaultBoolean AllowFloat { get; set; }
        public DefaultBoolean AllowFloatOnDoubleClick { get; set; }
    }

    public class Document : Component
    {
        public Document(IContainer container) { container?.Add(this); }
        public string Caption { get; set; }
        public string ControlName { get; set; }
        /// <summary>
        /// FloatLocation and FloatSize are never read here, whereas DevExpress places and sizes a
        /// floating document with them.
        /// </summary>
        public Point FloatLocation { get; set; }
        public Size FloatSize { get; set; }
        public DocumentProperties Properties { get; } = new DocumentProperties();
        protected virtual Control[] GetControls() => new Control[0];
        internal Control[] Controls => GetControls();
    }

    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }
    public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

    public class TabbedView : Component, ISupportInitialize
    {
        internal readonly TabControl Tabs = new TabControl { Dock = DockStyle.Fill };

        public TabbedView(IContainer container)
        {
            container?.Add(this);
            Documents = new OwnedCollection<Document>(show);
            Tabs.SelectedIndexChanged += (s, e) => DocumentActivated?.Invoke(this, new DocumentEventArgs(ActiveDocument));
        }

        public OwnedCollection<Document> Documents { get; }
        public Document ActiveDocument => Tabs.SelectedTab?.Tag as Document;
        public event DocumentEventHandler DocumentActivated;
        public void BeginInit() { }
        public void EndInit() { }

        public void ActivateDocument(Control control)
        {
            foreach (TabPage page in Tabs.TabPages)
                if (page.Contains(control)) Tabs.SelectedTab = page;
            DocumentActivated?.Invoke(this, new DocumentEventArgs(ActiveDocument));
        }

        void show(Document document)
        {
            // The tab text is taken once, when the document is added, so later Caption changes
            // don't reach the tab, unlike DevExpress, where the header follows the caption.
            var page = new TabPage(document.Caption) { Tag = document };
            page.Controls.AddRange(document.Controls);
            Tabs.TabPages.Add(page);
        }
    }
}
