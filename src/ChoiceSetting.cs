using System;
using System.Collections.Generic;

namespace BuyerHighlight
{
    // A set of options stored by their shown names. When the game switches language, the names are filled in again
    // and the stored choice is rewritten to keep the same option.
    internal sealed class ChoiceSetting
    {
        /// <summary>
        /// Each inner array holds one option's name in every language; Translations.Pick chooses
        /// the one shown.
        /// </summary>
        private readonly string[][] options;
        private readonly string[] shownNames;
        private ConfigEntry<string> entry;

        public ChoiceSetting(params string[][] options)
        {
            this.options = options;
            shownNames = new string[options.Length];
            FillShownNames();
        }

        /// <summary>
        /// A stored name that matches no shown name falls back to the first option.
        /// </summary>
        public int SelectedIndex => Math.Max(0, Array.IndexOf(shownNames, entry.Value));

        public IList<string> ShownNames => shownNames;

        /// <summary>
        /// The shown names array is passed as the allowed values and is refilled in place on a
        /// language change.
        /// </summary>
        public ConfigEntry<string> Define(ModConfig config, string key, string section, string[] label, string[] hint = null)
        {
            entry = config.Define(key, shownNames[0], section, Translations.Live(label), shownNames, hint != null ? Translations.Live(hint) : null);
            return entry;
        }

        public void Select(int index)
        {
            // An index out of range is ignored, leaving the stored choice as it was.
            if (index >= 0 && index < shownNames.Length)
            {
                entry.Set(shownNames[index]);
            }
        }

        public void ApplyCurrentLanguage()
        {
            // Read before refilling, because the stored name is still in the old language and
            // would match nothing afterwards.
            int selected = SelectedIndex;
            FillShownNames();
            entry.Set(shownNames[selected]);
        }

        private void FillShownNames()
        {
            for (int i = 0; i < options.Length; i++)
            {
                shownNames[i] = Translations.Pick(options[i]);
            }
        }
    }
}
