/*
 * Backs the main page by showing the cashbox label and exposing three commands. The shift and
 * video commands only publish page-change events on the bus for the hosting page to act on. The
 * support command publishes a confirmation message whose callback, on Confirm, shows a big
 * progress indicator and sends a help request on a separate thread. It then turns the response
 * string into either a success message or one of several error texts.
 */
using System;
using System.Threading;
using System.Windows.Input;
using VelsaRo.Core.Common;
using VelsaRo.Core.Common.Configuration;
using VelsaRo.Core.Common.Plugin;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;
using VelsaRo.GuiPart.ViewModels.Helpers;
using VelsaRo.GuiPart.Views;
using VelsaRo.Properties;

namespace VelsaRo.GuiPart.ViewModels
{
    public class FrameMainPageViewModel : BaseViewModel
    {
        private readonly string _cashboxNumber;
        private ICommand _manageShiftsCommand;
        private ICommand _requestSupportCommand;

        private ICommand _showVideoManualCommand;

        public FrameMainPageViewModel()
        {
            // Formatted once here, so DataStore.PosProfile must already be set when this view
            // model is built, and a later change of the id is not shown.
            _cashboxNumber = string.Format(Strings.MainPage_CashboxId, DataStore.PosProfile.Id);
        }

        public string CashboxNumber { get { return _cashboxNumber; } }

        public ICommand ManageShiftsCommand
        {
            // Each command is created lazily on first read and then reused.
            get { return _manageShiftsCommand ?? (_manageShiftsCommand = new RelayCommand(param => ActionManageShifts())); }
        }

        public ICommand RequestSupportCommand
        {
            get { return _requestSupportCommand ?? (_requestSupportCommand = new RelayCommand(param => ActionRequestSupport())); }
        }

        public ICommand ShowVideoManualCommand
        {
            get { return _showVideoManualCommand ?? (_showVideoManualCommand = new RelayCommand(param => ActionShowVideoManual())); }
        }

        private void ActionManageShifts()
        {
            GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PageChangeMainFrame,
                                                                     new PageChangeMainFrameEvent(EnumMainPages.Shifts)));
        }

        private void ActionRequestSupport()
        {
            GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeConfirm,
                new MessageEvent(MessageEventType.Show, MessageEventStatus.Success, Strings.MainPage_TechSupportConfirm,
                    button =>
                    {
                        // Any other button closes the confirmation without sending a request.
                        if (button == ClickedButton.Confirm)
                        {
                            GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.ProgressChangeBig,
                                              new ProgressEvent(ProgressEventType.Show, Strings.MainPage_TechSupportContacting)));
                            // The blocking request runs off the calling thread, so every event
                            // published inside this lambda is raised from the new thread.
                            new Thread(() =>
                            {
                                try
                                {
                                    // As a background thread it does not keep the process alive if
                                    // the application exits while the request is still waiting.
                                    Thread.CurrentThread.IsBackground = true;
                                    var response = MonitorWwwRequestHelper.RequestForHelp();
                                    // Progress is hidden before any outcome message on every path,
                                    // including the catch below.
                                    GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.ProgressChangeBig,
                                                                                             new ProgressEvent(ProgressEventType.Hide)));
                                    // The comparison is exact and case-sensitive, and a null
                                    // response is not equal, so it falls to the error branch with
                                    // the common text.
                                    if ("OK".Equals(response))
                                    {
                                        GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeTechSupport, new MessageEvent(MessageEventType.Show, MessageEventStatus.Success)));
                                    }
                                    else
                                    {
                                        string responseText = Strings.Gui_CommonRequestException;
                                        if ("STILLTIME".Equals(response)) responseText = Strings.Gui_SupportAlreadyRequested;
                                        else if ("NOPOSID".Equals(response) || "N".Equals(response) || "NOSIGNATURE".Equals(response)
                                            || "NOSECRET".Equals(response) || "INVALIDSIG".Equals(response))
                                            responseText = Strings.Gui_SupportIncorrectRequest;
                                        GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeDown, new MessageEvent(MessageEventType.Show, MessageEventStatus.Error, responseText)));
                                    }
                                }
                                catch (Exception)
                                {
                                    // Any exception from the request or from publishing ends the
                                    // same way, with progress hidden and the common error shown.
                                    GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.ProgressChangeBig,
                                                                                             new ProgressEvent(ProgressEventType.Hide)));
                                    GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeDown, new MessageEvent(MessageEventType.Show, MessageEventStatus.Error, Strings.Gui_CommonRequestException)));
                                }
                            }).Start();
                        }
                    })));
        }

        private void ActionShowVideoManual()
        {
            // Like ManageShiftsCommand, it only publishes a page change, and PageMain does the
            // navigation.
            GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PageChangeMainFrame,
                                                                     new PageChangeMainFrameEvent(EnumMainPages.VideoManual)));
        }
    }
}
