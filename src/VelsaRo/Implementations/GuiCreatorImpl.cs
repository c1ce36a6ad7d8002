using System;
using System.Windows;
using VelsaRo.Core;
using VelsaRo.GuiPart.Views;

namespace VelsaRo.Implementations
{
    public class GuiCreatorImpl : IGuiCreator
    {
        /// <summary>
        /// Shows the main window once the dispatcher runs: this is called from App's constructor,
        /// and App.xaml's resources are loaded only after it.
        /// </summary>
        public void CreateGui()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => new MainWindow().Show()));
        }
    }
}
