using GiftomanApi.Models;
using GiftomanApi.Models.Responses;
using GiftomanApi.Requests;
using VelsaRo.Core.Common;
using VelsaRo.Core.Common.Configuration;
using VelsaRo.Core.Gui.Modes;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;
using VelsaRo.GuiPart.Utils;
using System;

namespace VelsaRo.GuiPart
{
  /// <summary>
  /// (EN) @class <c>GlobalNetworkManager</c> Network manager class. Used for sending all
  /// network requests and keeping their results in the data store.
  ///
  /// (RU) @class <c>GlobalNetworkManager</c> Класс сетевых запросов. Используется для отправки всех
  /// сетевых запросов и сохранения их результатов в хранилище данных.
  /// </summary>
  internal static class GlobalNetworkManager
  {
    #region DECARETION
    /// <summary>
    /// Only one sales report request is kept here; starting KPI, sellers or ratings stops the one
    /// still running.
    /// </summary>
    public static GmSalesReportsRequest ReportRequest; // Активный отчетный запрос

    /// <summary>
    /// These flags are cleared by every report callback, whichever finishes, so a finished report
    /// also clears a flag set by another kind; the shifts callback leaves them.
    /// </summary>
    public static bool KpiRequested { get; set; } // Запрашиваются данные на КПИ
    public static bool SellersRequested { get; set; } // Запрашиваются данные по продавцам
    public static bool RatingsRequested { get; set; } // Запрашиваюття данные по торговым точкам
    #endregion

    #region PROFILE_QUERIES
    /// <summary>
    /// (EN) @method <c>RequestPosProfile</c> Method for request POS profile from Gm backend.
    ///
    /// (RU) @method <c>RequestPosProfile</c> Метод для запроса профике POS-терминала из бэкэнда.
    /// </summary>
    public static void RequestPosProfile()
    {
      var request = new GmPosProfileRequest();
      // The Started event is published after ExecuteAsync, so a callback that fires quickly could
      // reach subscribers before Started.
      request.ExecuteAsync(OnPosProfileResult);

      GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangePosProfile,
        new NetworkEvent(NetworkActionType.Started)));
    }

    /// <summary>
    /// (EN) @method <c>OnPosProfileResult</c> Callback name for POS profile response.
    ///
    /// (RU) @method <c>OnPosProfileResult</c> Имя метода обратного вызова для ответа профиль POS.
    /// </summary>
    /// <param name="error">Данные об ошибке запроса</param>
    /// <param name="model">Данные об ответе на запрос</param>
    /// <param name="requestTime">Время получения ответа</param>
    private static void OnPosProfileResult(GmError error, GmBaseModel model, double requestTime)
    {
      if (error != null)
      {
        GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangePosProfile,
          new NetworkEvent(NetworkActionType.FinishError, error)));
        return;
      }

      // The model is cast without a null check; a success with a null model would throw on the
      // mode check below.
      DataStore.PosProfile = (GmPosProfileResponseModel)model;

      if (!string.IsNullOrEmpty(DataStore.PosProfile.GeneralMode))
      {
        if ("master".Equals(DataStore.PosProfile.GeneralMode))
        {
          DataStore.GuiMode = new MasterMode();
          Log.Info("GlobalNetworkManager", "Mode set: master");
        }
        else if ("slave".Equals(DataStore.PosProfile.GeneralMode))
        {
          DataStore.GuiMode = new SlaveMode();
          Log.Info("GlobalNetworkManager", "Mode set: slave");
        }
      }

      // The backend language applies only when the config sets no language, so a configured
      // language always wins.
      if (string.IsNullOrEmpty(Config.Gui.Lang))
      {
        Formatters.SwitchCulture(DataStore.PosProfile.Lang);
      }

      // This runs on every profile success; with no mode set by this or an earlier profile no
      // overrides apply.
      DataStore.GuiMode?.CheckOverridesFromConfig();
      GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangePosProfile,
        new NetworkEvent(NetworkActionType.FinishSuccess, model)));
    }
    #endregion

    #region SALLES_PROFILE_QUERIES
    /// <summary>
    /// (EN) @method <c>RequestSalesProfile</c> Method for request sales profile from Gm backend.
    ///
    /// (RU) @method <c>RequestSalesProfile</c> Метод для запроса профике продаж из бэкэнда.
    /// </summary>
    public static void RequestSalesProfile()
    {
      // The same argument "-1" is passed to every sales and report request in this class.
      var request = new GmSalesProfileRequest("-1");
      request.ExecuteAsync(OnSalesProfileResult);

      GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangeSalesProfile,
        new NetworkEvent(NetworkActionType.Started)));
    }

    /// <summary>
    /// (EN) @method <c>OnSalesProfileResult</c> Callback name for sales profile response.
    ///
    /// (RU) @method <c>OnSalesProfileResult</c> Имя метода обратного вызова для ответа профиль продаж.
    /// </summary>
    /// <param name="error">Данные об ошибке запроса</param>
    /// <param name="model">Данные об ответе на запрос</param>
    /// <param name="requestTime">Время получения ответа</param>
    private static void OnSalesProfileResult(GmError error, GmBaseModel model, double requestTime)
    {
      if (error != null)
      {
        GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangeSalesProfile,
          new NetworkEvent(NetworkActionType.FinishError, error)));
        return;
      }

      DataStore.SalesProfile = (GmSalesProfileResponseModel)model;
      
      GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangeSalesProfile,
        new NetworkEvent(NetworkActionType.FinishSuccess, model)));
    }
    #endregion

    #region KPI_QUERIES
    /// <summary>
    /// (EN) @method <c>RequestKpi</c> Method for request KPI data by a POS from Gm backend.
    ///
    /// (RU) @method <c>RequestKpi</c> Метод для запроса данных по КПИ для POS-терминала из бэкэнда.
    /// </summary>
    public static void RequestKpi()
    {
      // Stopping the previous report first keeps an older response from overwriting newer data in
      // the shared request slot.
      if (ReportRequest != null && ReportRequest.IsActive())
      {
        ReportRequest.Stop();
      }

      KpiRequested = true;
      ReportRequest = new GmSalesReportsRequest("kpi", "-1");
      ReportRequest.ExecuteAsync(OnKpiResult);

      GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangeKpi,
        new NetworkEvent(NetworkActionType.Started)));
    }

    /// <summary>
    /// (EN) @method <c>OnKpiResult</c> Callback name for KPI for POS response.
    ///
    /// (RU) @method <c>OnKpiResult</c> Имя метода обратного вызова для KPI для POS ответ.
    /// </summary>
    /// <param name="error">Данные об ошибке запроса</param>
    /// <param name="model">Данные об ответе на запрос</param>
    /// <param name="requestTime">Время получения ответа</param>
    private static void OnKpiResult(GmError error, GmBaseModel model, double requestTime)
    {
      // Flags are cleared before the error check so a failed request does not leave the screen
      // waiting.
      KpiRequested = false;
      RatingsRequested = false;
      SellersRequested = false;

      if (error != null)
      {
        GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangeKpi,
          new NetworkEvent(NetworkActionType.FinishError, error)));
        return;
      }

      // Only the KPI response records its request time as a metric.
      Log.JsMetric("kpiresponse", requestTime);
      DataStore.Kpi = ((GmSalesReportsResponseModel)model).Data.Basic.Kpi;
      // Each period's rules have NaN CpaFact set to 0 so the screens never show or compute with
      // NaN.
      FixNans(DataStore.Kpi.Day);
      FixNans(DataStore.Kpi.Hour);
      FixNans(DataStore.Kpi.Week);
      FixNans(DataStore.Kpi.Month);
      FixNans(DataStore.Kpi.Year);
      
      // Marks when the data was received here, not when the backend produced it.
      DataStore.KpiDateTime = DateTime.Now;
      
      GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangeKpi,
        new NetworkEvent(NetworkActionType.FinishSuccess, model)));
    }

    /// <summary>
    /// Rewrites the rules in place; a null data or Rules list throws here.
    /// </summary>
    private static void FixNans(GiftomanApi.Models.Responses.SalesReport.SalesReportsKpiData data)
    {
      foreach (var rule in data.Rules)
      {
        if (double.IsNaN(rule.CpaFact))
          rule.CpaFact = 0;
      }
    }
    #endregion

   #region SELLERS_QUERIES
    /// <summary>
    /// (EN) @method <c>RequestSellers</c> Method for request sellers data by a POS from Gm backend.
    ///
    /// (RU) @method <c>RequestSellers</c> Метод для запроса данных по продавцам для POS-терминала из бэкэнда.
    /// </summary>
    public static void RequestSellers()
    {
      if (ReportRequest != null && ReportRequest.IsActive())
      {
        ReportRequest.Stop();
      }

      SellersRequested = true;
      ReportRequest = new GmSalesReportsRequest("sellers", "-1");
      ReportRequest.ExecuteAsync(OnSellersResult);

      GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangeSellers,
        new NetworkEvent(NetworkActionType.Started)));
    }

    /// <summary>
    /// (EN) @method <c>OnSellersResult</c> Callback name for sellers for POS response.
    ///
    /// (RU) @method <c>OnSellersResult</c> Имя метода обратного вызова для ответа по продавцам для POS.
    /// </summary>
    /// <param name="error">Данные об ошибке запроса</param>
    /// <param name="model">Данные об ответе на запрос</param>
    /// <param name="requestTime">Время получения ответа</param>
    private static void OnSellersResult(GmError error, GmBaseModel model, double requestTime)
    {
      SellersRequested = false;
      KpiRequested = false;
      RatingsRequested = false;

      if (error != null)
      {
        GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangeSellers,
          new NetworkEvent(NetworkActionType.FinishError, error)));
        return;
      }

      // Takes only the sellers part of the combined report response; other parts are ignored.
      DataStore.Sellers = ((GmSalesReportsResponseModel)model).Data.Basic.Sellers;
      DataStore.SellersDateTime = DateTime.Now;
      
      GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangeSellers,
        new NetworkEvent(NetworkActionType.FinishSuccess, model)));
    }
    #endregion

    #region RATING_TRADE_QUERIES
    /// <summary>
    /// A shared, readonly reference whose contents callers may change before calling
    /// RequestRatingTrade; every ratings request sends the current values.
    /// </summary>
    public static readonly GmSalesReportParams RatingTradeParams = new GmSalesReportParams();
    /// <summary>
    /// Ratings follow the same single slot rule as KPI and sellers, stopping any running report
    /// first.
    /// </summary>
    public static void RequestRatingTrade()
    {
      if (ReportRequest != null && ReportRequest.IsActive())
      {
        ReportRequest.Stop();
      }

      RatingsRequested = true;
      ReportRequest = new GmSalesReportsRequest("tradepoints", "-1", RatingTradeParams);
      ReportRequest.ExecuteAsync(OnRequestRetingTradeResult);

      GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangeRatingTrade,
        new NetworkEvent(NetworkActionType.Started)));
    }

    private static void OnRequestRetingTradeResult(GmError error, GmBaseModel model, double requestTime)
    {
      RatingsRequested = false;
      SellersRequested = false;
      KpiRequested = false;

      if (error != null)
      {
        GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangeRatingTrade,
          new NetworkEvent(NetworkActionType.FinishError, error)));
        return;
      }

      DataStore.TradePoints = ((GmSalesReportsResponseModel)model).Data.Basic.TradePoints;
      DataStore.TradePointsDateTime = DateTime.Now;
      
      GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangeRatingTrade,
        new NetworkEvent(NetworkActionType.FinishSuccess, model)));
    }
    #endregion
    
    #region PERSONNAL_SHIFTS_QUERIES
    /// <summary>
    /// Shifts do not use the report slot, so they can run alongside a report request and are never
    /// stopped by one.
    /// </summary>
    public static void RequestShifts()
    {
      GmPersonalShiftRequest request = new GmPersonalShiftRequest();
      request.ExecuteAsync(OnShiftsResult);

      GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangeShifts,
        new NetworkEvent(NetworkActionType.Started)));
    }
    
    private static void OnShiftsResult(GmError error, GmBaseModel model, double requestTime)
    {
      if (error != null)
      {
        GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangeShifts,
          new NetworkEvent(NetworkActionType.FinishError, error)));
        return;
      }

      DataStore.Shifts =(GmPersonalShiftResponseModel)model;
      DataStore.ShiftsDateTime = DateTime.Now;
      
      GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.NetworkChangeShifts,
        new NetworkEvent(NetworkActionType.FinishSuccess, model)));
    }
    #endregion
  }
}
