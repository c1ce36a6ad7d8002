namespace VelsaRo.Core.Gui.Modes
{
    public class MasterMode : BaseMode
    {
        /// <summary>
        /// The tests load this mode's settings from Config.Modes["master"].
        /// </summary>
        protected override string Name
        {
            get { return "master"; }
        }
    }
}
