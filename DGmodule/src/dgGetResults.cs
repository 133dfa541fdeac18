using AisModuleCore;
using MelmeLix;
using IAis7Connect;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DGmodule
{
    /// <summary>
    /// Module that keeps the awaiters. Each awaiter starts polling the server as soon as it is
    /// constructed.
    /// </summary>
    public class dgGetResults : IaisModule
    {
        /// <summary>
        /// Список действий сохраняемых клиентом ожидающих результат выполнения действия сервером
        /// </summary>
        List<Awaiter> awaiters = new List<Awaiter>();

        #region Реализация IaisModule

        public bool Equals(aisModuleParams mParams)
        {
            return true;
        }

        public aisModuleInitResult Init()
        {
            return aisModuleInitResult.initSuccess;
        }

        public void SendMessage(int MessageId, object MessageData)
        {
        }

        public bool Start(aisModuleParams mParams)
        {
            return true;
        }

        /// <summary>
        /// порядок загрузки модуля в коллекцию модулей
        /// </summary>
        /// <returns></returns>
        public aisStartOrder StartOrder()
        {
            return aisStartOrder.component;
        }

        /// <summary>
        /// требование на модуль быть сохраненным в коллекции модулей
        /// </summary>
        /// <returns></returns>
        public bool StoreItInCollection()
        {
            return true;
        }

        public void Terminate()
        {
        }

        public void UpdateParams(aisModuleParams mParams)
        {
        }

        public void AddAwaiter(Guid id, Action<dgTaskState> action)
        {
            awaiters.Add(new Awaiter(id, action));
        }

        public void AddAwaiter(Guid id, Action<dgTaskState> action, string waitDescr)
        {
            // waitDescr is set by the initializer after the constructor has already started
            // polling. It is first read only after the initial delay.
            awaiters.Add(new Awaiter(id, action) { waitDescr = waitDescr });
        }
        #endregion
    }

    class Awaiter
    {
        public Guid Id { get; protected set; }

        Action<dgTaskState> _doneAction;

        /// <summary>
        /// Static, so every new Awaiter replaces the connection that all awaiters poll through.
        /// </summary>
        static internal IdgGetResults getResult;

        dgHelper helper;
        public string waitDescr;

        public Awaiter(Guid id, Action<dgTaskState> doneAction)
        {
            Id = id;
            _doneAction = doneAction;

            helper = aisAppCoordinator.Instance.GetModule<dgHelper>();

            getResult = aisBinding.Connect<IdgGetResults>(dgConfig.DGhost, dgConfig.DGport);

            Run();
        }

        public void Run()
        {
            // Not awaited. A query that fails ends the polling with an Exception state for the action.
            RunAsync();
        }

        async Task RunAsync()
        {
            await Task.Run(() =>
            {
                dgTaskState t;
                try
                {
                    // Waits 2 s before the first query, then polls every 300 ms while the state is
                    // InProgress.
                    Task.Delay(2000).Wait();

                    t = getResult.GetTaskState(this.Id);

                    // When the server returns null, at once or while polling, the loop ends and the
                    // done action receives null.
                    if (t != null)
                    {
                        while (t != null && t.State == dgTaskStateEnum.InProgress)
                        {
                            Task.Delay(300).Wait();
                            t = getResult.GetTaskState(this.Id);
                            // Progress is shown only when a description was given.
                            if (t != null && !string.IsNullOrEmpty(waitDescr)) helper.UpdateDescrWaitForm(waitDescr, t.DonePercent);
                        }
                    }
                }
                catch (Exception ex)
                {
                    t = new dgTaskState { State = dgTaskStateEnum.Exception, Message = ex.Message };
                }

                // Runs on a thread-pool thread, so UI work inside the action has to be marshalled
                // to the UI thread.
                _doneAction(t);
            });
        }
    }
}
