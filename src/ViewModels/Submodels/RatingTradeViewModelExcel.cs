/*
 * Turns DataStore.TradePoints into table rows: each trade point becomes an ExcellentRowModel with
 * a cell under each of three column keys, and the sum is formatted as money. The constructor runs
 * the first build, and each later rebuild raises change notices for Rows and IsVisible so bindings
 * read both again.
 */
using System.Collections.Generic;
using GiftomanApi.Models;
using VelsaRo.GuiPart.Utils;
using VelsaRo.GuiPart.ViewModels.DiffViews;

namespace VelsaRo.GuiPart.ViewModels.Submodels
{
    /// <summary>
    /// Trade-point rating as rows of ExcellentModel cells under the columns "Place", "Name" and
    /// "Sum".
    /// </summary>
    public class RatingTradeViewModelExcel : BaseViewModel, IRatingTradeViewModel
    {
        /// <summary>
        /// These are the only keys each row sets; reading a row under any other name throws
        /// KeyNotFoundException.
        /// </summary>
        public const string ColumnPlace = "Place";
        public const string ColumnName = "Name";
        public const string ColumnSum = "Sum";

        private List<ExcellentRowModel> _rows = new List<ExcellentRowModel>();

        public RatingTradeViewModelExcel()
        {
            UpdateFromTradePoints();
        }

        /// <summary>
        /// Rebuilds the rows from DataStore.TradePoints.
        /// </summary>
        public void UpdateFromTradePoints()
        {
            // The list is filled first and assigned at the end. A null store or null TradePoints
            // leaves it empty, so IsVisible turns false.
            var rows = new List<ExcellentRowModel>();
            var tradePoints = DataStore.TradePoints;
            if (tradePoints != null && tradePoints.TradePoints != null)
            {
                foreach (var point in tradePoints.TradePoints)
                {
                    var row = new ExcellentRowModel();
                    row[ColumnPlace] = new ExcellentModel(point.Place.ToString());
                    row[ColumnName] = new ExcellentModel(point.Name);
                    row[ColumnSum] = new ExcellentModel(Formatters.FormatMoney(point.Sum, GmDataType.Print));
                    rows.Add(row);
                }
            }
            _rows = rows;

            NotifyPropertyChanged("Rows");
            NotifyPropertyChanged("IsVisible");
        }

        public IList<ExcellentRowModel> Rows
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
}
