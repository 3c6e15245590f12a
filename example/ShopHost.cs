// The host's part, which the game and its mod loader play in the real shop: it sets up a shop in the game's
// stand-in from a scenario, one command a line, loads the mod through ModEntry as the loader does, runs engine
// frames and prints what the canvas pass built. Usage: dotnet run --project example -- example/shop.txt
//
// Commands (blank lines and lines starting with # are skipped):
//   grid N                     the game's UI cell size
//   locale CODE                before start the game's saved locale, after it a change of language ("-": empty)
//   item NAME ROWS [in=CONTAINER] [price=N] [debug] [TAG or TAG=VALUE ...]
//                              an owned item; ROWS like "##/#." ('#' occupied, '.' free, '/' between rows)
//   destroy NAME, hide NAME, show NAME
//   customer INTENT [budget=N] [wants=TAG,TAG] [away] [done] [security] [officer], or customer none
//   queue INTENT [security] [officer]
//   start, stop                load and enable the mod, disable it
//   frame SECONDS              one engine frame at that unscaled time, then what it drew
//   config [KEY VALUE], options, option ID [INDEX]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BuyerHighlight;
using UnityEngine;
using UnityEngine.UI;

public sealed class ShopHost
{
    public const string ModId = "BuyerHighlight";

    private readonly TextWriter output;
    private readonly List<GameItemElement> items = new List<GameItemElement>();
    private IMod mod;

    public ShopHost(TextWriter output)
    {
        this.output = output;
        // The game's state is static; each host starts from an empty shop.
        EmporiumEntry.Instance = new EmporiumEntry();
        PlayerStore.Instance = new PlayerStore();
        UISettings.current = null;
        LocHelper.StartupLocale = null;
        LocHelper.CurrentLocale = "";
    }

    public static int Main(string[] args)
    {
        try
        {
            new ShopHost(Console.Out).Run(File.ReadAllLines(args[0]));
            return 0;
        }
        catch (InvalidDataException ex)
        {
            Console.Error.WriteLine(ex.Message);
            return 1;
        }
    }

    public void Run(IEnumerable<string> lines)
    {
        int number = 0;
        foreach (string line in lines)
        {
            number++;
            string text = line.Trim();
            if (text.Length == 0 || text.StartsWith("#")) continue;
            try
            {
                Execute(text.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception ex)
            {
                throw new InvalidDataException($"line {number} ({text}): {ex.Message}", ex);
            }
        }
    }

    private void Execute(string[] words)
    {
        switch (words[0])
        {
            case "grid":
                UISettings.current = new UISettings { gridSize = int.Parse(words[1]) };
                break;
            case "locale":
                // Before the mod starts it is the saved locale; after, the player changes the game's language.
                string code = words[1] == "-" ? "" : words[1];
                if (mod == null) LocHelper.StartupLocale = code;
                else LocHelper.CurrentLocale = code;
                break;
            case "item":
                AddItem(words);
                break;
            case "destroy":
                UnityEngine.Object.Destroy(Find(words[1]).gameObject);
                break;
            case "hide":
            case "show":
                Find(words[1]).background.image.enabled = words[0] == "show";
                break;
            case "customer":
                PlayerStore store = PlayerStore.Instance;
                store.currentClientInstance = words[1] == "none" ? null : new ClientInstance { blueprint = Client(words) };
                store.isClientArrived = words[1] != "none" && !words.Contains("away");
                break;
            case "queue":
                PlayerStore.Instance.storeClientManager.clientStack.Add(Client(words));
                break;
            case "start":
                if (mod == null)
                {
                    mod = new ModEntry();
                    mod.Init(new ModManifest { ID = ModId, Name = "Buyer Highlight" });
                }
                mod.OnEnable();
                break;
            case "stop":
                mod.OnDisable();
                break;
            case "frame":
                Engine.RunFrame(float.Parse(words[1], CultureInfo.InvariantCulture));
                PrintHighlights();
                break;
            case "config":
                Configure(words);
                break;
            case "options":
                PrintOptions();
                break;
            case "option":
                UseOption(words);
                break;
            default:
                throw new InvalidDataException("unknown command");
        }
    }

    // item NAME ROWS [in=CONTAINER] [price=N] [debug] [TAG or TAG=VALUE ...]
    private void AddItem(string[] words)
    {
        GameItemElement item = GameItemElement.Create(words[1], new GridShape(words[2]));
        foreach (string word in words.Skip(3))
        {
            string[] pair = word.Split('=', 2);
            if (pair[0] == "in") item.parentInventory = Find(pair[1]).ownInventory;
            else if (pair[0] == "price") item.price = int.Parse(pair[1]);
            else if (word == "debug") item.isDebugMenu = true;
            else item.AddTag(pair[0], pair.Length > 1 ? pair[1] : null);
        }

        items.Add(item);
        EmporiumEntry.Instance.ownedItems.Add(item);
    }

    private GameItemElement Find(string name)
    {
        return items.Find(item => item.gameObject.name == name) ?? throw new InvalidDataException("unknown item " + name);
    }

    // INTENT [budget=N] [wants=TAG,TAG] [away] [done] [security] [officer]; away is the store's, read by the caller.
    private static StoreClient Client(string[] words)
    {
        StoreClient client = new StoreClient { clientIntent = Enum.Parse<StoreClient.ClientIntent>(words[1]) };
        foreach (string word in words.Skip(2))
        {
            string[] pair = word.Split('=', 2);
            switch (pair[0])
            {
                case "budget":
                    client.useClientBudget = true;
                    client.budget = int.Parse(pair[1]);
                    break;
                case "wants":
                    client.wantedTags.AddRange(pair[1].Split(','));
                    break;
                case "done":
                    client.isBusinessComplete = true;
                    break;
                case "security":
                    client.isSecurity = true;
                    break;
                case "officer":
                    client.isSentenceOfficer = true;
                    break;
                case "away":
                    break;
                default:
                    throw new InvalidDataException("unknown client word " + word);
            }
        }

        return client;
    }

    // For each item with the mod's highlight under its middle: the frame, then a line per quad that the canvas pass
    // built, y measured down from the top as in the mod's own rects.
    private void PrintHighlights()
    {
        bool any = false;
        foreach (GameItemElement item in items)
        {
            Transform middle = item.middle.transform;
            for (int i = 0; i < middle.childCount; i++)
            {
                GameObject highlight = middle.GetChild(i).gameObject;
                if (highlight.name != "BuyerHighlight") continue;
                any = true;
                RectTransform frame = (RectTransform)highlight.transform;
                Print($"{item.gameObject.name} {(highlight.activeSelf ? "shown" : "hidden")} {frame.sizeDelta.x}x{frame.sizeDelta.y} offset {frame.anchoredPosition.x}");
                // A hidden graphic draws nothing.
                if (!highlight.activeSelf) continue;
                VertexHelper mesh = highlight.GetComponent<Graphic>().builtMesh;
                for (int v = 0; v + 3 < mesh.positions.Count; v += 4)
                {
                    IEnumerable<Vector3> quad = mesh.positions.Skip(v).Take(4);
                    float left = quad.Min(p => p.x), top = -quad.Max(p => p.y);
                    Color32 c = mesh.colors[v];
                    Print($"  {left} {top} {quad.Max(p => p.x) - left} {-quad.Min(p => p.y) - top} #{c.r:X2}{c.g:X2}{c.b:X2}{c.a:X2}");
                }
            }
        }

        if (!any) Print($"no highlights");
    }

    // config: the loader's config list. config KEY VALUE: sets an entry as the player does there.
    private void Configure(string[] words)
    {
        ModConfig config = ModConfig.For(ModId);
        if (words.Length == 1)
        {
            foreach (ConfigEntry entry in config.Entries)
                Print($"{entry.Section} | {entry.Key} | {entry.Label()} | {entry.BoxedValue}");
            return;
        }

        ConfigEntry chosen = config.Entries.Find(e => e.Key == words[1]) ?? throw new InvalidDataException("unknown config key " + words[1]);
        chosen.SetText(string.Join(" ", words.Skip(2)));
    }

    private void PrintOptions()
    {
        foreach (GameOptionSection section in ModHelper.GameOptionsOf(ModId))
        {
            Print($"[{section.Title()}]");
            foreach (GameOption option in section.Options)
            {
                string value = option.Get != null
                    ? (option.Get() ? "on" : "off")
                    : $"{option.Names()[option.SelectedIndex()]} of {string.Join(", ", option.Names())}";
                Print($"  {option.Id} | {option.Label()} | {value} | {option.Hint()}");
            }
        }
    }

    // option ID: a toggle flips. option ID INDEX: a dropdown selects that index.
    private void UseOption(string[] words)
    {
        GameOption option = ModHelper.GameOptionsOf(ModId).SelectMany(s => s.Options).FirstOrDefault(o => o.Id == words[1])
            ?? throw new InvalidDataException("unknown option " + words[1]);
        if (option.Get != null) option.Set(!option.Get());
        else option.Select(int.Parse(words[2]));
    }

    private void Print(FormattableString line)
    {
        output.WriteLine(line.ToString(CultureInfo.InvariantCulture));
    }
}
