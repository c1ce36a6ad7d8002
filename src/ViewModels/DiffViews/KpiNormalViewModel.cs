/*
 * Turns the KPI report in DataStore.Kpi into five bindable collections, one per period from hour
 * to year, with one KpiRulesStackedModel per rule. The constructor fills them once, and
 * UpdateFromKpi must be called again to pick up a newer report. Each call replaces the collections
 * with new instances instead of editing them, then raises PropertyChanged for each period and for
 * IsVisible so that bindings read the new objects.
 */
using System.Collections.ObjectModel;
using GiftomanApi.Models.Responses.SalesReport;
using VelsaRo.GuiPart.Models;

namespace VelsaRo.GuiPart.ViewModels.DiffViews
{
    /// <summary>
    /// KPI rules of the stored report, one collection per period.
    /// </summary>
    public class KpiNormalViewModel : BaseViewModel, IKpiViewModel
    {
        private ObservableCollection<KpiRulesStackedModel> _hourRules;
        private ObservableCollection<KpiRulesStackedModel> _dayRules;
        private ObservableCollection<KpiRulesStackedModel> _weekRules;
        private ObservableCollection<KpiRulesStackedModel> _monthRules;
        private ObservableCollection<KpiRulesStackedModel> _yearRules;
        private bool _isVisible;

        public KpiNormalViewModel()
        {
            // Filling the collections here means the properties are never null, even before any
            // report arrives; with no report each collection is empty.
            UpdateFromKpi();
        }

        /// <summary>
        /// Rebuilds every period from DataStore.Kpi; a missing period gives an empty collection.
        /// </summary>
        public void UpdateFromKpi()
        {
            var kpi = DataStore.Kpi;
            _isVisible = kpi != null;
            _hourRules = BuildRules(kpi?.Hour);
            _dayRules = BuildRules(kpi?.Day);
            _weekRules = BuildRules(kpi?.Week);
            _monthRules = BuildRules(kpi?.Month);
            _yearRules = BuildRules(kpi?.Year);

            // These notices are raised only after every field is set, so a binding that reacts to
            // one of them finds the other properties already rebuilt. The collections are new
            // objects, so without these notices the views would keep the old ones.
            NotifyPropertyChanged("HourRules");
            NotifyPropertyChanged("DayRules");
            NotifyPropertyChanged("WeekRules");
            NotifyPropertyChanged("MonthRules");
            NotifyPropertyChanged("YearRules");
            NotifyPropertyChanged("IsVisible");
        }

        private static ObservableCollection<KpiRulesStackedModel> BuildRules(SalesReportsKpiData data)
        {
            var rules = new ObservableCollection<KpiRulesStackedModel>();
            // A null period and a null rule list both give an empty collection instead of null, so
            // the bindings need no null checks.
            if (data == null || data.Rules == null) return rules;
            foreach (var rule in data.Rules)
                rules.Add(new KpiRulesStackedModel(rule));
            return rules;
        }

        /// <summary>
        /// True once a KPI report is stored.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
        }

        public ObservableCollection<KpiRulesStackedModel> HourRules
        {
            get { return _hourRules; }
        }

        public ObservableCollection<KpiRulesStackedModel> DayRules
        {
            get { return _dayRules; }
        }

        public ObservableCollection<KpiRulesStackedModel> WeekRules
        {
            get { return _weekRules; }
        }

        public ObservableCollection<KpiRulesStackedModel> MonthRules
        {
            get { return _monthRules; }
        }

        public ObservableCollection<KpiRulesStackedModel> YearRules
        {
            get { return _yearRules; }
        }
    }
}
