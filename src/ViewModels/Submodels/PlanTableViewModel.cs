using System.Collections.Generic;
using GiftomanApi.Models.Responses.SalesReport;
using VelsaRo.GuiPart.Utils;
using VelsaRo.GuiPart.ViewModels.DiffViews;

namespace VelsaRo.GuiPart.ViewModels.Submodels
{
    /// <summary>
    /// Sales plans as a list of sellers, each with its plan items.
    /// </summary>
    public class PlanTableViewModel : BaseViewModel, IPlanViewModel
    {
        private List<PlanSellerRow> _rows = new List<PlanSellerRow>();

        public PlanTableViewModel()
        {
            UpdateFromPlans();
        }

        /// <summary>
        /// Rebuilds the rows from DataStore.Sellers.
        /// </summary>
        public void UpdateFromPlans()
        {
            var rows = new List<PlanSellerRow>();
            var sellers = DataStore.Sellers;
            if (sellers != null && sellers.Sellers != null)
            {
                foreach (var seller in sellers.Sellers)
                    rows.Add(new PlanSellerRow(seller));
            }
            _rows = rows;

            NotifyPropertyChanged("Rows");
            NotifyPropertyChanged("IsVisible");
        }

        public IList<PlanSellerRow> Rows
        {
            get { return _rows; }
        }

        /// <summary>
        /// True when there is at least one seller to show.
        /// </summary>
        public bool IsVisible
        {
            get { return _rows.Count > 0; }
        }
    }

    /// <summary>
    /// One seller and its plan items.
    /// </summary>
    public class PlanSellerRow
    {
        private readonly string _name;
        private readonly List<PlanItemRow> _items = new List<PlanItemRow>();

        public PlanSellerRow(SalesReportSeller seller)
        {
            _name = seller.Name;
            if (seller.Plans != null)
            {
                foreach (var item in seller.Plans)
                    _items.Add(new PlanItemRow(item));
            }
        }

        public string Name
        {
            get { return _name; }
        }

        public IList<PlanItemRow> Items
        {
            get { return _items; }
        }
    }

    /// <summary>
    /// One plan item of a seller, values formatted by its data type.
    /// </summary>
    public class PlanItemRow
    {
        private readonly string _name;
        private readonly string _plan;
        private readonly string _fact;
        private readonly bool _isMet;

        public PlanItemRow(SalesReportPlanItem item)
        {
            _name = item.Name;
            _plan = Formatters.FormatMoney(item.Plan, item.DataType);
            _fact = Formatters.FormatMoney(item.Fact, item.DataType);
            _isMet = item.Fact >= item.Plan;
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
        /// True when the fact reaches the plan.
        /// </summary>
        public bool IsMet
        {
            get { return _isMet; }
        }
    }
}
