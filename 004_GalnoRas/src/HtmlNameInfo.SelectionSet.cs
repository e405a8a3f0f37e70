/*
 * Gives an element node, backed by a tree node (Node), its child navigation and queries: counting,
 * positional access, first and last lookup, validated insertion, text and serialized output, and
 * search by id, class or name. "Nodes" are any DocumentNode2 data, such as text runs, while
 * "elements" are only children whose data is a DocumentNode. Children are read from Node on every
 * call and are not copied. ChildNodes and ChildElements are built lazily, once per element, and
 * hand out enumerators that walk Node live. AppendChild and PrependChild run EnsureValidChild,
 * which uses ValidateChild's content-category check, before linking the child's tree node and
 * calling AssignSubtree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

/// <summary>
/// Abstract: each subclass supplies GetContentCategory, and that value decides which children
/// ValidateChild accepts.
/// </summary>
internal abstract class ElementNode4 : DocumentNode
{
    /// <summary>
    /// Gets children nodes iterator
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ChildNodes childNodes;
    /// <summary>
    /// A cached wrapper built on the first GetChildElements call and reused afterward, like
    /// childNodes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ChildElements childElements;

    /// <summary>
    /// A bit-flag set: ValidateChild requires a child's categories to include every flag returned
    /// here.
    /// </summary>
    protected internal abstract ContentCategories GetContentCategory();

    public virtual bool HasChildNodes()
    {
        return !Node.IsLeaf();
    }

    public virtual ChildNodes GetChildNodes()
    {
        // Lazy creation is enough because the wrapper holds only its owner, so one instance serves
        // every enumeration.
        if (childNodes == null)
        {
            childNodes = new ChildNodes(this);
        }
        return childNodes;
    }

    /// <summary>
    /// Gets a collection of direct element children.
    /// </summary>
    /// <returns>An element collection.</returns>
    public virtual ChildElements GetChildElements()
    {
        if (childElements == null)
        {
            childElements = new ChildElements(this);
        }
        return childElements;
    }

    /// <summary>
    /// Counts every child node, non-element data included. CountChildElements counts only
    /// DocumentNode children.
    /// </summary>
    public virtual int GetChildCount()
    {
        return Node.GetChildCount();
    }

    public virtual int CountChildElements()
    {
        if (Node.GetChildCount() == 0)
        {
            return 0;
        }
        int count = 0;
        for (int i = 0; i < Node.GetChildCount(); i++)
        {
            // Only DocumentNode data counts; any other DocumentNode2 child is skipped.
            if (Node.GetChildAt(i).GetData() is DocumentNode)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Returns the first child of this node.
    /// </summary>
    /// <returns>This node's first child.</returns>
    public virtual DocumentNode2 FirstChildNode()
    {
        // With no children there is no first tree node, so the result is null.
        if (Node.GetFirstChild() == null)
        {
            return null;
        }
        return Node.GetFirstChild().GetData();
    }

    public virtual DocumentNode2 LastChildNode()
    {
        if (Node.GetLastChild() == null)
        {
            return null;
        }
        return Node.GetLastChild().GetData();
    }

    public virtual DocumentNode FirstChildElement()
    {
        // Walks the siblings forward, skipping non-element data, and returns the first
        // DocumentNode. It returns null when no child is an element.
        for (var node = Node.GetFirstChild(); node != null; node = node.GetNextSibling())
        {
            var element = node.GetData() as DocumentNode;
            if (element == null)
            {
                continue;
            }
            return element;
        }
        return null;
    }

    public virtual DocumentNode LastChildElement()
    {
        // The same walk as FirstChildElement, run backward from the last child.
        for (var node = Node.GetLastChild(); node != null; node = node.GetPreviousSibling())
        {
            var element = node.GetData() as DocumentNode;
            if (element == null)
            {
                continue;
            }
            return element;
        }
        return null;
    }

    /// <summary>
    /// The position is 1-based from the start or, when negative, counted back from the end, over
    /// all child nodes. Example: with 5 children, 2 maps to index 1, and -1 maps to 5 + (-1) = 4,
    /// the last child.
    /// </summary>
    public virtual DocumentNode2 GetChildNode(int position)
    {
        if (position == 0)
        {
            throw new ArgumentOutOfRangeException("position", position, "Specified position is 1-based and thus cannot be 0");
        }
        // An empty element returns null before the range check, so any non-zero position yields
        // null there.
        if (GetChildCount() == 0)
        {
            return null;
        }
        // The magnitude may not exceed the count: with 3 children, 3 and -3 are allowed, while 4
        // and -4 throw.
        if (Math.Abs(position) > GetChildCount())
        {
            throw new ArgumentOutOfRangeException("position", position, string.Format("Specified position '{0}' exceeds the count of children elements '{1}'", position, GetChildCount()));
        }
        int index;
        if (position > 0)
        {
            index = position - 1;
        }
        else
        {
            index = GetChildCount() + position;
        }
        return Node.GetChildAt(index).GetData();
    }

    /// <summary>
    /// Uses the same 1-based and negative convention as GetChildNode but counts only element
    /// children, so text between elements does not shift positions.
    /// </summary>
    public virtual DocumentNode GetChildElement(int position)
    {
        if (position == 0)
        {
            throw new ArgumentOutOfRangeException("position", position, "Specified position is 1-based and thus cannot be 0");
        }
        if (GetChildCount() == 0)
        {
            return null;
        }
        if (position < 0)
        {
            // counter steps to -1, -2, ... for each element found from the end, so position -2
            // returns the second-to-last element. If the walk runs out, counter holds minus the
            // element count, and the message shows that value.
            int counter = 0;
            for (var node = Node.GetLastChild(); node != null; node = node.GetPreviousSibling())
            {
                var element = node.GetData() as DocumentNode;
                if (element == null)
                {
                    continue;
                }
                if (--counter != position)
                {
                    continue;
                }
                return element;
            }
            throw new ArgumentOutOfRangeException("position", position, string.Format("Specified negative position '{0}' exceeds the amount of children elements '{1}' (traversing from end to beginning)", position, counter));
        }
        // index becomes each element's 1-based rank. Reaching the end means the position exceeds
        // the element count, and the final index is reported as that count.
        int index = 0;
        for (var node = Node.GetFirstChild(); node != null; node = node.GetNextSibling())
        {
            var element = node.GetData() as DocumentNode;
            if (element != null)
            {
                if (++index == position)
                {
                    return element;
                }
            }
        }
        throw new ArgumentOutOfRangeException("position", position, string.Format("Specified positive position '{0}' exceeds the count of children elements '{1}' (traversing from beginning to end)", position, index));
    }

    /// <summary>
    /// Counts only children of type TChild, so childNumber 2 returns the second TChild and ignores
    /// other children. Negative numbers are rejected here, unlike in GetChildElement. When there
    /// are fewer matches than childNumber, it returns null instead of throwing.
    /// </summary>
    public virtual TChild GetChildNode<TChild>(int childNumber) where TChild : DocumentNode
    {
        if (childNumber < 1)
        {
            throw new ArgumentOutOfRangeException("childNumber");
        }
        if (!HasChildNodes())
        {
            return default(TChild);
        }
        int counter = 1;
        for (int i = 0; i < GetChildCount(); i++)
        {
            var child = Node.GetChildAt(i).GetData() as TChild;
            if (child == null)
            {
                continue;
            }
            if (counter == childNumber)
            {
                return child;
            }
            counter++;
        }
        return default(TChild);
    }

    /// <summary>
    /// Validation throws before the tree is touched, so a rejected child leaves this element
    /// unchanged.
    /// </summary>
    public virtual T PrependChild<T>(T child) where T : DocumentNode
    {
        EnsureValidChild(child);
        // The child must implement IQueueHolder; the explicit cast throws InvalidCastException
        // otherwise.
        var childNode = ((IQueueHolder)child).GetTreeNode();
        Node.AddExistingFirstChild(childNode);
        // Once linked, the child's subtree is given this element's owner document and depthLevel.
        AssignSubtree(child, base.GetOwnerDocument(), depthLevel);
        return child;
    }

    public virtual T AppendChild<T>(T child) where T : DocumentNode
    {
        EnsureValidChild(child);
        var childNode = ((IQueueHolder)child).GetTreeNode();
        Node.AddExistingLastChild(childNode);
        AssignSubtree(child, base.GetOwnerDocument(), depthLevel);
        return child;
    }

    public virtual bool IsContainer()
    {
        return true;
    }

    /// <summary>
    /// Concatenates each child's ToCssString output in child order; nothing is emitted for this
    /// element itself.
    /// </summary>
    public virtual string Serialize(IStringAttributes attributes)
    {
        var builder = new StringBuilder();
        foreach (DocumentNode2 child in GetChildNodes())
        {
            builder.Append(child.ToCssString(attributes));
        }
        return builder.ToString();
    }

    /// <summary>
    /// Only direct TextRun children contribute, so text inside nested elements is left out. The
    /// builder comes from a pool and goes back through GetStringAndRelease.
    /// </summary>
    public virtual string GetText()
    {
        StringBuilder builder = StringBuilderPool.Acquire();
        foreach (DocumentNode2 child in GetChildNodes())
        {
            var run = child as TextRun;
            if (run == null)
            {
                continue;
            }
            builder.Append(run.GetText());
        }
        return StringBuilderPool.GetStringAndRelease(builder);
    }

    public virtual void Remove()
    {
        // A root (no parent) cannot be cut off, and neither can a node for which IsAttached is
        // true.
        if (GetParentElement() == null || IsAttached())
        {
            throw new InvalidOperationException("Cannot cut off a root or standalone element");
        }
        // A childless element leaves through CastTo instead of the child-keeping removal below.
        if (!HasChildNodes())
        {
            CastTo();
            return;
        }
        // The parent and owner document are captured before the removal, so both are still
        // available for the reassignment that follows.
        ElementNode4 parent = base.GetParentElement();
        var ownerDocument = base.GetOwnerDocument();
        Node.RemoveKeepingChildren();
        // This element is detached, with no owner document and depth 0. The parent's subtree is
        // then reassigned its own owner document and a depth of Depth() - 1, cast to byte.
        AssignSubtree(this, null, 0);
        AssignSubtree(parent, ownerDocument, (byte)(parent.Depth() - 1));
    }

    /// <summary>
    /// Gets a collection of all element children (including all levels).
    /// </summary>
    /// <returns>An element collection.</returns>
    public List<DocumentNode2> GetDescendantElements()
    {
        // Depth-first forward traversal of Node. The list holds each yielded node's data, element
        // or not, so callers filter with "as DocumentNode".
        var nodes = Node.Traverse(TraversalType.DepthFirst, Direction2.Forward);
        var result = new List<DocumentNode2>(nodes.Count);
        foreach (var node in nodes)
        {
            result.Add(node.GetData());
        }
        return result;
    }

    public DocumentNode FindById(string id, bool forward)
    {
        if (TextDirectionAlt.IsNullOrWhiteSpace(id))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "ID of the HTML element"), "id");
        }
        // Surrounding spaces and every leading '#' are removed: " #main " becomes "main", and
        // "##a" becomes "a".
        string trimmedId = id.Trim().TrimStart('#');
        Predicate<TreeNode2<DocumentNode2>> match = node =>
        {
            var element = node.GetData() as DocumentNode;
            return element != null && element.GetContext().GetId() == trimmedId;
        };
        // forward selects the direction Node.Find searches in. The result is null when no
        // element's id equals trimmedId under ordinal string ==.
        Direction2 direction = forward ? Direction2.Forward : Direction2.Backward;
        var found = Node.Find(match, direction);
        if (found == null)
        {
            return null;
        }
        return found.GetData() as DocumentNode;
    }

    public List<DocumentNode> FindByClassName(string className)
    {
        if (TextDirectionAlt.IsNullOrWhiteSpace(className))
        {
            throw new ArgumentException("Class name is invalid", "className");
        }
        // ".note " becomes "note", which is then looked up in each element's class list.
        className = className.Trim().TrimStart('.');
        var result = new List<DocumentNode>();
        foreach (DocumentNode2 node in GetDescendantElements())
        {
            var element = node as DocumentNode;
            if (element != null)
            {
                if (element.GetContext().GetClassList().Contains(className))
                {
                    result.Add(element);
                }
            }
        }
        return result;
    }

    public List<DocumentNode> FindByElementName(string elementName)
    {
        if (TextDirectionAlt.IsNullOrWhiteSpace(elementName))
        {
            throw new ArgumentException("Element name is invalid", "elementName");
        }
        // Names are compared ordinal and case-insensitive, so "DIV" matches "div".
        elementName = elementName.Trim();
        var result = new List<DocumentNode>();
        foreach (DocumentNode2 node in GetDescendantElements())
        {
            var element = node as DocumentNode;
            if (element != null && element.GetName2().Equals(elementName, StringComparison.OrdinalIgnoreCase))
            {
                result.Add(element);
            }
        }
        return result;
    }

    public virtual OperationResult ValidateChild<T>(T child) where T : DocumentNode
    {
        // The AND keeps only the required flags the child has. If this element requires A|B, a
        // child with A|C yields A, which is not A|B, so the child is rejected.
        if ((child.CreateWriter() & GetContentCategory()) != GetContentCategory())
        {
            string format = "Only '{0}' content is permitted for the '{1}' element, while specified element '{2}' has content category '{3}'";
            object[] args = new object[4];
            args[0] = GetContentCategory().ToString();
            args[1] = GetName2().ToUpperInvariant();
            args[2] = child.GetName2().ToUpperInvariant();
            args[3] = child.CreateWriter();
            return new OperationResult(string.Format(format, args));
        }
        return OperationResult.Success;
    }

    public void EnsureValidChild<T>(T child) where T : DocumentNode
    {
        // A null child fails here, before ValidateChild could dereference it.
        if (Validator.IsNull(child))
        {
            throw new ArgumentNullException("childElement");
        }
        OperationResult result = ValidateChild(child);
        // OperationResult converts explicitly to bool. A failed result becomes an
        // ArgumentException that carries its message.
        if (!(bool)result)
        {
            throw new ArgumentException(result.GetMessage(), "childElement");
        }
    }

    internal sealed class ChildNodeEnumerator : IEnumerator<DocumentNode2>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ElementNode4 owner;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DocumentNode2 current;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int index;

        public ChildNodeEnumerator(ElementNode4 owner)
        {
            this.owner = owner;
        }

        public DocumentNode2 Current
        {
            get
            {
                return current;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Index-based, reading the child count from Node on every step, so children added or
        /// removed during the loop change what is visited.
        /// </summary>
        public bool MoveNext()
        {
            if (index < owner.Node.GetChildCount())
            {
                current = owner.Node.GetChildAt(index).GetData();
                index++;
                return true;
            }
            // After the end, Current reads null rather than the last child.
            current = null;
            return false;
        }

        public void Reset()
        {
            index = 0;
            current = null;
        }
    }

    internal sealed class ChildElementEnumerator : IEnumerator<DocumentNode>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ElementNode4 owner;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DocumentNode current;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool finished;

        public ChildElementEnumerator(ElementNode4 owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Sibling-linked: the first call finds the first element child, and each later call steps
        /// on from current's next sibling. Once finished is set, the enumerator keeps returning
        /// false until Reset.
        /// </summary>
        public bool MoveNext()
        {
            if (finished)
            {
                return false;
            }
            // A null current means iteration has not started, either fresh or after Reset.
            if (current == null)
            {
                for (DocumentNode2 node = owner.FirstChildNode(); node != null; node = node.GetNextSiblingNode())
                {
                    var element = node as DocumentNode;
                    if (element == null)
                    {
                        continue;
                    }
                    current = element;
                    return true;
                }
                finished = true;
                return false;
            }
            for (DocumentNode2 node = current.GetNextSiblingNode(); node != null; node = node.GetNextSiblingNode())
            {
                var element = node as DocumentNode;
                if (element != null)
                {
                    current = element;
                    return true;
                }
            }
            finished = true;
            // Cleared so that Current reads null once the enumeration is over.
            current = null;
            return false;
        }

        public DocumentNode Current
        {
            get
            {
                return current;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        public void Dispose()
        {
        }

        public void Reset()
        {
            current = null;
            finished = false;
        }
    }

    internal sealed class ChildNodes : IEnumerable<DocumentNode2>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ElementNode4 owner;

        public ChildNodes(ElementNode4 owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Each call returns a new enumerator, so separate foreach loops do not share a position.
        /// </summary>
        public IEnumerator<DocumentNode2> GetEnumerator()
        {
            return new ChildNodeEnumerator(owner);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    internal sealed class ChildElements : IEnumerable<DocumentNode>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ElementNode4 owner;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DocumentNode cachedElement;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int cachedIndex = -1;

        public ChildElements(ElementNode4 owner)
        {
            this.owner = owner;
        }

        public IEnumerator<DocumentNode> GetEnumerator()
        {
            return new ChildElementEnumerator(owner);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
