/*
 * Builds the reference-service base address that derived API clients use, taking it from a startup
 * argument when one is given and falling back to a fixed default.
 */
using AisModuleCore;
using System;
using System.Linq;

namespace AisSysUtils
{
    /// <summary>
    /// Абстрактный класс клиентов вызова сервиса справочника ДГУ
    /// </summary>
    public abstract class dgBaseApiClient : aisBaseApiClient
    {
        /// <summary>
        /// Путь к сервису ДГУ
        /// </summary>
        protected override string baseAddress
        {
            get
            {
                string pStart = "dgapiaddress=";

                return (aisAppCoordinator.Instance != null) && (aisAppCoordinator.Instance.AppArgs != null) && (aisAppCoordinator.Instance.AppArgs.Any(i => i.ToLower().StartsWith(pStart))) ? aisAppCoordinator.Instance.AppArgs.First(i => i.ToLower().StartsWith(pStart)).Substring(pStart.Length) + "/api/" : "https://refservice.example/api/";
            }
        }
    }
}
