using System;
using System.Collections.Generic;

/// <summary>
/// Keeps cost records of cache keys and selects the entry to evict.
/// </summary>
internal sealed partial class EntryCache
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EntryCache" />.
    /// </summary>
    internal EntryCache(CostModel costModel)
    {
        mCostModel = costModel;
    }

    /// <summary>
    /// Adds an entry for the key with the given value and cost.
    /// </summary>
    internal void AddEntry(CacheKey4 key, CacheValue value, int cost)
    {
        CacheEntry oi = new CacheEntry(key, value, cost);

        mEntries.Add(oi.GetKey(), oi);
    }

    /// <summary>
    /// Makes an entry for the key with the given cost the current entry.
    /// </summary>
    internal void AddEntryWithCost(CacheKey4 key, int cost)
    {
        int modelCost = mCostModel.GetCost(key);

        SetCurrentEntry(new CacheEntry(key, modelCost, cost));
    }

    /// <summary>
    /// Records an access at the position of the navigator and accumulates the cost relative to the current entry.
    /// </summary>
    internal void RecordAccess(NodeNavigator2 navigator)
    {
        // The target position's composite key; the walk below starts from the reset position and
        // stops on reaching it.
        long targetKey = GetKey(navigator.GetCurrentKey());
        NodeNavigator2 walker = new NodeNavigator2(navigator);
        walker.Reset();
        // False if the current entry's key is at the start or is passed on the way to the target,
        // meaning the target lies after the current entry.
        bool forward = !IsCurrentKey(walker.GetCurrentKey());
        long kay = GetKey(walker.GetCurrentKey());
        while (kay != targetKey)
        {
            // The target was not reached before the end; the current entry restarts at the reset
            // position with zero cost.
            if (!walker.MoveNext())
            {
                walker.Reset();
                AddEntryWithCost(walker.GetCurrentKey(), 0);
                return;
            }

            kay = GetKey(walker.GetCurrentKey());
            if (kay == GetCurrentEntry().GetKey())
            {
                forward = false;
            }
        }

        int distance = 0;
        int cost = GetCurrentEntry().GetCost();
        // Cost grows when the target lies before the current entry and shrinks when it lies after,
        // by the sum of walker costs between the two.
        if (forward)
        {
            while (GetKey(walker.GetCurrentKey()) != GetCurrentEntry().GetKey())
            {
                distance += walker.GetCost();
                walker.MoveNext();
            }

            cost += distance;
        }
        else
        {
            while (GetKey(walker.GetCurrentKey()) != GetCurrentEntry().GetKey())
            {
                distance += walker.GetCost();
                walker.MovePrevious();
            }

            cost -= distance;
        }

        AddEntryWithCost(navigator.GetCurrentKey(), cost);
    }

    /// <summary>
    /// Marks the current entry as expired.
    /// </summary>
    internal void ExpireCurrent()
    {
        GetCurrentEntry().SetRank(long.MaxValue);
    }

    /// <summary>
    /// Determines whether the current entry is expired.
    /// </summary>
    internal bool IsCurrentExpired()
    {
        return GetCurrentEntry().GetRank() == long.MaxValue;
    }

    private static long CalculateHashPageSizeColorsooo(int fY, int cheque)
    {
        // A zero divisor gives rank zero rather than a division error.
        if (cheque == 0)
        {
            return 0L;
        }

        // The division is done in int before widening, so the fraction is dropped: 1500 * 1000 /
        // 1000 gives 1500.0.
        double __ = (fY * 1000) / cheque;
        // Ratios above 4700 get the maximum rank, the same value used to mark an expired entry.
        if (__ > 4700.0)
        {
            return long.MaxValue;
        }

        // For a ratio of 1000: 1000^3 / 100000 + 1000 = 11000, truncated to long, squared to
        // 121000000.
        return (long) Math.Pow(((long) (Math.Pow(__, 3.0) / 100000.0 + 1000.0)), 2.0);
    }

    /// <summary>
    /// Checks whether an entry was added for the key.
    /// </summary>
    internal bool Contains(CacheKey4 key)
    {
        long kay = GetKey(key);

        return mEntries.ContainsKey(kay);
    }

    /// <summary>
    /// Records a hit of the key.
    /// 
    /// Returns true if the key has an entry or is the key of the current entry, otherwise false.
    /// </summary>
    internal bool TryHit(CacheKey4 key)
    {
        long kay = GetKey(key);

        // Only keys with an added entry are recorded as hit; a match with the current entry
        // returns true without being recorded.
        if (Contains(key))
        {
            mHitKeys.Add(kay);
            return true;
        }
        else if (kay == GetCurrentEntry().GetKey())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Determines whether any entry was added.
    /// </summary>
    internal bool HasEntries()
    {
        return mEntries.Count != 0;
    }

    /// <summary>
    /// Determines whether any key was hit.
    /// </summary>
    internal bool HasHitKeys()
    {
        return mHitKeys.Count != 0;
    }

    private static long GetKey(CacheKey4 key)
    {
        // The entity hash fills the high 32 bits and the index, taken as unsigned, fills the low
        // 32 bits, so a negative index does not disturb the high half.
        return ((long) key.GetEntity().GetHashCode() << 32) + (uint) key.GetIndex();
    }

    /// <summary>
    /// Determines whether the key is the key of the current entry.
    /// </summary>
    internal bool IsCurrentKey(CacheKey4 key)
    {
        return GetKey(key) == GetCurrentEntry().GetKey();
    }

    internal int GetCost(CacheKey4 key)
    {
        long kay = GetKey(key);
        // Throws KeyNotFoundException when no entry was added for the key.
        return mEntries[kay].GetCost();
    }

    internal CacheValue GetValue(CacheKey4 key)
    {
        long kay = GetKey(key);
        return mEntries[kay].GetValue();
    }

    internal bool ApplyEviction(NodeNavigator2 navigator)
    {
        long bBot = long.MaxValue;
        long key = 0L;
        foreach (long k in mHitKeys)
        {
            CacheEntry oi;
            if (mEntries.TryGetValue(k, out oi))
            {
                long rank = oi.GetRank();
                if (rank < bBot)
                {
                    // Select the smallest rank as the best key found so far.
                    bBot = rank;
                    key = k;
                }
            }
        }

        // The current entry wins ties and is chosen when no hit key has an entry, since the
        // starting best rank is the maximum.
        if (bBot >= GetCurrentEntry().GetRank())
        {
            key = GetCurrentEntry().GetKey();
        }

        CacheEntry oiBest;
        // The chosen key may have no added entry when it came from the current entry; then only
        // the eviction below applies.
        if (mEntries.TryGetValue(key, out oiBest))
        {
            navigator.Evict(oiBest.GetEntity(), oiBest.GetIndex());
        }

        if (key == GetCurrentEntry().GetKey())
        {
            navigator.Evict(GetCurrentEntry().GetEntity(), GetCurrentEntry().GetIndex());
        }

        // Always returns true.
        return true;
    }

    internal CacheEntry GetCurrentEntry()
    {
        return mCurrentEntry;
    }

    private void SetCurrentEntry(CacheEntry entry)
    {
        mCurrentEntry = entry;
    }

    private CacheEntry mCurrentEntry;
    private readonly CostModel mCostModel;
    private readonly Dictionary<long, CacheEntry> mEntries = new Dictionary<long, CacheEntry>();
    private readonly List<long> mHitKeys = new List<long>();

    /// <summary>
    /// A record about a cache key.
    /// </summary>
    internal sealed partial class CacheEntry
    {
        private readonly long mKey;
        private long mRank;
        private readonly CacheValue mValue;
        private readonly int mCost;
        private readonly LayoutEntity mEntity;
        private readonly int mIndex;

        public CacheEntry(CacheKey4 key, int weight, int cost)
            : this(key, cost, null)
        {
            // The rank comes from the cost relative to the weight; the value stays null for
            // entries made this way.
            SetRank(EntryCache.CalculateHashPageSizeColorsooo(cost, weight));
        }

        public CacheEntry(CacheKey4 key, CacheValue value, int cost)
            : this(key, cost, value)
        {
            // Requires a non-null value because its weight sets the rank.
            SetRank(EntryCache.CalculateHashPageSizeColorsooo(cost, value.GetWeight()));
        }

        private CacheEntry(CacheKey4 key, int cost, CacheValue value)
        {
            mKey = EntryCache.GetKey(key);
            // Starts at the maximum rank, which reads as expired until the calling constructor
            // replaces it.
            SetRank(long.MaxValue);
            mCost = cost;
            mValue = value;
            mEntity = key.GetEntity();
            mIndex = key.GetIndex();
        }
    }
}

/// <summary>
/// Creates exceptions for not implemented functionality.
/// </summary>
internal static class ExceptionFactory
{
    internal static Exception NotImplemented()
    {
        return new NotImplementedException();
    }

    internal static Exception NotImplementedWithMessage(string message)
    {
        return new NotImplementedException(message);
    }

    /// <summary>
    /// The message is ignored; the exception carries only the default text.
    /// </summary>
    internal static Exception NotImplementedIgnoringMessage(string message)
    {
        return new NotImplementedException();
    }
}
