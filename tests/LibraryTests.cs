/*
 * Tests the DG module library against the test server and a real main window, in the shared "app"
 * collection, so these tests never run alongside the others that change the same application
 * state. Some checks need a fresh process: run starts Tests.exe under mono with start arguments
 * and compares what it prints, so values taken from arguments or the configuration file can differ
 * from those of this process. Others drive the UI through the Ui helpers, which run code on a
 * form's thread, wait for forms and answer message boxes. Rights and contract checks set
 * dgHelper.KeyID first, since the server answers differently for keys 1001 and 1002.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using AisModuleCore;
using AisSysUtils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraReports.UI;
using DGmodule;
using IAis7Connect;
using IssoDataGenerate;
using MelmeLix;
using MelmeLix.Models;
using Xunit;

[Collection("app")]
public class LibraryTests
{
    /// <summary>Runs this test program with start arguments (see App.Main) and returns what it prints.</summary>
    static string run(string args)
    {
        // The path is quoted so a base directory with spaces stays one argument. Output can only
        // be redirected with UseShellExecute off.
        var start = new ProcessStartInfo("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.exe")}\" {args}") { RedirectStandardOutput = true, UseShellExecute = false };
        // Reading asynchronously lets the 60 second wait below fail the test if the child never
        // ends, instead of blocking forever.
        var output = Process.Start(start).StandardOutput.ReadToEndAsync();
        Assert.True(output.Wait(60000));
        return output.Result;
    }

    [Fact]
    public void DGhost_comes_from_a_hostaddr_argument_or_the_portal_and_DGport_from_the_dgport_setting_or_7779()
    {
        // This process gets no HostAddr argument, so the host comes from the test setup. The child
        // run prints host and port separated by a space, here with the default port 7779.
        Assert.Equal("localhost", dgConfig.DGhost);
        Assert.Equal("srv1 7779", run("HostAddr:srv1"));
        var config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
        var original = File.ReadAllText(config);
        // Adds a dgport entry to this process's configuration file, which the child also reads, so
        // its port becomes 7790. The finally block restores the file so later runs see the default
        // again.
        File.WriteAllText(config, original.Replace("<configuration>", "<configuration><appSettings><add key=\"dgport\" value=\"7790\" /></appSettings>"));
        try { Assert.Equal("srv1 7790", run("HostAddr:srv1")); }
        finally { File.WriteAllText(config, original); }
    }

    [Fact]
    public void pDgUser_falls_back_to_the_saved_user_read_only_when_the_DG_server_is_down()
    {
        // With an unreachable host the DG call fails, and the child prints the read-only flag and
        // the saved user's name, "True petrov".
        Assert.Equal("True petrov", run("hostaddr:nohost.invalid pDgUser"));
    }

    [Fact]
    public void A_task_is_polled_to_its_end_with_progress_on_the_wait_form_and_a_stopped_one_ends_in_Exception()
    {
        using (var main = new MainWindow())
        {
            var check = aisBinding.Connect<IdgCheckIsso>(dgConfig.DGhost, dgConfig.DGport);
            var results = aisAppCoordinator.Instance.GetModule<dgGetResults>();
            var user = new dgUser { KeyID = 1001 };

            // CheckIsso returns the id that the wait form, the awaiter and the server's task table
            // all use.
            var id = check.CheckIsso(user, new[] { 1, 2, 3 }, new byte[0]);
            var done = new TaskCompletionSource<dgTaskState>();
            main.Helper.ShowWaitForm(id, "Проверка");
            // The caption given here is what progress lines on the wait form begin with.
            results.AddAwaiter(id, done.SetResult, "Проверка");
            var wait = Ui.WaitFor<WaitFormDataGen>();
            var shown = new List<string>();
            // done.Task.Wait(50) both paces the loop and ends it once the task completes, with 20
            // seconds as the limit. Each pass records the description label read on the form's
            // thread.
            for (var until = DateTime.Now.AddSeconds(20); !done.Task.Wait(50) && DateTime.Now < until;)
                shown.Add(Ui.Get(wait, () => ((Label)Ui.Field(wait, "labelDescription")).Text));
            Assert.True(done.Task.IsCompleted);
            Assert.Equal(dgTaskStateEnum.Done, done.Task.Result.State);
            Assert.Equal("Проверено сооружений: 3", done.Task.Result.Message);
            // At least one sample must be caption plus percent with one decimal, for example
            // "Проверка (37.5%)".
            Assert.Contains(shown, text => Regex.IsMatch(text, @"^Проверка \(\d+\.\d%\)$"));

            id = check.CheckIsso(user, new[] { 1, 2, 3 }, new byte[0]);
            var stopped = new TaskCompletionSource<dgTaskState>();
            // Ties the open wait form to the new id, so its Stop button stops this task rather
            // than the finished one.
            main.Helper.SetIdWaitForm(id);
            results.AddAwaiter(id, stopped.SetResult);
            Ui.Do(wait, () => ((Button)Ui.Field(wait, "buttonStop")).PerformClick());
            Assert.True(stopped.Task.Wait(20000));
            // A stopped task ends with the Exception state, not Done.
            Assert.Equal(dgTaskStateEnum.Exception, stopped.Task.Result.State);

            // The DG server forgets a task in progress, as on a restart: the action gets no state
            id = check.CheckIsso(user, Enumerable.Range(1, 10).ToArray(), new byte[0]);
            var forgotten = new TaskCompletionSource<dgTaskState>();
            results.AddAwaiter(id, forgotten.SetResult, "Расчет");
            // Waits until the form shows "Расчет", so the awaiter has seen the task running before
            // it is removed from the server's table.
            for (var until = DateTime.Now.AddSeconds(20); !Ui.Get(wait, () => ((Label)Ui.Field(wait, "labelDescription")).Text).StartsWith("Расчет") && DateTime.Now < until;)
                System.Threading.Thread.Sleep(50);
            ((System.Collections.Concurrent.ConcurrentDictionary<Guid, dgTaskState>)Ui.Field(App.Server.Dg, "tasks")).TryRemove(id, out _);
            Assert.True(forgotten.Task.Wait(20000));
            // When the server no longer knows the id, the action is called with null instead of a
            // state.
            Assert.Null(forgotten.Task.Result);
            main.Helper.CloseWaitForm();
        }
        // An unreachable DG server ends the polling with an Exception state
        Assert.Equal("Exception", run("hostaddr:nohost.invalid awaiter"));
    }

    [Fact]
    public void GetAvailableIssoListEx_gives_the_permitted_part_and_a_refusal_raises_the_rights_error()
    {
        dgHelper.KeyID = 1001;
        // Key 1001 gets only the permitted ids, so 9 is dropped for CheckIssoList. With
        // GenExReport, 9 comes back from the single-id overload, so rights depend on the module.
        Assert.Equal(new[] { 1, 2 }, dgHelper.GetAvailableIssoListEx(new[] { 1, 2, 9 }, dgModuleID.CheckIssoList));
        Assert.Equal(new[] { 9 }, dgHelper.GetAvailableIssoListEx(9, dgModuleID.GenExReport));
        dgHelper.KeyID = 1002;
        // For key 1002 the refusal comes out as a plain Exception with this message.
        Assert.Equal("Ошибка запроса прав доступа", Assert.Throws<Exception>(() => dgHelper.GetAvailableIssoListEx(1, dgModuleID.CheckIssoList)).Message);
    }

    [Fact]
    public void GetIssoList_asks_about_the_active_document_s_selection_and_returns_the_permitted_part()
    {
        dgHelper.KeyID = 1001;
        using (var main = new MainWindow())
        {
            Ui.Do(main.Form, () =>
            {
                // The document selects 1, 2, 3 and 9, and it must be active for GetIssoList to
                // read that selection.
                var document = new IssoDocument(main.Helper.Components, new[] { dgBarItem.dgMain }, 1, 2, 3, 9);
                main.Helper.AddDocument(document);
                main.Helper.TabbedViewMain.ActivateDocument(document.MainControl);
            });
            // The call shows a modal question, so it runs on the form's thread through BeginInvoke
            // while Ui.Answer reads the question and clicks the given answer. EndInvoke then
            // yields the returned list.
            int[] ask(Func<int[]> call, string question, DialogResult answer)
            {
                var asked = main.Form.BeginInvoke(call);
                Assert.Equal(question, Ui.Answer(answer));
                Assert.True(asked.AsyncWaitHandle.WaitOne(20000));
                return (int[])main.Form.EndInvoke(asked);
            }
            // 4 selected, 9 refused: 3 available, and Yes returns them.
            Assert.Equal(new[] { 1, 2, 3 }, ask(() => dgHelper.GetIssoList("Модуль", dgModuleID.CheckIssoList),
                "Количество выбранных сооружений - 4 шт., доступно - 3 шт. Продолжить выполнение операции?", DialogResult.Yes));
            // The filter keeps 2, 3 and 9: 3 selected, 2 available. No returns null.
            Assert.Null(ask(() => dgHelper.GetIssoList("Модуль", dgModuleID.CheckIssoList, s => s.Where(c => c > 1)),
                "Количество выбранных сооружений - 3 шт., доступно - 2 шт. Продолжить выполнение операции?", DialogResult.No));
            // The flag narrows the question to one structure, here 1. It is permitted, so the
            // question gives no available count.
            Assert.Equal(new[] { 1 }, ask(() => dgHelper.GetIssoList("Модуль", dgModuleID.CheckIssoList, true),
                "Количество выбранных сооружений - 1 шт. Продолжить выполнение операции?", DialogResult.Yes));
            // Only 9 remains and it is refused, so a notice replaces the question and the result
            // is null.
            Assert.Null(ask(() => dgHelper.GetIssoList("Модуль", dgModuleID.CheckIssoList, s => s.Where(c => c == 9)),
                "В выбранном списке сооружений нет ни одного для которого возможно выполнение этой операции", DialogResult.OK));
        }
    }

    [Fact]
    public void The_rights_client_counts_active_contracts_and_falls_back_to_the_saved_list_when_the_service_is_down()
    {
        var client = new dgApiUserRightsClient();
        var user = new dgUser { KeyID = 1001 };
        // Removes the saved file so the first calls must reach the rights service.
        File.Delete(Path.Combine(aisAppCoordinator.AppDir, "dgc.dat"));
        Assert.Equal(1, client.GetActiveDGContracts(1001));
        Assert.Equal(new[] { 1, 3 }, client.GetUserIssoList(user, new[] { 1, 3, 5 }, dgModuleID.CheckIssoList));
        var args = aisAppCoordinator.Instance.AppArgs;
        // Nothing listens on port 1, so the service is unreachable. AppArgs is restored in finally
        // because other tests read it.
        aisAppCoordinator.Instance.AppArgs = new[] { "DgApiAddress=https://localhost:1" };
        try
        {
            // The contract list then comes from what the earlier calls saved, 2 entries. The
            // structure list for the module comes back empty.
            Assert.Equal(2, client.GetActiveDGContractsList(1001).Count());
            Assert.Empty(client.GetUserIssoList(user, new[] { 1 }, dgModuleID.CheckIssoList));
        }
        finally { aisAppCoordinator.Instance.AppArgs = args; }
    }

    [Fact]
    public void dgNClasses_takes_the_least_classes_skipping_NaN_and_Kn_at_the_least_K1()
    {
        var classes = new dgNClasses { classes = new[] {
            new dgNClassItem { k1 = 3, k2 = double.NaN, k3 = 5, kn = 40 },
            new dgNClassItem { k1 = 2, k2 = 7, k3 = double.NaN, kn = 30 },
            new dgNClassItem { k1 = 2, k2 = 6, k3 = 4, kn = 25 } } };
        // K1 is the least k1, 2. K2 and K3 skip NaN, giving 6 and 4. Of the two items with k1 = 2,
        // Kn is 25, the smaller kn.
        Assert.Equal(new[] { 2.0, 6, 4, 25 }, new[] { classes.K1, classes.K2, classes.K3, classes.Kn });
        var none = new dgNClasses { classes = new[] { new dgNClassItem { k1 = double.NaN, k2 = double.NaN, k3 = double.NaN } } };
        // With every class NaN all four results are 0.
        Assert.Equal(new[] { 0.0, 0, 0, 0 }, new[] { none.K1, none.K2, none.K3, none.Kn });
    }

    [Fact]
    public void dgUser_Name_joins_the_given_names_or_shows_the_UserID()
    {
        Assert.Equal("Иван Иванов", new dgUser { UserID = "ivanov", FName = "Иван", LName = "Иванов" }.Name);
        // An empty first name leaves just the last name, with no leading space, and ToString gives
        // the same text as Name.
        Assert.Equal("Иванов", new dgUser { UserID = "ivanov", FName = "", LName = "Иванов" }.ToString());
        Assert.Equal("ivanov", new dgUser { UserID = "ivanov" }.Name);
    }

    [Fact]
    public void dgAccess_is_Actual_only_between_its_dates_and_isso_unlimit_marks_all_structures()
    {
        Assert.True(new dgAccess { DateStart = DateTime.Now.AddDays(-1), DateEnd = DateTime.Now.AddDays(1) }.Actual);
        Assert.False(new dgAccess { DateStart = DateTime.Now.AddDays(1), DateEnd = DateTime.Now.AddDays(2) }.Actual);
        // An access ending today still counts, so the end day is included. One that ended
        // yesterday does not.
        Assert.True(new dgAccess { DateStart = DateTime.Now.AddDays(-2), DateEnd = DateTime.Today }.Actual);
        Assert.False(new dgAccess { DateStart = DateTime.Now.AddDays(-2), DateEnd = DateTime.Today.AddDays(-1) }.Actual);
        // The unlimit factory marks all structures, while an item with a specific c_isso does not.
        Assert.True(isso.unlimit().isUnlimit);
        Assert.False(new isso { c_isso = 5 }.isUnlimit);
    }

    [Fact]
    public void Log_items_built_at_once_get_distinct_keys()
    {
        // 1000 items built faster than the clock ticks must still get distinct LogDate keys.
        var items = Enumerable.Range(0, 1000).Select(i => new dgLogItem()).ToArray();
        Assert.Equal(items.Length, items.Select(i => i.LogDate).Distinct().Count());
    }

    [Fact]
    public void A_report_document_adds_DoPrint_to_the_main_bar_and_shows_its_preview_first()
    {
        var report = new dgReportDocument(new System.ComponentModel.Container(), new XtraReport());
        Assert.Equal(new[] { dgBarItem.dgMain, dgBarItem.DoPrint }, report.Bars);
        // The main control is a print control, so the report's preview is what the tab shows
        // first.
        Assert.IsType<DevExpress.XtraPrinting.Control.PrintControl>(report.MainControl);
    }

    [Fact]
    public void The_contracts_reach_the_DG_server_through_aisBinding_Connect()
    {
        var common = aisBinding.Connect<IdgCommon>(dgConfig.DGhost, dgConfig.DGport);
        Assert.Equal(new[] { 1, 2 }, common.GetAvailableIssoList(new dgUser { KeyID = 1001 }, new[] { 1, 2, 9 }, dgModuleID.CheckIssoList));
        Assert.Empty(common.GetKeyUsers(1002));
        // tryCall returns a result whose Id must not be empty, so the call reached the server.
        Assert.NotEqual(Guid.Empty, aisBinding.Connect<IdgCheckIsso>(dgConfig.DGhost, dgConfig.DGport).tryCall().Id);
    }
}
