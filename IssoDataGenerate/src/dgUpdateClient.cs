/*
 * Checks a portal for a newer application version and, if the user agrees, downloads and unpacks
 * an update archive, then starts a separate updater executable. execute drives the flow. It goes
 * on only when the updater sits beside the entry assembly and the portal version is greater than
 * the IdgModule assembly version. getUpdate then fills a fresh updates folder with the archive
 * contents. The boolean result tells the caller whether the application should keep running.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using System.Reflection;
using MelmeLix;
using System.IO;
using System.Diagnostics;
using System.IO.Compression;

namespace IssoDataGenerate
{
    public class dgUpdateClient
    {
        string baseAddr = "https://portal.example";

        Version getPortalVersion()
        {
            try
            {
                string address = baseAddr + "/Home/lastAppVersion";
                var client = new HttpClient();
                // .Result blocks the calling thread until the response arrives.
                var response = client.GetAsync(address).Result;
                var rsp = response.Content.ReadAsStringAsync().Result;
                return JsonConvert.DeserializeObject<Version>(rsp);
            }
            catch
            {
                // Any failure yields new Version(), which is 0.0 and is never greater than a real
                // assembly version, so a network error means no update is offered.
                return new Version();
            }
        }
        bool needUpdate()
        {
            Version appVersion = Assembly.GetAssembly(typeof(IdgModule)).GetName().Version;
            Version newVersion = getPortalVersion();
            return newVersion > appVersion;
        }

        bool getUpdate()
        {
            string address = baseAddr + "/Home/ClientUpdate";
            var client = new HttpClient();
            var response = client.GetAsync(address).Result;

            if (response.IsSuccessStatusCode)
            {
                var rsp = response.Content.ReadAsStreamAsync().Result;
                var startPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                var zipPath = Path.Combine(startPath, "updates");

                // The folder is deleted first because ExtractToDirectory throws if a target file
                // already exists, which would happen with files left by an earlier update.
                if(Directory.Exists(zipPath))
                    Directory.Delete(zipPath, true);
                Directory.CreateDirectory(zipPath);

                var fileDest = Path.Combine(zipPath, "update.zip");
                using (var fileStream = File.Create(fileDest))
                {
                    rsp.Seek(0, SeekOrigin.Begin);
                    rsp.CopyTo(fileStream);
                }
                ZipFile.ExtractToDirectory(fileDest, zipPath);
                // Once the archive is deleted, only the unpacked files remain in updates.
                File.Delete(fileDest);
                return true;
            }
            else
                return false;
        }

        string updateClnExe => Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "aisClnUpdate.exe");

        public bool execute()
        {
            // The updater file is checked first, so the portal is only queried when an updater is
            // present.
            if (System.IO.File.Exists(updateClnExe) && needUpdate())
            {
                if (MessageBox.Show("Имеется обновление приложения. Обновление будет автоматически загружено и установлено", 
                    Application.OpenForms[0].Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                    return false;
                else
                {
                    try
                    {
                        if (getUpdate())
                            Process.Start(updateClnExe);
                        else
                            MessageBox.Show("Обновление приложения не загружено", Application.OpenForms[0].Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Every path past the prompt returns false, whether the updater started or
                        // not.
                        return false;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Обновление приложения не загружено: " + ex.Message, Application.OpenForms[0].Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            // True only when no update was offered: the updater is missing or the portal has
            // nothing newer.
            return true;
        }
    }
}
