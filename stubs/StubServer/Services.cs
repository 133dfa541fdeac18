// Stand-in of the application server (IaisClientStart) and the DG calculation server (IdgCommon, IdgCheckIsso,
// IdgGetResults) over WCF net.tcp, answering from the data file. The calculation itself is not rebuilt: a task only
// goes through the given structures one by one.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using AisModuleCore;
using IAis7Connect;
using MelmeLix;
using MelmeLix.Models;

namespace Ais7Admin
{
    /// <summary>The application server's contract, with the operations the program calls.</summary>
    [ServiceContract(ProtectionLevel = System.Net.Security.ProtectionLevel.None)]
    public interface IaisClientStart
    {
        [OperationContract]
        [ServiceKnownType(typeof(List<int>))]
        Queue<aisMessage4User> KeepConnect(int dbId);
        [OperationContract]
        void Disconnect(int dbId);
        [OperationContract]
        aisDbSet[] GetConnectList(out string message);
        [OperationContract]
        Guid CheckUser(int dbSet);
        [OperationContract]
        ais7AssemblyList AssemblyList(List<string> modules);
        [OperationContract]
        MemoryStream LoadAssembly(string assemblyName, byte[] hash);
    }
}

namespace StubServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, AddressFilterMode = AddressFilterMode.Any)]
    public class ClientStartService : Ais7Admin.IaisClientStart
    {
        readonly StubHost host;
        public ClientStartService(StubHost host) { this.host = host; }

        public aisDbSet[] GetConnectList(out string message)
        {
            message = host.Data.ConnectMessage;
            if (message != null) return new aisDbSet[0];
            return host.Data.DataSets.Select(d => new aisDbSet { Id = d.Id, Name = d.Name }).ToArray();
        }

        public Guid CheckUser(int dbSet) => host.Data.DataSets.Any(d => d.Id == dbSet && d.Open) ? Guid.NewGuid() : Guid.Empty;

        public ais7AssemblyList AssemblyList(List<string> modules) => new ais7AssemblyList
        {
            AList = modules.Where(host.Data.Modules.ContainsKey).SelectMany(m => host.Data.Modules[m].Select(f => new ais7Assembly { name = f, ModuleID = (aisModuleEnum)Enum.Parse(typeof(aisModuleEnum), m) })).ToList()
        };

        /// <summary>The module assembly, or null when the client's hash is that of the file here.</summary>
        public MemoryStream LoadAssembly(string assemblyName, byte[] hash)
        {
            if (!host.Data.Modules.Values.Any(files => files.Contains(assemblyName))) return null;
            var path = Path.Combine(host.Dir, assemblyName);
            if (hash != null && hash.SequenceEqual(ais7Assembly.GetFileHash(path))) return null;
            host.Write("LoadAssembly " + assemblyName);
            return new MemoryStream(File.ReadAllBytes(path));
        }

        /// <summary>The messages queued for the data set, each given once.</summary>
        public Queue<aisMessage4User> KeepConnect(int dbId)
        {
            var result = new Queue<aisMessage4User>();
            lock (host.Data.Messages)
                if (host.Data.Messages.TryGetValue(dbId, out var queue))
                    while (queue.Count > 0) result.Enqueue(queue.Dequeue());
            return result;
        }

        public void Disconnect(int dbId) => host.Write("Disconnect " + dbId);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, AddressFilterMode = AddressFilterMode.Any)]
    public class DgService : IdgCommon, IdgCheckIsso, IdgGetResults
    {
        readonly StubHost host;
        readonly ConcurrentDictionary<Guid, dgTaskState> tasks = new ConcurrentDictionary<Guid, dgTaskState>();
        public DgService(StubHost host) { this.host = host; }

        public IEnumerable<dgUser> GetKeyUsers(long key) => host.Data.KeyOf(key).Users;

        public int[] GetAvailableIssoList(dgUser user, int[] cisso, dgModuleID operation) => host.Data.Permitted(user.KeyID, cisso, operation);

        /// <summary>Starts a task that goes through the structures one by one and ends Done.</summary>
        public Guid CheckIsso(dgUser user, int[] cIsso, byte[] data)
        {
            var id = Guid.NewGuid();
            var state = tasks[id] = new dgTaskState { State = dgTaskStateEnum.InProgress };
            var count = cIsso?.Length ?? 0;
            Task.Run(() =>
            {
                for (int i = 0; i < count && state.State == dgTaskStateEnum.InProgress; i++)
                {
                    Thread.Sleep(host.Data.TaskStepMs);
                    state.DonePercent = 100.0 * (i + 1) / count;
                }
                lock (state)
                    if (state.State == dgTaskStateEnum.InProgress)
                    {
                        state.Message = $"Проверено сооружений: {count}";
                        state.State = dgTaskStateEnum.Done;
                    }
            });
            return id;
        }

        public dgProcessId tryCall() => new dgProcessId { Id = Guid.NewGuid() };

        public dgTaskState GetTaskState(Guid id) => tasks.TryGetValue(id, out var state) ? state : null;

        public void StopOperation(Guid id)
        {
            if (tasks.TryGetValue(id, out var state))
                lock (state)
                    if (state.State == dgTaskStateEnum.InProgress)
                    {
                        state.Message = "Операция остановлена пользователем";
                        state.State = dgTaskStateEnum.Exception;
                    }
        }
    }
}
