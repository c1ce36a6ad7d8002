namespace VelsaRo.GuiPart.EventBus.EventData
{
  /// <summary>
  /// (EN) @class <c>BaseEventData</c> Base class for all type of event data. All event data classes need
  /// extend this class.
  /// 
  /// (RU) @class <c>BaseEventData</c> Базовый класс для всех типов событий. Все классы событий должны
  /// наследоваться от этого класса.
  /// </summary>
  public class BaseEventData
  {
    /// <summary>
    /// (EN) @method <c>BaseEventData</c> Constructor for this class.
    ///
    /// (RU) @method <c>BaseEventData</c> Конструктор для этого класса.
    /// </summary>
    public BaseEventData()
    {
    }
  }
}
