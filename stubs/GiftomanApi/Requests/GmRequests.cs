// Replacement for the backend's client library GiftomanApi: the requests the program sends.
using GiftomanApi.Models;
using GiftomanApi.Models.Responses;

namespace GiftomanApi.Requests
{
    public class GmPosProfileRequest : GmBaseRequest
    {
        public GmPosProfileRequest()
            : base("GET", "pos/profile", null, typeof(GmPosProfileResponseModel)) { }
    }

    public class GmSalesProfileRequest : GmBaseRequest
    {
        public GmSalesProfileRequest(string tradePointId)
            : base("GET", "sales/profile?tradePointId=" + Escape(tradePointId), null, typeof(GmSalesProfileResponseModel)) { }
    }

    /// <summary>Report "kpi", "sellers" or "tradepoints".</summary>
    public class GmSalesReportsRequest : GmBaseRequest
    {
        public GmSalesReportsRequest(string report, string tradePointId)
            : this(report, tradePointId, null) { }

        public GmSalesReportsRequest(string report, string tradePointId, GmSalesReportParams parameters)
            : base("GET", BuildPath(report, tradePointId, parameters), null, typeof(GmSalesReportsResponseModel)) { }

        /// <summary>The parameters are read here; later changes to them do not alter this request.</summary>
        private static string BuildPath(string report, string tradePointId, GmSalesReportParams parameters)
        {
            var path = "sales/reports?report=" + Escape(report) + "&tradePointId=" + Escape(tradePointId);
            if (parameters != null)
            {
                path += "&period=" + parameters.Period + "&from=" + parameters.RangeFrom.ToString("yyyy-MM-dd") +
                        "&to=" + parameters.RangeTo.ToString("yyyy-MM-dd");
            }
            return path;
        }
    }

    public class GmPersonalShiftRequest : GmBaseRequest
    {
        public GmPersonalShiftRequest()
            : base("GET", "personal/shifts", null, typeof(GmPersonalShiftResponseModel)) { }
    }

    /// <summary>Asks the backend to send the person a new PIN.</summary>
    public class GmSalePinRequest : GmBaseRequest
    {
        public GmSalePinRequest(string uid)
            : base("POST", "personal/pin", new { uid }, typeof(GmBaseModel)) { }
    }

    /// <summary>Sets the person's phone number (activation).</summary>
    public class GmSalesExtAccountRequest : GmBaseRequest
    {
        public GmSalesExtAccountRequest(string uid, string login, string phone)
            : base("POST", "personal/account", new { uid, login, phone }, typeof(GmBaseModel)) { }
    }

    public class GmSaleSessionStartRequest : GmBaseRequest
    {
        public GmSaleSessionStartRequest(string uid, string pin)
            : base("POST", "personal/session/start", new { uid, pin }, typeof(GmBaseModel)) { }
    }

    public class GmSaleSessionStopRequest : GmBaseRequest
    {
        public GmSaleSessionStopRequest(string uid, string pin)
            : base("POST", "personal/session/stop", new { uid, pin }, typeof(GmBaseModel)) { }
    }
}
