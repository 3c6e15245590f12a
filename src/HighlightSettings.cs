/*
 * Defines every config entry for the highlight, and builds a HighlightStyle from their current
 * values. Every entry is watched, so any change increments Revision, which the controller compares
 * with its style's revision to know when to call CreateStyle again. Choice settings store option
 * names, and CreateStyle turns their selected indexes into colours through arrays in the same
 * order. FollowGameLanguage renames the choices when the game language changes, and
 * ShowInGameOptions puts six of the settings into the game's own options menu.
 */
using System;
using UnityEngine;

namespace BuyerHighlight
{
    internal sealed class HighlightSettings
    {
        private const int CyberpunkIndex = 0;    // index of Cyberpunk in the style list; everything else is plain
        private const string GameOptionsSection = "main";

        private static readonly Color CyanColor = new Color32(0, 240, 255, 255);
        private static readonly Color MagentaColor = new Color32(255, 40, 200, 255);
        private static readonly Color NeonGreenColor = new Color32(57, 255, 100, 255);
        private static readonly Color YellowColor = new Color32(255, 230, 0, 255);
        private static readonly Color BlueColor = new Color32(60, 120, 255, 255);
        private static readonly Color RedColor = new Color32(255, 40, 70, 255);
        private static readonly Color OrangeColor = new Color32(255, 140, 0, 255);
        private static readonly Color PurpleColor = new Color32(170, 60, 255, 255);
        private static readonly Color WhiteColor = new Color32(255, 255, 255, 255);

        // In the order of the wanted-colour choices; the last choice, custom RGB, has no entry here.
        private static readonly Color[] WantedColors =
        {
            CyanColor, MagentaColor, NeonGreenColor, YellowColor, BlueColor, RedColor, OrangeColor, WhiteColor,
        };

        // In the order of the accent choices; the last choice, same as frame, has no entry here.
        private static readonly Color[] AccentColors =
        {
            MagentaColor, CyanColor, NeonGreenColor, YellowColor, WhiteColor,
        };

        /// <summary>
        /// Indexed by the contraband choice's selected index, so its order must match the options
        /// given to contrabandColor.
        /// </summary>
        private static readonly Color[] ContrabandColors =
        {
            RedColor, OrangeColor, YellowColor, MagentaColor, PurpleColor, NeonGreenColor, CyanColor, BlueColor, WhiteColor,
        };

        // The same order as the contraband list, with orange and red swapped.
        private static readonly Color[] StolenColors =
        {
            OrangeColor, RedColor, YellowColor, MagentaColor, PurpleColor, NeonGreenColor, CyanColor, BlueColor, WhiteColor,
        };

        /// <summary>
        /// The constructor watches each of these entries, so any change to one of them increments
        /// Revision.
        /// </summary>
        private readonly ConfigEntry<bool> enabled;
        private readonly ConfigEntry<bool> respectBudget;
        private readonly ConfigEntry<bool> markContainers;
        private readonly ConfigEntry<int> opacity;
        private readonly ConfigEntry<int> thickness;
        private readonly ConfigEntry<bool> glow;
        private readonly ConfigEntry<bool> chaser;
        private readonly ConfigEntry<bool> glitch;
        private readonly ConfigEntry<bool> pulse;
        private readonly ConfigEntry<int> customRed;
        private readonly ConfigEntry<int> customGreen;
        private readonly ConfigEntry<int> customBlue;
        /// <summary>
        /// RiskDisplay is this choice's index cast to the enum, so these options must stay in the
        /// enum's order.
        /// </summary>
        private readonly ChoiceSetting riskDisplay = new ChoiceSetting(Texts.WhenInspectionDue, Texts.Always, Texts.Off);
        private readonly ChoiceSetting contrabandColor = new ChoiceSetting(Texts.Red, Texts.Orange, Texts.Yellow, Texts.Magenta, Texts.Purple, Texts.NeonGreen, Texts.Cyan, Texts.Blue, Texts.White);
        private readonly ChoiceSetting stolenColor = new ChoiceSetting(Texts.Orange, Texts.Red, Texts.Yellow, Texts.Magenta, Texts.Purple, Texts.NeonGreen, Texts.Cyan, Texts.Blue, Texts.White);
        private readonly ChoiceSetting style = new ChoiceSetting(Texts.Cyberpunk, Texts.Plain);
        /// <summary>
        /// This has nine options but WantedColors has eight entries, so selecting the ninth, custom
        /// RGB, leads ResolveWantedColor to the custom channels.
        /// </summary>
        private readonly ChoiceSetting wantedColor = new ChoiceSetting(Texts.Cyan, Texts.Magenta, Texts.NeonGreen, Texts.Yellow, Texts.Blue, Texts.Red, Texts.Orange, Texts.White, Texts.CustomRgb);
        /// <summary>
        /// This has six options but AccentColors has five entries, so selecting the sixth makes the
        /// accent follow the frame.
        /// </summary>
        private readonly ChoiceSetting accentColor = new ChoiceSetting(Texts.Magenta, Texts.Cyan, Texts.NeonGreen, Texts.Yellow, Texts.White, Texts.SameAsFrame);

        public int Revision { get; private set; }

        public bool IsEnabled => enabled.Value;

        public bool RespectsBudget => respectBudget.Value;

        public bool MarksContainers => markContainers.Value;

        public RiskDisplay RiskDisplay => (RiskDisplay)riskDisplay.SelectedIndex;

        public HighlightSettings(ModConfig config)
        {
            // Section names are picked once here in the current language, while labels and hints
            // are passed through Translations.Live.
            string generalSection = Translations.Pick(Texts.SectionGeneral);
            string inspectionSection = Translations.Pick(Texts.SectionInspection);
            string lookSection = Translations.Pick(Texts.SectionLook);
            string effectsSection = Translations.Pick(Texts.SectionEffects);
            string customColorSection = Translations.Pick(Texts.SectionCustomColor);

            enabled = config.Define("enabled", true, generalSection, Translations.Live(Texts.MarkWanted), Translations.Live(Texts.MarkWantedHint));
            respectBudget = config.Define("respectBudget", true, generalSection, Translations.Live(Texts.OnlyInBudget), Translations.Live(Texts.OnlyInBudgetHint));
            markContainers = config.Define("markContainers", true, generalSection, Translations.Live(Texts.MarkContainers), Translations.Live(Texts.MarkContainersHint));
            Watch(riskDisplay.Define(config, "riskDisplay", inspectionSection, Texts.MarkRisk, Texts.MarkRiskHint));
            Watch(contrabandColor.Define(config, "contrabandColor", inspectionSection, Texts.ContrabandColor));
            Watch(stolenColor.Define(config, "stolenColor", inspectionSection, Texts.StolenColor));
            Watch(style.Define(config, "style", lookSection, Texts.Style, Texts.StyleHint));
            Watch(wantedColor.Define(config, "color", lookSection, Texts.WantedColor, Texts.WantedColorHint));
            Watch(accentColor.Define(config, "accent", lookSection, Texts.AccentColor, Texts.AccentColorHint));
            // The range is 10 to 100, and CreateStyle clamps the value to it again.
            opacity = config.Define("opacity", 100, lookSection, Translations.Live(Texts.Opacity), 10, 100);
            thickness = config.Define("frameThickness", 1, lookSection, Translations.Live(Texts.Thickness), 1, 4, Translations.Live(Texts.ThicknessHint));
            glow = config.Define("glow", true, effectsSection, Translations.Live(Texts.Glow));
            chaser = config.Define("chaser", true, effectsSection, Translations.Live(Texts.Chaser));
            glitch = config.Define("glitch", true, effectsSection, Translations.Live(Texts.GlitchFlicker));
            pulse = config.Define("pulse", false, effectsSection, Translations.Live(Texts.Pulse));
            // Each channel is limited to 0 to 255 here and clamped again by ToByte.
            customRed = config.Define("customR", 0, customColorSection, Translations.Live(Texts.Red), 0, 255);
            customGreen = config.Define("customG", 255, customColorSection, Translations.Live(Texts.Green), 0, 255);
            customBlue = config.Define("customB", 240, customColorSection, Translations.Live(Texts.Blue), 0, 255);

            Watch(enabled);
            Watch(respectBudget);
            Watch(markContainers);
            Watch(opacity);
            Watch(thickness);
            Watch(glow);
            Watch(chaser);
            Watch(glitch);
            Watch(pulse);
            Watch(customRed);
            Watch(customGreen);
            Watch(customBlue);
        }

        /// <summary>
        /// Only these three toggles and three dropdowns appear in the game's options; the other
        /// settings exist only in the config.
        /// </summary>
        public void ShowInGameOptions(string modId, string modName)
        {
            ModHelper.AddGameOptionSection(modId, GameOptionsSection, () => modName);
            AddGameOptionToggle(modId, enabled, Texts.MarkWanted, Texts.MarkWantedHint);
            AddGameOptionToggle(modId, respectBudget, Texts.OnlyInBudget, Texts.OnlyInBudgetHint);
            AddGameOptionToggle(modId, markContainers, Texts.MarkContainers, Texts.MarkContainersHint);
            AddGameOptionDropdown(modId, "riskDisplay", riskDisplay, Texts.MarkRisk, Texts.MarkRiskHint);
            AddGameOptionDropdown(modId, "style", style, Texts.Style, Texts.StyleHint);
            AddGameOptionDropdown(modId, "color", wantedColor, Texts.WantedColor, Texts.WantedColorHint);
        }

        private static void AddGameOptionToggle(string modId, ConfigEntry<bool> entry, string[] label, string[] hint)
        {
            ModHelper.AddGameOptionToggle(modId, GameOptionsSection, entry.Key, Translations.Live(label), () => entry.Value, entry.Set, Translations.Live(hint));
        }

        private static void AddGameOptionDropdown(string modId, string optionId, ChoiceSetting choice, string[] label, string[] hint)
        {
            // The names and index are read through lambdas, so the dropdown shows the names of the
            // current language after a rename.
            ModHelper.AddGameOptionDropdown(modId, GameOptionsSection, optionId, Translations.Live(label), () => choice.ShownNames, () => choice.SelectedIndex, choice.Select, Translations.Live(hint));
        }

        // When the game's language has changed, the choices are renamed into it, keeping what was selected.
        public void FollowGameLanguage()
        {
            // When Translations.FollowGameLanguage returns false, no choice is renamed.
            if (!Translations.FollowGameLanguage())
            {
                return;
            }

            // Each call reads its selected index before renaming and then stores the name at that
            // index in the new language.
            riskDisplay.ApplyCurrentLanguage();
            contrabandColor.ApplyCurrentLanguage();
            stolenColor.ApplyCurrentLanguage();
            style.ApplyCurrentLanguage();
            wantedColor.ApplyCurrentLanguage();
            accentColor.ApplyCurrentLanguage();
        }

        public HighlightStyle CreateStyle()
        {
            // For example, index 5 (same as frame) gives AccentColors[4] as a placeholder and sets
            // AccentFollowsFrame, while index 2 gives neon green and leaves it false.
            int accent = accentColor.SelectedIndex;
            return new HighlightStyle
            {
                WantedColor = ResolveWantedColor(),
                ContrabandColor = ContrabandColors[contrabandColor.SelectedIndex],
                StolenColor = StolenColors[stolenColor.SelectedIndex],
                AccentColor = AccentColors[Math.Min(accent, AccentColors.Length - 1)],
                AccentFollowsFrame = accent >= AccentColors.Length,
                Opacity = Mathf.Clamp(opacity.Value, 10, 100) / 100f,
                ThicknessInGamePixels = Mathf.Clamp(thickness.Value, 1, 4),
                IsCyberpunk = style.SelectedIndex == CyberpunkIndex,
                ShowGlow = glow.Value,
                ShowChaser = chaser.Value,
                ShowGlitch = glitch.Value,
                ShowPulse = pulse.Value,
                Revision = Revision,
            };
        }

        private void Watch<T>(ConfigEntry<T> entry)
        {
            // Any change adds one, whichever entry changed.
            entry.OnChanged += delegate { Revision++; };
        }

        private Color ResolveWantedColor()
        {
            // For example, index 8 (custom RGB) is past the eight listed colours and builds the
            // colour from the three custom channels with full alpha.
            int selected = wantedColor.SelectedIndex;
            if (selected < WantedColors.Length)
            {
                return WantedColors[selected];
            }

            return new Color32(ToByte(customRed.Value), ToByte(customGreen.Value), ToByte(customBlue.Value), 255);
        }

        private static byte ToByte(int value)
        {
            return (byte)Mathf.Clamp(value, 0, 255);
        }
    }
}
