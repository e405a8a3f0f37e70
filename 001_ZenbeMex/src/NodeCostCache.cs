/*
 * Keeps cost entries for layout positions in a dictionary keyed by GetKey, plus one separate root
 * entry. AddEntry stores entries whose cost comes from ComputeCost, while AddEntryWithCost and
 * RecordPath replace the root. TryTrackKey lists keys seen with entries, and SelectBest picks the
 * listed entry with the lowest ersq(), falling back to the root, and moves the cursor there with
 * dtrn. The root stays null until first set, so it must be set before any member that reads it.
 */
using System;
using System.Collections.Generic;

internal sealed partial class NodeCostCache
{
    private CacheEntry clqb;
    private readonly TabInfo clqc;
    /// <summary>
    /// Add throws ArgumentException on a second entry for the same key.
    /// </summary>
    private readonly Dictionary<long, CacheEntry> clqe = new Dictionary<long, CacheEntry>();
    private readonly List<long> clqd = new List<long>();

    internal NodeCostCache(TabInfo tabInfo)
    {
        clqc = tabInfo;
    }

    internal void AddEntry(CursorPosition2 nodeContext, LineRecord layoutContext, int fontHeight)
    {
        CacheEntry exportContext = new CacheEntry(nodeContext, layoutContext, fontHeight);
        clqe.Add(exportContext.ersp(), exportContext);
    }

    internal void AddEntryWithCost(CursorPosition2 nodeContext, int x)
    {
        int modelIndex = clqc.ekim(nodeContext);
        // Replaces the root; ComputeCost here gets x as the height and the ekim result as the
        // divisor.
        SetRoot(new CacheEntry(nodeContext, modelIndex, x));
    }

    internal void RecordPath(ElementCursor range)
    {
        long targetHashcode = GetKey(range.dtry());
        ElementCursor nodeRangeCopy = new ElementCursor(range);
        nodeRangeCopy.dtrp();

        bool noTopFound = !IsRootKey(nodeRangeCopy.dtry());
        long startNodeHashcode = GetKey(nodeRangeCopy.dtry());
        // The copy steps with dtro until it is back at the target key, and passing the root key on
        // the way clears noTopFound. If dtro fails first, the root is reset at the copy's position
        // with 0 and nothing else happens.
        while (startNodeHashcode != targetHashcode)
        {
            if (!nodeRangeCopy.dtro())
            {
                nodeRangeCopy.dtrp();
                this.AddEntryWithCost(nodeRangeCopy.dtry(), 0);
                return;
            }

            startNodeHashcode = GetKey(nodeRangeCopy.dtry());
            if (startNodeHashcode == GetRoot().ersp())
            {
                noTopFound = false;
            }
        }

        int borderedPlaceDepth = 0;
        int depth = GetRoot().erss();
        // The new root value is the old root's erss() shifted by the dtse() amounts summed between
        // target and old root. They are added when the root was not passed and subtracted when it
        // was; for example, erss() 10 with steps 3 and 4 gives 17 or 3.
        if (noTopFound)
        {
            while (GetKey(nodeRangeCopy.dtry()) != GetRoot().ersp())
            {
                borderedPlaceDepth += nodeRangeCopy.dtse();
                nodeRangeCopy.dtro();
            }

            depth += borderedPlaceDepth;
        }
        else
        {
            while (GetKey(nodeRangeCopy.dtry()) != GetRoot().ersp())
            {
                borderedPlaceDepth += nodeRangeCopy.dtse();
                nodeRangeCopy.dtrn();
            }

            depth -= borderedPlaceDepth;
        }

        this.AddEntryWithCost(range.dtry(), depth);
    }

    internal void MarkUnreachable()
    {
        GetRoot().ersp(long.MaxValue);
    }

    internal bool IsUnreachable()
    {
        return GetRoot().ersq() == long.MaxValue;
    }

    private static long ComputeCost(int heightInPoints, int fontHeightInTenthsOfPoints)
    {
        if (fontHeightInTenthsOfPoints == 0)
        {
            return 0;
        }

        // The product and division are int arithmetic, so fractions are dropped and heights above
        // 2147483 overflow. For example, 12 and 10 give 1200, then 1200^3 / 100000 + 1000 = 18280,
        // squared to 334158400. A ratio of 0 costs 1000000, and ratios over 4700 cost
        // long.MaxValue.
        double importance = heightInPoints * 1000 / fontHeightInTenthsOfPoints;
        if (importance > 4700)
        {
            return long.MaxValue;
        }

        return (long)Math.Pow((long)(Math.Pow(importance, 3) / 100000 + 1000), 2);
    }

    internal bool HasEntry(CursorPosition2 sn)
    {
        long entityHashcode = GetKey(sn);
        return clqe.ContainsKey(entityHashcode);
    }

    internal bool TryTrackKey(CursorPosition2 sn)
    {
        long entityHashcode = GetKey(sn);
        // A key with an entry is listed even if it is already listed; the root key counts as found
        // without being listed.
        if (this.HasEntry(sn))
        {
            clqd.Add(entityHashcode);
            return true;
        }

        if (entityHashcode == this.GetRoot().ersp())
        {
            return true;
        }

        return false;
    }

    internal bool HasEntries()
    {
        return clqe.Count != 0;
    }

    internal bool HasHitKeys()
    {
        return clqd.Count != 0;
    }

    private static long GetKey(CursorPosition2 sn)
    {
        // The high 32 bits come from atex()'s hash code and the low 32 from atey() as uint, so a
        // negative offset does not spill into the high half. For example, hash 5 and offset 3 give
        // 0x0000000500000003.
        return ((long)sn.atex().GetHashCode() << 32) | (uint)sn.atey();
    }

    internal bool IsRootKey(CursorPosition2 sn)
    {
        return GetKey(sn) == GetRoot().ersp();
    }

    internal int GetCostOf(CursorPosition2 sn)
    {
        long entityHashcode = GetKey(sn);
        // Throws KeyNotFoundException when no entry exists, so call HasEntry first.
        return clqe[entityHashcode].erss();
    }

    internal LineRecord GetPayloadOf(CursorPosition2 sn)
    {
        long entityHashcode = GetKey(sn);
        return clqe[entityHashcode].ersr();
    }

    internal bool SelectBest(ElementCursor range)
    {
        long startNodeOfArenaTopHashcode = 0L;
        long minImportance = long.MaxValue;
        // Only a strictly lower value wins, so the first of equal keys is kept, and listed keys
        // without entries are skipped.
        foreach (long hashcode in clqd)
        {
            if (clqe.TryGetValue(hashcode, out var containerEntity))
            {
                long containerEntityImportance = containerEntity.ersq();
                if (containerEntityImportance < minImportance)
                {
                    minImportance = containerEntityImportance;
                    startNodeOfArenaTopHashcode = hashcode;
                }
            }
        }

        // The root wins ties, and it also wins when nothing usable was listed, because
        // minImportance then stays long.MaxValue.
        if (minImportance >= this.GetRoot().ersq())
        {
            startNodeOfArenaTopHashcode = this.GetRoot().ersp();
        }

        if (clqe.TryGetValue(startNodeOfArenaTopHashcode, out var exportContext))
        {
            range.dtrn(exportContext.erst(), exportContext.ersu());
        }

        if (startNodeOfArenaTopHashcode == this.GetRoot().ersp())
        {
            range.dtrn(this.GetRoot().erst(), this.GetRoot().ersu());
        }

        return true;
    }

    internal CacheEntry GetRoot()
    {
        return clqb;
    }

    private void SetRoot(CacheEntry top)
    {
        clqb = top;
    }

    internal sealed partial class CacheEntry
    {
        private readonly long key;
        private long cost;
        private readonly LineRecord record;
        private readonly int fontHeight;
        private readonly LayoutNode11 node;
        private readonly int offset;

        public CacheEntry(CursorPosition2 nodeContext, int x, int fontHeight) : this(nodeContext, fontHeight, null)
        {
            this.ersp(NodeCostCache.ComputeCost(fontHeight, x));
        }

        public CacheEntry(CursorPosition2 nodeContext, LineRecord layoutContext, int fontHeight) : this(nodeContext, fontHeight, layoutContext)
        {
            this.ersp(NodeCostCache.ComputeCost(fontHeight, layoutContext.fbvk()));
        }

        private CacheEntry(CursorPosition2 nodeContext, int fontHeight, LineRecord layoutContext)
        {
            key = NodeCostCache.GetKey(nodeContext);
            this.ersp(long.MaxValue);
            this.fontHeight = fontHeight;
            record = layoutContext;
            node = nodeContext.atex();
            offset = nodeContext.atey();
        }
    }
}
