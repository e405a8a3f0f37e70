/*
 * Collects values together with levels and parent indexes, then builds a TreeNode5 hierarchy from
 * them. TryAdd rejects targets at or beyond the settings' aazh() limit and stores each entry one
 * level deeper than target.daam(). AddEntry keeps entries ordered for Build, while values keeps
 * plain arrival order. Build walks the ordered entries once, attaching each one under the nearest
 * earlier node of lower level.
 */
using System.Collections.Generic;

internal sealed class SymbolTree<T0> where T0 : class
{
    private readonly aat settings;
    private readonly SortedStringList<int> levelsByName = new SortedStringList<int>(false);
    private readonly List<SymbolEntry> entries = new List<SymbolEntry>();
    private readonly List<T0> values = new List<T0>();

    public SymbolTree(aat settings)
    {
        this.settings = settings;
        this.LoadLevels();
    }

    private void LoadLevels()
    {
        foreach (KeyValuePair<string, int> pair in this.settings.aazk())
        {
            string key = ObjectRecord.dgqu(pair.Key);
            this.levelsByName[key] = pair.Value;
        }
    }

    public bool TryAdd(ChangeTarget target, T0 value)
    {
        if (target.daam() >= this.settings.aazh())
        {
            return false;
        }
        this.AddEntry(new SymbolEntry(target.daam() + 1, target.daan(), value));
        return true;
    }

    private void AddEntry(SymbolEntry entry)
    {
        this.values.Add(entry.GetValue());
        // Entries with a negative parent index go to the end. Any other entry goes just before the
        // first parented entry that follows the last parented entry whose parent index is not
        // larger than its own. For example, adding D(p1) to [A(p0), B(-1), C(p2)]: A is the last
        // entry with p ≤ 1 and C is the next parented one, so D lands at index 2, giving [A, B, D,
        // C].
        if (!entry.HasParent())
        {
            this.entries.Add(entry);
            return;
        }
        int index = this.FindLastParentedIndex(entry);
        int index2 = this.FindInsertIndex(index);
        this.entries.Insert(index2, entry);
    }

    private int FindLastParentedIndex(SymbolEntry entry)
    {
        for (int i = this.entries.Count - 1; i >= 0; i--)
        {
            SymbolEntry candidate = this.entries[i];
            if (candidate.HasParent() && candidate.GetParentIndex() <= entry.GetParentIndex())
            {
                return i;
            }
        }
        return -1;
    }

    private int FindInsertIndex(int index)
    {
        for (int i = index + 1; i < this.entries.Count; i++)
        {
            if (this.entries[i].HasParent())
            {
                return i;
            }
        }
        return this.entries.Count;
    }

    public TreeNode5<T0> Build()
    {
        TreeNode5<T0> result = new TreeNode5<T0>(0, false, default(T0));
        TreeNode5<T0> current = result;
        TreeNode5<T0> node;
        foreach (SymbolEntry entry in this.entries)
        {
            // Only entries deeper than the level-0 root are attached. The second constructor
            // argument is true for levels up to settings.aazi().
            if (entry.GetLevel() > result.GetLevel())
            {
                node = new TreeNode5<T0>(entry.GetLevel(), entry.GetLevel() <= this.settings.aazi(), entry.GetValue());
                current = this.AttachNode(node, current);
            }
        }
        return result;
    }

    private TreeNode5<T0> AttachNode(TreeNode5<T0> node, TreeNode5<T0> parent)
    {
        // Climbs up from the previously attached node until it reaches a node of lower level,
        // which becomes the parent.
        while (node.GetLevel() <= parent.GetLevel())
        {
            parent = parent.GetParent();
        }
        if (this.settings.aazl())
        {
            // When settings.aazl() holds, gaps are filled with nodes that carry no value. For
            // example, a level-3 node under a parent of depth 1 first gets a filler node at level
            // 2.
            while (node.GetLevel() > parent.GetDepth() + 1)
            {
                int level = parent.GetDepth() + 1;
                TreeNode5<T0> filler = new TreeNode5<T0>(level, level <= this.settings.aazi(), default(T0));
                parent.AddChild(filler);
                parent = filler;
            }
        }
        parent.AddChild(node);
        return node;
    }

    public bool IsEmpty()
    {
        return this.entries.Count == 0;
    }

    public List<T0> GetValues()
    {
        return this.values;
    }

    private sealed class SymbolEntry
    {
        private readonly int level;
        private readonly int parentIndex;
        private readonly T0 value;

        public SymbolEntry(int level, int parentIndex, T0 value)
        {
            this.level = level;
            this.parentIndex = parentIndex;
            this.value = value;
        }

        public int GetLevel()
        {
            return this.level;
        }

        public int GetParentIndex()
        {
            return this.parentIndex;
        }

        public bool HasParent()
        {
            return this.GetParentIndex() >= 0;
        }

        public T0 GetValue()
        {
            return this.value;
        }
    }
}
