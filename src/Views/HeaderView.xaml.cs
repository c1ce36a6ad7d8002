/*
 * Code-behind for the header view that only loads the layout defined in its XAML.
 */
using System.Windows.Controls;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;

namespace VelsaRo.GuiPart.Views
{
    /// <summary>
    /// Interaction logic for HeaderView.xaml
    /// </summary>
    public partial class HeaderView
    {
        public HeaderView()
        {
            InitializeComponent();
        }

    }
}
