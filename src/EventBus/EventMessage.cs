/*
 * Carries an EventType and optional BaseEventData through the event bus; both fields are readonly,
 * so a message never changes after construction.
 */
using VelsaRo.GuiPart.EventBus.EventData;
using System;

namespace VelsaRo.GuiPart.EventBus
{
  /// <summary>
  /// @class Класс события для системы событий
  /// </summary>
  public class EventMessage : EventArgs
  {
    private readonly EventType _eventType;
    private readonly BaseEventData _data;

    /// <summary>
    /// Copies the type and the Data reference, so the clone shares the same event data object.
    /// </summary>
    public EventMessage(EventMessage d)
    {
      this._eventType = d.Type;
      this._data = d.Data;
    }

    public EventMessage(EventType eventType) : this(eventType, null)
    {
    }

    public EventMessage(EventType eventType, BaseEventData data)
    {
      this._eventType = eventType;
      this._data = data;
    }

    public EventType Type => _eventType;
    public BaseEventData Data => _data;
  }
}
