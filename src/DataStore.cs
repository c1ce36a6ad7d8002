/*
 * Keeps in static fields the latest results of the network requests sent by GlobalNetworkManager.
 * Its callbacks write each model on success, and for the KPI, sellers, trade-points and shift
 * models they also record the local time of storing. A failed request writes nothing here, so the
 * previous value and timestamp stay. The GUI mode is kept here too, set from the POS profile. The
 * properties are plain get/set with no locking or checks.
 */
using GiftomanApi.Models.Responses;
using GiftomanApi.Models.Responses.SalesReport;
using VelsaRo.Core.Gui.Modes;
using System;

namespace VelsaRo.GuiPart
{
  /// <summary>
  /// (EN) @class <c>DataStore</c> Data storage class. Used for keep actual data for all
  /// network requests.
  ///
  /// (RU) @class <c>DataStore</c> Класс хранения данных. Используется для хранения актуальных данных
  /// для всех сетевых запросов.
  /// </summary>
  internal static class DataStore
  {
    private static GmPosProfileResponseModel _posProfile = null;
    private static GmSalesProfileResponseModel _salesProfile = null;
    private static SalesReportKpiModel _kpi= null;
    /// <summary>
    /// Stays DateTime.MinValue until the first successful report; the two profiles get no
    /// timestamp.
    /// </summary>
    private static DateTime _kpiDateTime;
    private static SalesReportSellersModel _sellers = null;
    private static DateTime _sellersDateTime;
    private static SalesReportTradePointsModel _tradePoints = null;
    private static DateTime _tradePointsDateTime;

    private static GmPersonalShiftResponseModel _shifts = null;
    private static DateTime _shiftsDateTime;

    /// <summary>
    /// Null until a POS profile reports mode "master" or "slave"; any other value keeps the earlier
    /// mode.
    /// </summary>
    private static BaseMode GmMode;

    public static GmPosProfileResponseModel PosProfile { get => _posProfile; set => _posProfile = value; }
    public static GmSalesProfileResponseModel SalesProfile { get => _salesProfile; set => _salesProfile = value; }
    public static SalesReportKpiModel Kpi { get => _kpi; set => _kpi = value; }
    public static DateTime KpiDateTime { get => _kpiDateTime; set => _kpiDateTime = value; }
    public static SalesReportSellersModel Sellers { get => _sellers; set => _sellers = value; }
    public static DateTime SellersDateTime { get => _sellersDateTime; set => _sellersDateTime = value; }
    public static SalesReportTradePointsModel TradePoints { get => _tradePoints; set => _tradePoints = value; }
    public static DateTime TradePointsDateTime { get => _tradePointsDateTime; set => _tradePointsDateTime = value; }
    public static GmPersonalShiftResponseModel Shifts { get => _shifts; set => _shifts = value; }
    public static DateTime ShiftsDateTime { get => _shiftsDateTime; set => _shiftsDateTime = value; }
    public static BaseMode GuiMode { get => GmMode; set => GmMode = value; }

  }
}
