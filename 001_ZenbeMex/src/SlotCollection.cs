/*
 * Keeps four slots that start null and act as a fixed-length queue. PushSlot drops slot 0 and
 * appends, so the count stays four: [a,b,c,d] pushed with e becomes [b,c,d,e]. PopSlot then
 * returns b and leaves [c,d,e,null].
 */
using System.Collections.Generic;
using System.Linq;

internal sealed partial class SlotCollection
{
    private readonly System.Collections.Generic.List<ContentSource2> slots;

    public SlotCollection()
    {
        slots = new System.Collections.Generic.List<ContentSource2> { null, null, null, null };
    }

    public ContentSource2 FirstSlot()
    {
        return slots.ElementAt(0);
    }

    public ContentSource2 SecondSlot()
    {
        return slots.ElementAt(1);
    }

    public ContentSource2 ThirdSlot()
    {
        return slots.ElementAt(2);
    }

    public ContentSource2 FourthSlot()
    {
        return slots.ElementAt(3);
    }

    public bool HasSecondSlot()
    {
        return SecondSlot() != null;
    }

    public bool AllSlotsValid()
    {
        // The IsValid delegate is created on first use and kept in a static field, so later calls
        // reuse it.
        return slots.All(SlotPredicateCache.cachedPredicate ?? (SlotPredicateCache.cachedPredicate = SlotPredicateCache.Instance.IsValid));
    }

    public void PushSlot(ContentSource2 source)
    {
        slots.RemoveAt(0);
        slots.Add(source);
    }

    public ContentSource2 PopSlot()
    {
        ContentSource2 first = slots.ElementAt(0);
        // Pushing null both removes the returned head and keeps the count at four.
        PushSlot(null);
        return first;
    }

    [System.Serializable]
    private sealed partial class SlotPredicateCache
    {
        public static System.Func<ContentSource2, bool> cachedPredicate;
        public static readonly SlotCollection.SlotPredicateCache Instance = new SlotCollection.SlotPredicateCache();

        public SlotPredicateCache()
        {
        }
    }
}
