/*
 * Defines the ribbon groups a document can show, and an abstract DevExpress tabbed-view document
 * that by default shows only the main group, treats its first control as the main one and leaves
 * structure selection to subclasses.
 */
using System;
using System.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;

namespace MelmeLix
{
    public enum dgBarItem
    {
        [System.ComponentModel.Description("Главная")]
        dgMain,

        [System.ComponentModel.Description("Работа с отчетам")]
        dgReport,

        [System.ComponentModel.Description("Функции")]
        dgFunc,

        [System.ComponentModel.Description("Мастер генерации данных")]
        dgWizard,

        [System.ComponentModel.Description("Печать и экспорт")]
        DoPrint
    }

    public abstract class dgDocument : Document
    {
        public virtual dgBarItem[] Bars { get => new dgBarItem[] { dgBarItem.dgMain }; }
        public dgDocument(System.ComponentModel.Container components) :base(components)
        {
        }

        public virtual System.Windows.Forms.Control MainControl { get => GetControls().FirstOrDefault(); }
        /// <summary>
        /// Throws unless overridden, so it may only be called on subclasses that implement it.
        /// </summary>
        public virtual int[] SelectedIssoList() { throw new NotImplementedException(); }
    }
}
