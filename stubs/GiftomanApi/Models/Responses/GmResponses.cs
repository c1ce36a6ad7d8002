// Replacement for the response models of the backend's client library GiftomanApi.
using System;
using System.Collections.Generic;
using GiftomanApi.Models.Responses.SalesReport;

namespace GiftomanApi.Models.Responses
{
    public class GmPosProfileResponseModel : GmBaseModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        /// <summary>"master" or "slave".</summary>
        public string GeneralMode { get; set; }
        /// <summary>Culture name such as "ru_ru".</summary>
        public string Lang { get; set; }
    }

    public class GmSalesProfileResponseModel : GmBaseModel
    {
    }

    public class GmPersonalShiftResponseModel : GmBaseModel
    {
        public List<PersonalShiftPersonal> Personal { get; set; }
    }

    public class PersonalShiftPersonal
    {
        public string UID { get; set; }
        public string Login { get; set; }
        public string Name { get; set; }
        /// <summary>Empty until the person is activated with a phone number.</summary>
        public string Phone { get; set; }
        /// <summary>Null when the person never had a session.</summary>
        public PersonalShiftSession Session { get; set; }
    }

    public class PersonalShiftSession
    {
        public const int Status_Active = 1;
        public const int Status_Expired = 2;
        public const int Status_Finished = 3;

        public int Status { get; set; }
        public DateTime StartTime { get; set; }
    }

    public class GmSalesReportsResponseModel : GmBaseModel
    {
        public SalesReportsData Data { get; set; }
    }

    public class SalesReportsData
    {
        public SalesReportsBasic Basic { get; set; }
    }

    /// <summary>Only the part that was asked for is filled.</summary>
    public class SalesReportsBasic
    {
        public SalesReportKpiModel Kpi { get; set; }
        public SalesReportSellersModel Sellers { get; set; }
        public SalesReportTradePointsModel TradePoints { get; set; }
    }
}
