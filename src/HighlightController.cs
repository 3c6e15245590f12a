/*
 * A Unity component that keeps one ItemHighlight per marked shop item and keeps that set in step
 * with the settings and the current customer. Each Update first rebuilds the style when the
 * settings' Revision differs from the style's. It then re-scans the shop when the style changed,
 * the customer at the register changed, or a quarter second has passed. A scan rebuilds
 * markedItems from empty and then reconciles it with the highlights dictionary. Animation runs on
 * its own 30 Hz clock, and any exception is logged once and clears every highlight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BuyerHighlight
{
    internal sealed class HighlightController : MonoBehaviour
    {
        private const float SelectionInterval = 0.25f;          // how often the whole shop is re-scanned
        private const float AnimationInterval = 1f / 30f;       // how often the highlights are re-animated
        private const int DefaultCellSize = 16;                 // used when no UI settings are available
        private const int MaxContainerDepth = 16;               // cap for pathological nesting
        private const int OwnToHeldShift = 3;                   // an item's own marks shifted by this give its containers' marks
        /// <summary>
        /// Only these bits are shifted into container marks, so a container never gets the held
        /// form of a mark that is itself already a held mark.
        /// </summary>
        private const ItemMarks OwnMarks = ItemMarks.Wanted | ItemMarks.Contraband | ItemMarks.Stolen;

        /// <summary>
        /// The controller owns these highlights and disposes each one when it leaves the
        /// dictionary.
        /// </summary>
        private readonly Dictionary<GameItemElement, ItemHighlight> highlights = new Dictionary<GameItemElement, ItemHighlight>();
        /// <summary>
        /// Rebuilt from empty on every scan; each value is the OR of every mark added for that item
        /// during the scan.
        /// </summary>
        private readonly Dictionary<GameItemElement, ItemMarks> markedItems = new Dictionary<GameItemElement, ItemMarks>();
        /// <summary>
        /// A reusable buffer, needed because the highlights dictionary cannot be changed while it
        /// is being enumerated.
        /// </summary>
        private readonly List<GameItemElement> staleItems = new List<GameItemElement>();
        /// <summary>
        /// A snapshot of markedItems, because MarkContainers adds to markedItems while it walks the
        /// marked items.
        /// </summary>
        private readonly List<KeyValuePair<GameItemElement, ItemMarks>> contents = new List<KeyValuePair<GameItemElement, ItemMarks>>();
        /// <summary>
        /// Caches each inventory's parent item for one MarkContainers pass, so a shared container
        /// is looked up once; it is cleared at the start of every pass.
        /// </summary>
        private readonly Dictionary<GameInventory, GameItem> containersByInventory = new Dictionary<GameInventory, GameItem>();

        private HighlightSettings settings;
        private HighlightStyle style;
        private StoreClient lastClient;
        private float nextSelectionTime;
        private float nextAnimationTime;
        /// <summary>
        /// Never reset, so at most one error is logged for the whole life of the component.
        /// </summary>
        private bool errorReported;

        /// <summary>
        /// Until this is called, Update returns at once and nothing is marked.
        /// </summary>
        public void Initialize(HighlightSettings highlightSettings)
        {
            settings = highlightSettings;
        }

        private void Update()
        {
            if (settings == null)
            {
                return;
            }

            try
            {
                // Settings increments Revision on every config change, and each style keeps the
                // revision it was built from, so a mismatch means some setting changed.
                bool styleChanged = style == null || style.Revision != settings.Revision;
                if (styleChanged)
                {
                    style = settings.CreateStyle();
                }

                // The mark methods call EmporiumEntry.Instance directly, so store stays null
                // without it, and UpdateSelection then skips every mark step.
                PlayerStore store = EmporiumEntry.Instance != null ? PlayerStore.Instance : null;
                StoreClient customer = store != null && store.currentClientInstance != null ? store.currentClientInstance.GetClientBlueprint() : null;

                float time = Time.unscaledTime;
                // The customer is compared by reference, so a new customer at the register forces
                // an immediate scan instead of waiting for the next interval.
                if (styleChanged || !ReferenceEquals(customer, lastClient) || time >= nextSelectionTime)
                {
                    lastClient = customer;
                    nextSelectionTime = time + SelectionInterval;
                    // Follow the game's language before the selection is made, so the option names are those of the
                    // language that is about to be shown.
                    settings.FollowGameLanguage();
                    UpdateSelection(store);
                }

                // This is skipped when there are no highlights or the style has no moving effect,
                // and it runs at most thirty times a second.
                if (highlights.Count > 0 && style.IsAnimated && time >= nextAnimationTime)
                {
                    nextAnimationTime = time + AnimationInterval;
                    foreach (ItemHighlight highlight in highlights.Values)
                    {
                        highlight.Animate(style, time);
                    }
                }
            }
            catch (Exception ex)
            {
                if (!errorReported)
                {
                    errorReported = true;
                    Debug.LogError("[BuyerHighlight] " + ex);
                }

                // The next Update builds the highlights again from a fresh scan.
                RemoveAll();
            }
        }

        private void OnDestroy()
        {
            RemoveAll();
        }

        /// <summary>
        /// Wanted and risk marks must come before MarkContainers, because containers are marked
        /// from whatever markedItems holds at that point.
        /// </summary>
        private void UpdateSelection(PlayerStore store)
        {
            markedItems.Clear();

            if (store != null)
            {
                MarkWantedItems(FindBuyingCustomer(store));

                if (ShouldShowRisk(store))
                {
                    MarkRiskItems();
                }

                if (settings.MarksContainers)
                {
                    MarkContainers();
                }
            }

            // This runs before the empty check, so a scan that marks nothing disposes every
            // existing highlight.
            RemoveStaleHighlights();
            if (markedItems.Count == 0)
            {
                return;
            }

            UISettings uiSettings = UISettings.current;
            int cellSize = uiSettings != null ? uiSettings.gridSize : DefaultCellSize;

            foreach (KeyValuePair<GameItemElement, ItemMarks> entry in markedItems)
            {
                // An existing highlight is reused, and every marked item is synced with the
                // current style, marks and cell size on each scan.
                if (!highlights.TryGetValue(entry.Key, out ItemHighlight highlight))
                {
                    highlight = new ItemHighlight(entry.Key);
                    highlights.Add(entry.Key, highlight);
                }

                highlight.Sync(style, entry.Value, cellSize);
            }
        }

        // The customer currently at the register while their business is still open, unless their intent is one that
        // takes nothing off the shelf.
        private static StoreClient FindBuyingCustomer(PlayerStore store)
        {
            if (store.currentClientInstance == null || !store.isClientArrived)
            {
                return null;
            }

            StoreClient customer = store.currentClientInstance.GetClientBlueprint();
            if (customer == null || customer.isBusinessComplete)
            {
                return null;
            }

            switch (customer.clientIntent)
            {
                case StoreClient.ClientIntent.NONE:
                case StoreClient.ClientIntent.SELLING:
                case StoreClient.ClientIntent.INSPECTION:
                case StoreClient.ClientIntent.STEALING:
                case StoreClient.ClientIntent.LEAVING:
                case StoreClient.ClientIntent.CURIOUS:
                case StoreClient.ClientIntent.MOVING_LATER:
                    return null;

                // Any intent not listed above, including one added to the enum later, counts as
                // buying.
                default:
                    return customer;
            }
        }

        private bool ShouldShowRisk(PlayerStore store)
        {
            switch (settings.RiskDisplay)
            {
                case RiskDisplay.Always:
                    return true;
                case RiskDisplay.WhenInspectionPending:
                    return InspectionRisk.IsPending(store);
                // Off, and any index not matched above, hides risk marks.
                default:
                    return false;
            }
        }

        private void MarkWantedItems(StoreClient customer)
        {
            // Only wanted marks depend on the enabled setting; risk and container marks are still
            // added when it is off.
            if (!settings.IsEnabled || customer == null)
            {
                return;
            }

            foreach (GameItem item in EmporiumEntry.Instance.GetAllOwnedItems(false, true))
            {
                if (item is GameItemElement element && IsDisplayable(element) && IsWantedBy(customer, element))
                {
                    AddMarks(element, ItemMarks.Wanted);
                }
            }
        }

        private void MarkRiskItems()
        {
            foreach (GameItem item in EmporiumEntry.Instance.GetAllOwnedItems(false, true))
            {
                if (item is GameItemElement element && IsDisplayable(element))
                {
                    ItemMarks marks = InspectionRisk.Classify(element);
                    if (marks != ItemMarks.None)
                    {
                        AddMarks(element, marks);
                    }
                }
            }
        }

        // Every item that was marked above lights up the chain of containers it sits in, up to a fixed depth. The
        // containers get the held form of the item's own marks.
        private void MarkContainers()
        {
            contents.Clear();
            containersByInventory.Clear();
            foreach (KeyValuePair<GameItemElement, ItemMarks> entry in markedItems)
            {
                contents.Add(entry);
            }

            foreach (KeyValuePair<GameItemElement, ItemMarks> entry in contents)
            {
                // The item's own bits are masked and then moved three bit positions up, giving the
                // held form of each mark for the container.
                ItemMarks forContainer = (ItemMarks)(((int)entry.Value & (int)OwnMarks) << OwnToHeldShift);
                GameItem container = ContainerOf(entry.Key);
                // The walk climbs through parent inventories and stops after sixteen steps, even
                // if the chain is longer or leads back on itself.
                for (int depth = 0; container != null && depth < MaxContainerDepth; container = ContainerOf(container), depth++)
                {
                    // A container that cannot be displayed gets no mark, but the walk still goes
                    // on to the containers above it.
                    if (container is GameItemElement element && IsDisplayable(element))
                    {
                        AddMarks(element, forContainer);
                    }
                }
            }
        }

        private GameItem ContainerOf(GameItem item)
        {
            GameInventory inventory = item.parentInventory;
            if (inventory == null)
            {
                return null;
            }

            if (!containersByInventory.TryGetValue(inventory, out GameItem container))
            {
                container = inventory.GetParentItem();
                containersByInventory.Add(inventory, container);
            }

            return container;
        }

        private void AddMarks(GameItemElement item, ItemMarks marks)
        {
            // When the item is absent, previous is the enum's default of zero, so the first call
            // stores the marks unchanged.
            markedItems.TryGetValue(item, out ItemMarks previous);
            markedItems[item] = previous | marks;
        }

        private static bool IsDisplayable(GameItemElement item)
        {
            return !item.isDebugMenu && item.middle != null && !item.IsDestroyed();
        }

        private bool IsWantedBy(StoreClient customer, GameItemElement item)
        {
            if (!customer.IsClientBuyingThisItem(item))
            {
                return false;
            }

            // The checks run in order: the budget is consulted only when the setting is on and the
            // customer uses a budget, and pourable water skips it.
            return !settings.RespectsBudget || !customer.useClientBudget || IsPourableWater(item) || customer.HasBudgetLeftToBuy(item);
        }

        // Water in a liquid container stays marked whatever the customer's budget.
        private static bool IsPourableWater(GameItem item)
        {
            return item.IsTag("LIQUID_CONTAINER_TAG") && item.IsTag("WATER");
        }

        private void RemoveStaleHighlights()
        {
            staleItems.Clear();
            foreach (KeyValuePair<GameItemElement, ItemHighlight> entry in highlights)
            {
                // A highlight that is no longer alive is dropped even if its item is still marked.
                if (!markedItems.ContainsKey(entry.Key) || !entry.Value.IsAlive)
                {
                    staleItems.Add(entry.Key);
                }
            }

            foreach (GameItemElement item in staleItems)
            {
                highlights[item].Dispose();
                highlights.Remove(item);
                markedItems.Remove(item);            // a stale item is not given a new highlight in this pass
            }
        }

        private void RemoveAll()
        {
            foreach (ItemHighlight highlight in highlights.Values)
            {
                highlight.Dispose();
            }

            highlights.Clear();
            markedItems.Clear();
        }
    }
}
