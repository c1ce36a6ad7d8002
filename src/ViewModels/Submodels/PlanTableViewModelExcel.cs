using System.Data;
using VelsaRo.GuiPart.Utils;
using VelsaRo.GuiPart.ViewModels.DiffViews;

namespace VelsaRo.GuiPart.ViewModels.Submodels
{
    /// <summary>
    /// Sales plans as a table: a row per seller, a column per plan item name. Every cell is an
    /// ExcellentModel; a plan item cell reads "fact / plan" and is bold when the plan is met.
    /// </summary>
    public class PlanTableViewModelExcel : BaseViewModel, IPlanViewModel
    {
        public const string ColumnSeller = "Продавец";

        private DataTable _table = new DataTable();

        public PlanTableViewModelExcel()
        {
            UpdateFromPlans();
        }

        /// <summary>
        /// Rebuilds the table from DataStore.Sellers. Columns follow the order in which the plan
        /// item names first appear; a seller without an item gets "-" there.
        /// </summary>
        public void UpdateFromPlans()
        {
            var table = new DataTable();
            table.Columns.Add(ColumnSeller, typeof(ExcellentModel));

            var sellers = DataStore.Sellers;
            if (sellers != null && sellers.Sellers != null)
            {
                foreach (var seller in sellers.Sellers)
                {
                    if (seller.Plans == null) continue;
                    foreach (var item in seller.Plans)
                    {
                        if (!table.Columns.Contains(item.Name))
                            table.Columns.Add(item.Name, typeof(ExcellentModel));
                    }
                }

                foreach (var seller in sellers.Sellers)
                {
                    var row = table.NewRow();
                    foreach (DataColumn column in table.Columns)
                        row[column] = new ExcellentModel("-");
                    row[ColumnSeller] = new ExcellentModel(seller.Name);
                    if (seller.Plans != null)
                    {
                        foreach (var item in seller.Plans)
                        {
                            var text = Formatters.FormatMoney(item.Fact, item.DataType) + " / " +
                                       Formatters.FormatMoney(item.Plan, item.DataType);
                            row[item.Name] = new ExcellentModel(text, item.Fact >= item.Plan, false);
                        }
                    }
                    table.Rows.Add(row);
                }
            }
            _table = table;

            NotifyPropertyChanged("Table");
            NotifyPropertyChanged("IsVisible");
        }

        public DataTable Table
        {
            get { return _table; }
        }

        /// <summary>
        /// True when there is at least one seller row.
        /// </summary>
        public bool IsVisible
        {
            get { return _table.Rows.Count > 0; }
        }
    }
}
