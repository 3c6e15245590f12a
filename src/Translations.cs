using System;
using UnityEngine;

namespace BuyerHighlight
{
	// Which language the window is currently shown in.
	//
	// The choice is made from the game's own saved language. If the player then picks
	// a different language in the game's Options menu, the window can follow along.
	// A language that is not translated falls back to English.
	internal static class Translations
	{
		private static readonly string[] LanguageCodes = new string[] { "en", "de", "fr", "es", "ru", "pl", "ja", "zh" };

		public static int CurrentLanguage { get; private set; }

		// Reads the game's saved language.
		public static void UseStartupLanguage()
		{
			// A null startup locale, or one not in LanguageCodes, gives 0, which is English.
			CurrentLanguage = FindLanguage(LocHelper.ResolveStartupLocale());
		}

		// Follows a language change made in the game's own Options menu. Returns whether
		// the language changed, so the caller can redraw its labels.
		public static bool FollowGameLanguage()
		{
			string gameCode = LocHelper.GetCurrentLocaleCode();
			if (String.IsNullOrEmpty(gameCode))
			{
				// Unlike startup, an empty code keeps the current language instead of dropping
				// back to English.
				return false;
			}
			int language = FindLanguage(gameCode);
			if (language == CurrentLanguage)
			{
				return false;
			}
			CurrentLanguage = language;
			return true;
		}

		public static string Pick(string[] translations)
		{
			return translations[CurrentLanguage];
		}

		public static Func<string> Live(string[] translations)
		{
			// The lambda reads CurrentLanguage on every call, so a bound label shows the new
			// language after a change.
			return () => Pick(translations);
		}

		private static int FindLanguage(string code)
		{
			if (code == null)
			{
				return 0;
			}
			for (int i = 0; i < LanguageCodes.Length; i++)
			{
				// Prefix match: "zh-CN" gives 7, "de-AT" gives 1, "pt-BR" matches nothing and
				// gives 0.
				if (code.StartsWith(LanguageCodes[i], StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
			}
			return 0;
		}
	}
}
