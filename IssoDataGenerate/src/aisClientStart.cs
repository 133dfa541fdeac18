/*
 * Client side of the application server's start service: update download, database list, user
 * check, module and assembly loading and connection keep-alive all go through IaisClientStart
 * channels. After startMsgTimer, a timer calls KeepConnect every five seconds. Messages the server
 * returns are passed one by one to a callback module loaded from Ais7ClientModuleCallback.dll.
 * After repeated failed calls the user is warned and the main window is closed.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using MelmeLix;
using AisModuleCore;
using IAis7Connect;
using AisLog;
using AisModuleCoreUI;
using System.Linq;
using Ais7Admin;
using System.Reflection;
using System.IO;
using System.Net.Http;
using DevExpress.XtraSplashScreen;

namespace IssoDataGenerate
{
    class aisClientStart : aisModule
    {
        /// <summary>
        /// A channel is requested for the coordinator's current host and port on every access of
        /// this property, not once.
        /// </summary>
        static IaisClientStart proxy => aisBinding.GetChannel<IaisClientStart>();
        internal static string[] getUpdates()
        {
            try
            {
                return proxy.GetClientUpdates();
            }
            catch (Exception ex)
            {
                aisLogger.Write(ex);
                // A failure is logged and turned into an empty list, so callers see the same
                // result as when no updates exist.
                return new string[0];
            }
        }
        internal static byte[] getUpdate(string fName)
        {
            try
            {
                return proxy.GetClientUpdate(fName);
            }
            catch (Exception ex)
            {
                aisLogger.Write(ex);
                // Same rule: an empty array stands both for a failed download and for an empty
                // file.
                return new byte[0];
            }
        }
        internal void Disconnect()
        {
            // Unlike the update calls this throws on failure; the main form's FormClosed handler
            // catches and logs it.
            proxy.Disconnect(aisAppCoordinator.Instance.DatabaseId);
        }
        internal Queue<aisMessage4User> KeepConnect()
        {
            return proxy.KeepConnect(aisAppCoordinator.Instance.DatabaseId);
        }
        /// <summary>
        /// GetConnectList and CheckUser open a channel to the host and port given by the caller
        /// instead of the coordinator's settings.
        /// </summary>
        public aisDbSet[] GetConnectList(string host, int port, out string message)
        {
            IaisClientStart p = aisBinding.GetChannel<IaisClientStart>(host, port);
            var r = p.GetConnectList(out message).ToList();
            return r != null ? r.ToArray() : null;
        }
        public Guid CheckUser(string host, int port, int dbSet)
        {
            IaisClientStart p = aisBinding.GetChannel<IaisClientStart>(host, port);
            return p.CheckUser(dbSet);
        }
        internal ais7AssemblyList AssemblyList(List<string> modules)
        {
            return proxy.AssemblyList(modules);
        }
        public List<string> ModuleList()
        {
            return proxy.ModuleList();
        }
        public MemoryStream LoadAssembly(string assemblyName, byte[] hash)
        {
            return proxy.LoadAssembly(assemblyName, hash);
        }
        /// <summary>
        /// Interval of 5000 ms. skipTimerEvent keeps a tick from calling the server while an
        /// earlier call is still running, and skipCount counts calls that have not succeeded since
        /// the last success.
        /// </summary>
        System.Timers.Timer timer = new System.Timers.Timer(5000);
        bool skipTimerEvent = false;
        int skipCount = 0;
        aisClientStart startModule = null;
        internal void startMsgTimer()
        {
            timer.Elapsed += Timer_Elapsed;
            timer.Start();
        }
        delegate void CloseMainFormDelegate();
        private void CloseMainForm()
        {
            aisUICoordinator.Instance.ApplicationForm.Close();
        }
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on pool threads, so a slow KeepConnect can
            // overlap the next tick; that tick simply returns.
            if (skipTimerEvent) return;
            Queue<aisMessage4User> serverMessages = null;
            try
            {
                if (startModule == null) startModule = aisAppCoordinator.Instance.GetModule<aisClientStart>();
                skipTimerEvent = true;
                // skipCount is raised before the call and reset only after it returns, while the
                // catch clears only the flag, so each failed call leaves it one higher: six failed
                // ticks in a row, about 30 seconds, bring it to 6 and trigger the shutdown below.
                skipCount++;
                serverMessages = startModule?.KeepConnect();
                skipTimerEvent = false;
                skipCount = 0;
            }
            catch
            {
                skipTimerEvent = false;
            }
            if (skipCount > 5)
            {
                // The timer is stopped first so later ticks do not repeat the warning; the form is
                // closed through BeginInvoke when this runs off the UI thread, because a WinForms
                // form may only be closed on the thread that owns it.
                timer.Stop();
                MessageBox.Show("Ошибка связи с сервером. Приложение будет закрыто.", aisAppCoordinator.Instance.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                //закрываемся
                if (aisUICoordinator.Instance.ApplicationForm.InvokeRequired)
                    aisUICoordinator.Instance.ApplicationForm.BeginInvoke(new CloseMainFormDelegate(CloseMainForm));
                else
                    CloseMainForm();
            }

            if (serverMessages != null && serverMessages.Count > 0)
            {
                //call the callback interface
                Assembly callbackAssembly = Assembly.LoadFrom(aisAppCoordinator.UserAppDir + "\\Ais7ClientModuleCallback.dll");
                if (callbackAssembly == null) return;
                Type callbackModuleType = callbackAssembly.GetType("Ais7ClientModuleCallback.ais7ClientModuleCallback");
                if (callbackModuleType == null) return;
                var method = typeof(aisAppCoordinator).GetMethod("GetModule", new Type[0]).MakeGenericMethod(callbackModuleType);
                var module = (aisModule)method.Invoke(aisAppCoordinator.Instance, null);
                if (module != null)
                {
                    MethodInfo doMessageMethod = callbackModuleType.GetMethod("doMessage");
                    try
                    {
                        // Messages are dequeued one at a time; the first exception from doMessage
                        // ends the loop and is shown to the user, and the messages still in this
                        // local queue are dropped.
                        while (serverMessages.Count > 0)
                            doMessageMethod.Invoke(module, new object[] { serverMessages.Dequeue() });
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }
    }
}
