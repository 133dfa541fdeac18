// Stand-in for the client framework's connection parts (IAis7Connect, AisModuleCoreUI, AisLog, AisSysUtils.aisSecretFile):
// WCF channels over net.tcp, the application server's data contracts, the UI coordinator, a logger
// and a file store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Windows.Forms;
using System.Xml;
using AisModuleCore;
using DevExpress.XtraBars.Ribbon;
using Newtonsoft.Json;

namespace IAis7Connect
{
    public static class aisBinding
    {
        static readonly Dictionary<string, object> channels = new Dictionary<string, object>();

        public static NetTcpBinding Binding() => new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue, ReaderQuotas = XmlDictionaryReaderQuotas.Max, ReceiveTimeout = TimeSpan.FromDays(1) };

        public static string Address(string host, int port) => $"net.tcp://{host}:{port}/";

        public static T GetChannel<T>() => GetChannel<T>(aisAppCoordinator.Instance.ServerHost, aisAppCoordinator.Instance.Port);

        public static T GetChannel<T>(string host, int port)
        {
            var address = Address(host, port);
            var key = typeof(T).FullName + " " + address;
            lock (channels)
            {
                if (!channels.TryGetValue(key, out var channel))
                    channels[key] = channel = new CallChannel<T>(new ChannelFactory<T>(Binding(), address)).GetTransparentProxy();
                return (T)channel;
            }
        }

        public static T Connect<T>(string host, int port) => GetChannel<T>(host, port);

        /// <summary>One channel a contract and address, its calls one at a time, made anew after a failure.</summary>
        class CallChannel<T> : RealProxy
        {
            readonly ChannelFactory<T> factory;
            ICommunicationObject channel;
            public CallChannel(ChannelFactory<T> factory) : base(typeof(T)) { this.factory = factory; }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                lock (factory)
                {
                    if (channel == null || channel.State > CommunicationState.Opened) channel = (ICommunicationObject)factory.CreateChannel();
                    try
                    {
                        var args = call.Args;
                        var result = call.MethodBase.Invoke(channel, args);
                        return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
                    }
                    catch (TargetInvocationException ex)
                    {
                        channel.Abort();
                        channel = null;
                        return new ReturnMessage(ex.InnerException, call);
                    }
                }
            }
        }
    }

    [DataContract]
    public class aisDbSet
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public string Name { get; set; }
        public override string ToString() => Name;
    }

    [DataContract]
    public class ais7Assembly
    {
        [DataMember] public string name { get; set; }
        [DataMember] public aisModuleEnum ModuleID { get; set; }

        public static byte[] GetFileHash(string path)
        {
            using (var sha = SHA256.Create())
            using (var file = File.OpenRead(path))
                return sha.ComputeHash(file);
        }
    }

    [DataContract]
    public class ais7AssemblyList
    {
        [DataMember] public List<ais7Assembly> AList { get; set; } = new List<ais7Assembly>();
        public void SortByModuleID() => AList.Sort((a, b) => a.ModuleID.CompareTo(b.ModuleID));
    }

    [DataContract]
    public class aisMessage4User
    {
        [DataMember] public string Caption { get; set; }
        [DataMember] public string Text { get; set; }
    }
}

namespace AisModuleCoreUI
{
    public class aisUICoordinator
    {
        public static aisUICoordinator Instance { get; private set; }
        public static void Init() => Instance = new aisUICoordinator();

        Form applicationForm;

        /// <summary>The main window; its modules start when it loads.</summary>
        public Form ApplicationForm
        {
            get => applicationForm;
            set
            {
                applicationForm = value;
                value.Load += (s, e) => aisAppCoordinator.Instance.StartModules();
            }
        }

        public RibbonControl ApplicationRibbon => applicationForm?.Controls.OfType<RibbonControl>().FirstOrDefault();
    }
}

namespace AisLog
{
    public static class aisLogger
    {
        static readonly object sync = new object();
        public static void Write(Exception ex) => Write(ex.ToString());
        public static void Write(string text)
        {
            Console.WriteLine(text);
            lock (sync) File.AppendAllText(Path.Combine(aisAppCoordinator.UserAppDir, "client.log"), $"{DateTime.Now:s} {text}{Environment.NewLine}");
        }
    }
}

namespace AisSysUtils
{
    /// <summary>Keeps an object in a file, as JSON.</summary>
    public class aisSecretFile
    {
        public void SaveFile(object data, string path) => File.WriteAllText(path, JsonConvert.SerializeObject(data));
        public T LoadFile<T>(string path) => JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
    }
}
