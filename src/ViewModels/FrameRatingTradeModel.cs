/*
 * Drives a trade rating page whose reporting window lives in the shared
 * GlobalNetworkManager.RatingTradeParams: a Daily or Monthly period plus RangeFrom and RangeTo.
 * The constructor resets that window to today in daily mode and subscribes to the event bus. The
 * period commands switch between day and month views or step backwards and forwards. Each one
 * rewrites the range, recomputes _isTodaySelected, notifies the label properties and requests
 * data. Results arrive as NetworkChangeRatingTrade events and are handled like the other frame
 * models. A switch to the RatingTrade page also requests data. Labels are computed from the shared
 * window on every read, so notifications are what refresh them.
 */
using System;
using System.Windows.Input;
using System.Windows.Threading;
using GiftomanApi.Models;
using GiftomanApi.Requests;
using VelsaRo.Core.Common.Configuration;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;
using VelsaRo.GuiPart.Utils;
using VelsaRo.GuiPart.ViewModels.DiffViews;
using VelsaRo.GuiPart.ViewModels.Helpers;
using VelsaRo.Properties;

namespace VelsaRo.GuiPart.ViewModels
{
    public class FrameRatingTradeModel : BaseViewModel
    {
        private readonly Dispatcher _currentDispatcher;
        private IRatingTradeViewModel _innerViewModel;

        private ICommand _commandReload;
        private ICommand _commandSwitchPeriod;
        private ICommand _commandPrevPeriod;
        private ICommand _commandNextPeriod;
        /// <summary>
        /// True only while the window is exactly today in daily mode. It makes RequestTradePoints
        /// re-anchor the range to the current moment before each request, so a page left open past
        /// midnight follows the new day.
        /// </summary>
        private bool _isTodaySelected;

        private bool IsTheSameDay(DateTime date1, DateTime date2)
        {
            // Compares calendar dates only, so 00:05 and 23:55 on the same day match while their
            // time parts differ.
            return date1.Year == date2.Year && date1.DayOfYear == date2.DayOfYear;
        }

        private bool IsTodaySelected()
        {
            // For example, Daily with both bounds on today gives true; Monthly covering the
            // current month, or Daily on yesterday, gives false.
            return
                GlobalNetworkManager.RatingTradeParams.Period == GmSalesReportPeriodTypes.Daily &&
                IsTheSameDay(GlobalNetworkManager.RatingTradeParams.RangeFrom, DateTime.Today) &&
                IsTheSameDay(GlobalNetworkManager.RatingTradeParams.RangeTo, DateTime.Today);
        }

        public FrameRatingTradeModel()
        {
            _currentDispatcher = Dispatcher.CurrentDispatcher;
            // Overwrites whatever window the shared params held, so each new instance starts on
            // today regardless of earlier navigation.
            GlobalNetworkManager.RatingTradeParams.Period = GmSalesReportPeriodTypes.Daily;
            GlobalNetworkManager.RatingTradeParams.RangeFrom = DateTime.Now;
            GlobalNetworkManager.RatingTradeParams.RangeTo = DateTime.Now;
            _isTodaySelected = true;

            UpdateFromTradePoints();
            GmGuiEventManager.Publisher.DataPublisher += Publisher_DataPublisher;
        }

        public void SetInnerVm(IRatingTradeViewModel vm)
        {
            _innerViewModel = vm;
        }

        private void RequestTradePoints()
        {
            // Re-anchoring happens only in the today state; a browsed past day or month is
            // requested unchanged.
            if (_isTodaySelected)
            {
                GlobalNetworkManager.RatingTradeParams.Period = GmSalesReportPeriodTypes.Daily;
                GlobalNetworkManager.RatingTradeParams.RangeFrom = DateTime.Now;
                GlobalNetworkManager.RatingTradeParams.RangeTo = DateTime.Now;
            }

            // The big indicator is used when no trade points are loaded yet, and the small one for
            // a refresh.
            GmGuiEventManager.Publisher.PublishData(
                new EventMessage(DataStore.TradePoints == null ? EventType.ProgressChangeBig : EventType.ProgressChangeSmall,
                    new ProgressEvent(ProgressEventType.Show))
            );
            GlobalNetworkManager.RequestRatingTrade();
        }

        private void Publisher_DataPublisher(object sender, EventMessage e)
        {
            if (e.Type == EventType.NetworkChangeRatingTrade)
            {
                var networkEvent = ((NetworkEvent)e.Data);

                // Started is ignored so the indicator stays until success or failure is reported.
                if (networkEvent.Action == NetworkActionType.Started) return;

                GmGuiEventManager.Publisher.PublishData(
                    new EventMessage(EventType.ProgressChangeBig, new ProgressEvent(ProgressEventType.Hide)));
                GmGuiEventManager.Publisher.PublishData(
                    new EventMessage(EventType.ProgressChangeSmall, new ProgressEvent(ProgressEventType.Hide)));

                if (networkEvent.Action == NetworkActionType.FinishSuccess)
                {
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, (Action)UpdateFromTradePoints);
                }
                else
                {
                    // Every non-success outcome is cast to GmError for its message.
                    var ex = (GmError)networkEvent.Model;
                    GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeDown,
                        new MessageEvent(MessageEventType.Show, MessageEventStatus.Error, ex.Message)));
                }
            }
            else if (e.Type == EventType.PageChangeMainFrame &&
                     ((PageChangeMainFrameEvent)e.Data).Page == EnumMainPages.RatingTrade)
            {
                RequestTradePoints();
            }
        }

        private void UpdateFromTradePoints()
        {
            if (_innerViewModel != null) _innerViewModel.UpdateFromTradePoints();

            // RequestTime has no backing field; notifying it makes the binding re-read the shared
            // window.
            NotifyPropertyChanged("RequestTime");
            NotifyPropertyChanged("IsVisible");
        }

        #region Properties

        public bool IsVisible => _innerViewModel != null && _innerViewModel.IsVisible;

        public IRatingTradeViewModel InnerViewModel
        {
            get { return _innerViewModel; }
        }

        public string RequestTime
        {
            get
            {
                // Daily mode shows RangeFrom as a date, monthly mode as a month; RangeTo is not
                // shown.
                if (GlobalNetworkManager.RatingTradeParams.Period == GmSalesReportPeriodTypes.Daily)
                {
                    return Formatters.FormatRequestDateOnly(GlobalNetworkManager.RatingTradeParams.RangeFrom);
                }
                return Formatters.FormatRequestMonth(GlobalNetworkManager.RatingTradeParams.RangeFrom);
            }
        }

        public string StringSwitchPeriod
        {
            get
            {
                // The label names the mode the switch will move to, not the current one.
                if (GlobalNetworkManager.RatingTradeParams.Period == GmSalesReportPeriodTypes.Daily)
                {
                    return Strings.PeriodShowMonth;
                }
                return Strings.PeriodShowDay;
            }
        }

        public string StringPrevPeriod
        {
            get
            {
                if (GlobalNetworkManager.RatingTradeParams.Period == GmSalesReportPeriodTypes.Daily)
                {
                    return Strings.PeriodPrevDay;
                }
                return Strings.PeriodPrevMonth;
            }
        }

        public string StringNextPeriod
        {
            get
            {
                if (GlobalNetworkManager.RatingTradeParams.Period == GmSalesReportPeriodTypes.Daily)
                {
                    return Strings.PeriodNextDay;
                }
                return Strings.PeriodNextMonth;
            }
        }

        public bool NextPeriodVisible
        {
            // Shown only while the window ends before today's midnight and Config.Gui.Automate is
            // off. For example, daily on yesterday shows it, but today hides it because RangeTo is
            // DateTime.Now or Today, neither below Today.
            get { return GlobalNetworkManager.RatingTradeParams.RangeTo < DateTime.Today && !Config.Gui.Automate; }
        }

        #endregion

        #region Commands

        public ICommand CommandSwitchPeriod
        {
            get
            {
                return _commandSwitchPeriod ?? (_commandSwitchPeriod = new RelayCommand(param =>
                {
                    // Toggles the period; the branch below then reshapes the range for the new
                    // mode.
                    GlobalNetworkManager.RatingTradeParams.Period =
                        GlobalNetworkManager.RatingTradeParams.Period == GmSalesReportPeriodTypes.Daily ?
                            GmSalesReportPeriodTypes.Monthly :
                            GmSalesReportPeriodTypes.Daily;
                    if (GlobalNetworkManager.RatingTradeParams.Period == GmSalesReportPeriodTypes.Daily)
                    {
                        // Going back to daily always jumps to today, not to a day inside the month
                        // that was being viewed.
                        GlobalNetworkManager.RatingTradeParams.RangeFrom = DateTime.Today;
                        GlobalNetworkManager.RatingTradeParams.RangeTo = GlobalNetworkManager.RatingTradeParams.RangeFrom;
                    }
                    else
                    {
                        // RangeFrom is derived before RangeTo is overwritten because both read
                        // RangeTo. For example, RangeTo on day 17 goes back 16 days to day 1,
                        // keeping RangeTo's time of day.
                        GlobalNetworkManager.RatingTradeParams.RangeFrom =
                            GlobalNetworkManager.RatingTradeParams.RangeTo
                                .AddDays(1 - GlobalNetworkManager.RatingTradeParams.RangeTo.Day);
                        // The end becomes the month's last day at midnight, for example day 30 in
                        // a 30-day month.
                        GlobalNetworkManager.RatingTradeParams.RangeTo =
                            new DateTime(GlobalNetworkManager.RatingTradeParams.RangeTo.Year, GlobalNetworkManager.RatingTradeParams.RangeTo.Month,
                                DateTime.DaysInMonth(GlobalNetworkManager.RatingTradeParams.RangeTo.Year, GlobalNetworkManager.RatingTradeParams.RangeTo.Month));
                    }
                    // Here this is true after switching to daily and false after switching to
                    // monthly.
                    _isTodaySelected = IsTodaySelected();

                    NotifyPropertyChanged("StringSwitchPeriod");
                    NotifyPropertyChanged("StringNextPeriod");
                    NotifyPropertyChanged("StringPrevPeriod");
                    NotifyPropertyChanged("RequestTime");
                    NotifyPropertyChanged("NextPeriodVisible");
                    RequestTradePoints();
                }));
            }
        }

        public ICommand CommandPrevPeriod
        {
            get
            {
                return _commandPrevPeriod ?? (_commandPrevPeriod = new RelayCommand(param =>
                {
                    if (GlobalNetworkManager.RatingTradeParams.Period == GmSalesReportPeriodTypes.Daily)
                    {
                        // In daily mode the window is a single day, so RangeFrom is collapsed onto
                        // the new RangeTo.
                        GlobalNetworkManager.RatingTradeParams.RangeTo =
                            GlobalNetworkManager.RatingTradeParams.RangeTo.AddDays(-1);
                        GlobalNetworkManager.RatingTradeParams.RangeFrom =
                            GlobalNetworkManager.RatingTradeParams.RangeTo;
                    }
                    else
                    {
                        // AddMonths clamps the day to the target month's length. For example, day
                        // 31 back into a 30-day month gives day 30, so the first and last days are
                        // recomputed below instead of trusted.
                        GlobalNetworkManager.RatingTradeParams.RangeTo =
                            GlobalNetworkManager.RatingTradeParams.RangeTo
                                .AddMonths(-1);
                        GlobalNetworkManager.RatingTradeParams.RangeFrom =
                            GlobalNetworkManager.RatingTradeParams.RangeTo.AddDays(1 - GlobalNetworkManager.RatingTradeParams.RangeTo.Day);
                        // Recomputes the month end, so a clamped or shorter day such as 30 becomes
                        // 31 when the target month has 31 days.
                        GlobalNetworkManager.RatingTradeParams.RangeTo =
                            new DateTime(GlobalNetworkManager.RatingTradeParams.RangeTo.Year, GlobalNetworkManager.RatingTradeParams.RangeTo.Month,
                                DateTime.DaysInMonth(GlobalNetworkManager.RatingTradeParams.RangeTo.Year, GlobalNetworkManager.RatingTradeParams.RangeTo.Month));
                    }
                    // Stepping can land back on today in daily mode, which turns re-anchoring on
                    // again.
                    _isTodaySelected = IsTodaySelected();

                    NotifyPropertyChanged("RequestTime");
                    NotifyPropertyChanged("NextPeriodVisible");
                    RequestTradePoints();
                }));
            }
        }

        public ICommand CommandNextPeriod
        {
            get
            {
                return _commandNextPeriod ?? (_commandNextPeriod = new RelayCommand(param =>
                {
                    if (GlobalNetworkManager.RatingTradeParams.Period == GmSalesReportPeriodTypes.Daily)
                    {
                        // Nothing here blocks moving past today; only NextPeriodVisible hides the
                        // button.
                        GlobalNetworkManager.RatingTradeParams.RangeTo =
                            GlobalNetworkManager.RatingTradeParams.RangeTo.AddDays(1);
                        GlobalNetworkManager.RatingTradeParams.RangeFrom =
                            GlobalNetworkManager.RatingTradeParams.RangeTo;
                    }
                    else
                    {
                        // Same clamping as the previous-month step, for example day 31 forward
                        // into a 30-day month gives day 30.
                        GlobalNetworkManager.RatingTradeParams.RangeTo =
                            GlobalNetworkManager.RatingTradeParams.RangeTo
                                .AddMonths(1);
                        GlobalNetworkManager.RatingTradeParams.RangeFrom =
                            GlobalNetworkManager.RatingTradeParams.RangeTo.AddDays(1 - GlobalNetworkManager.RatingTradeParams.RangeTo.Day);
                        GlobalNetworkManager.RatingTradeParams.RangeTo =
                            new DateTime(GlobalNetworkManager.RatingTradeParams.RangeTo.Year, GlobalNetworkManager.RatingTradeParams.RangeTo.Month,
                                DateTime.DaysInMonth(GlobalNetworkManager.RatingTradeParams.RangeTo.Year, GlobalNetworkManager.RatingTradeParams.RangeTo.Month));
                    }
                    _isTodaySelected = IsTodaySelected();

                    NotifyPropertyChanged("RequestTime");
                    NotifyPropertyChanged("NextPeriodVisible");
                    RequestTradePoints();
                }));
            }
        }

        public ICommand CommandReload
        {
            get
            {
                return _commandReload ?? (_commandReload = new RelayCommand(param =>
                {
                    // RequestTime is notified before the request; if today is selected,
                    // RequestTradePoints moves the range afterwards without a further notification
                    // here.
                    NotifyPropertyChanged("RequestTime");
                    RequestTradePoints();
                }));
            }
        }

        #endregion
    }
}
