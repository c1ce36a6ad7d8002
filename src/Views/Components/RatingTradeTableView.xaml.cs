/*
 * Hosts the rating-trade table and exposes its RatingTradeViewModel through the TableModel
 * dependency property so markup can bind it; construction only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using GiftomanApi.Interface;
using VelsaRo.GuiPart.ViewModels.Submodels;

namespace VelsaRo.GuiPart.Views.Components
{
    public partial class RatingTradeTableView : UserControl
    {
        /// <summary>
        /// Default metadata, so the value starts null and setting it triggers no callback in this
        /// class.
        /// </summary>
        public static readonly DependencyProperty TableModelProperty = DependencyProperty.Register(
            "TableModel", typeof (RatingTradeViewModel), typeof (RatingTradeTableView), new FrameworkPropertyMetadata());

        public RatingTradeViewModel TableModel
        {
            get { return (RatingTradeViewModel)GetValue(TableModelProperty); }
            set { SetValue(TableModelProperty, value); }
        }
        public RatingTradeTableView()
        {
            InitializeComponent();
        }
    }
}
