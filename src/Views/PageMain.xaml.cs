/*
 * Hosts the main content and owns one instance of each frame page. On every PageChangeMainFrame
 * event it hides all frames, makes the requested one visible, navigates MainFrame to it and logs a
 * page view. Other bus events make the header buttons unfocusable while a confirmation or pinpad
 * shift is shown, and a monitoring command reloads data only for whichever of the KPI, plans or
 * rating frames is visible. In automate mode the header row is removed, and with an autorotate
 * interval a timer cycles through Config.Gui.AutomateScreens, first scrolling the current frame
 * one screen at a time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VelsaRo.Core.Common.Configuration;
using VelsaRo.Core.Common.Plugin;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;
using VelsaRo.GuiPart.Utils;
using VelsaRo.GuiPart.Views.Components;
using GiftomanApi.Models;

namespace VelsaRo.GuiPart.Views
{
    public partial class PageMain
    {
        /// <summary>
        /// The frames are built once with this page and reused on every navigation, so each one
        /// keeps its own scroll position between visits.
        /// </summary>
        private readonly FrameMainPage _pageFrameMain = new FrameMainPage();
        private readonly FrameKpi _pageFrameKpi = new FrameKpi();
        private readonly FramePlans _pageFramePlans = new FramePlans();
        private readonly FrameShifts _pageShifts = new FrameShifts();
        private readonly FrameRatingTrade _pageRatingTradePoints = new FrameRatingTrade();
        private readonly GMVideoPlayer _pageMediaPlayer = new GMVideoPlayer();

        public PageMain()
        {
            InitializeComponent();

            // Subscribes before any page change is published below, so this page receives the
            // initial navigation.
            GmGuiEventManager.Publisher.DataPublisher += Publisher_DataPublisher;
            if (Config.Gui.Automate)
            {
                // Drops the first grid row, which holds the header in the XAML layout.
                ContentGrid.RowDefinitions.RemoveAt(0); // Remove Header
                if (Config.Gui.Autorotate > 0)
                {
                    // The timer starts first, and NextPage then shows a screen at once instead of
                    // waiting one interval; if StartAutorotate bails out, NextPage still shows one
                    // screen.
                    StartAutorotate(Config.Gui.Autorotate);
                    NextPage();
                }
                else
                {
                    // An autorotate value of zero or less keeps the automated screen on KPI with
                    // no rotation.
                    GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PageChangeMainFrame,
                                                                             new PageChangeMainFrameEvent(EnumMainPages.Kpi)));
                }
            }
            else
            {
                GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PageChangeMainFrame,
                                                                         new PageChangeMainFrameEvent(EnumMainPages.Kpi)));
            }
        }

        private void Publisher_DataPublisher(object sender, EventMessage e)
        {
            if (e.Type == EventType.PageChangeMainFrame)
            {
                // Hiding every frame first leaves only the requested one visible, and that
                // Visibility is what the MonitoringCommand branch uses to pick which data to
                // reload.
                _pageFrameMain.Visibility = Visibility.Hidden;
                _pageFrameKpi.Visibility = Visibility.Hidden;
                _pageFramePlans.Visibility = Visibility.Hidden;
                _pageShifts.Visibility = Visibility.Hidden;
                _pageRatingTradePoints.Visibility = Visibility.Hidden;
                _pageMediaPlayer.Visibility = Visibility.Hidden;

                var eventData = (PageChangeMainFrameEvent)e.Data;
                // A page value not listed here leaves every frame hidden and MainFrame on its
                // previous content.
                switch (eventData.Page)
                {
                    case EnumMainPages.Main:
                        _pageFrameMain.Visibility = Visibility.Visible;
                        MainFrame.Navigate(_pageFrameMain);
                        Analytics.LogPageView("PageMain");
                        break;
                    case EnumMainPages.Kpi:
                        _pageFrameKpi.Visibility = Visibility.Visible;
                        MainFrame.Navigate(_pageFrameKpi);
                        Analytics.LogPageView("PageKpi");
                        break;
                    case EnumMainPages.Plans:
                        _pageFramePlans.Visibility = Visibility.Visible;
                        MainFrame.Navigate(_pageFramePlans);
                        Analytics.LogPageView("PagePlans");
                        break;
                    case EnumMainPages.Shifts:
                        _pageShifts.Visibility = Visibility.Visible;
                        MainFrame.Navigate(_pageShifts);
                        Analytics.LogPageView("PageShifts");
                        break;
                    case EnumMainPages.RatingTrade:
                        _pageRatingTradePoints.Visibility = Visibility.Visible;
                        MainFrame.Navigate(_pageRatingTradePoints);
                        Analytics.LogPageView("PageRatingTrade");
                        break;
                    case EnumMainPages.VideoManual:
                        _pageMediaPlayer.Visibility = Visibility.Visible;
                        MainFrame.Navigate(_pageMediaPlayer);
                        Analytics.LogPageView("PageTutorial");
                        break;
                }
            }
            else if (e.Type == EventType.PinpadShiftOpen
                     || (e.Type == EventType.MessageChangeConfirm && ((MessageEvent)e.Data).Type == MessageEventType.Show))
            {
                // While a confirmation is shown or a pinpad shift is open, the header buttons
                // cannot take keyboard focus; the matching hide or close event restores it.
                HeaderView.ToggleButtonBonuses.Focusable = false;
                HeaderView.ToggleButtonLogo.Focusable = false;
                HeaderView.ToggleButtonPlans.Focusable = false;
                HeaderView.ToggleButtonRatingTrade.Focusable = false;
                HeaderView.ButtonMinimize.Focusable = false;
            }
            else if (e.Type == EventType.PinpadShiftClose
                     || (e.Type == EventType.MessageChangeConfirm && ((MessageEvent)e.Data).Type == MessageEventType.Hide))
            {
                HeaderView.ToggleButtonBonuses.Focusable = true;
                HeaderView.ToggleButtonLogo.Focusable = true;
                HeaderView.ToggleButtonPlans.Focusable = true;
                HeaderView.ToggleButtonRatingTrade.Focusable = true;
                HeaderView.ButtonMinimize.Focusable = true;
            }
            else if (e.Type == EventType.MonitoringCommand)
            {
                // Uses the same size rule as the KPI view model: a big indicator when nothing is
                // cached, a small one otherwise; each frame is checked on its own.
                if (_pageFrameKpi.Visibility == Visibility.Visible)
                {
                    GmGuiEventManager.Publisher.PublishData(new EventMessage(DataStore.Kpi == null ? EventType.ProgressChangeBig : EventType.ProgressChangeSmall,
                                                                             new ProgressEvent(ProgressEventType.Show)));
                    GlobalNetworkManager.RequestKpi();
                }
                if (_pageFramePlans.Visibility == Visibility.Visible)
                {
                    GmGuiEventManager.Publisher.PublishData(new EventMessage(DataStore.Sellers == null ? EventType.ProgressChangeBig : EventType.ProgressChangeSmall,
                                                                             new ProgressEvent(ProgressEventType.Show)));
                    GlobalNetworkManager.RequestSellers();
                }
                if (_pageRatingTradePoints.Visibility == Visibility.Visible)
                {
                    GmGuiEventManager.Publisher.PublishData(new EventMessage(DataStore.TradePoints == null ? EventType.ProgressChangeBig : EventType.ProgressChangeSmall,
                                                                             new ProgressEvent(ProgressEventType.Show)));
                    GlobalNetworkManager.RequestRatingTrade();
                }

            }
        }

        private void StartAutorotate(int seconds)
        {
            // With neither tradepoints nor sellers enabled, no timer is created, so the rotation
            // never advances past the first screen.
            if (!Config.Gui.Tradepoints && !Config.Gui.Sellers) return;

            // The interval is in whole seconds, so an Autorotate of 30 ticks every 30 s, on the
            // dispatcher thread of this page.
            var timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, seconds, 0), IsEnabled = true };
            timer.Tick += delegate
                {
                    NextPage();
                };
            timer.Start();
        }

        /// <summary>
        /// Returns true after scrolling the shown frame down by one page height when more than a
        /// page height of content remains below the current offset, and returns false when the
        /// frame's remaining content fits or the frame is not one of these three.
        /// </summary>
        private bool CheckForScreenScroll()
        {
            // Calc if we need add other page on screen
            var content = MainFrame.Content;
            // Uses this page's ActualHeight as the step, not the scroll viewer's viewport height.
            var height = ActualHeight;
            if (content is FrameKpi)
            {
                var frame = (FrameKpi)content;
                // Example: extent 2500 and height 1000 scroll to 1000, then to 2000, and at offset
                // 2000 the remaining 500 is not greater than 1000, so the next tick moves on.
                if (frame.ScrollViewer.ExtentHeight - frame.ScrollViewer.VerticalOffset > height)
                {
                    frame.ScrollViewer.ScrollToVerticalOffset(height + frame.ScrollViewer.VerticalOffset);
                    return true;
                }
            }
            else if (content is FramePlans)
            {
                var frame = (FramePlans)content;
                if (frame.ScrollViewer.ExtentHeight - frame.ScrollViewer.VerticalOffset > height)
                {
                    frame.ScrollViewer.ScrollToVerticalOffset(height + frame.ScrollViewer.VerticalOffset);
                    return true;
                }
            }
            else if (content is FrameRatingTrade)
            {
                var frame = (FrameRatingTrade)content;
                if (frame.ScrollViewer.ExtentHeight - frame.ScrollViewer.VerticalOffset > height)
                {
                    frame.ScrollViewer.ScrollToVerticalOffset(height + frame.ScrollViewer.VerticalOffset);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resets the upcoming frame to the top so that each visit starts from its beginning after
        /// CheckForScreenScroll moved it down.
        /// </summary>
        private void ScrollNextPageBack(GuiDataModel.AutomateScreensEnum nextItem)
        {
            if (nextItem == GuiDataModel.AutomateScreensEnum.Kpi)
            {
                _pageFrameKpi.ScrollViewer.ScrollToVerticalOffset(0);
            }
            else if (nextItem == GuiDataModel.AutomateScreensEnum.RatingTrade)
            {
                _pageRatingTradePoints.ScrollViewer.ScrollToVerticalOffset(0);
            }
            else if (nextItem == GuiDataModel.AutomateScreensEnum.Plans)
            {
                _pageFramePlans.ScrollViewer.ScrollToVerticalOffset(0);
            }
        }

        private void NextPage()
        {
            // The current frame is scrolled a screen at a time, and the rotation moves on only
            // after its end is reached.
            if (CheckForScreenScroll()) return;

            // Queue.Dequeue throws when the queue is empty, so AutomateScreens must hold at least
            // one entry.
            var nextItem = Config.Gui.AutomateScreens.Dequeue();

            // Before show it scroll to top
            ScrollNextPageBack(nextItem);

            if (nextItem == GuiDataModel.AutomateScreensEnum.Kpi)
            {
                GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PageChangeMainFrame,
                                                                         new PageChangeMainFrameEvent(EnumMainPages.Kpi)));
            }
            else if (nextItem == GuiDataModel.AutomateScreensEnum.RatingTrade)
            {
                GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PageChangeMainFrame,
                                                                       new PageChangeMainFrameEvent(EnumMainPages.RatingTrade)));
            }
            else if (nextItem == GuiDataModel.AutomateScreensEnum.Plans)
            {
                GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PageChangeMainFrame,
                                                                         new PageChangeMainFrameEvent(EnumMainPages.Plans)));
            }

            // Add current to the back of queue
            Config.Gui.AutomateScreens.Enqueue(nextItem);
        }
    }
}
