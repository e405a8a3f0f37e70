/*
 * Walks trees of arbitrary objects through an IDynamicAccessor, which gives each node a value from
 * GetLength that is compared against tags, a child count from GetDepth, a child by index from
 * GetSlot and text from GetName. Searches run depth-first in pre-order and call an IVisitor on
 * every node whose GetLength equals a target tag. Path searches first parse the pattern string
 * with TokenTreeReader and PathTokenizer into a PathPattern tree through PatternFactory. They then
 * start the walk at the root pattern's tag and keep only hits that MatchPattern accepts.
 * AreDeepEqual compares two trees node by node.
 */
using System.Collections;

internal sealed partial class ObjectGraphWalker
{
    protected IDynamicAccessor adaptor;
    /// <summary>
    /// Maps a tag name to a boxed int index; it stays null after the single-argument constructor.
    /// </summary>
    protected IDictionary tagMap;

    public ObjectGraphWalker(IDynamicAccessor adaptor) => this.adaptor = adaptor;

    public ObjectGraphWalker(IDynamicAccessor adaptor, IDictionary classToTag)
    {
        this.adaptor = adaptor;
        this.tagMap = classToTag;
    }

    public ObjectGraphWalker(IDynamicAccessor adaptor, string[] tags)
    {
        this.adaptor = adaptor;
        this.tagMap = ObjectGraphWalker.BuildIndexMap(tags);
    }

    /// <summary>
    /// Indexes names by their array position starting at ParseSentinels.StartIndex, so earlier
    /// entries are skipped and tags[StartIndex] maps to StartIndex. A null array gives an empty
    /// map, and a repeated name makes Hashtable.Add throw ArgumentException.
    /// </summary>
    public static IDictionary BuildIndexMap(string[] tags)
    {
        IDictionary hashtable = new Hashtable();
        if (tags == null)
            return hashtable;
        for (int index = ParseSentinels.StartIndex; index < tags.Length; ++index)
            hashtable.Add((object)tags[index], (object)index);
        return hashtable;
    }

    /// <summary>
    /// Returns 0 both for an unknown tag and when there is no map, so 0 cannot tell a miss from an
    /// entry stored at index 0.
    /// </summary>
    public int GetIndex(string tag)
    {
        if (this.tagMap == null)
            return 0;
        object obj = this.tagMap[(object)tag];
        if (obj != null)
            return (int)obj;
        return 0;
    }

    public IDictionary GroupByType(object node)
    {
        IDictionary dictionary = new Hashtable();
        this.CollectInto(node, dictionary);
        return dictionary;
    }

    /// <summary>
    /// Pre-order recursion: the node joins the list keyed by its GetLength value, which is created
    /// on first use, and then each child is collected. Null nodes are skipped, and each list keeps
    /// the order of discovery.
    /// </summary>
    protected void CollectInto(object node, IDictionary map)
    {
        if (node == null)
            return;
        int key = this.adaptor.GetLength(node);
        IList list = map[(object)key] as IList;
        if (list == null)
        {
            list = new ArrayList();
            map[(object)key] = (object)list;
        }
        list.Add(node);
        int childCount = this.adaptor.GetDepth(node);
        for (int index = 0; index < childCount; ++index)
        {
            object child = this.adaptor.GetSlot(node, index);
            this.CollectInto(child, map);
        }
    }

    public IList FindAtDepth(object subtreeRoot, int tag)
    {
        IList collectedNodes = new ArrayList();
        // ListCollector drops the parent, index and labels, so the list holds only the matching
        // nodes in pre-order.
        this.Visit(subtreeRoot, tag, (ObjectGraphWalker.IVisitor)new ObjectGraphWalker.ListCollector(collectedNodes));
        return collectedNodes;
    }

    public IList FindByPath(object subtreeRoot, string pattern)
    {
        IList collectedNodes = new ArrayList();
        TokenTreeReader reader = new TokenTreeReader(new PathTokenizer(pattern), this, new ObjectGraphWalker.PatternFactory());
        ObjectGraphWalker.PathPattern root = (ObjectGraphWalker.PathPattern)reader.ReadValue();
        // An empty or unparsed pattern, or one whose root is a wildcard, returns null rather than
        // an empty list.
        if (root == null || root.IsEmpty() || root.GetType() == typeof(ObjectGraphWalker.WildcardPattern))
            return null;
        // Only nodes whose GetLength equals the root pattern's Depth reach MatchCollector, which
        // then checks each node's whole subtree against the pattern.
        int rootTag = root.Depth();
        this.Visit(subtreeRoot, rootTag, (ObjectGraphWalker.IVisitor)new ObjectGraphWalker.MatchCollector(this, root, collectedNodes));
        return collectedNodes;
    }

    public static object ResolveValue(object node, int index)
    {
        return null;
    }

    public static object ResolveValue(object node, string path)
    {
        return null;
    }

    public void Visit(object subtreeRoot, int tag, ObjectGraphWalker.IVisitor action)
    {
        // The root is visited with a null parent and a child index of 0.
        this.VisitRecursive(subtreeRoot, null, 0, tag, action);
    }

    protected void VisitRecursive(object node, object parent, int childIndex, int tag, ObjectGraphWalker.IVisitor action)
    {
        if (node == null)
            return;
        // The action runs before the children are walked, and the descendants of a matching node
        // are still searched, so nested matches are all reported.
        if (this.adaptor.GetLength(node) == tag)
            action.Visit(node, parent, childIndex, null);
        int childCount = this.adaptor.GetDepth(node);
        for (int index = 0; index < childCount; ++index)
        {
            object child = this.adaptor.GetSlot(node, index);
            this.VisitRecursive(child, node, index, tag, action);
        }
    }

    public void VisitPath(object subtreeRoot, string pattern, ObjectGraphWalker.IVisitor action)
    {
        TokenTreeReader reader = new TokenTreeReader(new PathTokenizer(pattern), this, new ObjectGraphWalker.PatternFactory());
        ObjectGraphWalker.PathPattern root = (ObjectGraphWalker.PathPattern)reader.ReadValue();
        // Same guard as FindByPath, but the method returns without calling the action.
        if (root == null || root.IsEmpty() || root.GetType() == typeof(ObjectGraphWalker.WildcardPattern))
            return;
        int rootTag = root.Depth();
        this.Visit(subtreeRoot, rootTag, (ObjectGraphWalker.IVisitor)new ObjectGraphWalker.FilteredVisitor(this, root, action));
    }

    public bool MatchPath(object node, string pattern, IDictionary wildcardLabels)
    {
        TokenTreeReader reader = new TokenTreeReader(new PathTokenizer(pattern), this, new ObjectGraphWalker.PatternFactory());
        ObjectGraphWalker.PathPattern root = (ObjectGraphWalker.PathPattern)reader.ReadValue();
        return this.MatchPattern(node, root, wildcardLabels);
    }

    public bool MatchPath(object node, string pattern)
    {
        return this.MatchPath(node, pattern, (IDictionary)null);
    }

    /// <summary>
    /// A wildcard skips the tag and text checks but still records its label and still requires the
    /// same number of children. Labels are written as nodes are reached, so a failed match can
    /// leave partial entries. Example: a pattern with two children fails against a node with three
    /// children at the count check, before any child is compared.
    /// </summary>
    private bool MatchPattern(object node, ObjectGraphWalker.PathPattern pattern, IDictionary labels)
    {
        if (node == null || pattern == null)
            return false;
        if (pattern.GetType() != typeof(ObjectGraphWalker.WildcardPattern))
        {
            if (this.adaptor.GetLength(node) != pattern.Depth())
                return false;
            if (pattern.RequireValue && !this.adaptor.GetName(node).Equals(pattern.GetText()))
                return false;
        }
        if (pattern.Label != null && labels != null)
            labels[(object)pattern.Label] = node;
        int childCount = this.adaptor.GetDepth(node);
        int patternChildCount = pattern.GetChildCount();
        if (childCount != patternChildCount)
            return false;
        for (int index = 0; index < childCount; ++index)
        {
            object child = this.adaptor.GetSlot(node, index);
            ObjectGraphWalker.PathPattern childPattern = (ObjectGraphWalker.PathPattern)(object)pattern.GetChild(index);
            if (!this.MatchPattern(child, childPattern, labels))
                return false;
        }
        return true;
    }

    public object EvaluatePath(string pattern)
    {
        // Uses the accessor as the token factory instead of PatternFactory, so the reader returns
        // the accessor's own objects rather than a PathPattern tree.
        TokenTreeReader reader = new TokenTreeReader(new PathTokenizer(pattern), this, this.adaptor);
        return reader.ReadValue();
    }

    public static bool AreEqual(object t1, object t2, IDynamicAccessor adaptor) => ObjectGraphWalker.AreDeepEqual(t1, t2, adaptor);

    public bool AreEqual(object t1, object t2) => ObjectGraphWalker.AreDeepEqual(t1, t2, this.adaptor);

    protected static bool AreDeepEqual(object t1, object t2, IDynamicAccessor adaptor)
    {
        // Two nulls also compare unequal, so trees whose matching children are both null are
        // reported as different.
        if (t1 == null || t2 == null)
            return false;
        if (adaptor.GetLength(t1) != adaptor.GetLength(t2))
            return false;
        if (!adaptor.GetName(t1).Equals(adaptor.GetName(t2)))
            return false;
        int count1 = adaptor.GetDepth(t1);
        int count2 = adaptor.GetDepth(t2);
        if (count1 != count2)
            return false;
        for (int index = 0; index < count1; ++index)
        {
            object child1 = adaptor.GetSlot(t1, index);
            object child2 = adaptor.GetSlot(t2, index);
            if (!ObjectGraphWalker.AreDeepEqual(child1, child2, adaptor))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Re-checks each candidate against the full pattern and forwards only matches, together with
    /// its own label table. The table is cleared before every attempt and reused, so an action must
    /// copy any labels it needs after its call returns.
    /// </summary>
    private sealed class FilteredVisitor : ObjectGraphWalker.IVisitor
    {
        private ObjectGraphWalker walker;
        private ObjectGraphWalker.PathPattern pattern;
        private ObjectGraphWalker.IVisitor action;
        private Hashtable labels = new Hashtable();

        public FilteredVisitor(ObjectGraphWalker outer, ObjectGraphWalker.PathPattern pattern, ObjectGraphWalker.IVisitor action)
        {
            this.walker = outer;
            this.pattern = pattern;
            this.action = action;
        }

        public void Visit(object t, object parent, int childIndex, IDictionary labels)
        {
            this.labels.Clear();
            if (this.walker.MatchPattern(t, this.pattern, this.labels))
                this.action.Visit(t, parent, childIndex, this.labels);
        }
    }

    private sealed class ListCollector : ObjectGraphWalker.ValueVisitor
    {
        private IList list;

        public ListCollector(IList list) => this.list = list;

        public override void Visit(object t)
        {
            this.list.Add(t);
        }
    }

    /// <summary>
    /// Adapts the four-argument callback to a single-argument Visit, discarding the parent, index
    /// and labels.
    /// </summary>
    public abstract class ValueVisitor : ObjectGraphWalker.IVisitor
    {
        public abstract void Visit(object t);

        public void Visit(object t, object parent, int childIndex, IDictionary labels)
        {
            this.Visit(t);
        }
    }

    internal partial class PathPattern : ChainLink
    {
        /// <summary>
        /// When set, MatchPattern stores the matched node under this key in the caller's label
        /// table. RequireValue also makes it compare the node's GetName with the pattern text.
        /// </summary>
        public string Label;
        public bool RequireValue;

        public override string ToString()
        {
            if (this.Label == null)
                return base.ToString();
            // With a label, the result is the label placed between two resource strings, followed
            // by the base text.
            return ResourceStrings2.GetString(-923332447) + this.Label + ResourceStrings2.GetString(-923330392) + base.ToString();
        }
    }

    private sealed class MatchCollector : ObjectGraphWalker.IVisitor
    {
        private ObjectGraphWalker walker;
        private ObjectGraphWalker.PathPattern pattern;
        private IList subtrees;

        public MatchCollector(ObjectGraphWalker outer, ObjectGraphWalker.PathPattern pattern, IList subtrees)
        {
            this.walker = outer;
            this.pattern = pattern;
            this.subtrees = subtrees;
        }

        public void Visit(object t, object parent, int childIndex, IDictionary labels)
        {
            // No label table is passed, so pattern labels are ignored while collecting.
            if (this.walker.MatchPattern(t, this.pattern, (IDictionary)null))
                this.subtrees.Add(t);
        }
    }

    private sealed class PatternFactory : DefaultResourceSource
    {
        public override object WrapValue(IIdentityProperties token)
        {
            // Wrapping each token as a PathPattern makes the reader build a pattern tree that
            // MatchPattern can walk.
            return new ObjectGraphWalker.PathPattern(token);
        }
    }

    public interface IVisitor
    {
        void Visit(object t, object parent, int childIndex, IDictionary labels);
    }
}
