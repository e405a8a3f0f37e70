internal sealed partial class NodeList3 : System.Collections.Generic.IEnumerable<FieldValueBase>, System.Collections.IEnumerable {
    /// <summary>
    /// Backing store in insertion order; the flattening enumerator reads it by index.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<FieldValueBase> items = new System.Collections.Generic.List<FieldValueBase>();
    internal void Add(FieldValueBase value) {
        items.Add(value);
    }
    /// <summary>
    /// Appends the other list's top-level items as they are. Nested list values stay nested and are
    /// flattened only when enumerated.
    /// </summary>
    internal void AddRange(NodeList3 other) {
        items.AddRange(other.items);
    }
    /// <summary>
    /// Returns an enumerator that flattens nested list values. Callers never receive a List-kind
    /// item, only the values inside it.
    /// </summary>
    public System.Collections.Generic.IEnumerator<FieldValueBase> GetEnumerator() {
        return new NodeList3.NodeEnumerator(this);
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal FieldValueBase this[int index] {
        get {
            return items[index];
        }
    }
    internal int GetCount() {
        return items.Count;
    }
    private sealed partial class NodeEnumerator : System.Collections.Generic.IEnumerator<FieldValueBase>, System.IDisposable, System.Collections.IEnumerator {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly NodeList3 owner;
        /// <summary>
        /// Enumerator over the nested list at the current index, or null when the current item is a
        /// plain value.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private NodeList3.NodeEnumerator inner;
        /// <summary>
        /// Starts at -1 so the first MoveNext lands on item 0.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int index = -1;
        internal NodeEnumerator(NodeList3 owner) {
            this.owner = owner;
        }
        public void Dispose() {
        }
        /// <summary>
        /// Drains any active nested enumerator first, then advances the index. A plain item is
        /// returned as is; a List item gets its own enumerator, which recurses through deeper
        /// lists. An empty nested list yields nothing and the loop moves on, so [a, [], [b, c]]
        /// yields a, b, c.
        /// </summary>
        public bool MoveNext() {
            if (HasInner()) {
                if (inner.MoveNext()) {
                    return true;
                }
                inner = null;
            }
            while (true) {
                index++;
                if (index >= owner.GetCount()) {
                    return false;
                }
                if (Current.GetValueKind() != ArgKind.List) {
                    inner = null;
                    return true;
                }
                ListFieldValue listValue = (ListFieldValue)Current;
                // The cast requires the nested items' enumerator to be this same type, which is
                // what carries the flattening to any depth.
                inner = (NodeList3.NodeEnumerator)listValue.GetItems().GetEnumerator();
                if (inner.MoveNext()) {
                    return true;
                }
                inner = null;
            }
        }
        /// <summary>
        /// Rewinds to before the first item and drops any nested enumerator.
        /// </summary>
        public void Reset() {
            index = -1;
            inner = null;
        }
        /// <summary>
        /// Reports the nested enumerator's item while one is active, else the item at the current
        /// index.
        /// </summary>
        public FieldValueBase Current {
            get {
                if (!HasInner()) {
                    return owner[index];
                }
                return inner.Current;
            }
        }
    }
}
