/*
 * Connects the module to the host application's shell. It locates the main form's component
 * container, document manager, tabbed view and splash manager by reflection on property names. It
 * adds ribbon items to groups keyed by enum value. It marshals document tabs onto the UI thread.
 * It drives the wait form, which the result-polling awaiters update with a percentage. It also
 * asks the portal which of the structures selected in the active document the client key may use
 * for an operation, and confirms the resulting count with the user before returning it.
 */
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using System.Text;
using MelmeLix;
using MelmeLix.Models;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

namespace DGmodule
{
    public class dgHelper : IdgModule, IaisModule
    {
        /// <summary>
        /// Receives the selected structure ids and returns the subset to keep. GetIssoList applies
        /// it before the access check.
        /// </summary>
        public delegate IEnumerable<int> FilterIssoDlg(IEnumerable<int> source);

        /// <summary>
        /// Индекс корректировки введенных пикетажей объекта
        /// </summary>
        public static int Kor { get; set; }

        /// <summary>
        /// Уникальный Id присваеваемый сервером при первом обращении клиента
        /// </summary>
        public static long KeyID { get; set; }

        /// <summary>
        /// страница регистрации клиентского ключа на сервере
        /// </summary>
        public static string RegisterLink
        {
            get
            {
                // KeyID is embedded as a query parameter so the registration page can link the
                // account to this client key.
                return $"https://portal.example/Identity/Account/Register?returnUrl=%2F&keyId={KeyID}";
            }
        }

        public System.ComponentModel.Container Components { get; protected set; }

        public DocumentManager DocManager { get; protected set; }

        public TabbedView TabbedViewMain { get; protected set; }

        public GroupControl ProcessesGC { get; protected set; }

        /// <summary>
        /// Returns the first DescriptionAttribute text of the enum member, or its name if it has
        /// none. For example, ColumnFilterType.Default gives "По умолчанию". A combined flags value
        /// whose ToString has no matching field also falls back to ToString.
        /// </summary>
        private string getEnumDescription(Enum value)
        {
            var fi = value.GetType().GetField(value.ToString());
            if (fi != null)
            {
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attributes != null && attributes.Length > 0)
                    return attributes[0].Description;
                else
                    return value.ToString();
            }

            return value.ToString();
        }

        /// <summary>
        /// Finds the ribbon group whose Tag equals grpId on any page. If there is none, it creates
        /// one captioned from the enum description. This way each dgBarItem maps to a single group.
        /// </summary>
        private RibbonPageGroup pGroup(dgBarItem grpId)
        {
            // проверяем существует ли группа
            foreach (RibbonPage page in aisUICoordinator.Instance.ApplicationRibbon.Pages)
            {
                foreach (RibbonPageGroup pg in page.Groups)
                {
                    if ((dgBarItem)pg.Tag == grpId)
                        return pg;
                }
            }

            // A new group starts disabled, and it is added only to the first ribbon page.
            var rez = new RibbonPageGroup(getEnumDescription(grpId))
            {
                Tag = grpId,
                Enabled = false
            };

            aisUICoordinator.Instance.ApplicationRibbon.Pages.First().Groups.Add(rez);
            return rez;
        }

        /// <summary>
        /// Добавляем пункт меню в ленту
        /// </summary>
        /// <param name="item"></param>
        /// <param name="grpId"></param>
        public void AddRibbonItem(BarItem item, dgBarItem grpId)
        {
            // The item must be registered in the ribbon's item collection before a link to it is
            // placed in the group.
            aisUICoordinator.Instance.ApplicationRibbon.Items.Add(item);
            this.pGroup(grpId).ItemLinks.Add(item);
        }

        public void AddRibbonItem(IEnumerable<BarItem> items, dgBarItem grpId)
        {
            foreach (var item in items) AddRibbonItem(item, grpId);
        }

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
            // Start must run before AddDocument, GetIssoList or dgReportDocument.AddDocument,
            // because they use these three values. The main form must expose public properties
            // with exactly these names.
            Components = (System.ComponentModel.Container)aisUICoordinator.Instance.ApplicationForm.GetType().GetProperty("Components").GetValue(aisUICoordinator.Instance.ApplicationForm);

            DocManager = (DocumentManager)aisUICoordinator.Instance.ApplicationForm.GetType().GetProperty("DocumentManagerMain").GetValue(aisUICoordinator.Instance.ApplicationForm);

            TabbedViewMain = (TabbedView)aisUICoordinator.Instance.ApplicationForm.GetType().GetProperty("TabbedViewMain").GetValue(aisUICoordinator.Instance.ApplicationForm);
            
            return true;
        }

        /// <summary>
        /// порядок загрузки модуля в коллекцию модулей
        /// </summary>
        /// <returns></returns>
        public aisStartOrder StartOrder()
        {
            // prepareForGUI is the load position reported to the module collection for this
            // module.
            return aisStartOrder.prepareForGUI;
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

        #endregion

        #region реализация интерфейса работы с документами
        public void AddDocument(Document doc)
        {
            // Calls from a background thread are re-posted to the UI thread. The recursive call
            // then takes the else branch.
            if (aisUICoordinator.Instance.ApplicationForm.InvokeRequired)
                aisUICoordinator.Instance.ApplicationForm.Invoke((Action)(() =>
                {
                    AddDocument(doc);
                }));
            else
                TabbedViewMain.Documents.Add(doc);
        }

        #endregion

        #region реализация интерфейса работы с окошками "ожидания"

        /// <summary>
        /// Passes the operation id to the form whose type name matches the active splash form type.
        /// The matching form must have a public SetID method that takes a Guid.
        /// </summary>
        public void SetIdWaitForm(Guid id)
        {
            // ссылка на главное приложение содержит все формы-заставки
            var splashManager = (DevExpress.XtraSplashScreen.SplashScreenManager)aisUICoordinator.Instance.ApplicationForm.GetType().GetProperty("SplashScreenManager").GetValue(aisUICoordinator.Instance.ApplicationForm);

            // берем сформу из активной по умолчанию сплашскрин-формы
            var splashForm = splashManager.ActiveSplashFormTypeInfo.TypeName;

            // ищем эту форму в открытых формах системы
            foreach (var f in Application.OpenForms)
                if (f.GetType().ToString() == splashForm)
                    // вызываем метод Set и передаем id требуемой операции
                    f.GetType().GetMethod("SetID").Invoke(f, new object[] { id });
        }

        public void ShowWaitForm(Guid id, string caption, string descr)
        {
            // ссылка на главное приложение содержит все формы-заставки
            var splashManager = (DevExpress.XtraSplashScreen.SplashScreenManager)aisUICoordinator.Instance.ApplicationForm.GetType().GetProperty("SplashScreenManager").GetValue(aisUICoordinator.Instance.ApplicationForm);

            // The caption and description are set after the form is shown.
            splashManager.ShowWaitForm();
            splashManager.SetWaitFormCaption(caption);
            splashManager.SetWaitFormDescription(descr);
        }

        public void CloseWaitForm()
        {
            // ссылка на главное приложение содержит все формы-заставки
            var splashManager = (DevExpress.XtraSplashScreen.SplashScreenManager)aisUICoordinator.Instance.ApplicationForm.GetType().GetProperty("SplashScreenManager").GetValue(aisUICoordinator.Instance.ApplicationForm);
            splashManager.CloseWaitForm();
        }

        public bool WaitFromVisible
        {
            get
            {
                // ссылка на главное приложение содержит все формы-заставки
                var splashManager = (DevExpress.XtraSplashScreen.SplashScreenManager)aisUICoordinator.Instance.ApplicationForm.GetType().GetProperty("SplashScreenManager").GetValue(aisUICoordinator.Instance.ApplicationForm);
                // This reports on any visible splash form, not only the wait form.
                return splashManager.IsSplashFormVisible;
            }
        }

        public void ShowWaitForm(Guid id, string descr)
        {
            // Supplies a default caption. The id is not used by the three-argument overload.
            this.ShowWaitForm(id, "Выполнение длительной операции. Ожидайте...", descr);
        }

        /// <summary>
        /// A negative percent means no progress. For example, descr "Load" with 42.35 gives "Load
        /// (42.4%)", and the decimal separator follows the current culture. Nothing happens when no
        /// splash form is visible.
        /// </summary>
        public void UpdateDescrWaitForm(string descr, double percent = -1)
        {
            var splashManager = (DevExpress.XtraSplashScreen.SplashScreenManager)aisUICoordinator.Instance.ApplicationForm.GetType().GetProperty("SplashScreenManager").GetValue(aisUICoordinator.Instance.ApplicationForm);
            if (splashManager.IsSplashFormVisible)
            {
                if (percent >= 0)
                    splashManager.SetWaitFormDescription(descr + " (" + percent.ToString("f1") + "%)");
                else
                    splashManager.SetWaitFormDescription(descr);
            }
        }
        #endregion

        #region получение доступных сооружений заданного списка

        /// <summary>
        /// Posts the key id, the structure ids and the operation to the portal as JSON, and returns
        /// the ids the server allows. The call blocks on the HTTP result.
        /// </summary>
        public static int[] GetAvailableIssoListEx(int[] cisso, dgModuleID operation)
        {
            var reqs = new UserIssoQuery
            {
                keyId = dgHelper.KeyID,
                cIsso = cisso,
                operation = operation
            };

            var client = new HttpClient();
            HttpContent push = new StringContent(JsonConvert.SerializeObject(reqs), Encoding.UTF8, "application/json");
            string webserviceUrl = "https://" + dgConfig.DGportal + "/home/GetUserIssoList";

            try
            {
                // Blocks until the response arrives, so a call from the UI thread freezes the UI
                // for that time.
                var result = client.PostAsync(webserviceUrl, push).Result;

                if (result.IsSuccessStatusCode)
                {
                    var rez = result.Content.ReadAsStringAsync().Result;
                    var rezList = JsonConvert.DeserializeObject<issoList>(rez);
                    // A non-empty server message signals refusal. The catch below also intercepts
                    // this exception and the one in the else branch, so callers always get the
                    // same generic access-error message.
                    if (!string.IsNullOrEmpty(rezList.message)) throw new Exception(rezList.message);
                    return rezList.cIsso;
                }
                else
                {
                    throw new Exception("Ошибка запроса прав доступа");
                }
            }
            catch
            {
                throw new Exception("Ошибка запроса прав доступа");
            }
        }

        public static int[] GetAvailableIssoListEx(int cisso, dgModuleID operation)
        {
            return GetAvailableIssoListEx(new int[] { cisso }, operation);
        }

        #endregion

        #region получение списка сооружения с запросом прав доступа к заданной операции

        /// <summary>
        /// Метод позволяет получить список исо и имя модуля (информационное окно) для вывода в сообщениях
        /// </summary>
        /// <param name="moduleName">Имя модуля, источника события, как правило имя окна модуля</param>
        /// <returns></returns>
        public static int[] GetIssoList(string moduleName, dgModuleID moduleId, bool onlyOne = false)
        {
            // Delegates with no filter.
            return GetIssoList(moduleName, moduleId, null, onlyOne);
        }

        /// <summary>
        /// Метод позволяет получить список исо (с фильтрацией) и имя модуля (информационное окно) для вывода в сообщениях
        /// </summary>
        /// <param name="moduleName">Имя модуля, источника события, как правило имя окна модуля</param>
        /// <param name="filterFn">делегат для фильтрации ИСО </param>
        /// <returns></returns>
        public static int[] GetIssoList(string moduleName, dgModuleID moduleId, FilterIssoDlg filterFn, bool onlyOne = false)
        {
            // The active tab must be a dgDocument. With onlyOne, only the first selected id is
            // checked, and the selection must not be empty.
            var mDocument = (aisAppCoordinator.Instance.GetModule<dgHelper>().TabbedViewMain.ActiveDocument as dgDocument);
            var source = onlyOne ? new int[] { mDocument.SelectedIssoList().First() } : mDocument.SelectedIssoList();

            if (filterFn != null)
            {
                // Filtering happens before the access query, so the counts shown to the user refer
                // to the filtered list.
                source = filterFn(source).ToArray();
            }

            var cissos = GetAvailableIssoListEx(source, moduleId);
            // Only a null list from the server counts as "no accessible structures". An empty
            // array goes to the count comparison instead, and shows "available - 0".
            if (cissos == null)
            {
                // исо не имеет доступных прав к выбранной операции

                MessageBox.Show(aisUICoordinator.Instance.ApplicationForm, "В выбранном списке сооружений нет ни одного для которого возможно выполнение этой операции", moduleName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            else
            {
                // For example, with 5 selected and 3 allowed, the user is asked about 5 versus 3.
                // Answering Yes returns the 3 allowed ids.
                if (cissos.Length != source.Length)
                {
                    // количество выбранных не соответсвует количеству имеющих права доступа
                    if (MessageBox.Show(aisUICoordinator.Instance.ApplicationForm, $"Количество выбранных сооружений - {source.Length} шт., доступно - {cissos.Length} шт. Продолжить выполнение операции?", moduleName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        return null;
                }
                else
                {
                    // количество выбранных соответсвует. спросим пользователя
                    if (MessageBox.Show(aisUICoordinator.Instance.ApplicationForm, $"Количество выбранных сооружений - {source.Length} шт. Продолжить выполнение операции?", moduleName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return null;
                }

            }
            // Returns the server's list, not the local selection, so only permitted ids reach the
            // operation.
            return cissos;
        }
        #endregion
    }
}
