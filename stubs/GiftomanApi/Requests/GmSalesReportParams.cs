// Replacement for the backend's client library GiftomanApi: sales report parameters.
using System;

namespace GiftomanApi.Requests
{
    public enum GmSalesReportPeriodTypes
    {
        Daily,
        Monthly
    }

    /// <summary>
    /// Daily: the days from RangeFrom to RangeTo; Monthly: the month of RangeFrom.
    /// </summary>
    public class GmSalesReportParams
    {
        public GmSalesReportPeriodTypes Period { get; set; }
        public DateTime RangeFrom { get; set; }
        public DateTime RangeTo { get; set; }
    }
}
