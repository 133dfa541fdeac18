// Stand-in servers' host: starts the application server and the DG server over WCF net.tcp on this machine, and
// the web services over HTTPS, all from the data file beside the stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Threading;
using AisModuleCore;
using DGmodule;
using IAis7Connect;
using MelmeLix;

namespace StubServer
{
    public class StubHost
    {
        public string Dir { get; } = AppDomain.CurrentDomain.BaseDirectory;
        public StubData Data { get; }
        public List<string> Log { get; } = new List<string>();
        public DgService Dg { get; private set; }

        public StubHost() { Data = StubData.Load(Path.Combine(Dir, "data.json")); }

        public void Write(string text)
        {
            lock (Log) Log.Add(text);
            Console.WriteLine(text);
        }

        public void Start()
        {
            var clientStart = new ServiceHost(new ClientStartService(this));
            clientStart.AddServiceEndpoint(typeof(Ais7Admin.IaisClientStart), aisBinding.Binding(), aisBinding.Address("localhost", aisAppCoordinator.Instance.Port));
            clientStart.Open();

            // The DG server's contracts share one listener, so one binding.
            var dg = new ServiceHost(Dg = new DgService(this));
            var binding = aisBinding.Binding();
            dg.AddServiceEndpoint(typeof(IdgCommon), binding, aisBinding.Address("localhost", dgConfig.DGport));
            dg.AddServiceEndpoint(typeof(IdgCheckIsso), binding, aisBinding.Address("localhost", dgConfig.DGport));
            dg.AddServiceEndpoint(typeof(IdgGetResults), binding, aisBinding.Address("localhost", dgConfig.DGport));
            dg.Open();

            var web = new WebService(this);
            try { web.Start(); }
            catch (Exception ex) { Write("HTTPS stand-in not started: " + ex.Message); }
            Write($"Stand-in servers ready: application server on port {aisAppCoordinator.Instance.Port}, DG server on port {dgConfig.DGport}, web services on https port 443");
        }

        static void Main()
        {
            new StubHost().Start();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
