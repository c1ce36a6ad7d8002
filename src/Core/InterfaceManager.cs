namespace VelsaRo.Core
{
    /// <summary>
    /// The implementations the core calls into; the application sets them before starting the
    /// Service.
    /// </summary>
    public static class InterfaceManager
    {
        public static IPlatformCore Core { get; set; }

        public static IDataExchanger DataExchanger { get; set; }

        public static IGuiCreator GuiCreator { get; set; }
    }
}
