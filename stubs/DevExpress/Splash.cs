// Stand-in for the DevExpress wait form (XtraSplashScreen, XtraWaitForm): the manager shows its wait form type as
// a real open form owned by the main window, and passes caption and description on to it from any thread.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraWaitForm;

namespace DevExpress.XtraWaitForm
{
    public class WaitForm : DevExpress.XtraEditors.XtraForm
    {
        public WaitForm()
        {
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
        }
        public virtual void SetCaption(string caption) { }
        public virtual void SetDescription(string description) { }
    }
}

namespace DevExpress.XtraSplashScreen
{
    public class TypeInfo
    {
        public TypeInfo(string typeName) { TypeName = typeName; }
        public string TypeName { get; }
    }

    public class SplashScreenManager : Component
    {
        readonly Form parentForm;
        readonly Type formType;
        WaitForm form;

        /// <summary>
        /// useFadeIn and useFadeOut are ignored, so the wait form opens and closes at once instead
        /// of fading as in DevExpress.
        /// </summary>
        public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut)
        {
            this.parentForm = parentForm;
            formType = splashFormType;
            ActiveSplashFormTypeInfo = new TypeInfo(splashFormType.FullName);
        }

        public TypeInfo ActiveSplashFormTypeInfo { get; }
        public bool IsSplashFormVisible => form != null;

        /// <summary>
        /// The wait form runs on the parent form's UI thread, so it freezes while that thread is
        /// busy, whereas DevExpress runs it on a separate thread.
        /// </summary>
        public void ShowWaitForm() => onUi(() =>
        {
            if (form != null) return;
            form = (WaitForm)Activator.CreateInstance(formType);
            form.Show(parentForm);
        });

        public void CloseWaitForm() => onUi(() =>
        {
            form?.Close();
            form = null;
        });

        public void SetWaitFormCaption(string caption) => onUi(() => form?.SetCaption(caption));
        public void SetWaitFormDescription(string description) => onUi(() => form?.SetDescription(description));

        void onUi(Action action)
        {
            if (parentForm.InvokeRequired) parentForm.Invoke(action);
            else action();
        }
    }
}
