/*
 * Event data that carries a key-press string, stored unchanged.
 */
namespace VelsaRo.GuiPart.EventBus.EventData
{
  internal class KeyPressEvent : BaseEventData
  {
    private readonly string _evt;

    public KeyPressEvent(string evt)
    {
      _evt = evt;
    }

    public string Event => _evt;

  }
}
