using System;

namespace VelsaRo.GuiPart.EventBus
{
  /// <summary>
  /// Канал данных системы событий
  /// </summary>
  public interface IPublisher
  {
    event EventHandler<EventMessage> DataPublisher;

    void PublishData(EventMessage data);
  }
}
