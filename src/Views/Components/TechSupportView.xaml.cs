/*
 * A tech-support panel that its OK button dismisses by collapsing the control; nothing is
 * published and no other state changes.
 */
using System.Windows;
using System.Windows.Controls;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;

namespace VelsaRo.GuiPart.Views.Components
{
    /// <summary>
    /// Interaction logic for TechSupportView.xaml
    /// </summary>
    public partial class TechSupportView : UserControl
    {
        public TechSupportView()
        {
            InitializeComponent();
            ButtonOk.Click += ButtonOkClick;
        }

        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            HideMe();
        }

        /// <summary>
        /// Collapsed rather than Hidden, so the panel also gives up its layout space.
        /// </summary>
        private void HideMe()
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
