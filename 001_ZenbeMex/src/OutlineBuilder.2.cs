/*
 * Collects positioned entries, keeps them ordered by ordinal and then turns them into a tree keyed
 * by level. TryAdd derives each entry's level from the position and filters it against the primary
 * limit. addBefore places the entry in mEntryList, while every value is also appended to
 * mCustomStop in arrival order. BuildTree walks the ordered list once, climbing back up the tree
 * for each entry and, when the properties report started, chaining placeholder nodes for skipped
 * levels. The tree reflects only the entries added before BuildTree runs.
 */
using System.Collections.Generic;

internal sealed class OutlineBuilder<T> where T : class {
    private readonly ListLevelState2 mProperties;
    private readonly ItemMap<int> mTabMap = new ItemMap<int>(false);
    private readonly List<IndexedEntry> mEntryList = new List<IndexedEntry>();
    private readonly List<T> mCustomStop = new List<T>();

    public OutlineBuilder(ListLevelState2 tabStops) {
        mProperties = tabStops;
        initTabMap();
    }

    private void initTabMap() {
        foreach (var item in mProperties.GetIndexStack()) {
            var key = TextAnchor2.Normalize(item.Key);
            mTabMap[key] = item.Value;
        }
    }

    /// <summary>
    /// Inserts the specified value.
    /// </summary>
    public bool TryAdd(AnchoredPoint lastPos, T stop) {
        // Positions whose ordinal has reached GetPrimaryValue() are refused; otherwise the stored
        // level is ordinal + 1 and the sort key is FallbackIndex().
        if (lastPos.Ordinal() >= mProperties.GetPrimaryValue()) {
            return false;
        }

        addBefore(new IndexedEntry(lastPos.Ordinal() + 1, lastPos.FallbackIndex(), stop));
        return true;
    }

    private void addBefore(IndexedEntry key) {
        mCustomStop.Add(key.GetValue());

        // Entries with a negative ordinal are not sorted and go to the end.
        if (!key.HasOrdinal()) {
            mEntryList.Add(key);
            return;
        }

        // Example: with ordinals [2, -1, 5] and a new 3, getIndexBefore returns 0,
        // getInsertionPoint skips the -1 and returns 2, giving [2, -1, 3, 5]; equal ordinals land
        // after the existing ones.
        var index = getIndexBefore(key);
        var insertionPoint = getInsertionPoint(index);
        mEntryList.Insert(insertionPoint, key);
    }

    private int getIndexBefore(IndexedEntry key) {
        for (var i = mEntryList.Count - 1; i >= 0; --i) {
            var e = mEntryList[i];
            if (e.HasOrdinal() && e.GetOrdinal() <= key.GetOrdinal()) {
                return i;
            }
        }

        return -1;
    }

    private int getInsertionPoint(int index) {
        for (var i = index + 1; i < mEntryList.Count; ++i) {
            if (mEntryList[i].HasOrdinal()) {
                return i;
            }
        }

        return mEntryList.Count;
    }

    /// <summary>
    /// The composed tree
    /// </summary>
    public TreeNode<T> BuildTree() {
        var sentinel = new TreeNode<T>(0, false, default(T));
        var iter = sentinel;

        foreach (var entry in mEntryList) {
            // The sentinel's key is 0, so only entries with a positive level join the tree, and
            // the upward climb stops at the sentinel at the latest.
            if (entry.GetLevel() > sentinel.Key()) {
                var curr = new TreeNode<T>(entry.GetLevel(), entry.GetLevel() <= mProperties.GetSecondaryValue(), entry.GetValue());
                iter = composedMergeBackward(curr, iter);
            }
        }

        return sentinel;
    }

    private TreeNode<T> composedMergeBackward(TreeNode<T> curr, TreeNode<T> iter) {
        // Climbs until it reaches a node with a smaller key, which becomes the parent.
        for (; curr.Key() <= iter.Key(); iter = iter.Parent()) { }

        if (mProperties.IsStarted()) {
            // Example: if iter.Level() is 1 and curr's key is 4, empty nodes at 2 and 3 are
            // chained in before curr is added.
            while (curr.Key() > iter.Level() + 1) {
                var pos = iter.Level() + 1;
                var node = new TreeNode<T>(pos, pos <= mProperties.GetSecondaryValue(), default(T));
                iter.AddChild(node);
                iter = node;
            }
        }

        iter.AddChild(curr);
        // Returning curr makes it the starting point for the next entry's climb.
        return curr;
    }

    public bool IsEmpty() {
        return mEntryList.Count == 0;
    }

    public List<T> GetItems() {
        // The live list is returned, so changes made by the caller show up here.
        return mCustomStop;
    }

    private sealed class IndexedEntry {
        private readonly int _level;
        private readonly int _ordinal;
        private readonly T _value;

        public IndexedEntry(int level, int ordinal, T value) {
            _level = level;
            _ordinal = ordinal;
            _value = value;
        }

        public int GetLevel() {
            return _level;
        }

        public int GetOrdinal() {
            return _ordinal;
        }

        public bool HasOrdinal() {
            return GetOrdinal() >= 0;
        }

        public T GetValue() {
            return _value;
        }
    }
}
