/*
 * Keeps a plans page's request-time label and an optional inner view model in step with the
 * sellers data held in DataStore. The constructor fills the page from whatever DataStore already
 * holds and subscribes to the event bus. Switching the main frame to the Plans page, or running
 * ReloadCommand, shows a progress indicator and asks GlobalNetworkManager for sellers. When a
 * NetworkChangeSellers event reports an outcome, both indicators are hidden and the page either
 * refreshes on the captured dispatcher or shows the error text.
 */
using System;
using System.Windows.Input;
using System.Windows.Threading;
using GiftomanApi.Models;
using GiftomanApi.Models.Responses.SalesReport;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;
using VelsaRo.GuiPart.Utils;
using VelsaRo.GuiPart.ViewModels.DiffViews;
using VelsaRo.GuiPart.ViewModels.Helpers;

namespace VelsaRo.GuiPart.ViewModels
{
    public class FramePlansModel : BaseViewModel
    {
        /// <summary>
        /// Dispatcher of the thread that built the model; successful results are handled on it
        /// through Invoke.
        /// </summary>
        private readonly Dispatcher _currentDispatcher;

        /// <summary>
        /// Holds "-" while no sellers data is loaded, otherwise the formatted value of
        /// DataStore.SellersDateTime.
        /// </summary>
        private string _requestTime;

        private ICommand _reloadCommand;

        /// <summary>
        /// Stays null until SetInnerVm is called; while it is null, IsVisible is false and
        /// refreshes skip it.
        /// </summary>
        private IPlanViewModel _innerViewModel;

        public FramePlansModel()
        {
            _currentDispatcher = Dispatcher.CurrentDispatcher;

            // Runs before the subscription, so construction only reads cached data and sends no
            // request.
            UpdateFromPlans();
            GmGuiEventManager.Publisher.DataPublisher += Publisher_DataPublisher;
        }

        public void SetInnerVm(IPlanViewModel vm)
        {
            // Nothing is refreshed or notified here; the new inner model is first updated by the
            // next UpdateFromPlans.
            _innerViewModel = vm;
        }

        private void RequestPlans()
        {
            // The big indicator is chosen when no sellers data exists yet, and the small one when
            // data is only being refreshed.
            GmGuiEventManager.Publisher.PublishData(
                new EventMessage(DataStore.Sellers == null ? EventType.ProgressChangeBig : EventType.ProgressChangeSmall,
                    new ProgressEvent(ProgressEventType.Show))
            );
            GlobalNetworkManager.RequestSellers();
        }

        private void Publisher_DataPublisher(object sender, EventMessage e)
        {
            if (e.Type == EventType.NetworkChangeSellers)
            {
                var networkEvent = ((NetworkEvent)e.Data);

                // Started events are ignored so the indicator stays up until an outcome arrives.
                if (networkEvent.Action == NetworkActionType.Started) return;

                // Both sizes are hidden because the show step picked one of them based on state at
                // request time.
                GmGuiEventManager.Publisher.PublishData(
                    new EventMessage(EventType.ProgressChangeBig, new ProgressEvent(ProgressEventType.Hide)));
                GmGuiEventManager.Publisher.PublishData(
                    new EventMessage(EventType.ProgressChangeSmall, new ProgressEvent(ProgressEventType.Hide)));

                if (networkEvent.Action == NetworkActionType.FinishSuccess)
                {
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, (Action)UpdateFromPlans);
                }
                else
                {
                    // Any action other than Started or FinishSuccess is treated as a failure whose
                    // Model is a GmError.
                    var ex = (GmError)networkEvent.Model;
                    GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeDown,
                        new MessageEvent(MessageEventType.Show, MessageEventStatus.Error, ex.Message)));
                }
            }
            else if (e.Type == EventType.PageChangeMainFrame &&
                     ((PageChangeMainFrameEvent)e.Data).Page == EnumMainPages.Plans)
            {
                RequestPlans();
            }
        }

        private void UpdateFromPlans()
        {
            SalesReportSellersModel sellers = DataStore.Sellers;
            if (sellers == null)
            {
                _requestTime = "-";
            }
            else
            {
                _requestTime = Formatters.FormatRequestTime(DataStore.SellersDateTime);
            }

            if (_innerViewModel != null) _innerViewModel.UpdateFromPlans();

            // RequestTime and IsVisible are notified after the inner model updates, so bindings
            // read its new state.
            NotifyPropertyChanged("RequestTime");
            NotifyPropertyChanged("IsVisible");
        }

        #region Properties

        public bool IsVisible => _innerViewModel != null && _innerViewModel.IsVisible;

        public IPlanViewModel InnerViewModel
        {
            get { return _innerViewModel; }
        }


        public String RequestTime
        {
            get { return _requestTime; }
        }

        #endregion

        #region Commands

        public ICommand ReloadCommand
        {
            // Created on first read and cached, so every binding gets the same command instance.
            get { return _reloadCommand ?? (_reloadCommand = new RelayCommand(param => RequestPlans())); }
        }

        #endregion
    }
}
