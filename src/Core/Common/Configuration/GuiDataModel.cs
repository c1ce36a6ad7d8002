using System.Collections.Generic;

namespace VelsaRo.Core.Common.Configuration
{
    /// <summary>
    /// The "gui" section of config.json; a mode section may override any of these keys.
    /// </summary>
    public class GuiDataModel
    {
        public enum AutomateScreensEnum
        {
            Kpi,
            Plans,
            RatingTrade
        }

        /// <summary>
        /// Culture name such as "ru_ru"; empty means the language sent by the backend.
        /// </summary>
        public string Lang { get; set; }

        public bool FullScreen { get; set; }

        /// <summary>
        /// Unattended mode: dark theme, no header, screens rotated from AutomateScreens.
        /// </summary>
        public bool Automate { get; set; }

        /// <summary>
        /// Seconds between rotation steps in Automate mode; 0 turns rotation off.
        /// </summary>
        public int Autorotate { get; set; }

        /// <summary>
        /// Screens rotated in Automate mode, in order; the rotation takes the head and puts it back
        /// at the tail.
        /// </summary>
        public Queue<AutomateScreensEnum> AutomateScreens { get; set; } = new Queue<AutomateScreensEnum>();

        public bool Sellers { get; set; }

        public bool Tradepoints { get; set; }
    }
}
