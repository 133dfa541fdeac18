// Stand-in servers' data: what the data file beside the stand-in holds, and the rights rule the servers share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AisSysUtils;
using IAis7Connect;
using MelmeLix;
using MelmeLix.Models;
using Newtonsoft.Json;

namespace StubServer
{
    public class StubData
    {
        public class DataSet
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public bool Open { get; set; }
        }

        public class Key
        {
            public long KeyId { get; set; }
            public dgUser[] Users { get; set; } = new dgUser[0];
            public dgAccess[] Access { get; set; } = new dgAccess[0];
            public object[] PortalUsers { get; set; } = new object[0];
            public Tuple<int, string>[] RegistryUsers { get; set; } = new Tuple<int, string>[0];
            public dgIssoContract[] Contracts { get; set; } = new dgIssoContract[0];
        }

        public List<DataSet> DataSets { get; set; }
        /// <summary>The application server's own message in answer to the data-set list (as when closed for maintenance), or null.</summary>
        public string ConnectMessage { get; set; }
        public Dictionary<string, string[]> Modules { get; set; }
        public Dictionary<int, Queue<aisMessage4User>> Messages { get; set; } = new Dictionary<int, Queue<aisMessage4User>>();
        public string DgHost { get; set; }
        public string LastAppVersion { get; set; }
        public string UpdateDir { get; set; }
        public int TaskStepMs { get; set; }
        public List<Key> Keys { get; set; }

        public static StubData Load(string path) => JsonConvert.DeserializeObject<StubData>(File.ReadAllText(path));

        public Key KeyOf(long keyId) => Keys.FirstOrDefault(k => k.KeyId == keyId) ?? new Key { KeyId = keyId };

        /// <summary>The requested structures that an actual access record of the key permits for the operation.</summary>
        public int[] Permitted(long keyId, int[] cIsso, dgModuleID operation) =>
            (cIsso ?? new int[0]).Where(c => KeyOf(keyId).Access.Any(a => a.Actual && (a.Modules ?? new dgModuleID[0]).Contains(operation) && (a.AllIsso || (a.CList ?? new int[0]).Contains(c)))).ToArray();
    }
}
