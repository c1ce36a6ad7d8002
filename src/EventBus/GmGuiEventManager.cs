namespace VelsaRo.GuiPart.EventBus
{
  /// <summary>
  /// Менеджкер событий внутренней системы событий
  /// </summary>
  internal static class GmGuiEventManager
  {
    /// <summary>
    /// Экзкмпляр системы событий
    /// </summary>
    public static readonly IPublisher Publisher = new Publisher();
  }
}
