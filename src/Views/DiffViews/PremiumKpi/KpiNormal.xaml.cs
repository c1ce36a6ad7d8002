using System.Windows.Controls;

namespace VelsaRo.GuiPart.Views.DiffViews.PremiumKpi
{
    /// <summary>
    /// KPI tables for every period; the DataContext (a KpiNormalViewModel) is created in XAML.
    /// </summary>
    public partial class KpiNormal : UserControl
    {
        /// <summary>
        /// The width caps the control at the window's initial width; zero or less leaves it
        /// unbounded.
        /// </summary>
        public KpiNormal(double width)
        {
            InitializeComponent();
            if (width > 0)
                MaxWidth = width;
        }
    }
}
