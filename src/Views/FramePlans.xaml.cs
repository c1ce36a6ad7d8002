/*
 * Builds the plans page. It picks the plain or the Excel-style plan table from Config.Gui.Automate
 * and hands that table's view model to the page's FramePlansModel. It also scrolls on key-press
 * events from the event bus and logs scrolls and refresh clicks through Analytics.
 */
using System.Windows.Controls;
using VelsaRo.Core.Common.Configuration;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.Utils.ScreenUtils;
using VelsaRo.GuiPart.ViewModels;
using VelsaRo.GuiPart.ViewModels.Submodels;
using VelsaRo.GuiPart.Views.Components;

namespace VelsaRo.GuiPart.Views
{
    public partial class FramePlans
    {
        /// <summary>
        /// Last logged vertical offset in whole pixels, so scroll events that round to the same
        /// value are not logged twice. It starts at 0, so a first event at the top is not logged.
        /// </summary>
        private int _previousOffset;

        public FramePlans()
        {
            InitializeComponent();

            ScrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
            ButtonRefresh.Click += RefreshButton_Click;
            // Automated mode hides the refresh area.
            if (Config.Gui.Automate)
                GridPartRefresh.Visibility = System.Windows.Visibility.Collapsed;

            // The DataContext created in XAML must be a FramePlansModel, or this cast throws.
            FramePlansModel vm = (FramePlansModel)ContextGrid.DataContext;

            // Automated mode shows the Excel-style table.
            if (Config.Gui.Automate)
            {
                var tableModel = new PlanTableViewModelExcel();
                uc.Content = new PlanTableViewExcel { TableModel = tableModel };
                vm.SetInnerVm(tableModel);
            }
            else
            {
                var tableModel = new PlanTableViewModel();
                uc.Content = new PlanTableView { TableModel = tableModel };
                vm.SetInnerVm(tableModel);
            }

            GmGuiEventManager.Publisher.DataPublisher += Publisher_DataPublisher;
        }

        void Publisher_DataPublisher(object sender, EventMessage e)
        {
            // Only key presses on the page's own thread are handled, and only by the frame on
            // screen, so scroll signals reach just the visible page.
            if (e.Type != EventType.KeyPress || !CheckAccess() || Visibility != System.Windows.Visibility.Visible)
                return;

            UiTools.HandleSignalScrollviewer(e, ScrollViewer);
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The cast truncates: offsets 120.4 and 120.9 both become 120, so only the first of
            // them is logged.
            int offset = (int)e.VerticalOffset;
            if (offset == _previousOffset)
                return;
            Utils.Analytics.LogScroll("PagePlans", offset);
            _previousOffset = offset;
        }

        void RefreshButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only records the click; the button's command does the reload.
            Utils.Analytics.LogClick("ButtonRefresh", "PagePlans");
        }
    }
}
