using VelsaRo.Core.Common;

namespace VelsaRo.GuiPart.Utils
{
    /// <summary>
    /// Records what the user does on screen in the log, with the tag "Analytics".
    /// </summary>
    public static class Analytics
    {
        public static void LogClick(string name, string page)
        {
            Log.Info("Analytics", "click " + name + " on " + page);
        }

        public static void LogScroll(string page, int offset)
        {
            Log.Info("Analytics", "scroll " + page + " to " + offset);
        }

        public static void LogPageView(string page)
        {
            Log.Info("Analytics", "view " + page);
        }
    }
}
