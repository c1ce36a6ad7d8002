/*
 * Lists personal shifts from DataStore.Shifts and sends a selected row to a pinpad dialog in the
 * matching mode. Refreshing follows the same pattern as the other frame models, triggered by the
 * Shifts page, ReloadCommand or a NetworkChangeShifts outcome. Each successful refresh sorts the
 * shifts and replaces the contents of one long-lived collection. PinpadShiftOpen and
 * PinpadShiftClose events, which SelectShiftCommand itself publishes for the first, toggle whether
 * the refresh button can take focus.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using GiftomanApi.Models;
using GiftomanApi.Models.Responses;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;
using VelsaRo.GuiPart.Utils;
using VelsaRo.GuiPart.ViewModels.Helpers;
using VelsaRo.GuiPart.ViewModels.Submodels;

namespace VelsaRo.GuiPart.ViewModels
{
    public class FrameShiftsModel : BaseViewModel
    {
        private readonly Dispatcher _currentDispatcher;

        private string _requestTime;
        /// <summary>
        /// One instance for the model's lifetime; only its contents change, so bindings to Shifts
        /// keep the same object.
        /// </summary>
        private readonly RangeObservableCollection<ShiftViewModel> _shifts;

        private ICommand _reloadCommand;
        private ICommand _selectShiftCommand;

        /// <summary>
        /// Set by PinpadShiftOpen and cleared by PinpadShiftClose, whatever publishes them.
        /// </summary>
        private bool _pinpadOpened = false;

        public FrameShiftsModel()
        {
            _currentDispatcher = Dispatcher.CurrentDispatcher;

            _shifts = new RangeObservableCollection<ShiftViewModel>();

            UpdateFromShifts();
            GmGuiEventManager.Publisher.DataPublisher += Publisher_DataPublisher;
        }

        private void RequestShifts()
        {
            // The big indicator is used when nothing is loaded yet, and the small one for a
            // refresh.
            if (DataStore.Shifts == null)
            {
                GmGuiEventManager.Publisher.PublishData(
                    new EventMessage(EventType.ProgressChangeBig, new ProgressEvent(ProgressEventType.Show)));
            }
            else
            {
                GmGuiEventManager.Publisher.PublishData(
                    new EventMessage(EventType.ProgressChangeSmall, new ProgressEvent(ProgressEventType.Show)));
            }
            GlobalNetworkManager.RequestShifts();
        }

        private void Publisher_DataPublisher(object sender, EventMessage e)
        {
            if (e.Type == EventType.NetworkChangeShifts)
            {
                var networkEvent = ((NetworkEvent)e.Data);

                // Started is ignored so the indicator stays up until an outcome arrives.
                if (networkEvent.Action == NetworkActionType.Started) return;

                GmGuiEventManager.Publisher.PublishData(
                    new EventMessage(EventType.ProgressChangeBig, new ProgressEvent(ProgressEventType.Hide)));
                GmGuiEventManager.Publisher.PublishData(
                    new EventMessage(EventType.ProgressChangeSmall, new ProgressEvent(ProgressEventType.Hide)));

                if (networkEvent.Action == NetworkActionType.FinishSuccess)
                {
                    _currentDispatcher.Invoke(DispatcherPriority.Normal, (Action)UpdateFromShifts);
                }
                else
                {
                    // Any non-success action is treated as a failure carrying a GmError.
                    var ex = (GmError)networkEvent.Model;
                    GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeDown,
                        new MessageEvent(MessageEventType.Show, MessageEventStatus.Error, ex.Message)));
                }
            }
            else if (e.Type == EventType.PageChangeMainFrame &&
                     ((PageChangeMainFrameEvent)e.Data).Page == EnumMainPages.Shifts)
            {
                RequestShifts();
            }
            else if (e.Type == EventType.PinpadShiftOpen)
            {
                _pinpadOpened = true;
                NotifyPropertyChanged("RefreshButtonFocusable");
            }
            else if (e.Type == EventType.PinpadShiftClose)
            {
                _pinpadOpened = false;
                NotifyPropertyChanged("RefreshButtonFocusable");
            }
        }

        private void UpdateFromShifts()
        {
            GmPersonalShiftResponseModel shifts = DataStore.Shifts;
            // With no data, the label becomes "-" but the previous rows are left in the
            // collection.
            if (shifts == null)
            {
                _requestTime = "-";
            }
            else
            {
                _requestTime = Formatters.FormatRequestTime(DataStore.ShiftsDateTime);

                // Shifts with a session sort first, because true orders above false when
                // descending, then by ascending session status. The -2 placeholder only ties
                // sessionless rows to one another.
                var sorted =
                    shifts.Personal.OrderByDescending(k => k.Session != null)
                        .ThenBy(k => k.Session != null ? k.Session.Status : -2)
                        .ToList();

                var result =
                    sorted.Select(s => new ShiftViewModel(s)).ToList();

                // The collection is cleared, then refilled with a single AddRange.
                _shifts.Clear();
                _shifts.AddRange(result);
            }
            NotifyPropertyChanged("Shifts");
            NotifyPropertyChanged("RequestTime");
        }

        #region Properties

        public ObservableCollection<ShiftViewModel> Shifts => _shifts;

        public string RequestTime => _requestTime;

        #endregion

        #region Commands

        public ICommand ReloadCommand
        {
            get { return _reloadCommand ?? (_reloadCommand = new RelayCommand(param => RequestShifts())); }
        }

        public ICommand SelectShiftCommand
        {
            get
            {
                return _selectShiftCommand ?? (_selectShiftCommand = new RelayCommand(param =>
                {
                    // The command expects a DataGridCellInfo and the cast throws on anything else;
                    // a cell whose item is not a ShiftViewModel does nothing.
                    var cell = (DataGridCellInfo)param;
                    var shiftVm = cell.Item as ShiftViewModel;

                    if (shiftVm != null)
                    {
                        var shift = shiftVm.Shift;
                        // A missing phone takes precedence and opens activation, whatever the
                        // session state.
                        if (string.IsNullOrEmpty(shift.Phone))
                        {
                            GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PinpadShiftOpen,
                                new PinpadShiftShowEvent(PinpadState.Activate, shiftVm.Shift)));
                        }
                        else if (shift.Session == null || shift.Session.Status == PersonalShiftSession.Status_Finished)
                        {
                            GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PinpadShiftOpen,
                                new PinpadShiftShowEvent(PinpadState.ShiftStart, shiftVm.Shift)));
                        }
                        else if (shift.Session.Status == PersonalShiftSession.Status_Active ||
                                 shift.Session.Status == PersonalShiftSession.Status_Expired)
                        {
                            GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PinpadShiftOpen,
                                new PinpadShiftShowEvent(PinpadState.ShiftEnd, shiftVm.Shift)));
                        }
                    }
                }));
            }
        }

        public bool RefreshButtonFocusable
        {
            // False while a pinpad is open, so the refresh button cannot take focus then.
            get { return !_pinpadOpened; }
        }

        #endregion
    }
}
