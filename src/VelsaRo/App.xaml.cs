/*
 * Starts the desktop application as one instance per user. The constructor quits unless a named
 * update mutex is reported absent, and also quits if another instance already owns the per-user
 * mutex. It then installs the interface implementations, starts the background service and hooks
 * the startup and exit events. At startup an automation setting swaps in a dark theme. At exit the
 * global keyboard hook is torn down before the service is stopped.
 */
using System;
using System.Security.Permissions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using VelsaRo.Core;
using VelsaRo.Core.Common.Configuration;
using VelsaRo.Core.ServicePart.Utils;
using VelsaRo.GuiPart.Keyboard;
using VelsaRo.GuiPart.Utils.ScreenUtils;
using VelsaRo.GuiPart.Views;
using VelsaRo.Implementations;


namespace VelsaRo
{
    // ReSharper disable once RedundantExtendsListEntry

    public partial class App : Application
    {
        // ReSharper disable once NotAccessedField.Local
        private Mutex _appMutex;
        private static Service _service;

        public App()
        {
            PrepareEnvironment();

            if (IsWatcherUpdating())
            {
                Environment.Exit(0);
            }


            bool createNew;
            // createNew is true only when this call created the mutex, and the name includes the
            // user name, so a second launch by the same user exits while other users can each run
            // their own copy.
            _appMutex = new Mutex(true, "VelsaRo_" + SystemOperations.GetUserName(), out createNew);

            if (!createNew)
            {
                // singleton application already running
                Environment.Exit(0);
            }

            // Initialization interface managers
            InterfaceManager.Core = new PlatformCoreImpl();
            InterfaceManager.DataExchanger = new DataExchangerImpl();
            InterfaceManager.GuiCreator = new GuiCreatorImpl();

            // Initialization service manager
            _service = new Service();
            // The service is started inside the constructor, before Startup fires, and OnExit is
            // where it is stopped.
            _service.Start();

            Startup += Application_Startup;
            Exit += Application_Exit;
        }

        private void PrepareEnvironment()
        {
            // отключаем хоткеи back и forward на кнопках мыши
            NavigationCommands.BrowseBack.InputGestures.Clear();
            NavigationCommands.BrowseForward.InputGestures.Clear();

            Timeline.DesiredFrameRateProperty.OverrideMetadata(
                typeof(Timeline),
                new FrameworkPropertyMetadata { DefaultValue = 30 }
            );
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);

            // base.OnExit raises the Exit event first, so Application_Exit destroys the keyboard
            // hook before the service is stopped.
            if (_service != null) _service.Stop();
        }

        private static bool IsWatcherUpdating()
        {
            // Returns false only when the mutex does not exist; a successful open, an access
            // denial or any other failure all count as an update in progress and end the launch.
            try
            {
                const string updateMutexName = "Local\\SuiteUpdateDownloading";
                Mutex.OpenExisting(updateMutexName);
            }
            catch (WaitHandleCannotBeOpenedException) //doesn't exist
            {
                return false;
            }
            catch (UnauthorizedAccessException) // exist
            {
                return true;
            }
            catch
            {
                return true;
            }
            return true;
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if (Config.Gui.Automate)
            {
                // Replaces the second merged dictionary with the dark theme, so the resources must
                // already hold at least two merged dictionaries or RemoveAt throws.
                Resources.MergedDictionaries.RemoveAt(1);
                Resources.MergedDictionaries.Add(new ResourceDictionary
                                                 {
                                                     Source = new Uri("Themes/ThemeDark.xaml", UriKind.Relative)
                                                 });
            }
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            GlobalKeyboardHook.Instance.Destroy();
        }
    }
}
