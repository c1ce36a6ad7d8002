/*
 * Checks the number and time formatters, culture switching, the cancelling of a running report
 * request, and how a mode's Config section overrides the GUI settings. Formatting tests run
 * without a Stand. The report test uses a full Stand, and the mode test uses one without a server,
 * only for a clean bus and Config.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using GiftomanApi;
using GiftomanApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VelsaRo.Core.Common.Configuration;
using VelsaRo.Core.Gui.Modes;
using VelsaRo.GuiPart;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;
using VelsaRo.GuiPart.GmApi;
using VelsaRo.GuiPart.Utils;
using Xunit;
using static VelsaRo.Core.Common.Configuration.GuiDataModel;

namespace VelsaRo.Tests
{
    /// <summary>
    /// The formatting, configuration and request rules behind the screens.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Group separator is a space and the decimal mark is a comma. 12345.67 as Fiscal rounds to
        /// 12 346, while 9999.99 as Number keeps both decimals. Print drops 52000.4's fraction and
        /// adds ₽, and Percent adds %.
        /// </summary>
        [Theory]
        [InlineData(1234567, GmDataType.Fiscal, "1 234 567")]
        [InlineData(9999.99, GmDataType.Number, "9 999,99")]
        [InlineData(12345.67, GmDataType.Fiscal, "12 346")]
        [InlineData(52000.4, GmDataType.Print, "52 000₽")]
        [InlineData(17.5, GmDataType.Percent, "17,5%")]
        public void FormatMoneyGroupsRoundsOverTenThousandAndAddsSuffixByType(double number, GmDataType type, string text)
        {
            Assert.Equal(text, Formatters.FormatMoney(number, type));
        }

        [Fact]
        public void SwitchCultureTakesNeutralAndUnknownNames()
        {
            try
            {
                // A neutral name like "en" is accepted and gives the dollar sign.
                Formatters.SwitchCulture("en");
                Assert.Equal("5$", Formatters.FormatMoney(5, GmDataType.Print));
                // An unknown name falls back to the current region's currency symbol.
                Formatters.SwitchCulture("xx_unknown");
                Assert.Equal("5" + RegionInfo.CurrentRegion.CurrencySymbol, Formatters.FormatMoney(5, GmDataType.Print));
            }
            finally
            {
                // Restores the Russian culture that the other formatting expectations rely on.
                Formatters.SwitchCulture("ru_ru");
            }
        }

        [Fact]
        public void ShiftTimespanShowsMinutesUnderAnHourElseWholeHours()
        {
            // Under an hour only minutes are shown and seconds are dropped; from one day up, days
            // count as hours, so 1 day 2 h 10 min gives 26 ч 10 мин.
            Assert.Equal("45 мин", Formatters.GetReadableTimespanForShift(new TimeSpan(0, 45, 30)));
            Assert.Equal("3 ч 5 мин", Formatters.GetReadableTimespanForShift(new TimeSpan(3, 5, 0)));
            Assert.Equal("26 ч 10 мин", Formatters.GetReadableTimespanForShift(new TimeSpan(1, 2, 10, 0)));
            Assert.Equal("24 ч 5 мин", Formatters.GetReadableTimespanForShift(new TimeSpan(1, 0, 5, 0)));
        }

        [Fact]
        public void ReportRequestStopsTheOneStillRunning()
        {
            using (var s = new Stand())
            {
                // A listener that accepts connections but never answers, so the Kpi request stays
                // in flight.
                var silent = new TcpListener(IPAddress.Loopback, 0);
                silent.Start();
                try
                {
                    GmClient.Configure("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/api/", Config.PosKey);
                    GlobalNetworkManager.RequestKpi();
                    var kpi = GlobalNetworkManager.ReportRequest;
                    s.Wait(EventType.NetworkChangeKpi, NetworkActionType.Started);
                    // Accepting the connection holds the Kpi request open while a sellers request
                    // is started against the real backend.
                    using (silent.AcceptTcpClient())
                    {
                        Assert.True(kpi.IsActive());
                        GmApiSetup.Apply();
                        GlobalNetworkManager.RequestSellers();
                        // Starting the sellers request must stop the Kpi one.
                        Assert.False(kpi.IsActive());
                        s.Wait(EventType.NetworkChangeSellers, NetworkActionType.FinishSuccess);
                    }
                    // Gives a late Kpi result time to appear. Started was already taken by Wait,
                    // so any Kpi message now on record would fail the test.
                    System.Threading.Thread.Sleep(500);
                    Assert.False(s.Seen(EventType.NetworkChangeKpi));
                    Assert.Null(DataStore.Kpi);
                }
                finally
                {
                    // Frees the port even when an assert fails.
                    silent.Stop();
                }
            }
        }

        [Fact]
        public void ModeSectionLaysOverGuiAndNoSectionLeavesIt()
        {
            using (new Stand(false))
            {
                // Non-default screens are set so the master check shows the section's list
                // replacing them rather than adding to them.
                Config.Gui.AutomateScreens = new Queue<AutomateScreensEnum>(new[] { AutomateScreensEnum.Kpi, AutomateScreensEnum.Plans });
                Config.Modes["master"] = JObject.Parse("{ \"sellers\": false, \"automateScreens\": [ \"RatingTrade\" ] }");
                // Serialized JSON compares every Gui setting at once, proving SlaveMode left all
                // of them unchanged.
                var before = JsonConvert.SerializeObject(Config.Gui);
                new SlaveMode().CheckOverridesFromConfig();
                Assert.Equal(before, JsonConvert.SerializeObject(Config.Gui));

                new MasterMode().CheckOverridesFromConfig();
                Assert.False(Config.Gui.Sellers);
                // Tradepoints is absent from the section, so it keeps the Stand's value of true.
                Assert.True(Config.Gui.Tradepoints);
                Assert.Equal(new[] { AutomateScreensEnum.RatingTrade }, Config.Gui.AutomateScreens.ToArray());
            }
        }
    }
}
