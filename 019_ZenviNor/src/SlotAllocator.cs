/*
 * Hands out integer slots to CountSource elements in list order, reusing the smallest id released
 * by a CountValue element before taking a new one, and reports how many levels the slots span.
 * AssignAll runs one pass with fresh state, while Assign carries the counter and free list in an
 * IdState across calls, so callers must pass the same IdState for ids to stay distinct.
 * ApplyOperations separately rewrites the stored indices of wrapped items through a remapping
 * table.
 */
using System.Collections.Generic;

static class SlotAllocator
{
    public static void Assign(ShallowCopyable item, SlotAllocator.IdState state)
    {
        // Only the counter needs writing back, because AssignSlot changes the free list in place.
        state.NextId = AssignSlot((Element5)item, state.NextId, state.UsedIds);
    }

    public static void AssignAll(System.Collections.IList items)
    {
        System.Collections.Generic.List<int> freeIds = new System.Collections.Generic.List<int>();
        // Fresh counter and free list, so slots restart at 0 for each list.
        int nextId = 0;

        foreach (ShallowCopyable item in items)
        {
            nextId = AssignSlot((Element5)item, nextId, freeIds);
        }
    }

    public static int CountLevels(System.Collections.IList items)
    {
        CountSource source = null;
        int max = 0;

        for (int index = 0; index < items.Count; index++)
        {
            CountSource candidate = items[index] as CountSource;
            if (candidate == null) continue;
            source = candidate;
            if (source.GetSlot() > max) max = source.GetSlot();
        }

        // Slot count is the highest slot plus one, and the result is still 1 when there are no
        // CountSource items, because max starts at 0.
        return max + 1;
    }

    public static void ApplyOperations(ItemCollection7 items, int[] map)
    {
        ImageWrapper2 item = null;
        HandlerKey key = 0;
        NumericRecord record = null;

        foreach (ImageWrapper2 current in items)
        {
            item = current;
            HandlerKey source = item.GetSource();
            key = source;

            // Each key decides which wrapper type the item is cast to and which index property is
            // rewritten; any other key leaves the item unchanged.
            switch (key)
            {
                case HandlerKey.floatValue:
                    NumericRecord numeric = item as NumericRecord;
                    record = numeric;
                    record.SetFirstCount(Remap(map, record.GetFirstCount()));
                    break;
                case HandlerKey.byteValue:
                    ObjectState2 state = item as ObjectState2;
                    state.SetIndex(Remap(map, state.GetIndex()));
                    break;
                case HandlerKey.doubleValue:
                    LayerEntry3 entry = item as LayerEntry3;
                    entry.SetIndex(Remap(map, entry.GetIndex()));
                    break;
                case HandlerKey.qword:
                    ValueHolder17 holder = item as ValueHolder17;
                    holder.SetIndex(Remap(map, holder.GetIndex()));
                    break;
                case HandlerKey.xsiNilLong:
                    ValueHolder valueHolder = item as ValueHolder;
                    valueHolder.SetValue(Remap(map, valueHolder.GetValue()));
                    break;
                case HandlerKey.xsiShort:
                    IndexHolder indexHolder = item as IndexHolder;
                    indexHolder.SetIndex(Remap(map, indexHolder.GetIndex()));
                    break;
                case HandlerKey.layerRecord:
                    LayerRecord2 layer = item as LayerRecord2;
                    layer.SetIndex(Remap(map, layer.GetIndex()));
                    break;
                case HandlerKey.indexHandle:
                    IndexHandleState handleState = item as IndexHandleState;
                    handleState.SetIndex(Remap(map, handleState.GetIndex()));
                    break;
                case HandlerKey.packetState:
                    PacketState packet = item as PacketState;
                    packet.Sequence = Remap(map, packet.Sequence);
                    break;
                case HandlerKey.regionState:
                    RegionState region = item as RegionState;
                    region.SetLimit(Remap(map, region.GetLimit()));
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// An index inside the map's range becomes map[index] + 1, so with map [4, 2] an index of 1
    /// turns into 3; negative or too-large indices, such as 5 here, pass through unchanged. The
    /// loop returns on its first pass, so it works as a range check.
    /// </summary>
    private static int Remap(int[] map, int index)
    {
        int value = index;
        while (value >= 0 && value < map.Length)
        {
            return map[index] + 1;
        }

        return index;
    }

    private static int AssignSlot(Element5 element, int nextId, System.Collections.Generic.List<int> freeIds)
    {
        CountSource source = element as CountSource;

        if (source != null)
        {
            SlotAllocator.TargetMatcher matcher = new TargetMatcher();
            matcher.Target = -1;

            // Picks the smallest released id; Target stays -1 when the list is empty.
            foreach (int id in freeIds)
            {
                if (id < matcher.Target || matcher.Target == -1)
                {
                    matcher.Target = id;
                }
            }

            // Removes one occurrence of the chosen id so it cannot be handed out twice; an empty
            // list is left as it is.
            freeIds.Remove(freeIds.Find(matcher.Matches));
            // Example: A and B get 0 and 1, a CountValue with count 0 then frees 0, and the next
            // CountSource gets 0 while nextId stays at 2.
            matcher.Target = matcher.Target != -1 ? matcher.Target : nextId++;
            source.SetSlot(matcher.Target);
            return nextId;
        }

        CountValue counted = element as CountValue;
        if (counted != null)
        {
            // The released count becomes available to later CountSource elements in the same pass.
            freeIds.Add(counted.GetCount());
        }

        return nextId;
    }

    /// <summary>
    /// Carries the chosen id so List.Find can match it through Matches.
    /// </summary>
    private sealed class TargetMatcher
    {
        public int Target;

        internal bool Matches(int value)
        {
            int candidate = value;
            SlotAllocator.TargetMatcher matcher = this;
            return candidate == matcher.Target;
        }
    }

    /// <summary>
    /// UsedIds is passed to AssignSlot as the free list, so it holds released ids waiting to be
    /// reused.
    /// </summary>
    internal sealed class IdState
    {
        public int NextId;
        public System.Collections.Generic.List<int> UsedIds = new System.Collections.Generic.List<int>();
    }
}
