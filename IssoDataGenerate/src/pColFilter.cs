/*
 * Parameter that lets the user choose the column filter type, showing each ColumnFilterType value
 * by its description in a lookup editor and saving the choice to settings and dgConfig together.
 */
using System;
using System.Linq;

namespace IssoDataGenerate
{
    public class pColFilter : parameter
    {
        DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit cb;
        public override string Name { get { return "Тип фильтров на колонках таблиц"; } }

        public pColFilter()
        {
            // Starts from the current dgConfig value, which the login form sets from settings.
            Value = DGmodule.dgConfig.FilterType;
        }

        public override DevExpress.XtraEditors.Repository.RepositoryItem Editor
        {
            get
            {
                // The editor is built once and reused while it still has a data source.
                if (cb != null && cb.DataSource != null)
                    return cb;

                cb = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();

                cb.ValueMember = "Value";
                cb.DisplayMember = "Name";
                // Every enum value becomes an item whose Value is stored and whose Name, the
                // Description text or the value's name, is displayed.
                cb.DataSource =
                    ((DGmodule.ColumnFilterType[])Enum.GetValues(typeof(DGmodule.ColumnFilterType))).Select
                    (i => new item
                    {
                        Value = i,
                        Name = getEnumDescription(i)
                    });

                cb.Columns.Clear();
                // A single visible column, headed by this parameter's Name.
                cb.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", Name));

                return cb;
            }
        }

        private string getEnumDescription(Enum value)
        {
            System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());

            if (fi != null)
            {
                System.ComponentModel.DescriptionAttribute[] attributes = (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes
                (typeof(System.ComponentModel.DescriptionAttribute), false);
                if ((attributes != null) && (attributes.Length > 0)) return attributes[0].Description;
                return value.ToString();
            }

            return value.ToString();
        }

    public override void SetValue(object newValue)
        {
            // A value that is not a ColumnFilterType is saved as 0; dgConfig is then set from the
            // saved setting, so both hold the same value.
            Properties.Settings.Default.filterType = newValue is DGmodule.ColumnFilterType ? (int)((DGmodule.ColumnFilterType)newValue) : 0;
            Properties.Settings.Default.Save();
            DGmodule.dgConfig.FilterType = (DGmodule.ColumnFilterType)Properties.Settings.Default.filterType;
        }

        // Элемент выпадающего списка выбора типа фильтров
        public class item
        {
            public DGmodule.ColumnFilterType Value { get; set; }
            public string Name { get; set; }
        }
    }
}
