namespace VelsaRo.Core.Gui.Modes
{
    public class SlaveMode : BaseMode
    {
        /// <summary>
        /// Each mode subclass returns its own fixed name; MasterMode returns "master".
        /// </summary>
        protected override string Name
        {
            get { return "slave"; }
        }
    }
}
