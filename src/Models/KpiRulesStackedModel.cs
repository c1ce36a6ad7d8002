using GiftomanApi.Models;
using GiftomanApi.Models.Responses.SalesReport;
using VelsaRo.GuiPart.Utils;

namespace VelsaRo.GuiPart.Models
{
    /// <summary>
    /// One KPI rule as a table row, with every value already formatted for display.
    /// </summary>
    public class KpiRulesStackedModel
    {
        private readonly string _name;
        private readonly string _plan;
        private readonly string _fact;
        private readonly string _bonus;

        public KpiRulesStackedModel(SalesReportsKpiDataRule rule)
        {
            _name = rule.Name;
            _plan = Formatters.FormatMoney(rule.Plan, rule.DataType);
            _fact = Formatters.FormatMoney(rule.Fact, rule.DataType);
            _bonus = Formatters.FormatMoney(rule.CpaFact, GmDataType.Print);
        }

        public string Name
        {
            get { return _name; }
        }

        public string Plan
        {
            get { return _plan; }
        }

        public string Fact
        {
            get { return _fact; }
        }

        /// <summary>
        /// Bonus earned by the fact, as money.
        /// </summary>
        public string Bonus
        {
            get { return _bonus; }
        }
    }
}
