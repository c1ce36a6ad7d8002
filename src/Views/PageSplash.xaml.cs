/*
 * Code-behind of the splash page, which only loads its XAML.
 */
using System.Windows.Controls;

namespace VelsaRo.GuiPart.Views
{
    public partial class PageSplash : Page
    {
        public PageSplash()
        {
            InitializeComponent();
        }
    }
}
