/*
 * Hosts a plan table whose data comes from the TableModel dependency property, so a XAML binding
 * can supply the view model; the code-behind only registers that property and loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using GiftomanApi.Interface;
using VelsaRo.GuiPart.ViewModels.Submodels;

namespace VelsaRo.GuiPart.Views.Components
{
    public partial class PlanTableView : UserControl
    {
        /// <summary>
        /// Registered with default metadata, so the value starts as null and setting it runs no
        /// change callback.
        /// </summary>
        public static readonly DependencyProperty TableModelProperty = DependencyProperty.Register(
            "TableModel", typeof (PlanTableViewModel), typeof (PlanTableView), new FrameworkPropertyMetadata());

        public PlanTableViewModel TableModel
        {
            get { return (PlanTableViewModel)GetValue(TableModelProperty); }
            set { SetValue(TableModelProperty, value); }
        }

        public PlanTableView()
        {
            InitializeComponent();
        }
    }
}
