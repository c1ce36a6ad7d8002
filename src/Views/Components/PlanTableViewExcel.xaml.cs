using System.Windows;
using System.Windows.Controls;
using GiftomanApi.Interface;
using VelsaRo.GuiPart.ViewModels.Submodels;

namespace VelsaRo.GuiPart.Views.Components
{
    public partial class PlanTableViewExcel : UserControl
    {
        public static readonly DependencyProperty TableModelProperty = DependencyProperty.Register(
            "TableModel", typeof (PlanTableViewModelExcel), typeof (PlanTableViewExcel), new FrameworkPropertyMetadata());

        public PlanTableViewModelExcel TableModel
        {
            get { return (PlanTableViewModelExcel)GetValue(TableModelProperty); }
            set { SetValue(TableModelProperty, value); }
        }
        public PlanTableViewExcel()
        {
            InitializeComponent();
        }

        private void DataGrid_OnAutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // The replacement keeps the generated header and is keyed by the generated property
            // name; if CellStyle is missing from this control's resources, the cast yields a null
            // template.
            e.Column = new DataRowColumnExcellent(e.PropertyName) { Header = e.Column.Header, CellTemplate = (DataTemplate)Resources["CellStyle"] };
        }

        /// <summary>
        /// The sender is cast to GmDataGrid, and clearing on every change means no cell selection
        /// persists.
        /// </summary>
        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((GmDataGrid)sender).UnselectAllCells();
        }
    }
}
