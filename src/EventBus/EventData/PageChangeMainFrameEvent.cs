/*
 * Event data holding an EnumMainPages value, fixed at construction and read through Page.
 */
namespace VelsaRo.GuiPart.EventBus.EventData
{
  internal class PageChangeMainFrameEvent : BaseEventData
  {
    private readonly EnumMainPages _page;

    public PageChangeMainFrameEvent(EnumMainPages page)
    {

      _page = page;
    }
    
    public EnumMainPages Page => _page;
  }
}
