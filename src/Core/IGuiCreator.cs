namespace VelsaRo.Core
{
    public interface IGuiCreator
    {
        /// <summary>
        /// Creates and shows the main window.
        /// </summary>
        void CreateGui();
    }
}
