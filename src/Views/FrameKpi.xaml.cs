/*
 * Hosts the KPI page: it builds the KPI view for the starting window width, hands that view's
 * model to the frame's model, routes key presses to its scroll viewer and logs scrolling and
 * refresh clicks to analytics. The refresh area is hidden when the automation setting is on.
 */
using System.Windows.Controls;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.Utils.ScreenUtils;
using VelsaRo.GuiPart.ViewModels;
using VelsaRo.GuiPart.Views.DiffViews;
using VelsaRo.GuiPart.Views.DiffViews.PremiumKpi;

namespace VelsaRo.GuiPart.Views
{
    public partial class FrameKpi
    {
        private int _previousOffset;

        public FrameKpi()
        {
            InitializeComponent();

            ScrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
            ButtonRefresh.Click += RefreshButton_Click;
            if (Core.Common.Configuration.Config.Gui.Automate)
                GridPartRefresh.Visibility = System.Windows.Visibility.Collapsed;

            // The frame model comes from the XAML data context of ContextGrid, so it is available
            // once InitializeComponent has run.
            FrameKpiViewModel vm = (FrameKpiViewModel) ContextGrid.DataContext;

            UserControl kpiView;
            kpiView = new KpiNormal(ScreenUtils.InitialWindowWidth);

            uc.Content = kpiView;
            // The inner view's data context must implement IKpiViewModel or this cast throws.
            vm.SetInnerVm((ViewModels.DiffViews.IKpiViewModel) kpiView.DataContext);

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
            int offset = (int)e.VerticalOffset;
            // Offsets are truncated to whole units, so scrolling from 10.2 to 10.7 logs nothing
            // while scrolling from 10.7 to 11.1 logs 11.
            if (offset == _previousOffset)
                return;
            Utils.Analytics.LogScroll("PageKpi", offset);
            _previousOffset = offset;
        }

        void RefreshButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Utils.Analytics.LogClick("ButtonRefresh", "PageKpi");
        }
    }
}
