namespace VelsaRo.Core
{
    /// <summary>
    /// Passes what the core receives on to the GUI.
    /// </summary>
    public interface IDataExchanger
    {
        /// <summary>
        /// The monitoring server asked to refresh the data on screen.
        /// </summary>
        void MonitoringCommand();
    }
}
