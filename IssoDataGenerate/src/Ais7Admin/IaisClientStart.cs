/*
 * Declares a WCF service contract that the client start-up code uses over TCP with message
 * protection off, plus an enumeration of user sources. Its operations fall into groups: fetching
 * client updates and core module files, keeping a per-database session alive or closing it,
 * listing connections, checking the user, and listing or loading assemblies by name and hash. The
 * enum gives each user source a Russian display text through its Description attribute.
 */
using AisModuleCore;
using IAis7Connect;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.ServiceModel;


namespace Ais7Admin
{
    /// <summary>
    /// контракт службы для старта клиентского приложения
    /// </summary>
    //очень важно добавить атрибут с уровнем доверия - сообщает провайдеру, что чать TCP - не шифруется ( было без него, после обновления старой версии WCF библиотек и старых положений КИБ)
    [ServiceContract(ProtectionLevel = System.Net.Security.ProtectionLevel.None)]
    internal interface IaisClientStart
    {
        #region Методы обновления клиента
        [OperationContract]
        string[] GetClientUpdates();
        [OperationContract]
        byte[] GetClientUpdate(string fileName);
        /// <summary>
        /// Each tuple pairs a file name with bytes supplied by the client, and the core version is
        /// sent alongside, so the service can answer with an array of file names.
        /// </summary>
        [OperationContract]
        string[] Check4NewFilesEx(List<Tuple<string, byte[]>> clientFiles, Version mCoreVersion);
        [OperationContract]  //обновление модулей ядра
        byte[] GetNewFile(string filename);
        #endregion

        /// <summary>
        /// Registers List&lt;int&gt; as a known type so serialization of this operation can carry
        /// values of that type inside the returned queue.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(List<int>))]
        Queue<aisMessage4User> KeepConnect(int dbId);
        [OperationContract]
        void Disconnect(int dbId);

        /// <summary>
        /// The message comes back through an out parameter, so callers receive text even alongside
        /// an empty or null array.
        /// </summary>
        [OperationContract]
        aisDbSet[] GetConnectList(out string message);
        [OperationContract]
        Guid CheckUser(int dbSet);
        [OperationContract]
        ais7AssemblyList AssemblyList(List<string> modules);
        [OperationContract]
        List<string> ModuleList();
        [OperationContract]
        MemoryStream LoadAssembly(string assemblyName, byte[] hash);

    }
}

namespace IssoDataGenerate
{
    public enum UserSource
    {
        [System.ComponentModel.Description("Пользователи портала АИС ИССО")]
        AisIsso = 0,
        [System.ComponentModel.Description("Пользователи портала АБДМ")]
        ABDM = 1,
        [System.ComponentModel.Description("Пользователи мобильного приложения АИС ИССО-SX")]
        AisIssoSx = 2,
        /// <summary>
        /// Stands apart from the 0–2 sequence and has no Description, so it has no display text.
        /// </summary>
        None = 100
    }
}
