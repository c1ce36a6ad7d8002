using System.Windows.Controls;
using VelsaRo.Core.Keyboard;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;

namespace VelsaRo.GuiPart.Utils.ScreenUtils
{
    public static class UiTools
    {
        /// <summary>
        /// Scrolls the viewer on a scroll-key KeyPress event: a line up or down, or a page up or
        /// down. Any other event is ignored.
        /// </summary>
        public static void HandleSignalScrollviewer(EventMessage e, ScrollViewer scrollViewer)
        {
            if (e.Type != EventType.KeyPress) return;

            var keyPress = e.Data as KeyPressEvent;
            if (keyPress == null) return;

            switch (keyPress.Event)
            {
                case KeyActions.KEY_SCROLLUP:
                    scrollViewer.LineUp();
                    break;
                case KeyActions.KEY_SCROLLDOWN:
                    scrollViewer.LineDown();
                    break;
                case KeyActions.KEY_PAGEUP:
                    scrollViewer.PageUp();
                    break;
                case KeyActions.KEY_PAGEDOWN:
                    scrollViewer.PageDown();
                    break;
            }
        }
    }
}
