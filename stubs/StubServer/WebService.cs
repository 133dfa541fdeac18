// Stand-in of the web services the program calls over HTTPS (portal, integration, registry, reference API),
// answering by host name and path from the data file.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using AisSysUtils;
using MelmeLix;
using MelmeLix.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StubServer
{
    public class WebService
    {
        readonly StubHost host;
        readonly HttpListener listener = new HttpListener();

        public WebService(StubHost host) { this.host = host; }

        public void Start()
        {
            listener.Prefixes.Add("https://*:443/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try { var context = listener.GetContext(); ThreadPool.QueueUserWorkItem(_ => handle(context)); }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
        }

        StubData data => host.Data;

        void handle(HttpListenerContext context)
        {
            var request = context.Request;
            var query = request.QueryString;
            var body = new StreamReader(request.InputStream).ReadToEnd();
            host.Write($"{request.HttpMethod} {request.Url}");
            byte[] reply;
            switch ((request.Url.Host + request.Url.AbsolutePath).ToLower())
            {
                case "portal.example/home/dghost": reply = json(data.DgHost); break;
                case "portal.example/home/getuserissolist": reply = json(portalIssoList(JsonConvert.DeserializeObject<UserIssoQuery>(body))); break;
                case "portal.example/home/lastappversion": reply = json(data.LastAppVersion); break;
                case "portal.example/home/clientupdate": reply = zip(); break;
                case "integration.example/api/portalintegration/portalusers": reply = json(data.KeyOf((long)JObject.Parse(body)["keyId"]).PortalUsers); break;
                case "registry.example/home/portalusers": reply = json(data.KeyOf(long.Parse(query["keyId"])).RegistryUsers); break;
                case "refservice.example/api/userrights/getuserissolist":
                    reply = json(data.Permitted(long.Parse(query["id"]), query.GetValues("cisso")?.Select(int.Parse).ToArray(), (dgModuleID)Enum.Parse(typeof(dgModuleID), query["op"])));
                    break;
                case "refservice.example/api/userrights/getactivecontractslist": reply = json(data.KeyOf(long.Parse(query["id"])).Contracts); break;
                default: context.Response.StatusCode = 404; reply = new byte[0]; break;
            }
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }

        static byte[] json(object value) => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));

        /// <summary>The permitted part of the request, null when nothing is permitted; a message for a key without access records.</summary>
        issoList portalIssoList(UserIssoQuery query)
        {
            if (data.KeyOf(query.keyId).Access.Length == 0) return new issoList($"Для ключа {query.keyId} нет разрешений на работу с сооружениями");
            var permitted = data.Permitted(query.keyId, query.cIsso, query.operation);
            return new issoList(permitted.Length > 0 ? permitted : null);
        }

        byte[] zip()
        {
            var file = Path.GetTempFileName();
            File.Delete(file);
            ZipFile.CreateFromDirectory(Path.Combine(host.Dir, data.UpdateDir), file);
            var bytes = File.ReadAllBytes(file);
            File.Delete(file);
            return bytes;
        }
    }
}
