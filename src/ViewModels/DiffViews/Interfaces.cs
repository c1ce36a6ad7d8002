namespace VelsaRo.GuiPart.ViewModels.DiffViews
{
    // Общий интерфейс для KPI виджета
    public interface IKpiViewModel
    {
        /// <summary>
        /// Called to make the widget reload its data from KPI sources; the interface does not say
        /// whether it runs on the UI thread.
        /// </summary>
        void UpdateFromKpi();
        bool IsVisible { get; }
    }

    // Общий интерфейс для виджета планов
    public interface IPlanViewModel
    {
        /// <summary>
        /// Refreshes plan data; callers may skip hidden widgets using IsVisible.
        /// </summary>
        void UpdateFromPlans();
        bool IsVisible { get; }
    }

    // Общий интерфейс для виджета рейтинга торговых точек
    public interface IRatingTradeViewModel
    {
        void UpdateFromTradePoints();
        bool IsVisible { get; }
    }
}
