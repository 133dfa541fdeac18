/*
 * Login window that takes a server address and a data set, checks the user on the server and then
 * prepares the client's modules. The address list and the chosen data set are kept in application
 * settings, with the most recently used address first. Showing the form, closing the address
 * drop-down or pressing Enter fills the data-set list through RefreshConnectList. The OK button
 * calls CheckUser and, on success, DoInit, which downloads module assemblies in parallel, loads
 * module types from them and reads the protection key through the SecLoc module by reflection.
 * Several steps pump messages with Application.DoEvents, so event handlers can run while a step is
 * in progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DGmodule;
using IAis7Connect;

namespace IssoDataGenerate
{
    public class FormLogin : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Modules whose assemblies DoInit asks the server for; each is sent as its Description
        /// text, or as its name when it has none.
        /// </summary>
        public AisModuleCore.aisModuleEnum[] mList;
        /// <summary>
        /// Lowercase name fragments; a downloaded file whose path contains one of them followed by
        /// .dll is loaded as a client module as well as an application module.
        /// </summary>
        private string[] dgDllList;
        /// <summary>
        /// Set while RefreshConnectList runs, so a CloseUp or Enter that arrives during its
        /// DoEvents calls returns at once instead of refilling the list.
        /// </summary>
        bool refreshStarted = false;
        private System.ComponentModel.IContainer components;
        private PictureBox pbWarning;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxConnects;
        protected DevExpress.XtraEditors.SimpleButton buttonOk;
        private Label label2;
        private DevExpress.XtraEditors.ComboBoxEdit textBoxAddrWCF;
        private Label label1;
        private PictureBox pictureBox1;

        public FormLogin()
        {
            InitializeComponent();

            // Модули, сборки которых синхронизируются с сервером, и имена файлов клиентских модулей среди них
            mList = new[] { AisModuleCore.aisModuleEnum.SecLoc, AisModuleCore.aisModuleEnum.Callback };
            dgDllList = new[] { "secloc", "ais7clientmodulecallback" };

            // Сохраненный список адресов, последний использованный - первый
            if (!string.IsNullOrEmpty(Properties.Settings.Default.serverHost))
            {
                // The setting holds addresses joined by semicolons, in the form ButtonOk_Click
                // writes them.
                textBoxAddrWCF.Properties.Items.AddRange(Properties.Settings.Default.serverHost.Split(';'));
                // Preselects the first address, which is the one used last.
                textBoxAddrWCF.SelectedIndex = 0;
            }
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // Controls stay disabled for the whole login; DoEvents lets the disabled state paint
            // before the blocking server calls.
            setEnable(false);
            Application.DoEvents();

            try
            {

                // Сохраним список адресов
                var newServerHost = new List<string>(textBoxAddrWCF.Properties.Items.Cast<string>());
                // Case-insensitive match so an address is not saved twice; e.g. items a;B;c with b
                // typed removes B at index 1 and saves b;a;c.
                var pos = newServerHost.ConvertAll(i => i.ToLower()).IndexOf(textBoxAddrWCF.Text.ToLower());
                if (pos >= 0) newServerHost.RemoveAt(pos);
                newServerHost.Insert(0, textBoxAddrWCF.Text);
                

                Properties.Settings.Default.serverHost = string.Join(";", newServerHost.ToArray());
                Properties.Settings.Default.Save();

                // dgConfig receives the saved user ids and filter type before any module is
                // loaded.
                dgConfig.UserId = Properties.Settings.Default.userId;
                dgConfig.abdmUserId = Properties.Settings.Default.abdmUser;

                dgConfig.FilterType = (ColumnFilterType)Properties.Settings.Default.filterType;

                // A Guid.Empty result is treated as a rejected login.
                Guid ID = AisModuleCore.aisAppCoordinator.Instance.GetModule<aisClientStart>().CheckUser(textBoxAddrWCF.Text, AisModuleCore.aisAppCoordinator.Instance.Port, DatabaseId);

                if (ID != Guid.Empty)
                {
                    AisLog.aisLogger.Write("Вход на сервер " + textBoxAddrWCF.Text+ ", база данных " + (comboBoxConnects.SelectedItem as aisDbSet).Name);

                    AisModuleCore.aisAppCoordinator.Instance.ServerHost = textBoxAddrWCF.Text;
                    // The dialog result follows DoInit; an exception thrown inside it leaves this
                    // method once the finally block has re-enabled the controls.
                    DialogResult = DoInit() ? DialogResult.OK : DialogResult.Cancel;

                    // The chosen data set is saved whatever DoInit returned, and the form closes
                    // in both cases.
                    Properties.Settings.Default.dbSet = DatabaseId;
                    Properties.Settings.Default.Save();

                    AisModuleCore.aisAppCoordinator.Instance.GetModule<aisClientStart>().startMsgTimer();

                    Close();
                }
                else
                    MessageBox.Show("Имя пользователя или пароль не верны или Вы не имеете прав для работы с системой.", "Вход в систему",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // Runs on success, rejection and exception alike, so the form is usable again
                // whenever it stays open.
                setEnable(true);
            }
        }

        /// <summary> Выбранный набор данных  </summary>
        public int DatabaseId => (comboBoxConnects.SelectedItem != null) ? (comboBoxConnects.SelectedItem as aisDbSet).Id : -1;

        /// <summary> Имя выбранного набора данных </summary>
        public string DatabaseName => (comboBoxConnects.SelectedItem != null) ? (comboBoxConnects.SelectedItem as aisDbSet).Name : "[нет данных]";


        /// <summary>
        /// Returns the text of the value's first DescriptionAttribute, or ToString when there is
        /// none; GetField finds nothing for a value without a named field, such as an undefined
        /// number, and ToString is used then too.
        /// </summary>
        private string getEnumDescription(Enum value)
        {
            System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());

            if (fi != null)
            {
                System.ComponentModel.DescriptionAttribute[] attributes =
                    (System.ComponentModel.DescriptionAttribute[])
                    fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

                if ((attributes != null) && (attributes.Length > 0)) return attributes[0].Description;
                return value.ToString();
            }

            return value.ToString();
        }

        // Инициализация модулей
        // Синхронизирует сборки модулей с сервером, загружает модули и проверяет ключ защиты.
        // Если все удачно - возвращает true
        public bool DoInit()
        {
            // With nothing selected the coordinator gets the id -1 and the placeholder name.
            AisModuleCore.aisAppCoordinator.Instance.DatabaseId = DatabaseId;
            AisModuleCore.aisAppCoordinator.Instance.DatabaseName = DatabaseName;

            AisModuleCore.aisAppCoordinator.Instance.ClearTempAppDir();

            // Список уже есть в наличии
            List<string> clientAssemblies = Directory.GetFiles(AisModuleCore.aisAppCoordinator.AppDir, "*.dll").ToList();

            // Загружаем список файлов с сервера, только названия
            ais7AssemblyList list =
                 AisModuleCore.aisAppCoordinator.Instance.GetModule<aisClientStart>().AssemblyList(mList.Select(i => getEnumDescription(i)).ToList());

            // Counts downloads still running; each Finished handler decrements it on this thread,
            // because the downloader posts Finished back to the thread that created it.
            short fileThreads = 0;
            foreach (ais7Assembly item in list.AList)
            {
                new AssemblyDownloader(item.name).Finished += (object sender, EventArgs e) => { fileThreads--; };
                fileThreads++;
            }

            // Ждем окончания загрузки всех сборок
            while (fileThreads > 0)
            {
                // Pumping messages is what lets the posted Finished callbacks run; without it the
                // counter would never reach zero and the loop would not end.
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }

            // оставляем только тех файлов, что нуждаются в синхронизации
            list.AList.RemoveAll(item => clientAssemblies.IndexOf(AisModuleCore.aisAppCoordinator.AppDir + @"\" + item.name) != -1);

            // The order set by SortByModuleID becomes the order of the file list and so the order
            // in which LoadModuleTypes receives the files.
            list.SortByModuleID();

            // Полные пути к сборкам модулей
            List<string> files = list.AList.ConvertAll(item => AisModuleCore.aisAppCoordinator.UserAppDir + @"\" + item.name);

            // Lets dependencies of the loaded modules resolve from the user application directory;
            // the handler stays attached after DoInit returns.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            
            try
            {
                // Регистрируем типы модулей
                AisModuleCore.aisAppCoordinator.Instance.AddMouleType(typeof(dgHelper));
                AisModuleCore.aisAppCoordinator.Instance.AddMouleType(typeof(dgGetResults));


                // Case-insensitive substring match on the full path, e.g. a path ending in
                // SecLoc.dll matches secloc; these files also remain in files and are passed again
                // to the second LoadModuleTypes call.
                List<string> moduleFileList = files.Where(i => dgDllList.Any(dg => i.ToLower().Contains(dg + ".dll"))).ToList();
                
                // Загружаем клиентские модули
                AisModuleCore.aisAppCoordinator.Instance.LoadModuleTypes(typeof(AisModuleCore.aisClientModule), moduleFileList, false);
                
                // Загружаем прикладные модули
                AisModuleCore.aisAppCoordinator.Instance.LoadModuleTypes(typeof(MelmeLix.IdgModule), files, false);
            }
            catch (System.Reflection.ReflectionTypeLoadException ex)
            {
                //Записываем в лог ошибки
                foreach (var item in ex.LoaderExceptions)
                    AisLog.aisLogger.Write(item);

                // Each loader exception is logged first, since this new exception carries only a
                // generic message.
                throw new Exception("Загрузка клиентских модулей выполнена с ошибками. См. лог клиента");
            }

            //Добавляем доп. дирректорию для АС
            AppDomain.CurrentDomain.AppendPrivatePath(AisModuleCore.aisAppCoordinator.UserAppDir);

            //Определяем номер ключа защиты
            AisModuleCore.aisClientModule seclockModule = AisModuleCore.aisAppCoordinator.Instance.GetModule(AisModuleCore.aisModuleEnum.SecLoc) as AisModuleCore.aisClientModule;

            // A missing SecLoc module stops initialization with false; the key methods are looked
            // up by name and called through reflection.
            if (seclockModule != null)
            {
                // If the module has no parameterless GetKeyID, KeyID and Kor are left unchanged
                // and DoInit still returns true.
                MethodInfo dgGetSecLockID = seclockModule.GetType().GetMethod("GetKeyID", Type.EmptyTypes);
                if (dgGetSecLockID != null)
                {
                    dgHelper.KeyID = (long)dgGetSecLockID.Invoke(seclockModule, new object[] { });
                    // A key id of 0 means no key was found and blocks the login.
                    if (dgHelper.KeyID == 0)
                    {
                        MessageBox.Show("Лицензионный ключ SenseLock не обнаружен. Работа в приложении невозможна", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return false;
                    }
                    
                    // The unboxing cast requires GetOrgByKeyID to return an int; any other return
                    // type throws InvalidCastException.
                    dgHelper.Kor = (int)seclockModule.GetType().GetMethod("GetOrgByKeyID", new Type[] { typeof(long) }).Invoke(seclockModule, new object[] { dgHelper.KeyID });
                }
            }
            else
            {
                MessageBox.Show("Модуль для работы с ключами SenseLock не обнаружен. Работа в приложении невозможна", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            return true;
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Ищем сборку по ее имени (до первой запятой) в папке пользовательских сборок.
            // Если файла нет - возвращаем null.

            if (args.Name.IndexOf(',') > 0)
            {
                var file = AisModuleCore.aisAppCoordinator.UserAppDir + @"\" + args.Name.Substring(0, args.Name.IndexOf(',')) + ".dll";
                if (File.Exists(file))
                    return Assembly.LoadFrom(file);
            }
            else
            {
                var file = AisModuleCore.aisAppCoordinator.UserAppDir + @"\" + args.Name + ".dll";
                if (File.Exists(file))
                    return Assembly.LoadFrom(file);
            }

            return null;
        }

        /// <summary>
        /// Returns a new bitmap of the same size in which every pixel's alpha is multiplied by
        /// alpha/255, leaving bmpIn untouched; e.g. alpha 128 brings an opaque pixel to about 128,
        /// and 255 keeps it as it is. The caller owns the result.
        /// </summary>
        private static System.Drawing.Bitmap SetAlpha(System.Drawing.Bitmap bmpIn, int alpha)
        {
            System.Drawing.Bitmap bmpOut = new System.Drawing.Bitmap(bmpIn.Width, bmpIn.Height);
            float a = (float)alpha / 255;
            System.Drawing.Rectangle r = new System.Drawing.Rectangle(0, 0, bmpIn.Width, bmpIn.Height);

            // Identity colour matrix except the fourth diagonal entry, which scales the alpha
            // channel by a.
            float[][] matrixItems = { 
               new float[] {1, 0, 0, 0, 0},
               new float[] {0, 1, 0, 0, 0},
               new float[] {0, 0, 1, 0, 0}, 
               new float[] {0, 0, 0, a, 0},
               new float[] {0, 0, 0, 0, 1}};


            System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(matrixItems);

            System.Drawing.Imaging.ImageAttributes imgAttribute = new System.Drawing.Imaging.ImageAttributes();
            imgAttribute.SetColorMatrix(colorMatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);

            using (System.Drawing.Graphics gp = System.Drawing.Graphics.FromImage(bmpOut))
            {
                gp.DrawImage(bmpIn, r, r.X, r.Y, r.Width, r.Height, System.Drawing.GraphicsUnit.Pixel, imgAttribute);
            }
            return bmpOut;
        }

        /// <summary>
        /// Enabled свойства всех органов управления
        /// </summary>
        /// <param name="value">The value.</param>
        private void setEnable(bool value)
        {
            label1.Enabled = value;
            label2.Enabled = value;
            textBoxAddrWCF.Enabled = value;
            comboBoxConnects.Enabled = value;
            buttonOk.Enabled = value;

            // Focus moves to the button only when enabling.
            if (buttonOk.Enabled)
                buttonOk.Focus();
        }

        /// <summary>
        /// Создание списка серверов
        /// </summary>
        private void RefreshConnectList()
        {
            // Guards against re-entry while this method's DoEvents calls let address events fire.
            if (refreshStarted)
                return;

            // An empty address leaves the current list and the control states untouched.
            if (textBoxAddrWCF.Text == "" || textBoxAddrWCF.Text == null)
                return;

            refreshStarted = true;
            this.Cursor = System.Windows.Forms.Cursors.AppStarting;
            // The list is cleared before the request, so any failure leaves it empty and the final
            // lines disable login.
            comboBoxConnects.Properties.Items.Clear();
            Application.DoEvents();

            try
            {

                // Data set to preselect, as saved after the last login attempt that passed
                // CheckUser.
                int dbSetToSelect = Properties.Settings.Default.dbSet;
                aisDbSet dbSetSelected = null;
                bool dbSetFound = false;

                string errText;
                aisDbSet[] list = AisModuleCore.aisAppCoordinator.Instance.GetModule<aisClientStart>().GetConnectList(textBoxAddrWCF.Text, AisModuleCore.aisAppCoordinator.Instance.Port, out errText);

                // A non-null errText is shown and the list stays empty.
                if (errText != null)
                {
                    MessageBox.Show(errText, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else
                {
                    foreach (aisDbSet ds in list)
                    {
                        comboBoxConnects.Properties.Items.Add(ds);

                        // Records whether the server offers a set with Id 0.
                        dbSetFound |= ds.Id == 0;

                        if (ds.Id == dbSetToSelect)
                            dbSetSelected = ds;
                    }
                    
                    // When the saved id is 0 and a set with Id 0 exists, the last item in the list
                    // is selected, which is that set when the server lists it last.
                    if (dbSetToSelect == 0 && dbSetFound)
                        dbSetSelected = (aisDbSet)comboBoxConnects.Properties.Items[comboBoxConnects.Properties.Items.Count - 1];
                    
                    // Otherwise a set matching the saved id is selected, or failing that the first
                    // item.
                    if (dbSetSelected != null)
                        comboBoxConnects.SelectedItem = dbSetSelected;
                    else
                        comboBoxConnects.SelectedIndex = 0;

                    if (comboBoxConnects.Properties.Items.Count == 0)
                        MessageBox.Show("Сервер по адресу " + textBoxAddrWCF.Text + " не имеет ни одного набора данных.", AisModuleCore.aisAppCoordinator.Instance.AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                // A failed request is only logged and signalled by the warning icon.
                buttonOk.Enabled = false;
                pbWarning.Visible = true;

                AisLog.aisLogger.Write(ex);
                Application.DoEvents();
            }

            // These states run after errors too and depend only on whether any data set was
            // loaded: the combo and OK are enabled and the warning hidden exactly when the list is
            // non-empty.
            comboBoxConnects.Enabled = comboBoxConnects.Properties.Items.Count > 0;
            buttonOk.Enabled = comboBoxConnects.Properties.Items.Count > 0;
            pbWarning.Visible = comboBoxConnects.Properties.Items.Count == 0;
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            refreshStarted = false;

            if (buttonOk.Enabled)
                buttonOk.Focus();
           
        }

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        /// <param name="disposing">true, если управляемый ресурс должен быть удален; иначе - false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLogin));
            comboBoxConnects = new ComboBoxEdit();
            buttonOk = new SimpleButton();
            label2 = new Label();
            textBoxAddrWCF = new ComboBoxEdit();
            label1 = new Label();
            pbWarning = new PictureBox();
            pictureBox1 = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxConnects.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAddrWCF.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxConnects
            // 
            this.comboBoxConnects.Enabled = false;
            this.comboBoxConnects.Location = new System.Drawing.Point(164, 292);
            this.comboBoxConnects.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.comboBoxConnects.Name = "comboBoxConnects";
            this.comboBoxConnects.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxConnects.Size = new System.Drawing.Size(318, 28);
            this.comboBoxConnects.TabIndex = 27;
            this.comboBoxConnects.ToolTip = "Выберите набор данных из списка для работы. Для выполнения функций администрирован" +
    "ия выберите пункт \"Административный вход\"";
            this.comboBoxConnects.ToolTipTitle = "Набор данных";
            // 
            // buttonOk
            // 
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new System.Drawing.Point(583, 283);
            this.buttonOk.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(198, 40);
            this.buttonOk.TabIndex = 22;
            this.buttonOk.Text = "Вход";
            this.buttonOk.ToolTip = "Для выполнения входа в систему \\nвведите адрес сервера, укажите набор данных и наж" +
    "мите кнопку \"Вход\"";
            this.buttonOk.ToolTipTitle = "Вход";
            this.buttonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(19, 255);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(115, 19);
            this.label2.TabIndex = 26;
            this.label2.Text = "Адрес сервера";
            // 
            // textBoxAddrWCF
            // 
            this.textBoxAddrWCF.Location = new System.Drawing.Point(164, 249);
            this.textBoxAddrWCF.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.textBoxAddrWCF.Name = "textBoxAddrWCF";
            this.textBoxAddrWCF.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.textBoxAddrWCF.Size = new System.Drawing.Size(318, 28);
            this.textBoxAddrWCF.TabIndex = 25;
            this.textBoxAddrWCF.TabStop = false;
            this.textBoxAddrWCF.ToolTip = "Укажите адрес сервера в локальной сети. Для обновления поля \"Набор данных\" нажмит" +
    "е клавишу \"Ввод\"";
            this.textBoxAddrWCF.ToolTipTitle = "Адрес сервера";
            this.textBoxAddrWCF.CloseUp += new DevExpress.XtraEditors.Controls.CloseUpEventHandler(this.cb_CloseUp);
            this.textBoxAddrWCF.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cb_KeyUp);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(19, 298);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(114, 19);
            this.label1.TabIndex = 24;
            this.label1.Text = "Набор данных";
            // 
            // pbWarning
            // 
            this.pbWarning.Image = global::IssoDataGenerate.Properties.Resources.cancel_32x32;
            this.pbWarning.Location = new System.Drawing.Point(493, 252);
            this.pbWarning.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.pbWarning.Name = "pbWarning";
            this.pbWarning.Size = new System.Drawing.Size(27, 27);
            this.pbWarning.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbWarning.TabIndex = 28;
            this.pbWarning.TabStop = false;
            this.pbWarning.Visible = false;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = IssoDataGenerate.Properties.Resources.logo;
            pictureBox1.Location = new System.Drawing.Point(105, 42);
            pictureBox1.Margin = new System.Windows.Forms.Padding(2);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(815, 596);
            pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox1.TabIndex = 29;
            pictureBox1.TabStop = false;
            // 
            // FormLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(794, 340);
            this.Controls.Add(this.pbWarning);
            this.Controls.Add(this.comboBoxConnects);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxAddrWCF);
            this.Controls.Add(this.label1);
            this.Controls.Add(pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DGisso - вход в приложение";
            this.Shown += new System.EventHandler(this.FormLogin_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxConnects.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAddrWCF.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Обработка событий формы
        private void cb_CloseUp(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
        {
            RefreshConnectList();
        }

        private void cb_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter confirms a typed address; other keys do nothing.
            if (e.KeyCode == Keys.Enter)
                RefreshConnectList();
        }

        private void FormLogin_Shown(object sender, EventArgs e)
        {
            // DoEvents lets the form finish painting before RefreshConnectList blocks on the
            // server.
            Application.DoEvents();
            RefreshConnectList();

            // If execute returns false the login form closes right after the list has been filled.
            if (!new dgUpdateClient().execute())
                Close();
        }
        #endregion

    }
}
