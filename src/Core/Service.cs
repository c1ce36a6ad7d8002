using System;
using System.Threading;
using VelsaRo.Core.Common;
using VelsaRo.Core.Common.Configuration;
using VelsaRo.Core.Common.Plugin;

namespace VelsaRo.Core
{
    /// <summary>
    /// Starts the GUI and polls the monitoring server for commands on a background timer.
    /// </summary>
    public class Service
    {
        private readonly object _sync = new object();
        private Timer _timer;
        private TimeSpan _period;

        /// <summary>
        /// Creates the GUI, then polls every Config.PollSeconds seconds; 0 or less means no
        /// polling. The next poll is scheduled only after the previous one finished, so a slow
        /// server never gets two polls at once.
        /// </summary>
        public void Start()
        {
            InterfaceManager.GuiCreator.CreateGui();

            if (Config.PollSeconds <= 0)
            {
                Log.Info("Service", "Monitoring polling off");
                return;
            }

            lock (_sync)
            {
                _period = TimeSpan.FromSeconds(Config.PollSeconds);
                _timer = new Timer(Poll, null, _period, Timeout.InfiniteTimeSpan);
            }
        }

        public void Stop()
        {
            lock (_sync)
            {
                if (_timer == null) return;
                _timer.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// A REFRESH reply goes to the data exchanger; "N" and any other word are ignored. Errors
        /// are logged and polling goes on.
        /// </summary>
        private void Poll(object state)
        {
            try
            {
                string command = MonitorWwwRequestHelper.RequestCommand();
                if ("REFRESH".Equals(command))
                {
                    Log.Info("Service", "Monitoring command: " + command);
                    InterfaceManager.DataExchanger.MonitoringCommand();
                }
            }
            catch (Exception e)
            {
                Log.Error("Service", "Monitoring poll failed: " + e.Message);
            }

            lock (_sync)
            {
                if (_timer != null) _timer.Change(_period, Timeout.InfiniteTimeSpan);
            }
        }
    }
}
