// Stand-in for the game's own classes (global namespace) that the mod reads: the owned items and their UI, the
// store with its customer and waiting line, and the UI settings. The host fills them to set up a shop.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public sealed class EmporiumEntry
{
    public static EmporiumEntry Instance;

    public readonly List<GameItem> ownedItems = new List<GameItem>();

    // The flags are not modelled: every owned item comes back, containers' contents included, in the order it was
    // added.
    public IEnumerable<GameItem> GetAllOwnedItems(bool first, bool includeContents) => ownedItems;
}

public sealed class PlayerStore
{
    public static PlayerStore Instance;

    public ClientInstance currentClientInstance;
    public bool isClientArrived;
    public StoreClientManager storeClientManager = new StoreClientManager();
}

public sealed class StoreClientManager
{
    // The waiting line.
    public List<StoreClient> clientStack = new List<StoreClient>();
}

// The customer in the shop; the blueprint says what they came for.
public sealed class ClientInstance
{
    public StoreClient blueprint;

    public StoreClient GetClientBlueprint() => blueprint;
}

public sealed class StoreClient
{
    public enum ClientIntent
    {
        NONE,
        BUYING,
        SELLING,
        INSPECTION,
        STEALING,
        LEAVING,
        CURIOUS,
        MOVING_LATER,
    }

    public ClientIntent clientIntent;
    public bool isBusinessComplete;
    public bool useClientBudget;
    public bool isSecurity;
    public bool isSentenceOfficer;
    public int budget;
    public readonly List<string> wantedTags = new List<string>();

    public bool IsClientBuyingThisItem(GameItem item) => wantedTags.Exists(item.IsTag);

    public bool HasBudgetLeftToBuy(GameItem item) => item.price <= budget;
}

public class GameItem : MonoBehaviour
{
    private readonly Dictionary<string, ItemTag> tags = new Dictionary<string, ItemTag>();
    private GameInventory inventory;

    public GameInventory parentInventory;
    public int price;

    // The inventory of a container item, made when it is first asked for.
    public GameInventory ownInventory => inventory ?? (inventory = new GameInventory(this));

    public void AddTag(string tagName, string value = null) => tags[tagName] = new ItemTag(value);

    public bool IsTag(string tagName) => tags.ContainsKey(tagName);

    public ItemTag GetTagReadonly(string tagName) => tags.TryGetValue(tagName, out ItemTag tag) ? tag : null;

    // Destroying the item's object, as selling does, destroys the item and its UI with it.
    public bool IsDestroyed() => this == null;
}

public sealed class ItemTag
{
    private readonly string value;

    public ItemTag(string value)
    {
        this.value = value;
    }

    public string GetString() => value;
}

public sealed class GameInventory
{
    private readonly GameItem parentItem;

    public GameInventory(GameItem parentItem)
    {
        this.parentItem = parentItem;
    }

    public GameItem GetParentItem() => parentItem;
}

public sealed class GameItemElement : GameItem
{
    public bool isDebugMenu;
    public Image middle;
    public ItemBackground background;
    public GridShape modifiedShape;

    // The item's object, with its background and middle images on objects of their own beneath it.
    public static GameItemElement Create(string name, GridShape shape)
    {
        GameItemElement element = new GameObject(name).AddComponent<GameItemElement>();
        element.modifiedShape = shape;
        element.background = new ItemBackground { image = AddImage(element, "Background") };
        element.middle = AddImage(element, "Middle");
        return element;
    }

    private static Image AddImage(GameItemElement element, string name)
    {
        Image image = new GameObject(name).AddComponent<Image>();
        image.transform.SetParent(element.transform, false);
        return image;
    }
}

public sealed class ItemBackground
{
    public Image image;
}

public sealed class GridShape
{
    private readonly bool[,] cells;

    public int globalWidth;
    public int globalHeight;
    public int minX;
    public int minY;

    // Rows from the top joined by '/', '#' an occupied cell and '.' a free one: "##/#." is an L of three cells.
    public GridShape(string rows)
    {
        string[] lines = rows.Split('/');
        globalHeight = lines.Length;
        globalWidth = lines[0].Length;
        cells = new bool[globalHeight, globalWidth];
        for (int y = 0; y < globalHeight; y++)
            for (int x = 0; x < globalWidth; x++)
                cells[y, x] = x < lines[y].Length && lines[y][x] == '#';
    }

    public int Get(int x, int y) => cells[y - minY, x - minX] ? 1 : 0;
}

public sealed class UISettings
{
    public static UISettings current;

    public int gridSize;
}
