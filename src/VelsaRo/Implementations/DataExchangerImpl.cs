using System;
using System.Windows.Threading;
using VelsaRo.Core;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;

namespace VelsaRo.Implementations
{
    public class DataExchangerImpl : IDataExchanger
    {
        private readonly Dispatcher _dispatcher;

        /// <summary>
        /// Must be created on the UI thread: its dispatcher is the one events are published on.
        /// </summary>
        public DataExchangerImpl()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
        }

        public void MonitoringCommand()
        {
            _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MonitoringCommand,
                    new MonitoringCommandEvent()))));
        }
    }
}
