using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VelsaRo.GuiPart.ViewModels;

namespace VelsaRo.GuiPart.Views
{
    /// <summary>
    /// Staff shift list; a click on a row's cell hands that cell to the view model, which opens
    /// the PIN pad.
    /// </summary>
    public partial class FrameShifts
    {
        public FrameShifts()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only clicks on a cell count, so header clicks and empty space are ignored. The mouse
        /// button is up by now, so CurrentCell already names the clicked cell.
        /// </summary>
        private void ShiftsGrid_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!IsInsideCell(e.OriginalSource as DependencyObject)) return;

            var grid = (DataGrid)sender;
            var vm = DataContext as FrameShiftsModel;
            if (vm == null || !grid.CurrentCell.IsValid) return;

            vm.SelectShiftCommand.Execute(grid.CurrentCell);
        }

        private static bool IsInsideCell(DependencyObject element)
        {
            while (element != null)
            {
                if (element is DataGridCell) return true;
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return false;
        }
    }
}
