using System.Windows.Controls;

namespace VelsaRo.GuiPart.Views.Components
{
    /// <summary>
    /// Data grid of the Excel-style tables.
    /// </summary>
    public class GmDataGrid : DataGrid
    {
    }
}
