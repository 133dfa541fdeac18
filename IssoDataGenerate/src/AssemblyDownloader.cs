/*
 * Refreshes one named assembly file in the user application directory from the server on a
 * thread-pool task, then raises Finished on the thread that created the downloader. The local
 * file's hash, or null when the file is missing, goes to LoadAssembly, and any returned stream
 * overwrites the file. Errors are only printed to the console, and Finished is raised whether or
 * not the download worked.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace IssoDataGenerate
{
    internal class AssemblyDownloader
    {
        public event EventHandler Finished;
        
        string assemblyName;

        // Finished приходит в поток, создавший загрузчик, когда подписчик уже подписан
        AsyncOperation operation = AsyncOperationManager.CreateOperation(null);

        public AssemblyDownloader(string name)
        {
            this.assemblyName = name;

            // Work starts immediately, so the constructor returns before the file is even checked.
            System.Threading.Tasks.Task.Run(Start);
        }

        private void Start()
        {
            try
            {
                // На клиенте находим файл, если он есть
                string filePath = AisModuleCore.aisAppCoordinator.UserAppDir + "\\" + assemblyName;

                // Если файл существует, считаем его хэш
                byte[] fileHash = File.Exists(filePath) ? IAis7Connect.ais7Assembly.GetFileHash(filePath) : null;

                // Сервер сравнивает хэши и возвращает сборку только при их различии
                using (MemoryStream assemblyStream = AisModuleCore.aisAppCoordinator.Instance.GetModule<aisClientStart>().LoadAssembly(assemblyName, fileHash))
                {
                    // Если поток пуст, хэши сервера и клиента совпали
                    if (assemblyStream != null)
                    {
                        File.WriteAllBytes(filePath, assemblyStream.ToArray());
                        Console.WriteLine($"Assembly {assemblyName} loaded.");
                    }
                    else
                        Console.WriteLine($"Assembly {assemblyName} skipped by hash equals.");
                }
            }


            catch (Exception ex)
            {
                Console.WriteLine($"Error loading assembly {assemblyName}: {ex.Message}");
            }

            // Reached after success and after a caught error alike; handlers receive null as the
            // EventArgs.
            operation.PostOperationCompleted(_ =>
            {
                if(Finished != null)
                    Finished(this, null);
            }, null);
        }
    }
}
