/*
 * Parameters shown in the About window. Each subclass reads its current value from dgConfig when
 * constructed, supplies a lookup editor filled with selectable users, and in SetValue saves the
 * chosen value to user settings and copies it back into dgConfig. pDgUser lists users of the DG
 * service for the current key. pAbdmUser merges users from a portal integration endpoint and, when
 * the database id is 10, from a second endpoint, then keeps those of one source only.
 * portalIntegration posts the key id as JSON and returns null on any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelmeLix;
using DGmodule;
using AisModuleCore;
using AisConnect = IAis7Connect.aisBinding;
using IAis7Connect;
using System.Diagnostics;

namespace IssoDataGenerate
{
    /// <summary>
    /// Параметр приложения, редактируемый в окне «О программе»
    /// </summary>
    public abstract class parameter
    {
        /// <summary>
        /// Отображаемое наименование параметра
        /// </summary>
        public virtual string Name { get; }
        /// <summary>
        /// Текущее значения параметра
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Возможность редактировать через интерфейс 
        /// </summary>
        public bool Editable { get; set; } = true;

        /// <summary>
        /// Редакторы для создания новых значений в форме
        /// </summary>
        public virtual DevExpress.XtraEditors.Repository.RepositoryItem Editor { get; }
        /// <summary>
        /// A new array of new parameter objects is built on every read, so each caller gets values
        /// read from dgConfig at that moment and editors that have not fetched any users yet.
        /// </summary>
        public static IEnumerable<parameter> pList => new parameter[] {
            new pDgUser(),
            new pColFilter(),
            new pAbdmUser()
        };
        /// <summary>
        /// Вернуть наименование параметра
        /// </summary>
        /// <returns></returns>
        public override string ToString() => Name;
        /// <summary>
        /// Каждый параметр реализует в этом методе логику обновления параметра 
        /// </summary>
        /// <param name="newValue"></param>
        public abstract void SetValue(object newValue);
        /// <summary>
        /// Редактор параметра только на чтение, меняем текст отображаемый
        /// </summary>
        /// <param name="text">Текст отображаемый вместо пустого редактора или ошибки инициализации</param>
        /// <returns></returns>
        protected DevExpress.XtraEditors.Repository.RepositoryItem readOnlyItem(string text= "[сведения недоступны]")
        {
            var res = new DevExpress.XtraEditors.Repository.RepositoryItem { ReadOnly = true };
            // The handler replaces the displayed text for every value, empty or not, so the editor
            // always shows the given text.
            res.CustomDisplayText += (s, e) => e.DisplayText = text;
            return res;
        }
    }

    public class pDgUser : parameter
    {
        public override string Name => "Пользователь GDisso.ru";
        public pDgUser()
        {
            Value = dgConfig.UserId;
        }

        DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit cb;

        public override DevExpress.XtraEditors.Repository.RepositoryItem Editor
        {
            get
            {
                // The editor is built once and reused; both branches below set DataSource, so
                // after the first read this returns the same item.
                if (cb != null && cb.DataSource != null)
                    return cb;
                cb = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
                cb.Buttons.Clear();
                cb.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
                cb.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus));
                // Only the Plus button is handled: it opens dgHelper.RegisterLink through
                // Process.Start, which hands it to the shell; the Combo button keeps its usual
                // drop-down behaviour.
                cb.ButtonClick += (s, e) => {
                    if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Plus)
                    {
                        string link = dgHelper.RegisterLink;
                        System.Diagnostics.Process.Start(link);
                    }
                };

                // The lookup's value is the UserID string and its shown text is the Name property,
                // so SetValue receives the chosen user's UserID.
                cb.ValueMember = "UserID";
                cb.DisplayMember = "Name";
                cb.NullText = "[не указан]";
                try
                {
                    var proxy = AisConnect.Connect<IdgCommon>(dgConfig.DGhost, dgConfig.DGport);
                    // Users are those bound to dgHelper.KeyID on the DG service, sorted by name.
                    var users = proxy.GetKeyUsers(dgHelper.KeyID);
                    cb.DataSource = users.OrderBy(i => i.Name);
                }
                catch
                {
                    // If the service cannot be reached, the list holds one entry built from the
                    // saved id, or "[не указан]" when none is saved, and the editor becomes
                    // read-only so no other user can be picked.
                    var uName = string.IsNullOrEmpty(dgConfig.UserId) ? "[не указан]" : dgConfig.UserId;
                    cb.DataSource = new[] { new dgUser() { UserID = uName, FName = uName } };
                    cb.ReadOnly = true;
                }
                cb.Columns.Clear();
                cb.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Пользователь"));
                return cb;
            }
        }

        public override void SetValue(object newValue)
        {
            // A null or empty value is stored as an empty string; settings are saved first and
            // dgConfig.UserId is then taken from them, so both hold the same text.
            Properties.Settings.Default.userId = string.IsNullOrEmpty((string)newValue) ? "" : (string)newValue;
            Properties.Settings.Default.Save();
            dgConfig.UserId = Properties.Settings.Default.userId;
        }
    }

    class portalUser
    {
        public int UserId { get; set; }
        public Guid GuidId { get; set; }
        public UserSource Source { get; set; }
        /// <summary>
        /// True for users from the AisIsso and ABDM sources, false for any other source.
        /// </summary>
        public bool Desktop => Source == UserSource.AisIsso || Source == UserSource.ABDM;
        public string Login { get; set; }
        public string FName { get; set; }
        public string LName { get; set; }
        public string MName { get; set; }
        /// <summary>
        /// Example: LName "A", FName "B", MName null and Source ABDM give "A B (АБДМ)"; an empty
        /// FName is left out with its space, while MName is left out only when null.
        /// </summary>
        public string Name => $"{LName}{(string.IsNullOrEmpty(FName) ? "" : " " + FName)}{(MName != null ? " " + MName : "")}{(Source == UserSource.ABDM ? " (АБДМ)" : "")}";
    }

    class portalIntegration
    {
        protected string address = "https://integration.example/api/PortalIntegration/PortalUsers";

        protected async System.Threading.Tasks.Task<IEnumerable<portalUser>> postAsync(userRequest value)
        {
            // The request body is the userRequest serialized by Json.NET, so the server receives
            // keyId and id, the latter -1 unless set.
            var httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(address);
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";

            try
            {
                using (var streamWriter = new System.IO.StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    string json = Newtonsoft.Json.JsonConvert.SerializeObject(value);
                    streamWriter.Write(json);
                }

                // Only a 200 response is read and deserialized into users; a 403 or any other
                // outcome, including a failed connection or an unreadable body, ends in an
                // exception that the outer catch writes to the console, and the method then
                // returns null.
                var httpResponse = (System.Net.HttpWebResponse)await httpWebRequest.GetResponseAsync();
                switch (httpResponse.StatusCode)
                {
                    case System.Net.HttpStatusCode.OK:
                        using (var streamReader = new System.IO.StreamReader(httpResponse.GetResponseStream()))
                        {
                            try
                            {
                                var result = streamReader.ReadToEnd();
                                return Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<portalUser>>(result);
                            }
                            catch
                            {
                                throw new Exception("Ошибка запроса");
                            }
                        }
                    case System.Net.HttpStatusCode.Forbidden:
                        throw new Exception("Доступ запрещен");
                    default:
                        throw new Exception("Ошибка запроса");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            return null;
        }
        /// <summary>
        /// Task.Run starts the async call on a pool thread without the UI synchronization context,
        /// so blocking on Result here does not wait on a continuation queued to the blocked UI
        /// thread; a null result means the request failed.
        /// </summary>
        public IEnumerable<portalUser> getUsers(long keyId) => System.Threading.Tasks.Task.Run(async () =>
        {
            return await postAsync(new userRequest() { keyId = keyId });
        }).Result;
    }

    public class userRequest
    {
        public long keyId { get; set; }
        /// <summary>
        /// Sent as -1 unless the caller sets it; getUsers never does.
        /// </summary>
        public int id { get; set; } = -1;
    }

    public class pAbdmUser: parameter
    {
        public override string Name => "Пользователь АБДМ или АИС ИССО";
        /// <summary>
        /// Created together with the object, so the null test in Editor never fires; only an unset
        /// DataSource makes Editor fetch users again.
        /// </summary>
        DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit cb = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
        public pAbdmUser(){
            Value = dgConfig.abdmUserId;
        }

        public override DevExpress.XtraEditors.Repository.RepositoryItem Editor
        {
            get
            {
                if (cb != null && cb.DataSource != null)
                    return cb;

                cb.ValueMember = "UserId";
                cb.DisplayMember = "Name";
                cb.NullText = "[не указан]";

                //выбираем пользователей из базы АИС ИССО

                var users = new List<portalUser>();

                // Portal users come first; a null result from a failed request just leaves the
                // list empty.
                var issoUsers = new portalIntegration().getUsers(dgHelper.KeyID);
                if (issoUsers!=null)
                    users.AddRange(issoUsers);

                //если мы в АБДМ подтягиваем еще и пользователей АБДМ
                if (aisAppCoordinator.Instance.DatabaseId == 10)
                {
                    // When the coordinator's database id is 10, users from a second endpoint are
                    // added, each a pair of id and name turned into a portalUser with only LName
                    // and Source set; an id already in the list is not added twice.
                    try
                    {
                        var address = $"https://registry.example/Home/PortalUsers?keyId={dgHelper.KeyID}";
                        var client = new System.Net.Http.HttpClient();
                        var response = client.GetAsync(address);
                        response.Wait();
                        var rsp = response.Result;

                        // A non-success status adds nothing; exceptions from the request or from
                        // parsing are written to the console and also add nothing.
                        if (rsp.IsSuccessStatusCode)
                        {
                            var result = rsp.Content.ReadAsStringAsync().Result;
                            var abdmUsersJson = Newtonsoft.Json.JsonConvert.DeserializeObject<Tuple<int,string>[]>(result);
                            var abdmUsers = abdmUsersJson.OrderBy(i => i.Item2);

                            foreach (var user in abdmUsers)
                            {
                                if (!users.Any(i => i.UserId == user.Item1))
                                {
                                    var portalUser = new portalUser()
                                    {
                                        UserId = user.Item1,
                                        LName = user.Item2,
                                        Source = UserSource.ABDM
                                    };
                                    users.Add(portalUser);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                    }
                    // After merging, only ABDM-source users stay in this branch and only
                    // AisIsso-source users in the other, so a user from any other source never
                    // appears.
                    users.RemoveAll(i => i.Source != UserSource.ABDM);
                }
                else
                    users.RemoveAll(i => i.Source != UserSource.AisIsso);
                    
                // With no users left, a read-only item showing "[сведения недоступны]" is returned
                // instead and cb keeps no DataSource, so the next read of Editor sends the
                // requests again.
                if (users.Count == 0)
                    return readOnlyItem();

                cb.DataSource = users.OrderBy(i => i.Name);

                cb.Columns.Clear();
                cb.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Пользователь"));
                return cb;
            }
        }

        public override void SetValue(object newValue)
        {
            // A null value, as when the lookup is cleared, is stored as 0; otherwise the value is
            // unboxed as an int, the type of UserId. Settings are saved first and
            // dgConfig.abdmUserId is then taken from them.
            Properties.Settings.Default.abdmUser = (int?)newValue??0;
            Properties.Settings.Default.Save();
            dgConfig.abdmUserId = Properties.Settings.Default.abdmUser;
        }
    }
}
