/*
 * Runs end-to-end scenarios against a local BackendServer that a fresh Stand starts for each test.
 * Each test starts a request through GlobalNetworkManager, a page command or a bus event, then
 * takes the matching messages from the Stand's record of the event bus. It then checks DataStore
 * and the view models built from it. Config, DataStore and the publisher are static and shared, so
 * each Stand resets them and restores Config on Dispose. Expected values come from the data.json
 * beside the tests, either written out here or, for the rating, recomputed from that file by
 * Ranked.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;
using GiftomanApi.Models;
using GiftomanApi.Models.Responses;
using Newtonsoft.Json.Linq;
using VelsaRo.Core;
using VelsaRo.Core.Common.Configuration;
using VelsaRo.Core.Gui.Modes;
using VelsaRo.Core.Keyboard;
using VelsaRo.GuiPart;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;
using VelsaRo.GuiPart.GmApi;
using VelsaRo.GuiPart.Utils;
using VelsaRo.GuiPart.ViewModels;
using VelsaRo.GuiPart.ViewModels.DiffViews;
using VelsaRo.GuiPart.ViewModels.Submodels;
using VelsaRo.Implementations;
using VelsaRo.Properties;
using Xunit;

namespace VelsaRo.Tests
{
    /// <summary>
    /// Tests of what the program does, against the stand-in backend. Page view models refresh
    /// through their dispatcher, which nothing runs here: the tests wait for the network result
    /// and build the inner view models themselves, as the page would.
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own bus record,
        /// cleared DataStore and server.
        /// </summary>
        private readonly Stand _s = new Stand();

        /// <summary>
        /// Runs after every test: stops the Stand's server and restores the Config values saved
        /// when the Stand was built.
        /// </summary>
        public void Dispose()
        {
            _s.Dispose();
        }

        [Fact]
        public void StartStoresProfileAppliesModeAndReportsWrongKey()
        {
            // The "master" section turns sellers off, so the Sellers assert below only passes if
            // the profile's mode was applied.
            Config.Modes["master"] = JObject.Parse("{ \"sellers\": false }");
            var header = new HeaderViewModel();
            var named = new ManualResetEventSlim();
            // Name is set after the profile arrives, so the test waits up to 5 s for its change
            // notification instead of reading it at once.
            header.PropertyChanged += (o, e) => { if (e.PropertyName == "Name") named.Set(); };

            GlobalNetworkManager.RequestPosProfile();
            _s.Wait(EventType.NetworkChangePosProfile, NetworkActionType.FinishSuccess);
            Assert.Equal("17", DataStore.PosProfile.Id);
            Assert.IsType<MasterMode>(DataStore.GuiMode);
            Assert.False(Config.Gui.Sellers);
            Assert.True(named.Wait(5000));
            Assert.Equal("Касса №17 | г. Москва, ул. Тверская, д. 12", header.Name + " | " + header.Address);

            // Second pass: a copy of the data file with generalMode emptied is served on the same
            // prefix, so the client needs no reconfiguration.
            var data = JObject.Parse(File.ReadAllText(Stand.DataPath));
            data["posProfile"]["generalMode"] = "";
            var noModePath = Path.GetTempFileName();
            File.WriteAllText(noModePath, data.ToString());
            // The first server must release the prefix before the second one can start on it.
            _s.Server.Stop();
            var noModeServer = new GmBackend.BackendServer(_s.Prefix, noModePath);
            noModeServer.Start();
            // Cleared so the Null assert shows that a profile without a mode sets none, and not
            // that MasterMode stayed from the first pass.
            DataStore.GuiMode = null;
            GlobalNetworkManager.RequestPosProfile();
            _s.Wait(EventType.NetworkChangePosProfile, NetworkActionType.FinishSuccess);
            Assert.Null(DataStore.GuiMode);

            // The wrong key goes through GmApiSetup.Apply, the same step Stand uses after filling
            // Config, and must surface as an Error message with the server's refusal text.
            Config.PosKey = "wrong";
            GmApiSetup.Apply();
            GlobalNetworkManager.RequestPosProfile();
            var message = _s.Wait<MessageEvent>(EventType.MessageChangeDown);
            Assert.Equal(MessageEventStatus.Error, message.Status);
            Assert.Equal("Неверный ключ POS-терминала", message.Message);
            noModeServer.Stop();
        }

        [Fact]
        public void KpiPageRequestsStoresNoNaNGivesRowsAndReloads()
        {
            // Created before the page change is published so it exists when the event arrives.
            var frame = new FrameKpiViewModel();
            Stand.Publish(EventType.PageChangeMainFrame, new PageChangeMainFrameEvent(EnumMainPages.Kpi));
            // Wait searches the whole record, so these three waits check that the messages exist,
            // not the order they came in.
            _s.Wait<ProgressEvent>(EventType.ProgressChangeBig, p => p.Type == ProgressEventType.Show);
            _s.Wait(EventType.NetworkChangeKpi, NetworkActionType.Started);
            _s.Wait(EventType.NetworkChangeKpi, NetworkActionType.FinishSuccess);

            var kpi = DataStore.Kpi;
            // Every CpaFact across all five periods must be a number, NaN included in none of
            // them.
            Assert.DoesNotContain(new[] { kpi.Hour, kpi.Day, kpi.Week, kpi.Month, kpi.Year }.SelectMany(d => d.Rules),
                r => double.IsNaN(r.CpaFact));
            // Built directly, as the page would, because the page's own dispatcher refresh never
            // runs here.
            var rows = new KpiNormalViewModel();
            Assert.Equal(new[] { 3, 4, 3, 3, 2 },
                new[] { rows.HourRules, rows.DayRules, rows.WeekRules, rows.MonthRules, rows.YearRules }.Select(r => r.Count));
            // Rows are rendered as "name plan fact bonus", and only the first and third day rows
            // are checked.
            Assert.Equal(new[] { "Выручка 96 000 101 251 1 012,5₽", "Сопутствующие товары 15 000₽ 12 300₽ 0₽" },
                new[] { rows.DayRules[0], rows.DayRules[2] }.Select(r => r.Name + " " + r.Plan + " " + r.Fact + " " + r.Bonus));

            // Wait removed the first Started/FinishSuccess pair, so these waits can only match the
            // pair caused by the reload.
            frame.ReloadCommand.Execute(null);
            _s.Wait(EventType.NetworkChangeKpi, NetworkActionType.Started);
            _s.Wait(EventType.NetworkChangeKpi, NetworkActionType.FinishSuccess);
        }

        [Fact]
        public void PlansGiveRowsAndExcelCellsBoldWhereMet()
        {
            // Only constructed so it can react to the page change; the instance itself is not
            // needed.
            new FramePlansModel();
            Stand.Publish(EventType.PageChangeMainFrame, new PageChangeMainFrameEvent(EnumMainPages.Plans));
            _s.Wait(EventType.NetworkChangeSellers, NetworkActionType.FinishSuccess);

            var rows = new PlanTableViewModel().Rows;
            Assert.Equal(new[] { "Иванова Анна", "Петров Сергей", "Кузнецов Олег" }, rows.Select(r => r.Name));
            // Items of the first seller, rendered as "name plan fact IsMet".
            Assert.Equal(new[] { "Выручка 300 000 312 451 True", "Карты лояльности 40 35 False", "Доля допродаж 15% 17,5% True" },
                rows[0].Items.Select(i => i.Name + " " + i.Plan + " " + i.Fact + " " + i.IsMet));

            var table = new PlanTableViewModelExcel().Table;
            // Each table cell holds an ExcellentModel; the helper yields its Name plus " bold"
            // when MakeBold is set.
            Func<int, string, string> cell = (row, column) =>
            {
                var model = (ExcellentModel)table.Rows[row][column];
                return model.Name + (model.MakeBold ? " bold" : "");
            };
            Assert.Equal(new[] { "Продавец", "Выручка", "Карты лояльности", "Доля допродаж", "Аксессуары" },
                table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // Bold marks a plan reached, including an exact match: "200 000 / 200 000" is bold,
            // while "198 300 / 250 000" is not.
            Assert.Equal(new[] { "Петров Сергей", "198 300 / 250 000", "-", "52 000₽ / 50 000₽ bold", "200 000 / 200 000 bold" },
                new[] { cell(1, "Продавец"), cell(1, "Выручка"), cell(1, "Карты лояльности"), cell(1, "Аксессуары"), cell(2, "Выручка") });
        }

        [Fact]
        public void RatingPeriodsSetRangeAndGiveRankedSums()
        {
            var today = DateTime.Today;
            var month = new DateTime(today.Year, today.Month, 1);
            var frame = new FrameRatingTradeModel();
            // The range object stays shared with the network manager, so the commands' changes to
            // it are visible here.
            var range = GlobalNetworkManager.RatingTradeParams;
            // Each step runs a command, checks the range and NextPeriodVisible right away, waits
            // for the new request, then compares both rating view models with Ranked. An empty
            // leader only requires the first row to start with "1 ".
            Action<ICommand, DateTime, DateTime, bool, string> step = (command, from, to, nextVisible, leader) =>
            {
                command.Execute(null);
                Assert.Equal(new[] { from, to }, new[] { range.RangeFrom.Date, range.RangeTo.Date });
                Assert.Equal(nextVisible, frame.NextPeriodVisible);
                _s.Wait(EventType.NetworkChangeRatingTrade, NetworkActionType.FinishSuccess);

                var expected = Ranked(from, to);
                Assert.StartsWith("1 " + leader, expected[0]);
                Assert.Equal(expected, new RatingTradeViewModel().Rows.Select(r => r.Place + " " + r.Name + " " + r.Sum));
                Assert.Equal(expected, new RatingTradeViewModelExcel().Rows.Select(r => r["Place"] + " " + r["Name"] + " " + r["Sum"]));
            };
            var monthEnd = month.AddMonths(1).AddDays(-1);
            // The sequence is: the current month with next hidden, then the previous month with
            // next shown, back to the current month, then today only.
            step(frame.CommandSwitchPeriod, month, monthEnd, false, "");
            step(frame.CommandPrevPeriod, month.AddMonths(-1), month.AddDays(-1), true, "ТРЦ «Океания»");
            step(frame.CommandNextPeriod, month, monthEnd, false, "");
            step(frame.CommandSwitchPeriod, today, today, false, "ТЦ «Авиапарк» 21 300₽");
        }

        /// <summary>The data file's trade-point sales from..to (dates), ranked as "place name sum".</summary>
        private static string[] Ranked(DateTime from, DateTime to)
        {
            // A sale dated with daysAgo counts back from today. Otherwise monthsAgo and day pick a
            // date: monthsAgo 1 and day 5 give the 5th of last month.
            var today = DateTime.Today;
            var month = new DateTime(today.Year, today.Month, 1);
            Func<JToken, DateTime> date = sale => sale["daysAgo"] != null
                ? today.AddDays(-(int)sale["daysAgo"])
                : month.AddMonths(-(int)sale["monthsAgo"]).AddDays((int)sale["day"] - 1);
            // Dates are inclusive at both ends, and points with no sales in the range still appear
            // with sum 0. Points are sorted by sum descending, with ties broken by ordinal name
            // order. Places start at 1, and the sum is formatted with GmDataType.Print.
            return JObject.Parse(File.ReadAllText(Stand.DataPath))["tradePoints"]
                .Select(t => new { Name = (string)t["name"], Sum = t["sales"].Where(x => date(x) >= from && date(x) <= to).Sum(x => (double)x["sum"]) })
                .OrderByDescending(t => t.Sum).ThenBy(t => t.Name, StringComparer.Ordinal)
                .Select((t, i) => (i + 1) + " " + t.Name + " " + Formatters.FormatMoney(t.Sum, GmDataType.Print)).ToArray();
        }

        [Fact]
        public void ShiftsGiveStateAndTimeOnShift()
        {
            GlobalNetworkManager.RequestShifts();
            _s.Wait(EventType.NetworkChangeShifts, NetworkActionType.FinishSuccess);

            // One ShiftViewModel per person, rendered as "name: state time".
            var rows = DataStore.Shifts.Personal.Select(p => new ShiftViewModel(p))
                .Select(v => v.Name + ": " + v.State + " " + v.TimeOnShift).ToArray();
            Assert.Equal(4, rows.Length);
            // StartsWith is used because the minutes depend on the clock at run time; only the
            // whole hours are fixed.
            Assert.StartsWith("Иванова Анна: " + Strings.Shift_StateActive + " 3 ч ", rows[0]);
            // Off and no-phone states have an empty time, leaving only the trailing space.
            Assert.Equal("Петров Сергей: " + Strings.Shift_StateOff + " ", rows[1]);
            Assert.Equal("Сидорова Мария: " + Strings.Shift_StateNoPhone + " ", rows[2]);
            Assert.StartsWith("Кузнецов Олег: " + Strings.Shift_StateExpired + " 30 ч ", rows[3]);
        }

        [Fact]
        public void TabWalksPagesSkippingPlansAndRatingWhenOff()
        {
            var header = new HeaderViewModel();
            // Presses the key four times and records the page after each press, using the header's
            // page flags.
            Func<string, string> walk = key => string.Join(" ", Enumerable.Range(0, 4).Select(i =>
            {
                Stand.Publish(EventType.KeyPress, new KeyPressEvent(key));
                return header.IsPageMain ? "Main" : header.IsPageBonuses ? "Kpi" : header.IsPagePlans ? "Plans"
                    : header.IsPageRatingTrade ? "Rating" : "?";
            }));
            // Walks continue from the page the previous walk ended on. The second check's next
            // walk starts on Kpi, skips Plans and goes Rating, Main, Kpi, Rating.
            Action<bool, bool, string, string> check = (sellers, tradepoints, next, prev) =>
            {
                Config.Gui.Sellers = sellers;
                Config.Gui.Tradepoints = tradepoints;
                Assert.Equal(next, walk(KeyActions.KEY_TABNEXT));
                Assert.Equal(prev, walk(KeyActions.KEY_TABPREV));
            };
            check(true, true, "Plans Rating Main Kpi", "Main Rating Plans Kpi");
            check(false, true, "Rating Main Kpi Rating", "Kpi Main Rating Kpi");
            check(true, false, "Plans Main Kpi Plans", "Kpi Main Plans Kpi");
            check(false, false, "Main Kpi Main Kpi", "Main Kpi Main Kpi");
        }

        [Fact]
        public void TechSupportAnswersOkAlreadyIncorrectAndNoServer()
        {
            // A profile with id 17 is set directly, so the support request has a terminal id
            // without a profile request.
            DataStore.PosProfile = new GmPosProfileResponseModel { Id = "17" };
            var page = new FrameMainPageViewModel();
            // The request first shows a confirm message; the test answers it through that
            // message's ClickDelegate.
            Action ask = () =>
            {
                page.RequestSupportCommand.Execute(null);
                _s.Wait<MessageEvent>(EventType.MessageChangeConfirm).ClickDelegate(ClickedButton.Confirm);
            };
            // Asks again and returns the text of the next down message, which holds the reason for
            // refusing.
            Func<string> refusal = () =>
            {
                ask();
                return _s.Wait<MessageEvent>(EventType.MessageChangeDown).Message;
            };

            // The first request succeeds. Then come a repeat, a wrong monitoring secret and a
            // stopped server, and each gives its own message.
            ask();
            _s.Wait<MessageEvent>(EventType.MessageChangeTechSupport);
            Assert.Equal(Strings.Gui_SupportAlreadyRequested, refusal());
            Config.MonitoringSecret = "wrong";
            Assert.Equal(Strings.Gui_SupportIncorrectRequest, refusal());
            _s.Server.Stop();
            Assert.Equal(Strings.Gui_CommonRequestException, refusal());
        }

        [Fact]
        public void RefreshCommandReachesBusOnUiThread()
        {
            // The service polls the monitoring server every second.
            Config.PollSeconds = 1;
            // A REFRESH command for terminal 17 is queued before the service starts, so the first
            // poll can pick it up.
            new WebClient().UploadString(_s.Prefix + "monitor/command?posid=17", "REFRESH");
            // The service gets a GUI creator that builds nothing and a real data exchanger.
            InterfaceManager.GuiCreator = new NoGui();
            InterfaceManager.DataExchanger = new DataExchangerImpl();
            // PushFrame pumps this thread's dispatcher until the frame's Continue becomes false.
            var frame = new DispatcherFrame();
            // Stays -1 if the command is never published, which fails the final assert.
            var thread = -1;
            // Records the thread that published MonitoringCommand and ends the frame.
            GmGuiEventManager.Publisher.DataPublisher += (o, e) =>
            {
                if (e.Type != EventType.MonitoringCommand) return;
                thread = Thread.CurrentThread.ManagedThreadId;
                frame.Continue = false;
            };
            var dispatcher = Dispatcher.CurrentDispatcher;
            var service = new Service();
            // After 8 s the frame is ended, and an empty action is posted to wake the dispatcher
            // so PushFrame sees Continue is false.
            using (new Timer(o =>
            {
                frame.Continue = false;
                dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => { }));
            }, null, 8000, Timeout.Infinite))
            {
                service.Start();
                Dispatcher.PushFrame(frame);
                service.Stop();
            }
            Assert.True(thread == Thread.CurrentThread.ManagedThreadId, "No MonitoringCommand published on the dispatcher's thread");
        }

        /// <summary>
        /// Lets the service start without creating any window.
        /// </summary>
        private class NoGui : IGuiCreator
        {
            public void CreateGui()
            {
            }
        }
    }
}
