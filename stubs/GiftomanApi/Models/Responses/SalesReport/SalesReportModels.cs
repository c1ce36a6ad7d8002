// Replacement for the sales report models of the backend's client library GiftomanApi.
using System.Collections.Generic;

namespace GiftomanApi.Models.Responses.SalesReport
{
    public class SalesReportKpiModel
    {
        public SalesReportsKpiData Hour { get; set; }
        public SalesReportsKpiData Day { get; set; }
        public SalesReportsKpiData Week { get; set; }
        public SalesReportsKpiData Month { get; set; }
        public SalesReportsKpiData Year { get; set; }
    }

    public class SalesReportsKpiData
    {
        public List<SalesReportsKpiDataRule> Rules { get; set; }
        public int ChequeCount { get; set; }
    }

    public class SalesReportsKpiDataRule
    {
        public string Name { get; set; }
        public double Plan { get; set; }
        public double Fact { get; set; }
        /// <summary>Bonus earned by the fact; NaN when the backend could not count it.</summary>
        public double CpaFact { get; set; }
        public GmDataType DataType { get; set; }
    }

    public class SalesReportSellersModel
    {
        public List<SalesReportSeller> Sellers { get; set; }
    }

    public class SalesReportSeller
    {
        public string Name { get; set; }
        public List<SalesReportPlanItem> Plans { get; set; }
    }

    public class SalesReportPlanItem
    {
        public string Name { get; set; }
        public double Plan { get; set; }
        public double Fact { get; set; }
        public GmDataType DataType { get; set; }
    }

    public class SalesReportTradePointsModel
    {
        /// <summary>Ranked by sum, best first.</summary>
        public List<SalesReportTradePoint> TradePoints { get; set; }
    }

    public class SalesReportTradePoint
    {
        /// <summary>1 for the best sum.</summary>
        public int Place { get; set; }
        public string Name { get; set; }
        public double Sum { get; set; }
    }
}
