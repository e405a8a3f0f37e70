/*
 * Maps key paths to values with one trie level per path position. A node at depth d looks at
 * path[d]. It stores the value locally when that key is the last element; otherwise it recurses
 * into the child for that key.
 */
using System.Collections.Generic;

internal sealed class KeyPathTrie<TKey, TValue> {
    private int depth;
    private Dictionary<TKey, TValue> values;
    private Dictionary<TKey, KeyPathTrie<TKey, TValue>> children;
    internal KeyPathTrie(int depth) {
        this.depth = depth;
        children = new Dictionary<TKey, KeyPathTrie<TKey, TValue>>();
        values = new Dictionary<TKey, TValue>();
    }
    /// <summary>
    /// Returns default(TValue) for a null path, a path too short for this depth or a missing key,
    /// so a stored default cannot be told apart from absence.
    /// </summary>
    internal TValue Get(TKey[] path) {
        if (path == null || path.Length - 1 < depth) {
            return default(TValue);
        }
        TKey key = path[depth];
        KeyPathTrie<TKey, TValue> child;
        if (path.Length - 1 > depth) {
            if (!children.TryGetValue(key, out child)) {
                return default(TValue);
            }
            return child.Get(path);
        }
        TValue value;
        if (!values.TryGetValue(key, out value)) {
            return default(TValue);
        }
        return value;
    }
    /// <summary>
    /// Creates intermediate nodes on demand. The path [a, b] ends in values[b] of a's child, apart
    /// from any value stored for [a]. Null and empty paths are ignored.
    /// </summary>
    internal void Set(TKey[] path, TValue value) {
        if (path == null || path.Length - 1 < depth) {
            return;
        }
        TKey key = path[depth];
        if (path.Length - 1 > depth) {
            KeyPathTrie<TKey, TValue> child;
            if (!children.TryGetValue(key, out child)) {
                child = new KeyPathTrie<TKey, TValue>(depth + 1);
                children.Add(key, child);
            }
            child.Set(path, value);
            return;
        }
        values[key] = value;
    }
}
