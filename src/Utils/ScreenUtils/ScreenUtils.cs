namespace VelsaRo.GuiPart.Utils.ScreenUtils
{
    public static class ScreenUtils
    {
        /// <summary>
        /// Width of the main window when it was first shown; set by the main window.
        /// </summary>
        public static double InitialWindowWidth { get; set; }
    }
}
