namespace VelsaRo.GuiPart.EventBus.EventData
{
  /// <summary>
  /// Событие "сообщить сервиса мониторинга"
  /// </summary>
  internal class MonitoringCommandEvent : BaseEventData
  {
    /// <summary>
    /// Carries no data; the event type alone tells subscribers what to do.
    /// </summary>
    public MonitoringCommandEvent()
    {
    }
  }
}
