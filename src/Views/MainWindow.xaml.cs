using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GiftomanApi.Models;
using VelsaRo.Core.Common.Configuration;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;
using VelsaRo.GuiPart.GmApi;
using VelsaRo.GuiPart.Keyboard;
using VelsaRo.GuiPart.Utils;
using VelsaRo.GuiPart.Utils.ScreenUtils;

namespace VelsaRo.GuiPart.Views
{
    /// <summary>
    /// The program's only window. Shows the splash page until the POS profile arrives, then the
    /// main page, and hosts the overlays (progress, messages, PIN pad) driven by the event bus.
    /// </summary>
    public partial class MainWindow : Window
    {
        private const int PROFILE_RETRY_SECONDS = 5;
        private const int MESSAGE_BAR_SECONDS = 5;

        private readonly DispatcherTimer _profileRetryTimer;
        private readonly DispatcherTimer _messageBarTimer;

        /// <summary>
        /// Set once the main page is shown; later profile results do not replace it.
        /// </summary>
        private bool _mainPageShown;

        public MainWindow()
        {
            InitializeComponent();

            // A configured language wins; the backend's applies only when none is configured.
            if (!string.IsNullOrEmpty(Config.Gui.Lang))
                Formatters.SwitchCulture(Config.Gui.Lang);

            if (Config.Gui.FullScreen)
            {
                WindowStyle = WindowStyle.None;
                ResizeMode = ResizeMode.NoResize;
                WindowState = WindowState.Maximized;
                ScreenUtils.InitialWindowWidth = SystemParameters.PrimaryScreenWidth;
            }
            else
            {
                ScreenUtils.InitialWindowWidth = Width;
            }

            // The first access installs the hook.
            var keyboardHook = GlobalKeyboardHook.Instance;

            GmApiSetup.Apply();

            _profileRetryTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(PROFILE_RETRY_SECONDS) };
            _profileRetryTimer.Tick += (s, e) =>
            {
                _profileRetryTimer.Stop();
                GlobalNetworkManager.RequestPosProfile();
            };

            _messageBarTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(MESSAGE_BAR_SECONDS) };
            _messageBarTimer.Tick += (s, e) =>
            {
                _messageBarTimer.Stop();
                MessageBar.Visibility = Visibility.Collapsed;
            };

            MainFrame.Navigate(new PageSplash());

            // Subscribed before the requests, so no result can be missed.
            GmGuiEventManager.Publisher.DataPublisher += Publisher_DataPublisher;
            GlobalNetworkManager.RequestPosProfile();
            GlobalNetworkManager.RequestSalesProfile();
        }

        /// <summary>
        /// Events may come from any thread; all work is moved to the UI thread.
        /// </summary>
        private void Publisher_DataPublisher(object sender, EventMessage e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => HandleEvent(e)));
        }

        private void HandleEvent(EventMessage e)
        {
            switch (e.Type)
            {
                case EventType.NetworkChangePosProfile:
                    OnPosProfile((NetworkEvent)e.Data);
                    break;
                case EventType.ProgressChangeBig:
                {
                    var data = (ProgressEvent)e.Data;
                    if (data.Type == ProgressEventType.Show)
                        ProgressViewFull.ShowProgress(data.Message);
                    else
                        ProgressViewFull.HideProgress();
                    break;
                }
                case EventType.ProgressChangeSmall:
                {
                    var data = (ProgressEvent)e.Data;
                    ProgressView.Visibility = data.Type == ProgressEventType.Show ? Visibility.Visible : Visibility.Collapsed;
                    break;
                }
                case EventType.MessageChangeConfirm:
                {
                    var data = (MessageEvent)e.Data;
                    if (data.Type == MessageEventType.Show)
                    {
                        MessageConfirm.ClickDelegate = data.ClickDelegate;
                        MessageConfirm.ShowMe(data.Message);
                    }
                    break;
                }
                case EventType.MessageChangeTechSupport:
                {
                    var data = (MessageEvent)e.Data;
                    if (data.Type == MessageEventType.Show)
                        TechSupportView.Visibility = Visibility.Visible;
                    break;
                }
                case EventType.MessageChangeDown:
                {
                    var data = (MessageEvent)e.Data;
                    if (data.Type == MessageEventType.Show)
                        ShowMessageBar(data.Message, data.Status);
                    else
                        MessageBar.Visibility = Visibility.Collapsed;
                    break;
                }
                case EventType.PinpadShiftOpen:
                {
                    var data = (PinpadShiftShowEvent)e.Data;
                    PinpadShiftManagement.SetState(data.State, data.SelectedPersonal);
                    break;
                }
                case EventType.Minimize:
                    WindowState = WindowState.Minimized;
                    break;
            }
        }

        /// <summary>
        /// The first success replaces the splash with the main page. Until then every error is
        /// shown and the profile is asked again after a pause; afterwards the header reports
        /// errors.
        /// </summary>
        private void OnPosProfile(NetworkEvent data)
        {
            if (_mainPageShown) return;

            if (data.Action == NetworkActionType.FinishSuccess)
            {
                _mainPageShown = true;
                _profileRetryTimer.Stop();
                MainFrame.Navigate(new PageMain());
            }
            else if (data.Action == NetworkActionType.FinishError)
            {
                var error = data.Model as GmError;
                if (error != null)
                    ShowMessageBar(error.Message, MessageEventStatus.Error);
                _profileRetryTimer.Stop();
                _profileRetryTimer.Start();
            }
        }

        private void ShowMessageBar(string text, MessageEventStatus status)
        {
            MessageBarText.Text = text;
            MessageBar.SetResourceReference(Border.BackgroundProperty,
                                            status == MessageEventStatus.Success ? "SuccessBrush" : "ErrorBrush");
            MessageBar.Visibility = Visibility.Visible;

            // Restarted, so each message stays for the full time.
            _messageBarTimer.Stop();
            _messageBarTimer.Start();
        }
    }
}
