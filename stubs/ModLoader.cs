// Stand-in for the game's mod loader (global namespace): the plug-in interface, the mod config with the list that
// the loader shows, the entries that a mod adds to the game's options menu, and the game's locale as the loader
// reads it. The host sets the locale; the rest is filled by the mod.
using System;
using System.Collections.Generic;
using System.Globalization;

public interface IMod
{
    void Init(ModManifest manifest);
    void OnEnable();
    void OnDisable();
}

public sealed class ModManifest
{
    public string ID { get; set; }
    public string Name { get; set; }
}

public sealed class ModConfig
{
    private static readonly Dictionary<string, ModConfig> Configs = new Dictionary<string, ModConfig>();

    // The loader's config list, in the order the mod defined the entries.
    public readonly List<ConfigEntry> Entries = new List<ConfigEntry>();

    public static ModConfig For(string modId)
    {
        if (!Configs.TryGetValue(modId, out ModConfig config))
        {
            config = new ModConfig();
            Configs.Add(modId, config);
        }

        return config;
    }

    public ConfigEntry<bool> Define(string key, bool defaultValue, string section, Func<string> label, Func<string> hint = null)
    {
        return Add(new ConfigEntry<bool>(key, defaultValue, section, label, hint));
    }

    public ConfigEntry<int> Define(string key, int defaultValue, string section, Func<string> label, int min, int max, Func<string> hint = null)
    {
        return Add(new ConfigEntry<int>(key, defaultValue, section, label, hint) { Min = min, Max = max });
    }

    public ConfigEntry<string> Define(string key, string defaultValue, string section, Func<string> label, IList<string> allowedValues, Func<string> hint = null)
    {
        return Add(new ConfigEntry<string>(key, defaultValue, section, label, hint) { AllowedValues = allowedValues });
    }

    private ConfigEntry<T> Add<T>(ConfigEntry<T> entry)
    {
        // A mod loaded again defines its keys again; the new entry takes the old one's place.
        Entries.RemoveAll(e => e.Key == entry.Key);
        Entries.Add(entry);
        return entry;
    }
}

// What the loader's config list shows of an entry, whatever its type.
public abstract class ConfigEntry
{
    protected ConfigEntry(string key, string section, Func<string> label, Func<string> hint)
    {
        Key = key;
        Section = section;
        Label = label;
        Hint = hint;
    }

    public string Key { get; }
    public string Section { get; }
    public Func<string> Label { get; }
    public Func<string> Hint { get; }
    public int Min { get; set; }
    public int Max { get; set; }
    public IList<string> AllowedValues { get; set; }
    public abstract object BoxedValue { get; }

    // As the player types it into the config list. Neither checked nor clamped: the mod does that.
    public abstract void SetText(string text);
}

public sealed class ConfigEntry<T> : ConfigEntry
{
    public ConfigEntry(string key, T defaultValue, string section, Func<string> label, Func<string> hint)
        : base(key, section, label, hint)
    {
        Value = defaultValue;
    }

    // The old value, then the new one.
    public event Action<T, T> OnChanged;

    public T Value { get; private set; }
    public override object BoxedValue => Value;

    public void Set(T value)
    {
        if (EqualityComparer<T>.Default.Equals(Value, value)) return;
        T old = Value;
        Value = value;
        OnChanged?.Invoke(old, value);
    }

    public override void SetText(string text) => Set((T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture));
}

// The entries that mods add to the game's options menu, per mod and in the order they were added.
public static class ModHelper
{
    private static readonly Dictionary<string, List<GameOptionSection>> Sections = new Dictionary<string, List<GameOptionSection>>();

    public static IReadOnlyList<GameOptionSection> GameOptionsOf(string modId)
    {
        return Sections.TryGetValue(modId, out List<GameOptionSection> sections) ? sections : new List<GameOptionSection>();
    }

    public static void AddGameOptionSection(string modId, string sectionId, Func<string> title)
    {
        if (!Sections.ContainsKey(modId)) Sections.Add(modId, new List<GameOptionSection>());
        Sections[modId].Add(new GameOptionSection { Id = sectionId, Title = title });
    }

    public static void AddGameOptionToggle(string modId, string sectionId, string optionId, Func<string> label, Func<bool> get, Action<bool> set, Func<string> hint)
    {
        Add(modId, sectionId, new GameOption { Id = optionId, Label = label, Hint = hint, Get = get, Set = set });
    }

    public static void AddGameOptionDropdown(string modId, string sectionId, string optionId, Func<string> label, Func<IList<string>> names, Func<int> selectedIndex, Action<int> select, Func<string> hint)
    {
        Add(modId, sectionId, new GameOption { Id = optionId, Label = label, Hint = hint, Names = names, SelectedIndex = selectedIndex, Select = select });
    }

    public static void RemoveGameOptions(string modId) => Sections.Remove(modId);

    private static void Add(string modId, string sectionId, GameOption option)
    {
        Sections[modId].Find(s => s.Id == sectionId).Options.Add(option);
    }
}

public sealed class GameOptionSection
{
    public string Id;
    public Func<string> Title;
    public readonly List<GameOption> Options = new List<GameOption>();
}

// A toggle has Get and Set; a dropdown has Names, SelectedIndex and Select.
public sealed class GameOption
{
    public string Id;
    public Func<string> Label;
    public Func<string> Hint;
    public Func<bool> Get;
    public Action<bool> Set;
    public Func<IList<string>> Names;
    public Func<int> SelectedIndex;
    public Action<int> Select;
}

public static class LocHelper
{
    // The locale saved in the game's settings (may be null), and the one chosen now in the game's options (may
    // be empty); both set by the host.
    public static string StartupLocale;
    public static string CurrentLocale = "";

    public static string ResolveStartupLocale() => StartupLocale;

    public static string GetCurrentLocaleCode() => CurrentLocale;
}
