namespace VelsaRo.Core.Keyboard
{
    /// <summary>
    /// Key event strings carried by KeyPress events.
    /// </summary>
    public static class KeyActions
    {
        /// <summary>Tab: next header page.</summary>
        public const string KEY_TABNEXT = "KEY_TABNEXT";

        /// <summary>Shift+Tab: previous header page.</summary>
        public const string KEY_TABPREV = "KEY_TABPREV";

        /// <summary>Up arrow: scroll one line up.</summary>
        public const string KEY_SCROLLUP = "KEY_SCROLLUP";

        /// <summary>Down arrow: scroll one line down.</summary>
        public const string KEY_SCROLLDOWN = "KEY_SCROLLDOWN";

        /// <summary>Page Up: scroll one page up.</summary>
        public const string KEY_PAGEUP = "KEY_PAGEUP";

        /// <summary>Page Down: scroll one page down.</summary>
        public const string KEY_PAGEDOWN = "KEY_PAGEDOWN";
    }
}
