/*
 * Decides whether an inspection is coming and which risk marks an item carries. IsPending checks
 * the customer at the counter and then each client in the store's client stack. Classify reads an
 * item's tags and combines the contraband and stolen marks.
 */
using System.Collections.Generic;

namespace BuyerHighlight
{
    internal static class InspectionRisk
    {
        private const string ContrabandTag = "CONTRABAND_ITEM_TAG";
        private const string ContrabandLevelTag = "CONTRABAND_LEVEL";
        private const string ContrabandLevelNone = "CONTRABAND_LEVEL_NONE";

        private const string StolenTag = "STOLEN_TAG";

        // True while the customer at the counter, or anyone in the waiting line, is an inspector.
        public static bool IsPending(PlayerStore store)
        {
            // A missing counter client gives null here, which IsInspector treats as no inspector.
            if (IsInspector(store.currentClientInstance?.GetClientBlueprint()))
            {
                return true;
            }

            // A missing client manager or a missing stack both give null, and then no inspection
            // is pending.
            List<StoreClient> stack = store.storeClientManager?.clientStack;
            if (stack == null)
            {
                return false;
            }

            for (int i = 0; i < stack.Count; i++)
            {
                if (IsInspector(stack[i]))
                {
                    return true;
                }
            }

            return false;
        }

        public static ItemMarks Classify(GameItem item)
        {
            ItemMarks marks = ItemMarks.None;

            // An item counts as contraband only when it has the contraband tag and its contraband
            // level is not the none level.
            if (item.IsTag(ContrabandTag) && item.GetTagReadonly(ContrabandLevelTag).GetString() != ContrabandLevelNone)
            {
                marks |= ItemMarks.Contraband;
            }

            if (item.IsTag(StolenTag))
            {
                marks |= ItemMarks.Stolen;
            }

            return marks;
        }

        private static bool IsInspector(StoreClient client)
        {
            // A sentence officer never counts as an inspector, even when flagged as security.
            return client != null
                && !client.isSentenceOfficer
                && (client.isSecurity || client.clientIntent == StoreClient.ClientIntent.INSPECTION);
        }
    }
}
