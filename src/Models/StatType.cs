namespace VelsaRo.GuiPart.Models
{
    /// <summary>
    /// Тип статистики
    /// </summary>
    public enum StatType
    {
        /// <summary>
        /// Годовая статистика
        /// </summary>
        Yearly,
        
        /// <summary>
        /// Месячная статистика
        /// </summary>
        Monthly,
        
        /// <summary>
        /// Недельная статистика
        /// </summary>
        Weekly,
        
        /// <summary>
        /// Дневная статистика
        /// </summary>
        Daily,
        
        /// <summary>
        /// Часовая статистика
        /// </summary>
        Hourly
    }
}
