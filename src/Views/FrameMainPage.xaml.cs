using VelsaRo.GuiPart.ViewModels;

namespace VelsaRo.GuiPart.Views
{
    /// <summary>
    /// Start page of the main frame: cashbox number and the service buttons.
    /// </summary>
    public partial class FrameMainPage
    {
        public FrameMainPage()
        {
            InitializeComponent();

            // Created here rather than in XAML: the view model needs the POS profile, which is
            // loaded before this page exists.
            DataContext = new FrameMainPageViewModel();
        }
    }
}
