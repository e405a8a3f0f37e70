/*
 * Implements an ordered, generic tree in which every node holds a payload, a link to its parent,
 * its own list of children and its index within the parent's children list. Every structural
 * change goes through the helpers that attach or detach a node. These helpers keep each child's
 * stored position equal to its real index in the parent's list, so sibling navigation and moves
 * can read the index directly instead of searching for it. Nodes are moved between places by
 * detaching them first and then inserting them. Traversals and searches build and return new
 * lists, and equality and the == operator compare node references only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

internal sealed class TreeNode2<T0> : IEquatable<TreeNode2<T0>>
{
    /// <summary>
    /// Link to the node above; null marks a root, including a node that has just been detached.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TreeNode2<T0> parent;
    /// <summary>
    /// Assigned once in a constructor and never replaced, so a node always keeps the same list
    /// object, which is also the source of its hash code.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<TreeNode2<T0>> children;
    /// <summary>
    /// Zero-based index of this node in its parent's children list; kept at 0 while the node has no
    /// parent.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int position;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private T0 data;

    /// <summary>
    /// Creates a standalone root with no children and default data.
    /// </summary>
    internal TreeNode2()
    {
        parent = null;
        position = 0;
        children = new List<TreeNode2<T0>>(0);
    }

    /// <summary>
    /// Used when a node is created directly inside a parent; the caller must insert it into the
    /// parent's list at the same index it passes here.
    /// </summary>
    private TreeNode2(TreeNode2<T0> parent, List<TreeNode2<T0>> children, int position)
    {
        this.parent = parent;
        this.position = position;
        this.children = children;
    }

    internal TreeNode2<T0> GetParent()
    {
        return parent;
    }

    internal bool IsRoot()
    {
        return parent == null;
    }

    /// <summary>
    /// Climbs parent links until a node without a parent is reached and returns that last node.
    /// </summary>
    internal TreeNode2<T0> GetRoot()
    {
        if (parent == null)
        {
            return this;
        }
        TreeNode2<T0> root = GetParent();
        TreeNode2<T0> current = GetParent();
        while (current != null)
        {
            root = current;
            current = current.GetParent();
        }
        return root;
    }

    /// <summary>
    /// Collects ancestors by walking up from the parent, so the raw list runs nearest-first. For
    /// root R, child A and grandchild G, G.GetPath(false, false) gives [A, R], (true, false) gives
    /// [G, A, R], and (true, true) gives [R, A, G].
    /// </summary>
    internal List<TreeNode2<T0>> GetPath(bool includeSelf, bool fromRoot)
    {
        List<TreeNode2<T0>> path = new List<TreeNode2<T0>>(includeSelf ? 1 : 0);
        if (IsRoot())
        {
            if (includeSelf)
            {
                path.Add(this);
            }
            return path;
        }
        for (TreeNode2<T0> node = GetParent(); node != null; node = node.GetParent())
        {
            path.Add(node);
        }
        if (!includeSelf && !fromRoot)
        {
            return path;
        }
        if (includeSelf && !fromRoot)
        {
            path.Insert(0, this);
            return path;
        }
        path.Reverse();
        if (includeSelf)
        {
            path.Add(this);
        }
        return path;
    }

    /// <summary>
    /// The level is 1-based and counts this node, so a grandchild of the root gets a path [self,
    /// parent, root] and level 3.
    /// </summary>
    internal int GetLevel()
    {
        if (parent == null)
        {
            return 1;
        }
        return GetPath(true, false).Count;
    }

    /// <summary>
    /// Takes a 1-based index, counted upward from the parent when fromSelf is true and downward
    /// from the root otherwise. At level 4 (root, a, b, self), fromSelf with index 1 takes 0 extra
    /// steps and returns b. Without fromSelf, index 1 takes 4-1-1 = 2 steps and returns the root.
    /// </summary>
    internal TreeNode2<T0> GetAncestor(int ancestorIndex, bool fromSelf)
    {
        if (ancestorIndex < 1)
        {
            throw new ArgumentOutOfRangeException("ancestorIndex", ancestorIndex, "Ancestor index is 1-based and thus cannot be lesser then 1");
        }
        if (IsRoot())
        {
            throw new InvalidOperationException("Cannot return an ancestor for the root node, which has no ancestors");
        }
        int level = GetLevel();
        if (ancestorIndex >= level)
        {
            throw new ArgumentOutOfRangeException("ancestorIndex", ancestorIndex, string.Format("This node has level '{0}', so the max index of the requested ancestor can be '{1}', but not '{2}'", level, level - 1, ancestorIndex));
        }
        int steps = (fromSelf ? ancestorIndex : level - ancestorIndex) - 1;
        TreeNode2<T0> ancestor = parent;
        while (steps > 0)
        {
            steps--;
            ancestor = ancestor.parent;
        }
        return ancestor;
    }

    /// <summary>
    /// Places the given empty node where this node stood and hangs this node beneath it, so
    /// newParent becomes the link between the old parent and this node. If this node is a root,
    /// newParent simply becomes the new root above it.
    /// </summary>
    internal TreeNode2<T0> ReplaceWith(TreeNode2<T0> newParent)
    {
        if (newParent == null)
        {
            throw new ArgumentNullException("newParent");
        }
        if (!newParent.IsLeaf())
        {
            throw new ArgumentException("New parent node should have no children", "newParent");
        }
        // Detaching newParent first keeps positions in its previous parent consistent before it is
        // reattached here.
        newParent.Detach();
        TreeNode2<T0> oldParent = parent;
        if (oldParent == null)
        {
            newParent.AddExistingLastChild(this);
            return this;
        }
        // The old index must be saved before Detach, because Detach resets this node's position to
        // 0.
        int oldPosition = position;
        Detach();
        oldParent.AddExistingChildAt(newParent, oldPosition);
        newParent.AddExistingLastChild(this);
        return this;
    }

    /// <summary>
    /// True only for a parentless node that has no children.
    /// </summary>
    internal bool IsEmptyRoot()
    {
        if (parent == null)
        {
            return SequenceUtilities.IsNullOrEmpty(children);
        }
        return false;
    }

    /// <summary>
    /// Removes this node from its parent's list through RemoveChildAt, which shifts the later
    /// siblings' positions down and clears this node's parent link; the subtree below this node
    /// stays attached.
    /// </summary>
    internal TreeNode2<T0> Detach()
    {
        if (IsRoot())
        {
            return this;
        }
        parent.RemoveChildAt(position);
        return this;
    }

    /// <summary>
    /// Splices this node out and promotes its children into its slot, keeping their order. For
    /// example, parent children [A, X, B] with X having [c1, c2] become [A, c1, c2, B], and X is
    /// returned without parent or children.
    /// </summary>
    internal TreeNode2<T0> RemoveKeepingChildren()
    {
        if (IsRoot())
        {
            throw new InvalidOperationException("Cannot cut off the rott node from tree structure, because its children will have no common parent");
        }
        TreeNode2<T0> oldParent = parent;
        int oldPosition = position;
        List<TreeNode2<T0>> detachedChildren = DetachChildren();
        TreeNode2<T0> result = Detach();
        int insertPosition = oldPosition;
        foreach (TreeNode2<T0> child in detachedChildren)
        {
            oldParent.AddExistingChildAt(child, insertPosition);
            insertPosition++;
        }
        return result;
    }

    internal T0 GetData()
    {
        return data;
    }

    internal void SetData(T0 value)
    {
        data = value;
    }

    /// <summary>
    /// A root is reported as an only child, which lets the sibling and move methods treat a root as
    /// having no siblings.
    /// </summary>
    internal bool IsOnlyChild()
    {
        if (IsRoot())
        {
            return true;
        }
        return parent.children.Count == 1;
    }

    internal TreeNode2<T0> GetPreviousSibling()
    {
        if (IsOnlyChild())
        {
            return null;
        }
        if (position == 0)
        {
            return null;
        }
        return parent.children[position - 1];
    }

    internal List<TreeNode2<T0>> GetSiblingsUpToSelf()
    {
        if (IsOnlyChild())
        {
            return new List<TreeNode2<T0>>(0);
        }
        if (position == 0)
        {
            return new List<TreeNode2<T0>>(0);
        }
        // Returns the range from the first sibling through this node's own index.
        return parent.children.GetRange(0, position + 1);
    }

    internal TreeNode2<T0> GetNextSibling()
    {
        if (IsOnlyChild())
        {
            return null;
        }
        if (position == parent.children.Count - 1)
        {
            return null;
        }
        return parent.children[position + 1];
    }

    internal List<TreeNode2<T0>> GetSiblingsAfterSelf()
    {
        if (IsOnlyChild() || position == parent.children.Count - 1)
        {
            return new List<TreeNode2<T0>>(0);
        }
        // Count - position - 1 is the number of siblings to the right; with 5 siblings and
        // position 1 this copies indexes 2 to 4.
        return parent.children.GetRange(position + 1, parent.children.Count - position - 1);
    }

    internal int GetSiblingIndex()
    {
        return position;
    }

    internal TreeNode2<T0> MoveLeft()
    {
        if (IsOnlyChild())
        {
            return this;
        }
        if (position == 0)
        {
            return this;
        }
        return MoveToPosition(position - 1);
    }

    /// <summary>
    /// On the last child, MoveToPosition clamps position + 1 back to the current index, so the node
    /// stays where it is.
    /// </summary>
    internal TreeNode2<T0> MoveRight()
    {
        if (IsOnlyChild())
        {
            return this;
        }
        return MoveToPosition(position + 1);
    }

    internal TreeNode2<T0> MoveToFirstPosition()
    {
        return MoveToPosition(0);
    }

    internal TreeNode2<T0> MoveToLastPosition()
    {
        if (IsRoot())
        {
            return this;
        }
        return MoveToPosition(parent.children.Count - 1);
    }

    /// <summary>
    /// Moves by swapping with the sibling currently at the target index rather than shifting the
    /// siblings in between, and both nodes' stored positions are updated. A target beyond the end
    /// is clamped to the last index. For siblings [A, B, C, D], A.MoveToPosition(2) gives [C, B, A,
    /// D].
    /// </summary>
    internal TreeNode2<T0> MoveToPosition(int newPosition)
    {
        if (newPosition < 0)
        {
            throw new ArgumentOutOfRangeException("newPosition", newPosition, "New position cannot be negative");
        }
        if (IsOnlyChild())
        {
            return this;
        }
        List<TreeNode2<T0>> siblings = GetParent().children;
        if (siblings.Count == 1)
        {
            position = 0;
            return this;
        }
        if (newPosition == position)
        {
            return this;
        }
        if (newPosition >= siblings.Count)
        {
            newPosition = siblings.Count - 1;
        }
        int oldPosition = position;
        TreeNode2<T0> swapped = siblings[newPosition];
        SequenceUtilities.SwapElements(siblings, position, newPosition);
        position = newPosition;
        swapped.position = oldPosition;
        return this;
    }

    /// <summary>
    /// The new empty sibling takes over this node's index, this node moves one slot right, and each
    /// later sibling from index + 2 onward is incremented.
    /// </summary>
    internal TreeNode2<T0> InsertSiblingBefore()
    {
        if (IsRoot())
        {
            throw new InvalidOperationException("Cannot add a new sibling before the current node, because current node is a root, while siblings should have a common parent.");
        }
        int index = position;
        TreeNode2<T0> sibling = new TreeNode2<T0>(parent, new List<TreeNode2<T0>>(0), index);
        List<TreeNode2<T0>> siblings = parent.children;
        siblings.Insert(index, sibling);
        position = index + 1;
        for (int i = index + 2; i < siblings.Count; i++)
        {
            siblings[i].position++;
        }
        return sibling;
    }

    /// <summary>
    /// The new sibling goes right after this node, and only the siblings after the inserted slot
    /// are renumbered.
    /// </summary>
    internal TreeNode2<T0> InsertSiblingAfter()
    {
        if (IsRoot())
        {
            throw new InvalidOperationException("Cannot add a new sibling after the current node, because current node is a root, while siblings should have a common parent.");
        }
        int index = position + 1;
        TreeNode2<T0> sibling = new TreeNode2<T0>(parent, new List<TreeNode2<T0>>(0), index);
        List<TreeNode2<T0>> siblings = parent.children;
        siblings.Insert(index, sibling);
        for (int i = index + 1; i < siblings.Count; i++)
        {
            siblings[i].position++;
        }
        return sibling;
    }

    /// <summary>
    /// existingNode is detached before this node's position is read, because removing a sibling
    /// that stood earlier in the same list lowers this node's index.
    /// </summary>
    internal TreeNode2<T0> AddExistingSiblingBefore(TreeNode2<T0> existingNode)
    {
        if (existingNode == null)
        {
            throw new ArgumentNullException("existingNode");
        }
        if (IsRoot())
        {
            throw new InvalidOperationException("Cannot add an existing sibling before the current node, because current node is a root, while siblings should have a common parent.");
        }
        existingNode.Detach();
        existingNode.parent = parent;
        int index = position;
        existingNode.position = index;
        parent.children.Insert(index, existingNode);
        position = index + 1;
        for (int i = index + 2; i < parent.children.Count; i++)
        {
            parent.children[i].position++;
        }
        return existingNode;
    }

    /// <summary>
    /// Same detach-then-read order as the method above, inserting existingNode at position + 1 and
    /// shifting later siblings right.
    /// </summary>
    internal TreeNode2<T0> AddExistingSiblingAfter(TreeNode2<T0> existingNode)
    {
        if (existingNode == null)
        {
            throw new ArgumentNullException("existingNode");
        }
        if (IsRoot())
        {
            throw new InvalidOperationException("Cannot add an existing sibling after the current node, because current node is a root, while siblings should have a common parent.");
        }
        existingNode.Detach();
        existingNode.parent = parent;
        int index = position + 1;
        existingNode.position = index;
        parent.children.Insert(index, existingNode);
        for (int i = index + 1; i < parent.children.Count; i++)
        {
            parent.children[i].position++;
        }
        return existingNode;
    }

    /// <summary>
    /// Returns a copy, so adding to or removing from the result does not change the tree; use the
    /// Add and Remove methods for that.
    /// </summary>
    internal List<TreeNode2<T0>> GetChildren()
    {
        if (children == null)
        {
            return new List<TreeNode2<T0>>(0);
        }
        return new List<TreeNode2<T0>>(children);
    }

    internal int GetChildCount()
    {
        return children.Count;
    }

    internal TreeNode2<T0> GetFirstChild()
    {
        if (SequenceUtilities.IsNullOrEmpty(children))
        {
            return null;
        }
        return children[0];
    }

    internal TreeNode2<T0> GetLastChild()
    {
        if (SequenceUtilities.IsNullOrEmpty(children))
        {
            return null;
        }
        return children[children.Count - 1];
    }

    /// <summary>
    /// Checks the index against the live child count and throws instead of clamping.
    /// </summary>
    internal TreeNode2<T0> GetChildAt(int position)
    {
        if (position < 0)
        {
            throw new ArgumentOutOfRangeException("position", position, "Specified position should not be negative");
        }
        if (position >= children.Count)
        {
            throw new ArgumentOutOfRangeException("position", position, string.Format("Specified position should not exceed the number of all children '{0}'", children.Count));
        }
        return children[position];
    }

    internal bool IsLeaf()
    {
        return SequenceUtilities.IsNullOrEmpty(children);
    }

    /// <summary>
    /// Clears this node's list first, then turns each former child into a root with position 0 and
    /// returns them in their previous order.
    /// </summary>
    internal List<TreeNode2<T0>> DetachChildren()
    {
        if (IsLeaf())
        {
            return new List<TreeNode2<T0>>(0);
        }
        List<TreeNode2<T0>> detached = new List<TreeNode2<T0>>(children);
        children.Clear();
        foreach (TreeNode2<T0> child in detached)
        {
            child.parent = null;
            child.position = 0;
        }
        return detached;
    }

    /// <summary>
    /// On a leaf this returns null before the index is checked against the child count. Otherwise,
    /// each child after the removed one has its stored position lowered by one to match the shifted
    /// list.
    /// </summary>
    internal TreeNode2<T0> RemoveChildAt(int childPosition)
    {
        if (childPosition < 0)
        {
            throw new ArgumentOutOfRangeException("childPosition", childPosition, "Child position cannot be lesser then 0");
        }
        if (IsLeaf())
        {
            return null;
        }
        if (childPosition >= children.Count)
        {
            throw new ArgumentOutOfRangeException("childPosition", childPosition, string.Format("Child position '{0}' exceeds the number of children '{1}'", childPosition, children.Count));
        }
        TreeNode2<T0> removed = children[childPosition];
        children.RemoveAt(childPosition);
        for (int i = childPosition; i < children.Count; i++)
        {
            children[i].position--;
        }
        removed.parent = null;
        removed.position = 0;
        return removed;
    }

    internal TreeNode2<T0> AddNewFirstChild()
    {
        return AddNewChildAt(0);
    }

    internal TreeNode2<T0> AddExistingFirstChild(TreeNode2<T0> existingNode)
    {
        return AddExistingChildAt(existingNode, 0);
    }

    /// <summary>
    /// The leaf branch and the general branch both insert at the current child count, which is 0
    /// for a leaf.
    /// </summary>
    internal TreeNode2<T0> AddNewLastChild()
    {
        if (IsLeaf())
        {
            return AddNewChildAt(0);
        }
        return AddNewChildAt(children.Count);
    }

    /// <summary>
    /// Appends an existing node as the last child. It is rejected when NodeTreeHelper reports
    /// NodeRelation.Same for this node and existingNode.
    /// </summary>
    internal TreeNode2<T0> AddExistingLastChild(TreeNode2<T0> existingNode)
    {
        if (NodeTreeHelper.GetRelation(this, existingNode) == NodeRelation.Same)
        {
            throw new ArgumentException("Cannot append the existing node to the itself", "existingNode");
        }
        if (IsLeaf())
        {
            return AddExistingChildAt(existingNode, 0);
        }
        return AddExistingChildAt(existingNode, children.Count);
    }

    /// <summary>
    /// A negative index throws, while an index past the end is clamped to append. For 3 children,
    /// AddNewChildAt(10) inserts at index 3.
    /// </summary>
    internal TreeNode2<T0> AddNewChildAt(int position)
    {
        if (position < 0)
        {
            throw new ArgumentOutOfRangeException("position");
        }
        if (children.Count == 0)
        {
            position = 0;
        }
        else if (position >= children.Count)
        {
            position = children.Count;
        }
        TreeNode2<T0> child = new TreeNode2<T0>(this, new List<TreeNode2<T0>>(0), position);
        children.Insert(position, child);
        for (int i = position + 1; i < children.Count; i++)
        {
            children[i].position++;
        }
        return child;
    }

    /// <summary>
    /// existingNode is detached before the child count is used for clamping, so a node moved within
    /// this same parent is measured against the list without it.
    /// </summary>
    internal TreeNode2<T0> AddExistingChildAt(TreeNode2<T0> existingNode, int position)
    {
        if (existingNode == null)
        {
            throw new ArgumentNullException("existingNode");
        }
        if (position < 0)
        {
            throw new ArgumentOutOfRangeException("position");
        }
        int index = position;
        existingNode.Detach();
        if (children.Count == 0)
        {
            index = 0;
        }
        else if (position >= children.Count)
        {
            index = children.Count;
        }
        existingNode.parent = this;
        existingNode.position = index;
        if (index - children.Count == 1)
        {
            children.Add(existingNode);
        }
        else
        {
            children.Insert(index, existingNode);
        }
        // Every child after the insert point moves one index right, so its stored position is
        // incremented.
        for (int i = index + 1; i < children.Count; i++)
        {
            children[i].position++;
        }
        return existingNode;
    }

    /// <summary>
    /// Makes newSingleChild the sole child of this node: current children are detached and appended
    /// under it in their old order, then it is appended here. It must be an empty node other than
    /// this one.
    /// </summary>
    internal TreeNode2<T0> InjectSingleChild(TreeNode2<T0> newSingleChild)
    {
        if (newSingleChild == null)
        {
            throw new ArgumentNullException("newSingleChild");
        }
        if (this == newSingleChild)
        {
            throw new ArgumentException("Cannot inject the node to the itself", "newSingleChild");
        }
        if (!newSingleChild.IsLeaf())
        {
            throw new ArgumentException("New single child node should have no children", "newSingleChild");
        }
        if (!IsLeaf())
        {
            foreach (TreeNode2<T0> child in DetachChildren())
            {
                newSingleChild.AddExistingLastChild(child);
            }
        }
        AddExistingLastChild(newSingleChild);
        return newSingleChild;
    }

    /// <summary>
    /// Validates both enums with Enum.IsDefined before dispatching, so undefined numeric values
    /// raise InvalidEnumArgumentException rather than reaching the switch defaults.
    /// </summary>
    internal List<TreeNode2<T0>> Traverse(TraversalType traversalType, Direction2 direction)
    {
        if (!Enum.IsDefined(typeof(TraversalType), traversalType))
        {
            throw new InvalidEnumArgumentException("traversalType", (int)traversalType, typeof(TraversalType));
        }
        if (!Enum.IsDefined(typeof(Direction2), direction))
        {
            throw new InvalidEnumArgumentException("direction", (int)direction, typeof(Direction2));
        }
        switch (traversalType)
        {
            case TraversalType.DepthFirst:
                switch (direction)
                {
                    case Direction2.Forward:
                        return DepthFirstForward(this);
                    case Direction2.Backward:
                        return DepthFirstBackward(this);
                    default:
                        throw new InvalidOperationException("Enexpected value of enum: " + direction.ToString());
                }
            case TraversalType.BreadthFirst:
                switch (direction)
                {
                    case Direction2.Forward:
                        return BreadthFirstForward(this);
                    case Direction2.Backward:
                        return BreadthFirstBackward(this);
                    default:
                        throw new InvalidOperationException("Enexpected value of enum: " + direction.ToString());
                }
            default:
                throw new InvalidOperationException("Enexpected value of enum: " + traversalType.ToString());
        }
    }

    /// <summary>
    /// Same dispatch as Traverse, but starts from GetRoot, so the result covers the whole tree
    /// regardless of which node it is called on.
    /// </summary>
    internal List<TreeNode2<T0>> TraverseFromRoot(TraversalType traversalType, Direction2 direction)
    {
        if (!Enum.IsDefined(typeof(TraversalType), traversalType))
        {
            throw new InvalidEnumArgumentException("traversalType", (int)traversalType, typeof(TraversalType));
        }
        if (!Enum.IsDefined(typeof(Direction2), direction))
        {
            throw new InvalidEnumArgumentException("direction", (int)direction, typeof(Direction2));
        }
        TreeNode2<T0> root = GetRoot();
        switch (traversalType)
        {
            case TraversalType.DepthFirst:
                switch (direction)
                {
                    case Direction2.Forward:
                        return DepthFirstForward(root);
                    case Direction2.Backward:
                        return DepthFirstBackward(root);
                    default:
                        throw new InvalidOperationException("Enexpected value of enum: " + direction.ToString());
                }
            case TraversalType.BreadthFirst:
                switch (direction)
                {
                    case Direction2.Forward:
                        return BreadthFirstForward(root);
                    case Direction2.Backward:
                        return BreadthFirstBackward(root);
                    default:
                        throw new InvalidOperationException("Unexpected value of enum: " + direction.ToString());
                }
            default:
                throw new InvalidOperationException("Unexpected value of enum: " + traversalType.ToString());
        }
    }

    /// <summary>
    /// Searches breadth-first from this node and returns the first match, or null. Backward
    /// enqueues children right to left, so for R with children A and B the order is R, B, A instead
    /// of R, A, B.
    /// </summary>
    internal TreeNode2<T0> Find(Predicate<TreeNode2<T0>> predicate, Direction2 direction)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException("predicate");
        }
        Queue<TreeNode2<T0>> queue = new Queue<TreeNode2<T0>>();
        queue.Enqueue(this);
        switch (direction)
        {
            case Direction2.Forward:
                while (queue.Count > 0)
                {
                    TreeNode2<T0> node = queue.Dequeue();
                    if (predicate(node))
                    {
                        return node;
                    }
                    for (int i = 0; i < node.children.Count; i++)
                    {
                        queue.Enqueue(node.children[i]);
                    }
                }
                return null;
            case Direction2.Backward:
                while (queue.Count > 0)
                {
                    TreeNode2<T0> node = queue.Dequeue();
                    if (predicate(node))
                    {
                        return node;
                    }
                    for (int i = node.children.Count - 1; i >= 0; i--)
                    {
                        queue.Enqueue(node.children[i]);
                    }
                }
                return null;
            default:
                throw new InvalidEnumArgumentException("direction", (int)direction, typeof(Direction2));
        }
    }

    /// <summary>
    /// The traversal always contains the starting node, so the count is at least 1 and excluding
    /// self cannot go below 0.
    /// </summary>
    internal int CountNodes(bool includeSelf)
    {
        int count = Traverse(TraversalType.DepthFirst, Direction2.Forward).Count;
        if (includeSelf)
        {
            return count;
        }
        return count - 1;
    }

    internal int CountNodesFromRoot(bool includeRoot)
    {
        int count = TraverseFromRoot(TraversalType.DepthFirst, Direction2.Forward).Count;
        if (includeRoot)
        {
            return count;
        }
        return count - 1;
    }

    /// <summary>
    /// Children are pushed in reverse so the leftmost is popped first, giving pre-order. For R with
    /// children A (child a1) and B, the result is R, A, a1, B.
    /// </summary>
    private static List<TreeNode2<T0>> DepthFirstForward(TreeNode2<T0> start)
    {
        List<TreeNode2<T0>> result = new List<TreeNode2<T0>>(start.children.Count + 1);
        Stack<TreeNode2<T0>> stack = new Stack<TreeNode2<T0>>();
        stack.Push(start);
        while (stack.Count > 0)
        {
            TreeNode2<T0> node = stack.Pop();
            result.Add(node);
            for (int i = node.children.Count - 1; i >= 0; i--)
            {
                stack.Push(node.children[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Children are pushed left to right, so the rightmost is visited first: the example tree gives
    /// R, B, A, a1.
    /// </summary>
    private static List<TreeNode2<T0>> DepthFirstBackward(TreeNode2<T0> start)
    {
        List<TreeNode2<T0>> result = new List<TreeNode2<T0>>(start.children.Count + 1);
        Stack<TreeNode2<T0>> stack = new Stack<TreeNode2<T0>>();
        stack.Push(start);
        while (stack.Count > 0)
        {
            TreeNode2<T0> node = stack.Pop();
            result.Add(node);
            for (int i = 0; i < node.children.Count; i++)
            {
                stack.Push(node.children[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Level-order traversal, visiting siblings left to right: R, A, B, a1 for the example tree.
    /// </summary>
    private static List<TreeNode2<T0>> BreadthFirstForward(TreeNode2<T0> start)
    {
        List<TreeNode2<T0>> result = new List<TreeNode2<T0>>(start.children.Count + 1);
        Queue<TreeNode2<T0>> queue = new Queue<TreeNode2<T0>>();
        queue.Enqueue(start);
        while (queue.Count > 0)
        {
            TreeNode2<T0> node = queue.Dequeue();
            result.Add(node);
            for (int i = 0; i < node.children.Count; i++)
            {
                queue.Enqueue(node.children[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Level-order traversal with each node's children taken right to left: R, B, A, a1 for the
    /// example tree.
    /// </summary>
    private static List<TreeNode2<T0>> BreadthFirstBackward(TreeNode2<T0> start)
    {
        List<TreeNode2<T0>> result = new List<TreeNode2<T0>>(start.children.Count + 1);
        Queue<TreeNode2<T0>> queue = new Queue<TreeNode2<T0>>();
        queue.Enqueue(start);
        while (queue.Count > 0)
        {
            TreeNode2<T0> node = queue.Dequeue();
            result.Add(node);
            for (int i = node.children.Count - 1; i >= 0; i--)
            {
                queue.Enqueue(node.children[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Two nodes are equal only when they are the same object; data and structure are not compared.
    /// </summary>
    public bool Equals(TreeNode2<T0> other)
    {
        return IsSameReference(this, other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return Equals((TreeNode2<T0>)obj);
    }

    /// <summary>
    /// The hash comes from the node's own children list object, which is assigned once per node, so
    /// it is stable for the node's lifetime and agrees with reference equality.
    /// </summary>
    public override int GetHashCode()
    {
        if (children == null)
        {
            return 0;
        }
        return children.GetHashCode();
    }

    /// <summary>
    /// The casts to object force reference comparison and keep the overloaded == from calling
    /// itself.
    /// </summary>
    public static bool IsSameReference(TreeNode2<T0> first, TreeNode2<T0> second)
    {
        return (object)first == (object)second;
    }

    public static bool operator ==(TreeNode2<T0> first, TreeNode2<T0> second)
    {
        return IsSameReference(first, second);
    }

    public static bool operator !=(TreeNode2<T0> first, TreeNode2<T0> second)
    {
        return !IsSameReference(first, second);
    }
}
