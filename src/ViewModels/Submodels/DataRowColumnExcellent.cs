/*
 * Builds each DataGrid cell from one named column of its row: the value stored under ColumnName
 * becomes both the cell's data context and the item given to the template. Rows are either
 * ExcellentRowModel or DataRowView, and ExcellentModel, a read-only name with bold and italic
 * flags, serves as a cell value and as the fallback.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace VelsaRo.GuiPart.ViewModels.Submodels
{
    public class DataRowColumnExcellent : DataGridTemplateColumn
    {
        public DataRowColumnExcellent(string column)
        {
            ColumnName = column;
        }

        public string ColumnName { get; private set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell,
            object dataItem)
        {
            // Any item that is not an ExcellentRowModel is cast to DataRowView outside the try, so
            // the catch below does not cover that cast.
            if (dataItem is ExcellentRowModel)
            {
                var row = (ExcellentRowModel)dataItem;

                try
                {
                    var datum = row[ColumnName];
                    cell.DataContext = datum;
                    return base.GenerateElement(cell, datum);
                }
                catch (Exception)
                {
                    // If the lookup throws, the cell's data context shows "0" while the template
                    // still receives the whole row item.
                    cell.DataContext = new ExcellentModel("0");
                    return base.GenerateElement(cell, dataItem);
                }
            }
            else
            {
                var row = (DataRowView)dataItem;

                try
                {
                    var datum = row[ColumnName];
                    cell.DataContext = datum;
                    return base.GenerateElement(cell, datum);
                }
                catch (Exception)
                {
                    cell.DataContext = new ExcellentModel("0");
                    return base.GenerateElement(cell, dataItem);
                }
            }
        }
    }

    public class ExcellentModel
    {
        private readonly string _name;
        private readonly bool _makeBold = false;
        private readonly bool _makeItalic = false;

        public ExcellentModel(string name)
        {
            _name = name;
        }

        public ExcellentModel(string name, bool makeBold, bool makeItalic)
        {
            _name = name;
            _makeBold = makeBold;
            _makeItalic = makeItalic;
        }

        public string Name
        {
            get { return _name; }
        }

        public bool MakeItalic
        {
            get { return _makeItalic; }
        }

        public bool MakeBold
        {
            get { return _makeBold; }
        }

        /// <summary>
        /// Returning the name lets plain text rendering show it.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }
    }
}
