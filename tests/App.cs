// Test helpers: the program started as its user starts it, beside its stand-in servers, and a user's hands on its
// windows (the windows run on one UI thread; the test thread waits for them, reads them and answers them).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AisModuleCore;
using AisModuleCoreUI;
using DGmodule;
using DevExpress.XtraBars.Ribbon;
using IssoDataGenerate;
using StubServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<App> { }

public class App
{
    public static StubHost Server { get; private set; }

    public App()
    {
        if (Server != null) return;
        // The program and its servers share this process and its thread pool.
        ThreadPool.SetMinThreads(64, 64);
        Server = new StubHost();
        Server.Start();
        Start(login => { });
    }

    /// <summary>Run with start arguments: prints the DG service address, the pDgUser editor's state, or the state an awaiter ends with.</summary>
    static void Main(string[] args)
    {
        if (args.Contains("awaiter"))
        {
            var done = new TaskCompletionSource<MelmeLix.dgTaskState>();
            new dgGetResults().AddAwaiter(Guid.NewGuid(), done.SetResult);
            Console.Write(done.Task.Wait(20000) ? done.Task.Result.State.ToString() : "no state");
            return;
        }
        if (!args.Contains("pDgUser"))
        {
            Console.Write(dgConfig.DGhost + " " + dgConfig.DGport);
            return;
        }
        dgConfig.UserId = "petrov";
        var editor = (DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit)new pDgUser().Editor;
        Console.Write(editor.ReadOnly + " " + ((MelmeLix.dgUser[])editor.DataSource).Single().Name);
    }

    /// <summary>Starts the program as its user does, hands its login window to the user, then closes it.</summary>
    public static void Start(Action<FormLogin> user)
    {
        var program = Ui.Run(() => AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IssoDataGenerate.exe")));
        var login = Ui.WaitFor<FormLogin>();
        user(login);
        Ui.Do(login, login.Close);
        Assert.True(program.Wait(20000));
    }

    /// <summary>Shows a login window, hands it to the user once its own Shown work is done, and closes it if the
    /// user has not.</summary>
    public static void Login(Action<FormLogin> user)
    {
        var login = new TaskCompletionSource<FormLogin>();
        var closed = Ui.Run(() =>
        {
            var form = new FormLogin();
            form.Shown += (s, e) => login.SetResult(form);
            form.ShowDialog();
        });
        Assert.True(login.Task.Wait(20000));
        try { user(login.Task.Result); }
        finally { if (!closed.IsCompleted) Ui.Do(login.Task.Result, login.Task.Result.Close); }
        Assert.True(closed.Wait(20000));
    }
}

/// <summary>The main window as the program shows it after a good licence check.</summary>
public class MainWindow : IDisposable
{
    public readonly FormMainDataGen Form;
    public readonly dgHelper Helper;

    public MainWindow()
    {
        aisAppCoordinator.Instance.AddMouleType(typeof(dgHelper));
        aisAppCoordinator.Instance.AddMouleType(typeof(dgGetResults));
        FormMainDataGen form = null;
        Assert.True(Ui.Run(() => (aisUICoordinator.Instance.ApplicationForm = form = new FormMainDataGen()).Show()).Wait(20000));
        Form = form;
        Helper = aisAppCoordinator.Instance.GetModule<dgHelper>();
    }

    public RibbonPageGroup[] Groups => Form.Controls.OfType<RibbonControl>().Single().Pages.SelectMany(p => p.Groups).ToArray();

    public RibbonPageGroup Group(MelmeLix.dgBarItem id) => Groups.Single(g => (MelmeLix.dgBarItem)g.Tag == id);

    /// <summary>Clicks a ribbon command; the test thread goes on while the command's dialogs are open.</summary>
    public void Click(string caption) => Form.BeginInvoke((Action)(() => Groups.SelectMany(g => g.ItemLinks).Single(i => i.Caption == caption).PerformClick()));

    public void Dispose()
    {
        Ui.Do(Form, Form.Close);
    }
}

public static class Ui
{
    static readonly Control thread = start();

    static Control start()
    {
        var ready = new TaskCompletionSource<Control>();
        var ui = new Thread(() =>
        {
            var control = new Control();
            control.CreateControl();
            ready.SetResult(control);
            Application.Run();
        }) { IsBackground = true };
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        if (!ready.Task.Wait(20000)) throw new TimeoutException("No UI thread");
        return ready.Task.Result;
    }

    /// <summary>Runs window code on the UI thread; the task ends when it returns.</summary>
    public static Task Run(Action window)
    {
        var done = new TaskCompletionSource<bool>();
        thread.BeginInvoke((Action)(() =>
        {
            try { window(); done.SetResult(true); }
            catch (Exception ex) { done.SetException(ex); }
        }));
        return done.Task;
    }

    public static Form[] Forms()
    {
        while (true)
            try { return Application.OpenForms.Cast<Form>().ToArray(); }
            catch (InvalidOperationException) { }
    }

    public static T WaitFor<T>(Func<T, bool> match = null) where T : Form
    {
        for (var until = DateTime.Now.AddSeconds(20); DateTime.Now < until; Thread.Sleep(100))
        {
            var form = Forms().OfType<T>().FirstOrDefault(f => f.IsHandleCreated && f.Visible && (match == null || match(f)));
            if (form != null) return form;
        }
        throw new TimeoutException("No window " + typeof(T).Name);
    }

    public static void Do(Control control, Action action) => Get(control, () => { action(); return true; });

    /// <summary>Runs window code on the window's thread and waits for it, at most 20 s.</summary>
    public static T Get<T>(Control control, Func<T> value)
    {
        var call = control.BeginInvoke(value);
        if (!call.AsyncWaitHandle.WaitOne(20000)) throw new TimeoutException("The window does not answer");
        return (T)control.EndInvoke(call);
    }

    public static object Field(object owner, string name)
    {
        for (var type = owner.GetType(); type != null; type = type.BaseType)
        {
            var field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (field != null) return field.GetValue(owner);
        }
        throw new MissingFieldException(name);
    }

    /// <summary>Answers the next message box and returns its text.</summary>
    public static string Answer(DialogResult result = DialogResult.OK)
    {
        var box = WaitFor<Form>(f => f.GetType().Name == "MessageBoxForm");
        var text = (string)Field(box, "msgbox_text");
        box.BeginInvoke((Action)(() => box.DialogResult = result));
        for (var until = DateTime.Now.AddSeconds(20); Forms().Contains(box); Thread.Sleep(50))
            if (DateTime.Now > until) throw new TimeoutException("The message box stays open");
        return text;
    }

    /// <summary>Types the file name into the open save dialog and saves.</summary>
    public static void SaveAs(string path)
    {
        var dialog = WaitFor<Form>(f => f.GetType().Name == "DialogForm");
        var owner = Field(dialog, "owner");
        Do(dialog, () =>
        {
            ((ComboBox)Field(owner, "fileNameComboBox")).Text = path;
            ((Button)Field(owner, "openSaveButton")).PerformClick();
        });
    }

    /// <summary>A key released in the control, as the keyboard raises it.</summary>
    public static void KeyUp(Control control, Keys key) =>
        typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new KeyEventArgs(key) });
}
