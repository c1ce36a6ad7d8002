/*
 * Prepares the shared static state for one test: it clears the bus handlers and the DataStore,
 * sets known Config values and records every bus message. Unless told otherwise, it also starts a
 * BackendServer on a free loopback port. Wait lets a test block until a recorded message matches.
 * Dispose stops the server and writes the saved Config values back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GmBackend;
using Newtonsoft.Json.Linq;
using VelsaRo.Core.Common.Configuration;
using VelsaRo.GuiPart;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;
using VelsaRo.GuiPart.GmApi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelsaRo.Tests
{
    /// <summary>
    /// One test's world: an empty event bus that records every message, an empty data store, known
    /// Config values (the old ones come back on Dispose) and, unless told otherwise, the stand-in
    /// backend on a free loopback port with the data file copied beside the tests.
    /// </summary>
    internal sealed class Stand : IDisposable
    {
        /// <summary>
        /// The same file the server reads and the tests parse for their expected values.
        /// </summary>
        public static readonly string DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");

        /// <summary>
        /// Every public static Config property, saved per Stand and written back on Dispose.
        /// </summary>
        private static readonly PropertyInfo[] Settings = typeof(Config).GetProperties(BindingFlags.Public | BindingFlags.Static);

        /// <summary>
        /// Messages in publish order; Wait removes the ones it returns, and the list also serves as
        /// the lock and monitor for waiting.
        /// </summary>
        private readonly List<EventMessage> _seen = new List<EventMessage>();
        /// <summary>
        /// Field initializers run before the constructor body, so this snapshot holds Config as it
        /// was before the Stand changed it.
        /// </summary>
        private readonly object[] _saved = Array.ConvertAll(Settings, p => p.GetValue(null));

        public Stand(bool server = true)
        {
            // Nulls the publisher's private handler field, dropping all handlers attached by
            // earlier tests' view models.
            typeof(Publisher).GetField("DataPublisher", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(GmGuiEventManager.Publisher, null);
            // Runs on the publishing thread; PulseAll wakes any Wait blocked on the list.
            GmGuiEventManager.Publisher.DataPublisher += (o, e) => { lock (_seen) { _seen.Add(e); Monitor.PulseAll(_seen); } };

            // Stops a report request still running from an earlier test.
            if (GlobalNetworkManager.ReportRequest != null) GlobalNetworkManager.ReportRequest.Stop();
            GlobalNetworkManager.ReportRequest = null;
            DataStore.PosProfile = null; DataStore.SalesProfile = null; DataStore.Kpi = null; DataStore.Sellers = null;
            DataStore.TradePoints = null; DataStore.Shifts = null; DataStore.GuiMode = null;

            Config.Gui = new GuiDataModel { Lang = "", Sellers = true, Tradepoints = true };
            Config.Modes = new Dictionary<string, JObject>();
            Config.PollSeconds = 0;
            if (!server) return;

            // Binding port 0 gets a free port from the system, which is released again for the
            // server to take.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Prefix = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            Server = new BackendServer(Prefix, DataPath);
            Server.Start();

            // The key and the first monitoring entry come from the data file, so the client
            // matches what the server expects.
            var data = JObject.Parse(File.ReadAllText(DataPath));
            Config.BackendUrl = Prefix + "api/";
            Config.MonitoringUrl = Prefix + "monitor/";
            Config.PosKey = (string)data["posKey"];
            Config.PosId = (string)data["monitoring"][0]["posId"];
            Config.MonitoringSecret = (string)data["monitoring"][0]["secret"];
            GmApiSetup.Apply();
        }

        public string Prefix { get; private set; }

        public BackendServer Server { get; private set; }

        public static void Publish(EventType type, BaseEventData data)
        {
            GmGuiEventManager.Publisher.PublishData(new EventMessage(type, data));
        }

        /// <summary>Takes the first recorded message of this type (and match) not taken yet, waiting up to 10 s.</summary>
        public T Wait<T>(EventType type, Func<T, bool> match = null) where T : BaseEventData
        {
            // The deadline is fixed once, so repeated wake-ups never extend the 10 s.
            var end = DateTime.UtcNow.AddSeconds(10);
            lock (_seen)
            {
                while (true)
                {
                    // Finds the oldest match, and the cast assumes every message of this type
                    // carries a T.
                    int i = _seen.FindIndex(e => e.Type == type && (match == null || match((T)e.Data)));
                    if (i >= 0)
                    {
                        var data = (T)_seen[i].Data;
                        // Removing it makes a later Wait for the same type need a new message.
                        _seen.RemoveAt(i);
                        return data;
                    }
                    var left = end - DateTime.UtcNow;
                    Assert.True(left > TimeSpan.Zero, "No " + type + " on the bus");
                    // Releases the lock while waiting, so the recorder can add messages.
                    Monitor.Wait(_seen, left);
                }
            }
        }

        public NetworkEvent Wait(EventType type, NetworkActionType action)
        {
            return Wait<NetworkEvent>(type, n => n.Action == action);
        }

        /// <summary>
        /// Only looks, unlike Wait, and takes nothing.
        /// </summary>
        public bool Seen(EventType type)
        {
            lock (_seen) return _seen.Exists(e => e.Type == type);
        }

        public void Dispose()
        {
            if (Server != null) Server.Stop();
            // Writes back every saved Config value, including ones tests changed; DataStore is not
            // restored.
            for (int i = 0; i < Settings.Length; i++) Settings[i].SetValue(null, _saved[i]);
        }
    }
}
