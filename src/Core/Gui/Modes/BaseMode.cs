using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VelsaRo.Core.Common;
using VelsaRo.Core.Common.Configuration;

namespace VelsaRo.Core.Gui.Modes
{
    /// <summary>
    /// The general mode of the POS, as the backend's profile names it.
    /// </summary>
    public abstract class BaseMode
    {
        /// <summary>
        /// Name of the mode, also the name of its section under "modes" in config.json.
        /// </summary>
        protected abstract string Name { get; }

        /// <summary>
        /// Lays this mode's config section over Config.Gui: keys in the section replace the
        /// values (a list replaces the whole list), keys not in it stay. Without a section
        /// nothing changes.
        /// </summary>
        public void CheckOverridesFromConfig()
        {
            JObject section;
            if (Config.Modes == null || !Config.Modes.TryGetValue(Name, out section) || section == null)
                return;

            JsonConvert.PopulateObject(section.ToString(), Config.Gui, Config.JsonSettings);
            Log.Info("BaseMode", "Config overrides applied: " + Name);
        }
    }
}
