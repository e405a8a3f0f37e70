/// <summary>
/// Cursor over IRegion nodes pulled lazily from an ICharSource. The first accessor that finds
/// currentIndex at -1 drains the source once, applying width overrides and dropping excluded tags
/// and, when filtering is on, nodes whose width differs from filterValue. Each kept node's height
/// is set to its list index, which FormatSpan relies on. Stepping and relative lookups land only on
/// nodes whose width equals filterValue, and GetNext with RewindToMark saves and restores one
/// position.
/// </summary>
internal class LinkedNodeCursor : IColorSpaceResolver, IIndexProvider {

    protected ICharSource source;

    protected System.Collections.IList nodes;

    protected System.Collections.IDictionary overrides;

    protected OrderedDictionary excludedIds;

    protected int filterValue;

    protected bool filterEnabled;

    protected int savedPosition;

    /// <summary>
    /// -1 marks the list as not yet built; BuildNodes replaces it with the first matching index,
    /// and SetSource puts it back to -1.
    /// </summary>
    protected int currentIndex = -1;

    public LinkedNodeCursor() {
        filterValue = 0;
        nodes = new System.Collections.ArrayList(500);
    }

    public LinkedNodeCursor(ICharSource charSource)
        : this() {
        source = charSource;
    }

    public LinkedNodeCursor(ICharSource charSource, int filter)
        : this(charSource) {
        filterValue = filter;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual ICharSource GetDefaultSpace() {
        return source;
    }

    /// <summary>
    /// Clears the built list so that the next accessor rebuilds from the new source; filterValue
    /// also goes back to 0, dropping any value given to the constructor.
    /// </summary>
    public virtual void SetSource(ICharSource value) {
        source = value;
        nodes.Clear();
        currentIndex = -1;
        filterValue = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual string GetLabel() {
        return GetDefaultSpace().adqt();
    }

    /// <summary>
    /// count 1 is the node at the cursor and count n is the nth matching node ahead of it. A count
    /// of 0 returns null, negative counts search backwards, and running past the end returns
    /// LayoutConstants.UnsetValue. With currentIndex 2 and count 3, index 4 must exist, then two
    /// forward skips starting at 3 find the node.
    /// </summary>
    public virtual IRegion GetColorSpaceByIndex(int count) {
        if (currentIndex == -1) {
            BuildNodes();
        }

        if (count == 0) {
            return null;
        }

        if (count < 0) {
            return GetPreviousRelative(-count);
        }

        // This early check assumes no skipping; the later check catches skipped nodes pushing the
        // target past the end.
        if (currentIndex + count - 1 >= nodes.Count) {
            return LayoutConstants.UnsetValue;
        }

        int value = currentIndex;
        for (int i = 1; i < count; i++) {
            value = SkipForward(value + 1);
        }

        if (value >= nodes.Count) {
            return LayoutConstants.UnsetValue;
        }

        return (IRegion)nodes[value];
    }

    public virtual IRegion GetColorSpaceByRef(int index) {
        return (IRegion)nodes[index];
    }

    /// <summary>
    /// Concatenates node names from fromIndex to toIndex inclusive, with toIndex clamped to the
    /// last node; a negative bound, or fromIndex past toIndex, gives an empty string.
    /// </summary>
    public virtual string FormatRange(int fromIndex, int toIndex) {
        if (fromIndex < 0 || toIndex < 0) {
            return string.Empty;
        }

        if (currentIndex == -1) {
            BuildNodes();
        }

        if (toIndex >= nodes.Count) {
            toIndex = nodes.Count - 1;
        }

        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        for (int i = fromIndex; i <= toIndex; ++i) {
            IRegion node = (IRegion)nodes[i];
            stringBuilder.Append(node.GetName());
        }

        return stringBuilder.ToString();
    }

    public virtual string FormatSpan(IRegion fromNode, IRegion toNode) {
        if (fromNode != null && toNode != null) {
            // Heights hold the list indices assigned by BuildNodes, so this formats every node
            // between the two, inclusive.
            return this.FormatRange(fromNode.GetHeight(), toNode.GetHeight());
        }

        return string.Empty;
    }

    /// <summary>
    /// Moves the cursor to the next matching node; at or past the end it stays where it is.
    /// </summary>
    public virtual void Reset() {
        if (currentIndex < nodes.Count) {
            currentIndex++;
            currentIndex = SkipForward(currentIndex);
        }
    }

    /// <summary>
    /// skipCount must reach a node, because the result is dereferenced directly and 0 or a backward
    /// count past the start yields null.
    /// </summary>
    public virtual int GetIndex(int skipCount) {
        return GetColorSpaceByIndex(skipCount).GetTag();
    }

    public virtual int GetNext() {
        if (currentIndex == -1) {
            BuildNodes();
        }

        savedPosition = GetPrevious();
        return savedPosition;
    }

    public virtual int GetPrevious() {
        return currentIndex;
    }

    public virtual void RewindToMark(int position) {
        SetOffset(position);
    }

    public virtual void RewindToMark() {
        SetOffset(savedPosition);
    }

    public virtual void Reset3() {
        currentIndex = 0;
        savedPosition = 0;
    }

    public virtual void Move(int position) {
    }

    public virtual void SetOffset(int value) {
        currentIndex = value;
    }

    public virtual int GetOffset() {
        return nodes.Count;
    }

    /// <summary>
    /// Reads source.zdy() until it returns null or a node tagged -1. Overrides are applied before
    /// the checks, so the width filter sees the overridden width. Overrides and exclusions added
    /// later take effect only when the list is rebuilt.
    /// </summary>
    protected virtual void BuildNodes() {
        int index = 0;
        IRegion current = source.zdy();
        while (current != null && current.GetTag() != -1) {
            bool skipNode = false;

            if (overrides != null) {
                object overrideValue = overrides[current.GetTag()];
                if (overrideValue != null) {
                    current.SetWidth((int)overrideValue);
                }
            }

            if (excludedIds != null) {
                if (excludedIds.Contains(current.GetTag().ToString())) {
                    skipNode = true;
                }
            }

            // filterEnabled only decides which nodes are kept; SkipForward and SkipBackward
            // compare widths with filterValue whether or not it is set.
            if (filterEnabled && current.GetWidth() != filterValue) {
                skipNode = true;
            }

            if (!skipNode) {
                current.SetHeight(index);
                nodes.Add(current);
                index++;
            }

            current = source.zdy();
        }

        currentIndex = 0;
        currentIndex = SkipForward(currentIndex);
    }

    /// <summary>
    /// Returns the first index at or after startIndex whose width equals filterValue, or
    /// nodes.Count when there is none.
    /// </summary>
    protected virtual int SkipForward(int startIndex) {
        int i = startIndex;
        int count = nodes.Count;
        while (i < count) {
            IRegion node = (IRegion)nodes[i];
            if (node.GetWidth() == filterValue) {
                break;
            }

            i++;
        }

        return i;
    }

    /// <summary>
    /// Returns the last index at or before startIndex whose width equals filterValue, or a negative
    /// index when there is none; startIndex must not exceed the last node.
    /// </summary>
    protected virtual int SkipBackward(int startIndex) {
        int i = startIndex;
        while (i >= 0) {
            IRegion node = (IRegion)nodes[i];
            if (node.GetWidth() == filterValue) {
                break;
            }

            i--;
        }

        return i;
    }

    public virtual void AddOverride(int tag, int width) {
        if (overrides == null) {
            overrides = new System.Collections.Hashtable();
        }

        overrides[tag] = width;
    }

    public virtual void ExcludeId(int tag) {
        if (excludedIds == null) {
            excludedIds = new OrderedDictionary();
        }

        excludedIds.Add(tag.ToString(), tag);
    }

    public virtual void SetFilterEnabled(bool enabled) {
        filterEnabled = enabled;
    }

    public virtual System.Collections.IList GetNodes() {
        if (currentIndex == -1) {
            BuildNodes();
        }

        return nodes;
    }

    public virtual System.Collections.IList GetNodes(int fromIndex, int toIndex) {
        return this.GetNodes(fromIndex, toIndex, (GrammarSymbol)null);
    }

    /// <summary>
    /// Clamps the range to the built list and keeps the nodes whose tag filters accepts, or all of
    /// them when filters is null. An empty range or no matches returns null rather than an empty
    /// list.
    /// </summary>
    public virtual System.Collections.IList GetNodes(int fromIndex, int toIndex, GrammarSymbol filters) {
        if (currentIndex == -1) {
            BuildNodes();
        }

        if (toIndex >= nodes.Count) {
            toIndex = nodes.Count - 1;
        }

        if (fromIndex < 0) {
            fromIndex = 0;
        }

        if (fromIndex > toIndex) {
            return null;
        }

        System.Collections.IList selected = new System.Collections.ArrayList();
        for (int i = fromIndex; i <= toIndex; ++i) {
            IRegion node = (IRegion)nodes[i];
            if (filters == null || filters.zek(node.GetTag())) {
                selected.Add(node);
            }
        }

        if (selected.Count == 0) {
            selected = null;
        }

        return selected;
    }

    public virtual System.Collections.IList GetNodes(int fromIndex, int toIndex, System.Collections.IList tags) {
        return this.GetNodes(fromIndex, toIndex, new GrammarSymbol(tags));
    }

    public virtual System.Collections.IList GetNodes(int fromIndex, int toIndex, int tag) {
        return this.GetNodes(fromIndex, toIndex, GrammarSymbol.zef(tag));
    }

    /// <summary>
    /// Walks back count matching nodes from the cursor. It returns null for count 0, when
    /// currentIndex - count is negative, or when the walk runs past the first node.
    /// </summary>
    protected virtual IRegion GetPreviousRelative(int count) {
        if (currentIndex == -1) {
            BuildNodes();
        }

        if (count == 0) {
            return null;
        }

        if (currentIndex - count < 0) {
            return null;
        }

        int value = currentIndex;
        for (int i = 1; i <= count; ++i) {
            value = SkipBackward(value - 1);
        }

        if (value < 0) {
            return null;
        }

        return (IRegion)nodes[value];
    }

    public override string ToString() {
        if (currentIndex == -1) {
            BuildNodes();
        }

        return this.FormatRange(0, nodes.Count - 1);
    }
}
