/*
 * Tests the program's startup and login. App.Start and App.Login open the login form and pass it
 * to a callback, and the helpers reach its controls by field name through Ui.Field. list types an
 * address and simulates Enter, which makes the form fetch that host's data sets. signIn then
 * selects one and presses Вход through BeginInvoke, leaving the test thread free to read the
 * message with Ui.Answer. The test server's Log records calls, and downloads counts LoadAssembly
 * entries to tell whether a module was fetched again. ConnectMessage and LastAppVersion are
 * changed for one test and restored in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraEditors;
using IAis7Connect;
using IssoDataGenerate;
using Xunit;
using Settings = IssoDataGenerate.Properties.Settings;

[Collection("app")]
public class ProgramTests
{
    static ComboBoxEdit address(FormLogin login) => (ComboBoxEdit)Ui.Field(login, "textBoxAddrWCF");
    static ComboBoxEdit dataSets(FormLogin login) => (ComboBoxEdit)Ui.Field(login, "comboBoxConnects");
    static Button enter(FormLogin login) => (Button)Ui.Field(login, "buttonOk");

    /// <summary>
    /// The data set list refreshes on the Enter key-up, so setting Text alone would not fetch
    /// anything.
    /// </summary>
    static void list(FormLogin login, string host) => Ui.Do(login, () => { address(login).Text = host; Ui.KeyUp(address(login), Keys.Enter); });

    /// <summary>Lists the host's data sets, picks one and presses Вход; returns the message shown.</summary>
    static string signIn(FormLogin login, int dataSet)
    {
        list(login, "localhost");
        Ui.Do(login, () => dataSets(login).SelectedItem = dataSets(login).Properties.Items.Cast<aisDbSet>().Single(d => d.Id == dataSet));
        // Ui.Do would wait for the click, and the click opens a modal message, so it is queued
        // with BeginInvoke instead.
        login.BeginInvoke((Action)(() => enter(login).PerformClick()));
        return Ui.Answer();
    }

    /// <summary>
    /// The log is read under its lock, like every other read of it in these tests.
    /// </summary>
    static int downloads(string file) { lock (App.Server.Log) return App.Server.Log.Count(l => l == "LoadAssembly " + file); }

    [Fact]
    public void Main_sets_up_the_framework_and_shows_the_login_window()
    {
        App.Start(login => Ui.Do(login, () =>
        {
            Assert.Equal("Вход", enter(login).Text);
            Assert.True(address(login).Visible && dataSets(login).Visible);
            Assert.NotNull(((PictureBox)Ui.Field(login, "pictureBox1")).Image);
        }));
        Assert.IsType<FormMainDataGen>(aisUICoordinator.Instance.ApplicationForm);
        Assert.NotNull(aisAppCoordinator.Instance.GetModule<aisClientStart>());
    }

    [Fact]
    public void An_address_lists_its_data_sets_with_the_saved_one_preselected_or_the_servers_own_message()
    {
        // The saved data set is the one expected to be preselected once the list arrives.
        Settings.Default.dbSet = 10;
        App.Login(login =>
        {
            list(login, "localhost");
            Ui.Do(login, () =>
            {
                Assert.Equal(new[] { 1, 10, 3 }, dataSets(login).Properties.Items.Cast<aisDbSet>().Select(d => d.Id));
                Assert.Equal(10, ((aisDbSet)dataSets(login).SelectedItem).Id);
                Assert.True(enter(login).Enabled);
            });
            // An empty address still leaves three data sets in the list.
            list(login, "");
            Ui.Do(login, () => Assert.Equal(3, dataSets(login).Properties.Items.Count));
            // An unreachable host shows the warning image and disables Вход.
            list(login, "nohost.invalid");
            Ui.Do(login, () =>
            {
                Assert.True(((PictureBox)Ui.Field(login, "pbWarning")).Visible);
                Assert.False(enter(login).Enabled);
            });
            App.Server.Data.ConnectMessage = "Сервер закрыт на обслуживание";
            try
            {
                // The server's message comes up as a modal box, so the address is entered through
                // BeginInvoke while Ui.Answer reads it.
                login.BeginInvoke((Action)(() => { address(login).Text = "localhost"; Ui.KeyUp(address(login), Keys.Enter); }));
                Assert.Equal("Сервер закрыт на обслуживание", Ui.Answer());
            }
            finally { App.Server.Data.ConnectMessage = null; }
            Ui.Do(login, () => Assert.Empty(dataSets(login).Properties.Items));
        });
    }

    [Fact]
    public void Sign_in_refuses_a_closed_data_set_and_otherwise_syncs_the_modules_and_stops_at_the_licence_check()
    {
        // Removes downloaded modules so the sync on sign-in has to fetch them again.
        foreach (var dll in Directory.GetFiles(aisAppCoordinator.UserAppDir, "*.dll")) File.Delete(dll);
        // The unreachable host comes first. After a successful sign-in the saved order puts
        // localhost first.
        Settings.Default.serverHost = "nohost.invalid;localhost";
        // Data set 3 refuses the sign-in, with the wrong-credentials message.
        App.Login(login => Assert.StartsWith("Имя пользователя или пароль не верны", signIn(login, 3)));
        var before = downloads("SecLoc.dll");
        App.Login(login => Assert.StartsWith("Лицензионный ключ SenseLock не обнаружен", signIn(login, 10)));
        Assert.Equal("localhost;nohost.invalid", Settings.Default.serverHost);
        Assert.Equal(10, Settings.Default.dbSet);
        Assert.True(File.Exists(Path.Combine(aisAppCoordinator.UserAppDir, "SecLoc.dll")));
        Assert.True(File.Exists(Path.Combine(aisAppCoordinator.UserAppDir, "Ais7ClientModuleCallback.dll")));
        // The module is downloaded exactly once by this sign-in.
        Assert.Equal(before + 1, downloads("SecLoc.dll"));

        // Signing in again with the module already present downloads nothing more.
        App.Login(login => Assert.StartsWith("Лицензионный ключ SenseLock не обнаружен", signIn(login, 10)));
        Assert.Equal(before + 1, downloads("SecLoc.dll"));
    }

    [Fact]
    public void A_newer_version_on_the_portal_is_downloaded_unpacked_and_handed_to_the_updater()
    {
        var dir = AppDomain.CurrentDomain.BaseDirectory;
        File.Delete(Path.Combine(dir, "whatsnew.txt"));
        // No newer version: execute succeeds and no updates folder is created.
        Assert.True(new dgUpdateClient().execute());
        Assert.False(Directory.Exists(Path.Combine(dir, "updates")));

        App.Server.Data.LastAppVersion = "99.0";
        try
        {
            // The dialog runs on its own thread through Ui.Run, so the update question can be
            // answered from here.
            var closed = Ui.Run(() => new FormLogin().ShowDialog());
            Assert.StartsWith("Имеется обновление приложения", Ui.Answer());
            Assert.True(closed.Wait(20000));
        }
        finally { App.Server.Data.LastAppVersion = "1.0.0.0"; }
        Assert.True(File.Exists(Path.Combine(dir, "updates", "whatsnew.txt")));
        // The updater copies whatsnew.txt into the program folder. The test polls for up to 10
        // seconds, 100 checks 100 ms apart.
        for (var i = 0; i < 100 && !File.Exists(Path.Combine(dir, "whatsnew.txt")); i++) Thread.Sleep(100);
        Assert.True(File.Exists(Path.Combine(dir, "whatsnew.txt")));
        Directory.Delete(Path.Combine(dir, "updates"), true);
    }

    [Fact]
    public void Keep_alive_hands_server_messages_to_the_callback_module_and_closing_the_main_window_disconnects()
    {
        App.Login(login => Assert.StartsWith("Лицензионный ключ SenseLock не обнаружен", signIn(login, 1)));
        // After sign-in a server message arrives through keep-alive and is shown as a message box.
        Assert.Equal("Сервер будет перезапущен в 22:00", Ui.Answer());

        new MainWindow().Dispose();
        // Disposing the main window sends the disconnect, and the server logs "Disconnect 1".
        lock (App.Server.Log) Assert.Contains("Disconnect 1", App.Server.Log);
    }
}
