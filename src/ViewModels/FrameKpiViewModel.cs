/*
 * Backs the KPI frame by showing the day's cheque count and the time of the last KPI request, and
 * by reloading KPI data from a bound command or whenever the main frame switches to the KPI page.
 * A reload shows a progress indicator and asks GlobalNetworkManager for KPI. The outcome comes
 * back as a NetworkChangeKpi event on the shared bus, which hides both progress sizes and then
 * either refreshes the bound values on the captured dispatcher or shows the error text. An
 * optional inner view model is refreshed alongside and decides HasKpi.
 */
using System;
using System.Windows.Input;
using System.Windows.Threading;
using GiftomanApi.Models;
using GiftomanApi.Models.Responses.SalesReport;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;
using VelsaRo.GuiPart.ViewModels.Helpers;
using VelsaRo.GuiPart.ViewModels.DiffViews;
using VelsaRo.GuiPart.Utils;
using VelsaRo.Properties;

namespace VelsaRo.GuiPart.ViewModels
{
    public class FrameKpiViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Captured at construction so that the refresh after a network result runs through the
        /// dispatcher of the thread that created this view model.
        /// </summary>
        private readonly Dispatcher _currentDispatcher;

        private string _chequesCount;
        private string _requestTime;
        private ICommand _reloadCommand;

        /// <summary>
        /// Stays null until SetInnerVm is called, and both UpdateFromKpi and HasKpi check for that.
        /// </summary>
        private IKpiViewModel _innerViewModel;


        #endregion

        public FrameKpiViewModel()
        {
            _currentDispatcher = Dispatcher.CurrentDispatcher;
            // Runs before any request, so the bindings start either with cached KPI or with
            // dashes.
            UpdateFromKpi();
            GmGuiEventManager.Publisher.DataPublisher += Publisher_DataPublisher;
        }

        /// <summary>
        /// Does not refresh or notify by itself, so the new inner model shows only after the next
        /// UpdateFromKpi.
        /// </summary>
        public void SetInnerVm(IKpiViewModel vm)
        {
            _innerViewModel = vm;
        }

        private void RequestBonuses()
        {
            // Shows the big indicator when nothing is cached yet and the small one when old
            // figures stay on screen.
            GmGuiEventManager.Publisher.PublishData(
                new EventMessage(DataStore.Kpi == null ? EventType.ProgressChangeBig : EventType.ProgressChangeSmall,
                                             new ProgressEvent(ProgressEventType.Show)));

            GlobalNetworkManager.RequestKpi();
        }

        private void Publisher_DataPublisher(object sender, EventMessage e)
        {
            if (e.Type == EventType.NetworkChangeKpi)
            {
                var eventData = (NetworkEvent)e.Data;
                // Started is ignored, and only finishing actions go on to hide the progress.
                if (eventData.Action == NetworkActionType.Started) return;


                // Hides both sizes because this handler does not know which size RequestBonuses or
                // another caller showed.
                GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.ProgressChangeBig,
                    new ProgressEvent(ProgressEventType.Hide)));
                GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.ProgressChangeSmall,
                                 new ProgressEvent(ProgressEventType.Hide)));

                if (eventData.Action == NetworkActionType.FinishSuccess)
                {
                    // Invoke blocks the publishing thread until UpdateFromKpi has run on the
                    // captured dispatcher.
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(UpdateFromKpi));
                }
                else
                {
                    // Any action other than Started or FinishSuccess is treated as a failure whose
                    // Model must be a GmError, or this cast throws.
                    var error = (GmError)eventData.Model;
                    GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeDown, new MessageEvent(MessageEventType.Show, MessageEventStatus.Error, error.Message)));
                }
            }

            else if (e.Type == EventType.PageChangeMainFrame &&
                     ((PageChangeMainFrameEvent)e.Data).Page == EnumMainPages.Kpi)
            {
                // Each switch to the KPI page starts a fresh request, even when data is cached.
                RequestBonuses();
            }
        }

        private void UpdateFromKpi()
        {
            var kpi = DataStore.Kpi;
            if (kpi == null)
            {
                // A missing KPI shows a dash in both fields instead of empty text.
                _chequesCount = "-";
                _requestTime = "-";
            }
            else
            {
                // For a ChequeCount of 17, the string concatenation gives "17".
                _chequesCount = "" + kpi.Day.ChequeCount;
                _requestTime = Formatters.FormatRequestTime(DataStore.KpiDateTime);

            }

            // Runs before the notifications so HasKpi reads the inner model's updated IsVisible.
            if (_innerViewModel != null) _innerViewModel.UpdateFromKpi();

            NotifyPropertyChanged("ChequesCount");
            NotifyPropertyChanged("RequestTime");
            NotifyPropertyChanged("HasKpi");
            NotifyPropertyChanged("WidescreenVisible");
        }

        #region Binding properties
        public string ChequesCount { get { return _chequesCount; } }

        public string RequestTime { get { return _requestTime; } }

        public ICommand ReloadCommand
        {
            get
            {
                // Created on first read, and the same command instance is returned afterwards.
                return _reloadCommand
                           ?? (_reloadCommand =
                               new RelayCommand(s => RequestBonuses()));
            }
        }

        public bool HasKpi
        {
            get { return _innerViewModel != null && _innerViewModel.IsVisible; }
        }

        public IKpiViewModel InnerViewModel { get { return _innerViewModel; } }


        #endregion
    }
}
