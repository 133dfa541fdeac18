/*
 * Starts the WinForms application: sets up visual styles and DevExpress skins, initializes the UI
 * and application coordinators, and registers the start-up module before any form exists. Next it
 * applies the saved colour theme and creates the main form. The main form runs only after the
 * login dialog returns OK.
 */
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.Skins;
using System;
using System.Windows.Forms;
namespace IssoDataGenerate
{
    internal static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread] //все таки в программе нужно активно использовать Clypboard!
        static void Main()
        {
           
 
            Application.EnableVisualStyles();
            SkinManager.EnableFormSkins();
            // WinForms requires this call before the first window is created, which is why it
            // precedes the coordinator set-up and form construction.
            Application.SetCompatibleTextRenderingDefault(false);
            aisUICoordinator.Init();
            aisAppCoordinator.Instance.LoadNativeLibraries();
            aisAppCoordinator.Instance.AppType = (aisApplicationType)(3000); //приложение АИС ИССО
            aisAppCoordinator.Instance.AddModule(new aisClientStart());  //указываем доп модуль запуска - в нем будет аутентификация и загрузка нужных сборок клиента

            // A null or empty saved colorTheme falls back to dgUtils.ColorSchema.
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(string.IsNullOrEmpty(Properties.Settings.Default.colorTheme) ? MelmeLix.dgUtils.ColorSchema : Properties.Settings.Default.colorTheme);
            DevExpress.LookAndFeel.UserLookAndFeel.Default.UseDefaultLookAndFeel = false;

            // The form is only constructed here; nothing shows it until login succeeds.
            aisUICoordinator.Instance.ApplicationForm = new FormMainDataGen();

            
            Console.WriteLine("Запуск DGIsso, директория пользователя: " + aisAppCoordinator.UserAppDir);

            FormLogin login=new FormLogin();
            // Any result other than OK skips Application.Run, so Main returns and the process ends
            // without the main form.
            if(login.ShowDialog()== DialogResult.OK)
              Application.Run(aisUICoordinator.Instance.ApplicationForm);

            
        }
    }
}
