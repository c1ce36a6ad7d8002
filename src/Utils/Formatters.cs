using System;
using System.Globalization;
using System.Text;
using GiftomanApi.Models;
using VelsaRo.Core.Common;
using VelsaRo.Properties;

namespace VelsaRo.GuiPart.Utils
{
    /// <summary>
    /// Culture-dependent formatting helpers. All of them share the one culture set by
    /// SwitchCulture, which defaults to Russian.
    /// </summary>
    static class Formatters
    {
        static Formatters()
        {
            SwitchCulture("ru_ru");
        }

        private static CultureInfo _appCulture;
        private static RegionInfo _appRegion;

        /// <summary>
        /// Accepts underscore names, so "ru_ru" becomes "ru-ru". An unknown name falls back to the
        /// current thread culture instead of throwing. The region follows the resulting culture: a
        /// neutral one such as "en" takes the region of its specific culture, and the invariant one
        /// takes the current region.
        /// </summary>
        public static void SwitchCulture(string appCulture)
        {
            appCulture = appCulture.Replace("_", "-");
            try
            {
                _appCulture = new CultureInfo(appCulture);
                Log.Info("Formatters", "Culture set: " + _appCulture.Name);
            }
            catch (Exception e)
            {
                _appCulture = CultureInfo.CurrentCulture;
                Log.Error("Formatters", "SwitchCulture failed: " + e);
            }
            string regionName = CultureInfo.CreateSpecificCulture(_appCulture.Name).Name;
            _appRegion = regionName.Length > 0 ? new RegionInfo(regionName) : RegionInfo.CurrentRegion;
        }

        private static string Reverse(string s)
        {
            char[] charArray = s.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }

        public static string FormatMoney(double number, GmDataType dataType)
        {
            // Amounts over 10000 lose their fraction, so 12345.67 is shown as 12 346.
            if (number > 10000)
                number = Math.Round(number);

            //FormatMoney is a universal function that also formats basic numbers
            if (dataType == GmDataType.Number)
                dataType = GmDataType.Fiscal;

            // Splits on ',', so the culture format must give a comma decimal separator. With no
            // comma, the whole string is the integer part and no fraction is appended.
            string[] numbers = ConvertDouble(number).Split(',');
            string figures = Reverse(numbers[0]);
            string fractness = numbers[numbers.Length - 1];

            var sb = new StringBuilder();
            // Puts a space before every third reversed digit, never before the minus sign. The leading
            // space is trimmed and the text reversed back, so "1234567" becomes "1 234 567".
            for (int i = 0; i < figures.Length; i++)
            {
                if (i % 3 == 0 && figures[i] != '-')
                    sb.Append(' ');
                sb.Append(figures[i]);
            }

            var resultBuilder = new StringBuilder(Reverse(sb.ToString().Trim()));

            if (numbers.Length != 1)
            {
                resultBuilder.Append(',');
                resultBuilder.Append(fractness);
            }

            resultBuilder.Append(AppendFinalSymbol(dataType));

            return resultBuilder.ToString();
        }

        /// <summary>
        /// Fiscal gets no suffix, Print gets the region currency sign, and every other type gets a
        /// percent sign.
        /// </summary>
        private static string AppendFinalSymbol(GmDataType dataType)
        {
            switch (dataType)
            {
                case GmDataType.Fiscal:
                    return "";
                case GmDataType.Print:
                    //if current culture stands for russian federation we're preparing heap of options behind
                    if ("ru".Equals(_appRegion.TwoLetterISORegionName.ToLower()))
                    {
                        // A multi-character Russian currency symbol is shortened to "р.".
                        if (_appRegion.CurrencySymbol.Length > 1)
                            return "р.";
                        else
                            return _appRegion.CurrencySymbol;
                    }
                    else
                        return _appRegion.CurrencySymbol;
                default:
                    return "%";
            }
        }

        public static string FormatRequestTime(DateTime dateTime)
        {
            return String.Format(_appCulture, Strings.Format_RequestDateTime, dateTime);
        }

        public static string FormatRequestDateOnly(DateTime dateTime)
        {
            return String.Format(_appCulture, Strings.Format_RequestDate, dateTime);
        }

        public static string FormatRequestMonth(DateTime dateTime)
        {
            return _appCulture.DateTimeFormat.GetMonthName(dateTime.Month);
        }

        private static string ConvertDouble(double d)
        {
            return String.Format(_appCulture, Strings.Format_Double, d);
        }

        /// <summary>
        /// Hours are the whole hours of the span, days included. Under one hour in total only
        /// minutes are shown.
        /// </summary>
        public static string GetReadableTimespanForShift(TimeSpan ts)
        {
            if (ts.TotalHours < 1)
            {
                return String.Format(_appCulture, Strings.Format_TimespanMinutes, ts.Minutes);
            }
            else
            {
                return String.Format(_appCulture, Strings.Format_TimespanHours, (int)ts.TotalHours, ts.Minutes);
            }
        }
    }

}
