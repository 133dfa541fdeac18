/*
 * Provides the connection settings for the server-side module as static members: a fixed portal
 * name, a server host that is resolved once and then cached, a port read from application
 * settings, and settable user and filter values. The host comes from a "hostaddr:" command-line
 * argument if one is given, otherwise from the portal over HTTPS, and otherwise it is the portal
 * name.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Configuration;
using System.ComponentModel;

namespace DGmodule
{
    public class dgConfig
    {
        public static string DGportal { get { return "portal.example"; } }

        static string addr;
        public static string DGhost
        {
            get
            {
                // A cached address is reused. A failed lookup is not cached, so the next read
                // tries again.
                if (string.IsNullOrEmpty(addr)) try
                    {
                        // переопределение адреса сервера из строки запуска
                        if(Environment.GetCommandLineArgs().Any(i => i.ToLower().StartsWith("hostaddr:")))
                        {
                            // The prefix match ignores case but the value keeps its case. For
                            // example, the argument "HostAddr:Srv1" gives "Srv1".
                            addr = Environment.GetCommandLineArgs().First(i => i.ToLower().StartsWith("hostaddr:")).Substring("hostaddr:".Length);
                            return addr;
                        }                      
                        
                        var url = "https://" + DGportal + "/Home/DgHost";
                        var client = new HttpClient();
                        var result = client.GetAsync(url).Result;
                        var rez = result.Content.ReadAsStringAsync().Result;
                        // The portal answers with a JSON string. A null or empty answer falls back
                        // to the portal name.
                        var rezDg = Newtonsoft.Json.JsonConvert.DeserializeObject<string>(rez);
                        addr = string.IsNullOrEmpty(rezDg) ? DGportal : rezDg;
                    }
                    catch
                    {
                        return DGportal;
                    }
                return addr;
            }
        }

        public static int DGport
        {
            get
            {
                var p = System.Configuration.ConfigurationManager.AppSettings["dgport"];
                int port;
                // A missing or non-numeric "dgport" setting gives 7779. For example, "abc" gives
                // 7779 and "8000" gives 8000.
                return string.IsNullOrEmpty(p) || !int.TryParse(p, out port) ? 7779 : port;
            }
        }

        public static string UserId { get; set; }

        public static ColumnFilterType FilterType { get; set; }

        public static int abdmUserId { get; set; }
    }

    public enum ColumnFilterType
    {
        [Description("По умолчанию")]
        Default = 0,

        [Description("Выбор нескольких элементов флажками")]
        Checkboxes = 1
    }

}
