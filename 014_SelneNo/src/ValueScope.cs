/*
 * Keeps named integer counters for one configuration node, keyed case-insensitively by lowercasing
 * every name. A new scope finds the nearest enclosing style node's scope and starts with linked
 * copies of all its entries. SetValue adds to an entry with saturation, while SetDefault
 * overwrites it and cuts the link; each entry also keeps separate KindAll and KindLocal totals.
 */
using System.Collections.Generic;

internal sealed class ValueScope : ddc, eif
{
    public static readonly string KindAll = StringTable.GetString(1522939772);

    public static readonly string KindLocal = StringTable.GetString(1522939016);

    private Dictionary<string, ScopedValue> entries;

    private IScopedConfig source;

    private ValueScope parent;

    public ValueScope(IScopedConfig a)
    {
        source = a;
        // The parent has to be known before InitializeEntries, which copies from it.
        parent = FindParentScope(a);
        InitializeEntries();
    }

    private static ValueScope FindParentScope(IScopedConfig a)
    {
        // Walks back from a.ajkz() through GetPrevious; the first StyleNode found supplies the
        // scope.
        for (IConfigNode node = a.ajkz(); node != null; node = node.GetPrevious())
        {
            if (node is StyleNode styleNode)
            {
                return (ValueScope)styleNode.arub();
            }
        }
        // If that walk finds none, the search moves to the owner only when it exists and its
        // GetParent() equals NodeKind2.Element; otherwise there is no parent.
        if (a.GetOwner() == null || a.GetOwner().GetParent() != NodeKind2.Element)
        {
            return null;
        }
        IScopedConfig owner = a.GetOwner() as IScopedConfig;
        if (owner is StyleNode ownerNode)
        {
            return (ValueScope)ownerNode.arub();
        }
        return FindParentScope(owner);
    }

    private void InitializeEntries()
    {
        entries = new Dictionary<string, ScopedValue>();
        if (parent != null)
        {
            foreach (ScopedValue value in parent.entries.Values)
            {
                // Each copy links back to the parent's entry, so reads see the parent's value
                // until the copy is replaced.
                entries.Add(value.GetKey(), value.CloneFor(this));
            }
        }
    }

    public IScopedConfig GetSourceNode()
    {
        return source;
    }

    public bool TryGetEntryValue(string a, out int b)
    {
        a = a.ToLowerInvariant();
        if (entries.ContainsKey(a))
        {
            // GetValue follows the inheritance chain; a missing key yields false with 0.
            b = entries[a].GetValue();
            return true;
        }
        b = 0;
        return false;
    }

    /// <summary>
    /// Returns this entry's own KindAll or KindLocal total; any other kind string, or a missing
    /// key, gives 0.
    /// </summary>
    public int GetValueForKind(string a, string b)
    {
        a = a.ToLowerInvariant();
        if (KindAll == b)
        {
            if (entries.ContainsKey(a))
            {
                return entries[a].GetAllKindValue();
            }
        }
        else if (KindLocal == b && entries.ContainsKey(a))
        {
            return entries[a].GetLocalKindValue();
        }
        return 0;
    }

    /// <summary>
    /// Without an amount SetValue adds 1, and a new key starts all its totals at the amount
    /// whatever the kind.
    /// </summary>
    public void SetValue(string a)
    {
        SetValue(a, 1, null);
    }

    public void SetValue(string a, string b)
    {
        SetValue(a, 1, b);
    }

    public void SetValue(string a, int b)
    {
        SetValue(a, b, null);
    }

    public void SetValue(string a, int b, string c)
    {
        a = a.ToLowerInvariant();
        if (entries.ContainsKey(a))
        {
            entries[a].Accumulate(b, c);
        }
        else
        {
            entries.Add(a, new ScopedValue(a, b, this));
        }
    }

    public void SetDefault(string a)
    {
        SetDefault(a, 0, null);
    }

    public void SetDefault(string a, string b)
    {
        SetDefault(a, 0, b);
    }

    public void SetDefault(string a, int b)
    {
        SetDefault(a, b, null);
    }

    public void SetDefault(string a, int b, string c)
    {
        a = a.ToLowerInvariant();
        if (entries.ContainsKey(a))
        {
            entries[a].Replace(b, c);
        }
        else
        {
            entries.Add(a, new ScopedValue(a, b, this));
        }
    }

    public ValueScope GetScope(string a)
    {
        a = a.ToLowerInvariant();
        if (entries.ContainsKey(a))
        {
            return entries[a].GetScope();
        }
        // Unknown names resolve to this scope.
        return this;
    }

    internal sealed class ScopedValue
    {
        private string key;

        private int value;

        /// <summary>
        /// The parent scope's entry this one was copied from; while set, GetValue returns that
        /// entry's value instead of this one's.
        /// </summary>
        private ScopedValue inherited;

        private int allKindValue;

        private int localKindValue;

        private ValueScope owner;

        /// <summary>
        /// The scope that created or last replaced the entry; copies keep the scope of the entry
        /// they came from.
        /// </summary>
        private ValueScope scope;

        public ScopedValue(string a, int b, ValueScope c)
        {
            key = a;
            value = allKindValue = localKindValue = b;
            owner = c;
            scope = c;
        }

        public ValueScope GetScope()
        {
            return scope;
        }

        public string GetKey()
        {
            return key;
        }

        public int GetValue()
        {
            if (inherited != null)
            {
                return inherited.GetValue();
            }
            return value;
        }

        public int GetAllKindValue()
        {
            return allKindValue;
        }

        public int GetLocalKindValue()
        {
            return localKindValue;
        }

        private int AddSaturated(int a, int b)
        {
            // Summing in long keeps the clamp exact: int.MaxValue plus 1 stays int.MaxValue.
            long sum = (long)a + b;
            if (sum < int.MinValue)
            {
                return int.MinValue;
            }
            if (sum > int.MaxValue)
            {
                return int.MaxValue;
            }
            return (int)sum;
        }

        public void Accumulate(int a, string b)
        {
            if (inherited != null)
            {
                // The increment also goes into the linked entry's stored value, which GetValue
                // reads when that entry ends the chain.
                inherited.value = AddSaturated(a, inherited.value);
            }
            value = AddSaturated(a, value);
            // A null or KindAll kind adds to both totals, KindLocal only to the local one, and any
            // other kind to neither.
            if (b == null || b == KindAll)
            {
                allKindValue = AddSaturated(a, allKindValue);
                localKindValue = AddSaturated(a, localKindValue);
            }
            else if (b == KindLocal)
            {
                localKindValue = AddSaturated(a, localKindValue);
            }
        }

        public void Replace(int a, string b)
        {
            // Dropping the link makes this entry independent of the parent from here on.
            inherited = null;
            scope = owner;
            if (b == null || b == KindAll)
            {
                value = a;
                allKindValue = a;
                localKindValue = a;
            }
            else if (b == KindLocal)
            {
                localKindValue = a;
            }
        }

        public ScopedValue CloneFor(ValueScope a)
        {
            // The copy starts from this entry's own value, not the chained one.
            return new ScopedValue(key, value, a)
            {
                inherited = this,
                scope = this.scope
            };
        }
    }
}
