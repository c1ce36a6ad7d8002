/*
 * Excel-style rating-trade table. TableModel carries a RatingTradeViewModelExcel for the markup to
 * bind, and each selection change in the grid is undone at once so no cells stay selected.
 */
using System.Windows;
using System.Windows.Controls;
using VelsaRo.GuiPart.ViewModels.Submodels;

namespace VelsaRo.GuiPart.Views.Components
{
    public partial class RatingTradeTableViewExcel : UserControl
    {
        public static readonly DependencyProperty TableModelProperty = DependencyProperty.Register(
            "TableModel", typeof(RatingTradeViewModelExcel), typeof(RatingTradeTableViewExcel), new FrameworkPropertyMetadata());

        public RatingTradeViewModelExcel TableModel
        {
            get { return (RatingTradeViewModelExcel)GetValue(TableModelProperty); }
            set { SetValue(TableModelProperty, value); }
        }
        public RatingTradeTableViewExcel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Casts the sender to GmDataGrid; any other sender throws an InvalidCastException here.
        /// </summary>
        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((GmDataGrid)sender).UnselectAllCells();
        }
    }
}
