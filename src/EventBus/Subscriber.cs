namespace VelsaRo.GuiPart.EventBus
{
  /// <summary>
  /// Подписчик на системы событий
  /// </summary>
  public class Subscriber
  {
    private IPublisher _publisher;

    /// <summary>
    /// Сообщать о полученных сообщениях из системы событий
    /// </summary>
    public IPublisher Publisher { get => _publisher; private set => _publisher = value; }

    /// <summary>
    /// Конструктор с инициализацией
    /// </summary>
    public Subscriber()
    {
      // Every subscriber shares the one global publisher, so all screens see the same messages.
      Publisher = GmGuiEventManager.Publisher;
    }
  }
}
