using System;

namespace VelsaRo.GuiPart.EventBus
{
  /// <summary>
  /// (EN) @class <c>Publisher</c> This class publishes event messages to all subscribers
  /// of the data channel.
  ///
  /// (RU) @class <c>Publisher</c> Этот класс отправляет сообщения событий всем подписчикам
  /// канала данных.
  /// </summary>
  public class Publisher : IPublisher
  {
    /// <summary>
    /// (EN) @event <c>DataPublisher</c> Data publish channel. Using for publish any type of data.
    ///
    /// (RU) @event <c>DataPublisher</c> Этот канал используется дла отправки любого типа данных.
    /// </summary>
    public event EventHandler<EventMessage> DataPublisher;

    /// <summary>
    /// (EN) @method <c>OnDataPublisher</c> Event trigger for data publish channel.
    ///
    /// (RU) @event <c>OnDataPublisher</c> Обработчик события данных.
    /// </summary>
    /// <param name="args"></param>
    private void OnDataPublisher(EventMessage args)
    {
      // Handlers run synchronously on the publishing thread; with no subscribers the message is
      // dropped.
      DataPublisher?.Invoke(this, args);
    }

    /// <summary>
    /// (EN) @method <c>PublishData</c> Public method for publish a copy of the message in Data Channel.
    /// 
    /// (RU) @event <c>PublishData</c> Метод для отправки копии сообщения в канал данных.
    /// </summary>
    /// <param name="data">Данные события</param>
    public void PublishData(EventMessage data)
    {
      // Each publish hands out a new EventMessage, so a handler cannot swap type or data for
      // handlers run after it.
      var messageClone = new EventMessage(data);
      OnDataPublisher(messageClone);
    }
  }
}
