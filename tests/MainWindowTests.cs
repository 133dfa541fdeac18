/*
 * Tests the main window helper: ribbon groups that modules add, documents and their tabs, the wait
 * form, report tabs with export, the About form and the pAbdmUser editor. Each test builds a
 * MainWindow in a using block. Code that touches controls runs through Ui.Do or Ui.Get on the
 * form's thread, while AddDocument and the wait-form calls are also made from the test thread to
 * show the helper handles that itself. IssoDocument is a minimal dgDocument whose selection and
 * ribbon groups are fixed by the test, so rights and group checks can be driven directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AisModuleCore;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTreeList;
using DGmodule;
using IssoDataGenerate;
using MelmeLix;
using Xunit;
using Settings = IssoDataGenerate.Properties.Settings;

/// <summary>A module's document: a selection of structures and the ribbon groups it names.</summary>
class IssoDocument : dgDocument
{
    readonly dgBarItem[] bars;
    readonly int[] selection;
    /// <summary>
    /// The document's only control; the tests find its tab through document.MainControl.
    /// </summary>
    readonly Control control = new Label { Text = "Сооружения" };
    public IssoDocument(System.ComponentModel.Container components, dgBarItem[] bars, params int[] selection) : base(components)
    {
        this.bars = bars;
        this.selection = selection;
        // The caption becomes the tab page's text, as the worker-thread test checks.
        Caption = "Сооружения";
    }
    /// <summary>
    /// These groups are the ones enabled while this document is active.
    /// </summary>
    public override dgBarItem[] Bars => bars;
    protected override Control[] GetControls() => new[] { control };
    /// <summary>
    /// GetIssoList asks about this selection.
    /// </summary>
    public override int[] SelectedIssoList() => selection;
}

[Collection("app")]
public class MainWindowTests
{
    [Fact]
    public void A_module_item_lands_in_a_new_disabled_group_enabled_while_a_document_naming_it_is_active_and_scrolled_to()
    {
        using (var main = new MainWindow())
        {
            Ui.Do(main.Form, () => main.Helper.AddRibbonItem(new BarButtonItem { Caption = "Расчет" }, dgBarItem.dgFunc));
            Ui.Do(main.Form, () =>
            {
                // With no document active, the new dgFunc group is disabled, dgMain stays enabled
                // and DoPrint stays off.
                Assert.False(main.Group(dgBarItem.dgFunc).Enabled);
                Assert.True(main.Group(dgBarItem.dgMain).Enabled);
                Assert.False(main.Group(dgBarItem.DoPrint).Enabled);
                var document = new IssoDocument(main.Helper.Components, new[] { dgBarItem.dgMain, dgBarItem.dgFunc });
                main.Helper.AddDocument(document);
                main.Helper.TabbedViewMain.ActivateDocument(document.MainControl);
                // The active document names dgFunc, so its group turns on. DoPrint stays off
                // because the document does not name it.
                Assert.True(main.Group(dgBarItem.dgFunc).Enabled);
                Assert.False(main.Group(dgBarItem.DoPrint).Enabled);

                // The group comes after the window's own ones, past its right edge: the ribbon scrolls to it.
                var group = main.Group(dgBarItem.dgFunc);
                ((ScrollableControl)group.Parent).ScrollControlIntoView(group);
                // The group's screen rectangle, mapped back into the form, must lie inside the
                // client area.
                Assert.True(main.Form.ClientRectangle.Contains(main.Form.RectangleToClient(group.RectangleToScreen(group.ClientRectangle))));
            });
        }
    }

    [Fact]
    public void AddDocument_from_a_worker_thread_adds_a_tab()
    {
        using (var main = new MainWindow())
        {
            var document = new IssoDocument(main.Helper.Components, new[] { dgBarItem.dgMain });
            // AddDocument runs off the UI thread, and the time limit makes a deadlock fail the
            // test instead of hanging it.
            Assert.True(Task.Run(() => main.Helper.AddDocument(document)).Wait(20000));
            Ui.Do(main.Form, () => Assert.Contains(document, main.Helper.TabbedViewMain.Documents));
            Assert.True(Ui.Get(main.Form, () => document.MainControl.Parent is TabPage page && page.Text == "Сооружения"));
        }
    }

    [Fact]
    public void The_wait_form_shows_updates_takes_an_id_and_closes()
    {
        using (var main = new MainWindow())
        {
            var id = Guid.NewGuid();
            // An update sent before any wait form exists must not fail or reach the form shown
            // later, so the label checked below shows only the later text.
            main.Helper.UpdateDescrWaitForm("Скрыто", 10);
            main.Helper.ShowWaitForm(id, "Расчет");
            Assert.True(main.Helper.WaitFromVisible);
            var wait = Ui.WaitFor<WaitFormDataGen>();
            main.Helper.UpdateDescrWaitForm("Расчет", 37.5);
            main.Helper.SetIdWaitForm(id);
            Ui.Do(wait, () =>
            {
                Assert.Equal("Выполнение длительной операции. Ожидайте...", ((Label)Ui.Field(wait, "labelCaption")).Text);
                // 37.5 is shown as "Расчет (37.5%)": description, then the percent with its
                // decimal.
                Assert.Equal("Расчет (37.5%)", ((Label)Ui.Field(wait, "labelDescription")).Text);
                Assert.Equal(id, Ui.Field(wait, "operationId"));
            });
            main.Helper.CloseWaitForm();
            Assert.False(main.Helper.WaitFromVisible);
            // Closing disposes the form, so it is gone from the open forms, not merely hidden.
            Assert.DoesNotContain(wait, Ui.Forms());
        }
    }

    [Fact]
    public void A_report_gets_an_active_tab_with_the_print_group_and_an_export_writes_the_chosen_file()
    {
        var file = Path.Combine(Path.GetTempPath(), "report.xlsx");
        // Deleting first means the final check passes only if the export wrote the file.
        File.Delete(file);
        using (var main = new MainWindow())
        {
            Ui.Do(main.Form, () => dgReportDocument.AddDocument(new XtraReport(), "Отчет"));
            Ui.Do(main.Form, () =>
            {
                Assert.Equal("Отчет", ((dgReportDocument)main.Helper.TabbedViewMain.ActiveDocument).Caption);
                Assert.True(main.Group(dgBarItem.DoPrint).Enabled);
            });
            main.Click("Экспорт в XLSX");
            // Ui.SaveAs fills in the save dialog, and declining the offer to open the file keeps
            // an outside viewer from starting.
            Ui.SaveAs(file);
            Assert.Equal("Открыть сохраненный документ?", Ui.Answer(DialogResult.No));
        }
        Assert.Contains("XLSX", File.ReadAllText(file));
    }

    static RepositoryItemLookUpEdit editor(parameter p) => (RepositoryItemLookUpEdit)p.Editor;
    /// <summary>
    /// The lookup items' type is not fixed, so each Name is read by reflection.
    /// </summary>
    static string[] names(parameter p) => ((System.Collections.IEnumerable)editor(p).DataSource).Cast<object>().Select(i => (string)i.GetType().GetProperty("Name").GetValue(i)).ToArray();

    [Fact]
    public void About_opens_from_the_ribbon_with_three_settings_and_saves_a_new_filter_type()
    {
        dgHelper.KeyID = 1001;
        // The About form reads the key and data set when it opens, so both are set before the
        // window.
        aisAppCoordinator.Instance.DatabaseId = 1;
        using (var main = new MainWindow())
        {
            main.Click("О программе");
            var about = Ui.WaitFor<FormAbout>();
            Ui.Do(about, () =>
            {
                // The tree list's first child holds caption and editor controls in turn: captions
                // at 0, 2 and 4, editors at 1, 3 and 5.
                var cells = ((Control)Ui.Field(about, "treeList1")).Controls[0].Controls.Cast<Control>().ToArray();
                Assert.Equal(new[] { "Пользователь GDisso.ru", "Тип фильтров на колонках таблиц", "Пользователь АБДМ или АИС ИССО" }, new[] { cells[0].Text, cells[2].Text, cells[4].Text });
                var users = cells[1].Controls.OfType<ComboBox>().Single();
                Assert.Equal(new[] { "Иван Иванов", "Петр Петров" }, users.Items.Cast<dgUser>().Select(u => u.Name));
                // Index 1 selects the second filter type, which is saved when the form closes.
                cells[3].Controls.OfType<ComboBox>().Single().SelectedIndex = 1;
                about.Close();
            });
        }
        Assert.Equal(1, Settings.Default.filterType);
        // The saved value 1 is read back by dgConfig as Checkboxes.
        Assert.Equal(ColumnFilterType.Checkboxes, dgConfig.FilterType);
    }

    [Fact]
    public void pAbdmUser_takes_the_registry_users_in_data_set_10_and_the_portal_s_own_otherwise()
    {
        dgHelper.KeyID = 1001;
        aisAppCoordinator.Instance.DatabaseId = 10;
        // Data set 10 lists the registry users, while data set 1 lists the portal's own user.
        Assert.Equal(new[] { "Кузнецов К. (АБДМ)", "Сидоров Сидор (АБДМ)" }, names(new pAbdmUser()));
        aisAppCoordinator.Instance.DatabaseId = 1;
        Assert.Equal(new[] { "Иванов Иван" }, names(new pAbdmUser()));
        dgHelper.KeyID = 1002;
        var none = new pAbdmUser().Editor;
        // Key 1002 gets a read-only editor that is not a lookup.
        Assert.True(none.ReadOnly && !(none is RepositoryItemLookUpEdit));
    }
}
