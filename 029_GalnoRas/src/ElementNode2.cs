internal abstract partial class ElementNode2 : Node2 {
    protected ElementNode2() {
    }

    public virtual bool HasChildNodes() {
        return !link.HasChildren();
    }

    /// <summary>
    /// Creates the ChildCollection view on the first call and returns that same instance
    /// afterwards. The view reads the live tree, so it stays current as children change.
    /// </summary>
    public virtual ChildCollection ChildNodes() {
        if (childrenCache == null)
            childrenCache = new ChildCollection(this);
        return childrenCache;
    }

    /// <summary>
    /// Lazily creates one ChildAccessor per element and reuses it, so its last-index cache survives
    /// between indexer calls.
    /// </summary>
    public virtual ChildAccessor Children() {
        if (elementsCache == null)
            elementsCache = new ChildAccessor(this);
        return elementsCache;
    }

    public virtual int NodeCount() {
        return link.GetChildCount();
    }

    /// <summary>
    /// Counts only children whose value is a Node2, and skips every other kind of child. With three
    /// children, one of which is not a Node2, the result is 2.
    /// </summary>
    public virtual int ElementCount() {
        if (link.GetChildCount() == 0)
            return 0;
        int count = 0;
        for (int i = 0; i < link.GetChildCount(); i++) {
            if (link.GetChildAt(i).GetValue() is Node2)
                count = count + 1;
        }
        return count;
    }

    /// <summary>
    /// Returns the value of the first linked child of any kind, or null when the element has no
    /// children.
    /// </summary>
    public virtual LayoutNode FirstChild() {
        if (link.GetFirstChild() != null)
            return link.GetFirstChild().GetValue();
        return null;
    }

    public virtual LayoutNode LastChild() {
        if (link.GetLastChild() != null)
            return link.GetLastChild().GetValue();
        return null;
    }

    /// <summary>
    /// Walks forward from the first child and returns the first value that is a Node2, skipping
    /// other node kinds. Returns null when no such child exists.
    /// </summary>
    public virtual Node2 FirstElementChild() {
        for (var node = link.GetFirstChild(); node != null; node = node.GetNextSibling()) {
            var element = node.GetValue() as Node2;
            if (element != null)
                return element;
        }
        return null;
    }

    /// <summary>
    /// Mirrors FirstElementChild but walks backward from the last child.
    /// </summary>
    public virtual Node2 LastElementChild() {
        for (var node = link.GetLastChild(); node != null; node = node.GetPreviousSibling()) {
            var element = node.GetValue() as Node2;
            if (element != null)
                return element;
        }
        return null;
    }

    /// <summary>
    /// Indexing is 1-based: a positive index counts from the first child, a negative one from the
    /// last, and 0 is rejected. With 5 children, 2 maps to slot 1, -1 to slot 4 and -5 to slot 0,
    /// while 6 or -6 throw. An empty element returns null for any nonzero index.
    /// </summary>
    public virtual LayoutNode ChildAt(int index) {
        if (index == 0)
            throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678612863), index, StringTable.Lookup(678612852));
        if (NodeCount() == 0)
            return null;
        if (System.Math.Abs(index) > NodeCount())
            throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678612659), index, string.Format(StringTable.Lookup(678612616), index, NodeCount()));
        int position;
        if (index > 0)
            position = index - 1;
        else
            position = NodeCount() + index;
        return link.GetChildAt(position).GetValue();
    }

    /// <summary>
    /// Uses the same 1-based scheme as ChildAt, where the sign picks the end to count from. Only
    /// Node2 children are counted, so other node kinds never take up a position.
    /// </summary>
    public virtual Node2 ElementAt(int index) {
        if (index == 0)
            throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678612676), index, StringTable.Lookup(678612852));
        if (NodeCount() == 0)
            return null;
        // A negative index walks backward and decrements count for each element. With elements A,
        // B and C, -1 gives C and -3 gives A. Running past the first child throws, and the message
        // reports how many elements were seen.
        if (index < 0) {
            int count = 0;
            for (var node = link.GetLastChild(); node != null; node = node.GetPreviousSibling()) {
                var element = node.GetValue() as Node2;
                if (element != null) {
                    count = count - 1;
                    if (count == index)
                        return element;
                }
            }
            throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678612689), index, string.Format(StringTable.Lookup(678612526), index, System.Math.Abs(count)));
        } else {
            // A positive index walks forward until count equals index. In the A, B, C example, 2
            // gives B, while 4 throws with count 3.
            var count = 0;
            for (var node = link.GetFirstChild(); node != null; node = node.GetNextSibling()) {
                var element = node.GetValue() as Node2;
                if (element != null) {
                    count = count + 1;
                    if (count == index)
                        return element;
                }
            }
            throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678612565), index, string.Format(StringTable.Lookup(678612386), index, count));
        }
    }

    /// <summary>
    /// Positions are 1-based among children whose value is a TChild; children of other types do not
    /// advance the position. An index below 1 throws, and when nothing matches the result is
    /// default, which is null for these reference types.
    /// </summary>
    public virtual TChild NthElementOfType<TChild>(int index) where TChild : Node2 {
        if (index < 1)
            throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678612266));
        if (!HasChildNodes())
            return default(TChild);
        int position = 1;
        for (int i = 0; i < NodeCount(); i++) {
            var match = link.GetChildAt(i).GetValue() as TChild;
            if (match != null) {
                if (position == index)
                    return match;
                position = position + 1;
            }
        }
        return default(TChild);
    }

    /// <summary>
    /// The child is validated before it is linked, so a rejected child leaves the tree untouched.
    /// After linking, the child's subtree takes this element's owner document and the depth field.
    /// </summary>
    public virtual T AppendChild2<T>(T child) where T : Node2 {
        RequireValidChild(child);
        var node = ((IHandler)child).GetLink();
        link.PrependChild(node);
        SetOwnerRecursive(child, base.OwnerDocument(), depth);
        return child;
    }

    /// <summary>
    /// Runs the same validation and ownership steps as AppendChild2; only the link call differs.
    /// </summary>
    public virtual T PrependChild<T>(T child) where T : Node2 {
        RequireValidChild(child);
        var node = ((IHandler)child).GetLink();
        link.AppendChild(node);
        SetOwnerRecursive(child, base.OwnerDocument(), depth);
        return child;
    }

    /// <summary>
    /// Returns true by default; subclasses that take no children override it.
    /// </summary>
    public virtual bool AllowsChildren() {
        return true;
    }

    /// <summary>
    /// Concatenates each child's Format(options) output in child order. An element with no children
    /// yields an empty string.
    /// </summary>
    public virtual string SerializeChildren(RenderOptions options) {
        var builder = new System.Text.StringBuilder();
        foreach (LayoutNode child in ChildNodes()) {
            builder.Append(child.Format(options));
        }
        return builder.ToString();
    }

    /// <summary>
    /// Recurses through element children and takes text only from TextItem children; any other
    /// child contributes nothing. The pooled builder goes back through ReturnBuilder, which also
    /// produces the result string, so the builder must not be touched after that call.
    /// </summary>
    public virtual string TextContent() {
        var builder = StringBuilderPool.RentBuilder();
        foreach (LayoutNode child in ChildNodes()) {
            if (child is TextItem text)
                builder.Append(text.GetText2());
            else if (child is ElementNode2 element)
                builder.Append(element.TextContent());
        }
        return StringBuilderPool.ReturnBuilder(builder);
    }

    public virtual void Unwrap() {
        // Requires a parent and requires IsAttached() to be false; otherwise it throws before the
        // tree is changed.
        if (Parent() == null || IsAttached())
            throw new System.InvalidOperationException(StringTable.Lookup(678609693));
        // With no child nodes there is nothing to lift out, so the element is simply removed.
        if (!HasChildNodes()) {
            Remove();
            return;
        }
        // The parent is captured before link.Unwrap so it is still available for the owner update
        // below.
        var parent = base.Parent();
        link.Unwrap();
        // This element loses its owner and is set to depth 0. The parent's subtree, which now
        // holds the lifted children, is then re-owned starting from the parent's depth minus one.
        SetOwnerRecursive(this, null, 0);
        SetOwnerRecursive(parent, base.OwnerDocument(), (byte)(parent.GetDepth() - 1));
    }

    public System.Collections.Generic.List<LayoutNode> GetDescendants() {
        // Runs a depth-first forward traversal over the link tree. The result list is presized to
        // the traversal count and keeps the traversal order.
        var nodes = link.Traverse(TraversalOrder.DepthFirst, SearchDirection.Forward);
        var result = new System.Collections.Generic.List<LayoutNode>(nodes.Count);
        foreach (var node in nodes) {
            result.Add(node.GetValue());
        }
        return result;
    }

    /// <summary>
    /// Blank ids throw. Surrounding whitespace and all leading '#' characters are removed, so '
    /// #main ' searches for 'main'. The first link node that matchesSelector accepts, searching in
    /// the chosen direction, is returned if its value is a Node2; otherwise the result is null.
    /// </summary>
    public Node2 FindById(string id, bool forward) {
        var state = new SelectorState();
        if (TextFlow.IsBlank(id))
            throw new System.ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678609556)), StringTable.Lookup(678609655));
        state.selectorId = id.Trim().TrimStart('#');
        var match = new System.Predicate<TreeNode<LayoutNode>>(state.matchesSelector);
        var direction = forward ? SearchDirection.Forward : SearchDirection.Backward;
        var found = link.Find(match, direction);
        if (found == null)
            return null;
        return found.GetValue() as Node2;
    }

    public Node2 FindByAttribute(string name, string value, bool forward) {
        var query = new NameValueQuery() { name = name, value = value };
        if (TextFlow.IsBlank(query.name))
            throw new System.ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678609612)), StringTable.Lookup(678609448));
        // The name must not be blank, but the value is only checked for null or empty, so a
        // whitespace-only value is accepted.
        if (string.IsNullOrEmpty(query.value))
            throw new System.ArgumentException(StringTable.Lookup(678609445), StringTable.Lookup(678609505));
        // Matching is delegated to matchesQuery on the object that holds the name and value. A
        // miss, or a hit whose value is not a Node2, gives null, as in FindById.
        var match = new System.Predicate<TreeNode<LayoutNode>>(query.matchesQuery);
        var direction = forward ? SearchDirection.Forward : SearchDirection.Backward;
        var found = link.Find(match, direction);
        if (found == null)
            return null;
        return found.GetValue() as Node2;
    }

    public System.Collections.Generic.List<Node2> FindByClass(string className) {
        if (TextFlow.IsBlank(className))
            throw new System.ArgumentException(StringTable.Lookup(678609534), StringTable.Lookup(678609498));
        // Whitespace and leading dots are stripped, so ' .card' becomes 'card'. Each descendant
        // that is a Node2 is tested through its attribute index view, and the list is empty when
        // nothing matches.
        className = className.Trim().TrimStart('.');
        var descendants = GetDescendants();
        var result = new System.Collections.Generic.List<Node2>();
        foreach (var node in descendants) {
            var element = node as Node2;
            if (element != null) {
                if (element.Attributes().GetIndexView().ContainsClass(className))
                    result.Add(element);
            }
        }
        return result;
    }

    public System.Collections.Generic.List<Node2> FindByTagName(string tagName) {
        if (TextFlow.IsBlank(tagName))
            throw new System.ArgumentException(StringTable.Lookup(678609495), StringTable.Lookup(678609329));
        tagName = tagName.Trim();
        var descendants = GetDescendants();
        var result = new System.Collections.Generic.List<Node2>();
        foreach (var node in descendants) {
            // The comparison is ordinal and ignores case after trimming, so ' Td ' matches an
            // element whose TagName() is 'td'.
            if (node is Node2 element && element.TagName().Equals(tagName, System.StringComparison.OrdinalIgnoreCase))
                result.Add(element);
        }
        return result;
    }

    /// <summary>
    /// A child passes only if its categories include every category that ChildCount() requires.
    /// With Phrasing required, a Flow|Phrasing child passes and a Flow-only child fails; when
    /// ChildCount() is None, every child passes. The failure text lists the required categories,
    /// both tag names in upper case and the child's categories.
    /// </summary>
    public virtual OptionalText2 ValidateChild<T>(T child) where T : Node2 {
        if ((child.Categories() & ChildCount()) != ChildCount())
            return new OptionalText2(string.Format(StringTable.Lookup(678594099), ChildCount().ToString(), TagName().ToUpperInvariant(), child.TagName().ToUpperInvariant(), child.Categories()));
        return OptionalText2.Null;
    }

    /// <summary>
    /// A null child throws ArgumentNullException. Otherwise the ValidateChild result is converted
    /// to bool, and a false value throws ArgumentException with the result's text, so overrides of
    /// ValidateChild decide what AppendChild2 and PrependChild accept.
    /// </summary>
    public void RequireValidChild<T>(T child) where T : Node2 {
        if (Validation.IsNull(child))
            throw new System.ArgumentNullException(StringTable.Lookup(678610820));
        var result = ValidateChild(child);
        if (!(bool)result)
            throw new System.ArgumentException(result.GetText(), StringTable.Lookup(678610833));
    }

    private sealed partial class SelectorState {
        /// <summary>
        /// Carries the cleaned id that matchesSelector compares against in FindById.
        /// </summary>
        public SelectorState() {
        }
    }

    [System.Reflection.DefaultMemberAttribute("Item")]
    internal sealed partial class ChildCollection : System.Collections.Generic.IReadOnlyCollection<LayoutNode>, System.Collections.Generic.IEnumerable<LayoutNode>, System.Collections.IEnumerable {
        /// <summary>
        /// syncLock guards only the creation of an enumerator; each enumerator then reads the
        /// owner's link tree directly.
        /// </summary>
        public ChildCollection(ElementNode2 owner) {
            syncLock = new object();
            this.owner = owner;
        }

        public System.Collections.Generic.IEnumerator<LayoutNode> GetEnumerator() {
            lock (syncLock) {
                return new ChildNodeEnumerator(owner);
            }
        }

        /// <summary>
        /// Reads NodeCount() on every access, so the count follows the live tree.
        /// </summary>
        public int Count {
            get { return owner.NodeCount(); }
        }
    }

    internal sealed partial class ChildAccessor : System.Collections.IEnumerable {
        /// <summary>
        /// A lastIndex of -1 marks an empty cache. lastIndex and lastElement remember the most
        /// recent indexer hit so that nearby lookups can start from there.
        /// </summary>
        public ChildAccessor(ElementNode2 owner) {
            lastIndex = -1;
            this.owner = owner;
        }

        /// <summary>
        /// Recounts the Node2 children on every access instead of caching the number.
        /// </summary>
        public int Count {
            get {
                int count = 0;
                var node = ((IHandler)owner).GetLink();
                for (int i = 0; i < owner.NodeCount(); i++) {
                    if (node.GetChildAt(i).GetValue() is Node2)
                        count = count + 1;
                }
                return count;
            }
        }

        public System.Collections.Generic.IEnumerator<Node2> GetEnumerator() {
            return new ChildEnumerator(owner);
        }

        /// <summary>
        /// Indexing here is zero-based, unlike ElementAt. A negative index throws
        /// ArgumentOutOfRangeException, and an element with no child nodes throws
        /// ArgumentException. Asking again for the cached index returns the cached element without
        /// walking the tree.
        /// </summary>
        public Node2 this[int index] {
            get {
                if (index < 0)
                    throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678611083), index, StringTable.Lookup(678492209));
                if (owner.NodeCount() == 0)
                    throw new System.ArgumentException(StringTable.Lookup(678611072), StringTable.Lookup(678611172));
                if (index == lastIndex)
                    return lastElement;
                // With no cache, the walk starts forward from the first child, counts only Node2
                // values, and caches the hit before returning it.
                if (lastIndex == -1) {
                    var node = owner.FirstChild();
                    int position = 0;
                    for (; node != null; node = node.NextSibling()) {
                        if (node is Node2 element) {
                            if (position == index) {
                                lastIndex = position;
                                lastElement = element;
                                return element;
                            }
                            position++;
                        }
                    }
                    throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678611185), index, string.Format(StringTable.Lookup(678611150), index, position + 1));
                } else if (index < lastIndex) {
                    // When the requested index lies before the cached one, the search goes
                    // backward from the cached element. If that finds nothing, the cache is
                    // cleared and the recursive call restarts from the first child, which either
                    // returns a match or throws.
                    var node = lastElement.PreviousSibling();
                    var position = lastIndex - 1;
                    while (node != null) {
                        if (node is Node2 element) {
                            if (position == index) {
                                lastIndex = position;
                                lastElement = element;
                                return element;
                            }
                            position++;
                        }
                        node = node.PreviousSibling();
                    }
                    lastIndex = -1;
                    lastElement = null;
                    return this[index];
                } else {
                    // When the requested index lies after the cached one, the walk continues
                    // forward from the cached element. With index 2 cached, asking for 4 passes
                    // element 3 and returns element 4 without rescanning from the start; on a miss
                    // the cache is cleared and the lookup restarts.
                    var node = lastElement.NextSibling();
                    var position = lastIndex + 1;
                    for (; node != null; node = node.NextSibling()) {
                        if (node is Node2 element) {
                            if (position == index) {
                                lastIndex = position;
                                lastElement = element;
                                return element;
                            }
                            position++;
                        }
                    }
                    lastIndex = -1;
                    lastElement = null;
                    return this[index];
                }
            }
        }
    }

    internal sealed partial class ChildEnumerator : System.IDisposable, System.Collections.IEnumerator {
        public ChildEnumerator(ElementNode2 owner) {
            this.owner = owner;
        }

        /// <summary>
        /// A null current with finished false means iteration has not started, so the first Node2
        /// child becomes current. Later calls step to the next Node2 sibling of current, skipping
        /// other node kinds. Reaching the end sets finished, and every call after that returns
        /// false until Reset.
        /// </summary>
        public bool MoveNext() {
            if (finished)
                return false;
            if (current == null) {
                var node = owner.FirstChild();
                while (node != null) {
                    if (node is Node2 element) {
                        current = element;
                        return true;
                    }
                    node = node.NextSibling();
                }
                finished = true;
                return false;
            } else {
                var node = current.NextSibling();
                while (node != null) {
                    if (node is Node2 element) {
                        current = element;
                        return true;
                    }
                    node = node.NextSibling();
                }
                finished = true;
                current = null;
                return false;
            }
        }

        public Node2 Current {
            get { return current; }
        }

        public void Dispose() { }

        /// <summary>
        /// Clears the position and the finished flag so that the next MoveNext starts again from
        /// the first element child.
        /// </summary>
        public void Reset() {
            current = null;
            finished = false;
        }
    }

    private sealed partial class NameValueQuery {
        /// <summary>
        /// Holds the name and value that matchesQuery tests in FindByAttribute.
        /// </summary>
        public NameValueQuery() {
        }
    }

    internal sealed partial class ChildNodeEnumerator : System.Collections.Generic.IEnumerator<LayoutNode>, System.IDisposable, System.Collections.IEnumerator {
        public ChildNodeEnumerator(ElementNode2 owner) {
            this.owner = owner;
        }

        public LayoutNode Current {
            get { return current; }
        }

        public void Dispose() { }

        /// <summary>
        /// Reads the child count on every step, so children added during iteration are visited and
        /// removed ones shorten the walk. Past the end, Current becomes null.
        /// </summary>
        public bool MoveNext() {
            if (index < owner.link.GetChildCount()) {
                current = owner.link.GetChildAt(index).GetValue();
                index = index + 1;
                return true;
            } else {
                current = null;
                return false;
            }
        }

        /// <summary>
        /// Rewinds to the first child.
        /// </summary>
        public void Reset() {
            index = 0;
            current = null;
        }
    }
}
