using System.Collections.Generic;
using GiftomanApi.Models;
using GiftomanApi.Models.Responses.SalesReport;
using VelsaRo.GuiPart.Utils;
using VelsaRo.GuiPart.ViewModels.DiffViews;

namespace VelsaRo.GuiPart.ViewModels.Submodels
{
    /// <summary>
    /// Trade-point rating as a list of rows in the order the backend ranked them.
    /// </summary>
    public class RatingTradeViewModel : BaseViewModel, IRatingTradeViewModel
    {
        private List<RatingTradeRow> _rows = new List<RatingTradeRow>();

        public RatingTradeViewModel()
        {
            UpdateFromTradePoints();
        }

        /// <summary>
        /// Rebuilds the rows from DataStore.TradePoints.
        /// </summary>
        public void UpdateFromTradePoints()
        {
            var rows = new List<RatingTradeRow>();
            var tradePoints = DataStore.TradePoints;
            if (tradePoints != null && tradePoints.TradePoints != null)
            {
                foreach (var point in tradePoints.TradePoints)
                    rows.Add(new RatingTradeRow(point));
            }
            _rows = rows;

            NotifyPropertyChanged("Rows");
            NotifyPropertyChanged("IsVisible");
        }

        public IList<RatingTradeRow> Rows
        {
            get { return _rows; }
        }

        /// <summary>
        /// True when there is at least one trade point to show.
        /// </summary>
        public bool IsVisible
        {
            get { return _rows.Count > 0; }
        }
    }

    /// <summary>
    /// One trade point: place, name and the sum as money.
    /// </summary>
    public class RatingTradeRow
    {
        private readonly int _place;
        private readonly string _name;
        private readonly string _sum;

        public RatingTradeRow(SalesReportTradePoint point)
        {
            _place = point.Place;
            _name = point.Name;
            _sum = Formatters.FormatMoney(point.Sum, GmDataType.Print);
        }

        public int Place
        {
            get { return _place; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string Sum
        {
            get { return _sum; }
        }
    }
}
