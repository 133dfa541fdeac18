// Stand-in for the client framework's module core (AisModuleCore): the application's coordinator with its module
// registry and loading, the module contracts, and a JSON GET client for web APIs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Newtonsoft.Json;

namespace AisModuleCore
{
    public enum aisApplicationType { }

    public enum aisModuleInitResult { initSuccess, initFailed }

    /// <summary>Modules start in this order once the main window loads.</summary>
    public enum aisStartOrder { prepareForGUI, component }

    /// <summary>Client modules that the application server serves; the description is the name it knows them by.</summary>
    public enum aisModuleEnum
    {
        [Description("SecLoc")] SecLoc = 1,
        [Description("Callback")] Callback = 2
    }

    public class aisModuleParams { }

    public interface IaisModule
    {
        bool Equals(aisModuleParams mParams);
        aisModuleInitResult Init();
        void SendMessage(int MessageId, object MessageData);
        bool Start(aisModuleParams mParams);
        aisStartOrder StartOrder();
        bool StoreItInCollection();
        void Terminate();
        void UpdateParams(aisModuleParams mParams);
    }

    public class aisModule : IaisModule
    {
        public virtual bool Equals(aisModuleParams mParams) => true;
        public virtual aisModuleInitResult Init() => aisModuleInitResult.initSuccess;
        public virtual void SendMessage(int MessageId, object MessageData) { }
        public virtual bool Start(aisModuleParams mParams) => true;
        public virtual aisStartOrder StartOrder() => aisStartOrder.component;
        public virtual bool StoreItInCollection() => true;
        public virtual void Terminate() { }
        public virtual void UpdateParams(aisModuleParams mParams) { }
    }

    /// <summary>A module served by the application server, found by its aisModuleEnum.</summary>
    public abstract class aisClientModule : aisModule
    {
        public abstract aisModuleEnum ModuleID { get; }
    }

    public class aisAppCoordinator
    {
        public static aisAppCoordinator Instance { get; } = new aisAppCoordinator();

        readonly List<IaisModule> modules = new List<IaisModule>();

        /// <summary>The program's folder.</summary>
        public static string AppDir => AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');

        /// <summary>The user's folder for downloaded module assemblies and the log.</summary>
        public static string UserAppDir => Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Ais7Client")).FullName;

        public aisApplicationType AppType { get; set; }
        public string AppName => Assembly.GetEntryAssembly()?.GetName().Name ?? "Ais7";
        public string[] AppArgs { get; set; } = Environment.GetCommandLineArgs().Skip(1).ToArray();
        public string ServerHost { get; set; } = "localhost";
        public int Port { get; set; } = 7777;
        public int DatabaseId { get; set; }
        public string DatabaseName { get; set; }

        /// <summary>The stand-in needs no native libraries.</summary>
        public void LoadNativeLibraries() { }

        public void ClearTempAppDir()
        {
            var temp = Path.Combine(UserAppDir, "temp");
            if (Directory.Exists(temp)) Directory.Delete(temp, true);
            Directory.CreateDirectory(temp);
        }

        public void AddModule(IaisModule module)
        {
            if (module.Init() == aisModuleInitResult.initSuccess && module.StoreItInCollection())
                lock (modules) modules.Add(module);
        }

        /// <summary>Creates and adds a module of the type, once.</summary>
        public void AddMouleType(Type type)
        {
            lock (modules) if (modules.Any(m => m.GetType() == type)) return;
            AddModule((IaisModule)Activator.CreateInstance(type));
        }

        /// <summary>Adds the modules of the assemblies' types that derive from baseType; like all modules they start
        /// with the main window (the program passes false for starting them at once).</summary>
        public void LoadModuleTypes(Type baseType, List<string> files, bool start)
        {
            foreach (var file in files)
                foreach (var type in Assembly.LoadFrom(file).GetTypes().Where(t => baseType.IsAssignableFrom(t) && typeof(IaisModule).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface))
                    AddMouleType(type);
        }

        public T GetModule<T>() where T : class { lock (modules) return modules.OfType<T>().FirstOrDefault(); }

        public aisModule GetModule(aisModuleEnum moduleId) { lock (modules) return modules.OfType<aisClientModule>().FirstOrDefault(m => m.ModuleID == moduleId); }

        /// <summary>Starts the modules in their start order; the main window calls it when it loads.</summary>
        public void StartModules()
        {
            List<IaisModule> list;
            lock (modules) list = modules.OrderBy(m => m.StartOrder()).ToList();
            foreach (var module in list) module.Start(new aisModuleParams());
        }
    }

    /// <summary>GETs baseAddress + controllerName + "/" + action with the arguments' properties as query, and reads the JSON.</summary>
    public abstract class aisBaseApiClient
    {
        protected abstract string baseAddress { get; }
        protected abstract string controllerName { get; }
        protected virtual Int32 timeout => 10000;
        protected virtual Boolean silent => true;

        static IEnumerable<string> values(object value) =>
            value == null ? new string[0]
            : value is IEnumerable list && !(value is string) ? list.Cast<object>().SelectMany(values)
            : new[] { Convert.ToString(value, CultureInfo.InvariantCulture) };

        protected T Get<T>(string action, object args)
        {
            var query = string.Join("&", args.GetType().GetProperties().SelectMany(p => values(p.GetValue(args)).Select(v => p.Name + "=" + Uri.EscapeDataString(v))));
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromMilliseconds(timeout) })
                {
                    var response = client.GetAsync($"{baseAddress}{controllerName}/{action}?{query}").Result;
                    response.EnsureSuccessStatusCode();
                    return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                if (!silent) AisLog.aisLogger.Write(ex);
                throw;
            }
        }
    }
}
