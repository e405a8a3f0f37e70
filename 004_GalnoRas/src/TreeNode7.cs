using System.Collections.Generic;

/// <summary>
/// A node in a typed N-ary tree.
/// </summary>
internal sealed partial class TreeNode7<T> : System.IEquatable<TreeNode7<T>>, System.ICloneable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private T data;

#pragma warning disable IDE0032  // Use auto property
    /// <summary>
    /// This is null only for a root.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TreeNode7<T> parent;
#pragma warning restore IDE0032  // Use auto property

    /// <summary>
    /// Children are kept in order. The list instance is never replaced, which keeps GetHashCode
    /// stable.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<TreeNode7<T>> children;

    /// <summary>
    /// This must equal the node's index in its parent's children list, and it is 0 for a root.
    /// Every insert, removal and move updates it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int positionInParent;

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeNode7{T}"/> class.
    /// </summary>
    internal TreeNode7()
    {
        this.parent = null;
        this.positionInParent = 0;
        this.children = new List<TreeNode7<T>>(0);
    }

    /// <summary>
    /// The caller must insert the new node into the parent's list at the given position and shift
    /// the positions of the nodes after it.
    /// </summary>
    private TreeNode7(TreeNode7<T> parent, List<TreeNode7<T>> children, int position)
    {
        this.parent = parent;
        this.positionInParent = position;
        this.children = children;
    }



    #region tree info
    /// <summary>
    /// Gets the parent of this node, or <see langword="null" /> in case this node does not have a parent (in other words, represents a tree root).
    /// </summary>
    internal TreeNode7<T> GetParent()
    {
        return this.parent;
    }

    /// <summary>
    /// Determines whether this node represents a tree root.
    /// </summary>
    internal bool IsRoot()
    {
        return this.parent == null;
    }



    /// <summary>
    /// Gets the tree root for this node.
    /// </summary>
    internal TreeNode7<T> GetRoot()
    {
        if (this.parent == null)
        {
            return this;
        }

        // Travel up the tree until we find a root node.
        TreeNode7<T> node = this.GetParent();
        // The loop stops at the first node without a parent, which is the root.
        TreeNode7<T> next = this.GetParent();
        while (next != null)
        {
            node = next;
            next = next.GetParent();
        }

        return node;
    }

    /// <summary>
    /// Without rootFirst the list runs from the parent up to the root, and includeSelf puts this
    /// node in front. With rootFirst it runs from the root down, and this node comes last. For root
    /// R, child A and grandchild C, calling C with both flags gives [R,A,C]; with neither it gives
    /// [A,R].
    /// </summary>
    internal List<TreeNode7<T>> GetPathNodes(bool includeSelf, bool rootFirst)
    {
        var parents = new List<TreeNode7<T>>(includeSelf ? 1 : 0);

        // For a root, both flags give the same result: this node alone, or an empty list.
        if (this.IsRoot())
        {
            if (includeSelf)
            {
                parents.Add(this);
            }

            return parents;
        }

        for (var node = this.GetParent(); node != null; node = node.GetParent())
        {
            parents.Add(node);
        }

        if (!includeSelf && !rootFirst)
        {
            return parents;
        }

        if (includeSelf && !rootFirst)
        {
            parents.Insert(0, this);
            return parents;
        }

        if (!includeSelf)
        {
            parents.Reverse();
            return parents;
        }

        parents.Reverse();
        parents.Add(this);
        return parents;
    }

    /// <summary>
    /// Returns the depth of the node, from the root to this node, inclusive. The first element is 1.
    /// </summary>
    internal short GetLevel()
    {
        var depth = (short)1;

        // Travel up the tree until we find a root node.
        var node = this.parent;
        // Each step up adds one level. A root is at level 1.
        while (node != null)
        {
            node = node.parent;
            depth++;
        }

        return depth;
    }
    #endregion tree info



    #region methods for node operation
    /// <summary>
    /// Returns the parent of the current node by calculating its index from the node level.
    /// </summary>
    /// <param name="ancestorIndex">The ancestor index.</param>
    /// <param name="takeFromBottom">if set to <c>true</c> [take from bottom].</param>
    /// <returns>
    /// Ancestor node.
    /// </returns>
    /// <exception cref="System.ArgumentOutOfRangeException">
    /// ancestorIndex
    /// or
    /// ancestorIndex
    /// </exception>
    /// <exception cref="System.InvalidOperationException">The current node has no ancestors</exception>
    internal TreeNode7<T> GetAncestor(int ancestorIndex, bool takeFromBottom)
    {
        if (ancestorIndex < 1)
        {
            throw new System.ArgumentOutOfRangeException(nameof(ancestorIndex), ancestorIndex, "Ancestor position is 1-based and thus cannot be lesser than 1");
        }

        if (this.IsRoot())
        {
            throw new System.InvalidOperationException("Cannot return an ancestor for the root node, which has no ancestors");
        }

        // Get the number of elements in a 1-based index
        int cur_node_index = this.GetLevel();

        // A node at level L has L-1 ancestors, so an index equal to the level is out of range.
        if (ancestorIndex >= cur_node_index)
        {
            throw new System.ArgumentOutOfRangeException(nameof(ancestorIndex), ancestorIndex, $"This node has level '{cur_node_index}', so the max position of the requested ancestor can be '{cur_node_index - 1}', but not '{ancestorIndex}'");
        }

        // Ancestor indices run from 1 to level-1. When taken from the bottom, 1 is the parent;
        // otherwise 1 is the root. For a node at level 4 (root, a, b, node), index 1 from the top
        // walks 4-1-1 = 2 extra steps, from b to a to the root.
        int backwardLoops = (takeFromBottom ? ancestorIndex : cur_node_index - ancestorIndex) - 1;

        TreeNode7<T> parentNode = this.parent;
        while (backwardLoops > 0)
        {
            backwardLoops--;
            parentNode = parentNode.parent;
        }

        return parentNode;
    }

    /// <summary>
    /// Moves the entire subtree along with current node to a new parent
    /// </summary>
    internal TreeNode7<T> MoveTo(TreeNode7<T> newParent)
    {
        if (newParent == null)
        {
            throw new System.ArgumentNullException(nameof(newParent));
        }

        if (!newParent.IsLeaf())
        {
            throw new System.ArgumentException("New parent node should have no children", nameof(newParent));
        }

        // Cut off the new parent
        newParent.Detach();

        var currentParent = this.parent;
        // A root node has no slot to hand over, so the detached new parent becomes a root with
        // this node as its only child.
        if (currentParent == null)
        {
            // Parent not specified: simply add and return
            newParent.AddChild(this);
            return this;
        }

        // The position is captured before Detach, which resets it to 0. The new parent then takes
        // over this node's old slot, e.g. slot 2 under P, and this node becomes its only child.
        int hisPos = this.positionInParent;
        this.Detach();

        currentParent.InsertChild(newParent, hisPos);
        newParent.AddChild(this);
        return this;

    }

    /// <summary>
    /// Determines whether this node is a root without children.
    /// </summary>
    internal bool IsOnlyNode()
    {
        if (this.parent == null)
        {
            // This is true only for a root with no children; any node with a parent returns false.
            return CollectionExtensions.IsNullOrEmpty(this.children);
        }

        return false;
    }

    /// <summary>
    /// Removes the current node from a parent and returns it.
    /// </summary>
    internal TreeNode7<T> Detach()
    {
        if (this.IsRoot())
        {
            // Parent not specified: not much to do
            return this;
        }

        this.parent.RemoveChild(this.positionInParent);
        return this;
    }

    /// <summary>
    /// Removes the current node from the tree, moving its children into its parent at its position
    /// </summary>
    internal TreeNode7<T> Unwrap()
    {
        if (this.IsRoot())
        {
            throw new System.InvalidOperationException($"Cannot cut off the rott node from tree structure, because its children will have no common parent");
        }

        // ------------------------
        // 1) Reserve parent;
        // ------------------------
        var parentNode = this.parent;

        // ------------------------
        // 2) Reserve position in parent;
        // ------------------------
        var current_pos = this.positionInParent;

        // ------------------------
        // 3) Reserve children;
        // ------------------------
        List<TreeNode7<T>> childrenReserved = this.DetachChildren();

        // ------------------------
        // 4) Cut off myself
        // ------------------------
        TreeNode7<T> result = this.Detach();

        // ------------------------
        // 5) Add them back into the node's parent
        // ------------------------
        int child_pos = current_pos;
        foreach (TreeNode7<T> child in childrenReserved)
        {
            parentNode.InsertChild(child, child_pos++);
        }

        return result;
    }

    internal T GetValue()
    {
        return this.data;
    }

    internal void SetValue(T value)
    {
        this.data = value;
    }

    /// <summary>
    /// Determines whether the node is a root or the only child of its parent.
    /// </summary>
    internal bool IsOnlyChild()
    {
        if (this.IsRoot())
        {
            return true;
        }

        // A root is treated as an only child, so the sibling helpers can rely on this check.
        return this.parent.children.Count == 1;
    }
    #endregion 



    #region node retrieval operations
    /// <summary>
    /// Returns the sibling node before the specified node or null if there is no such node.
    /// </summary>
    internal TreeNode7<T> GetPreviousSibling()
    {
        // IsOnlyChild is true for a root, which also guards the parent access below against a null
        // parent.
        if (this.IsOnlyChild())
        {
            return null;
        }

        if (this.positionInParent == 0)
        {
            return null;
        }

        return this.parent.children[this.positionInParent - 1];
    }

    /// <summary>
    /// Returns a list of sibling nodes before the specified node or empty list if there is no such node.
    /// </summary>
    internal List<TreeNode7<T>> GetSiblingsBefore()
    {
        if (this.IsOnlyChild())
        {
            return new List<TreeNode7<T>>(0);
        }

        if (this.positionInParent == 0)
        {
            return new List<TreeNode7<T>>(0);
        }

        return this.parent.children.GetRange(0, this.positionInParent);
    }

    /// <summary>
    /// Returns the node after the specified node or null if there is no such node.
    /// </summary>
    internal TreeNode7<T> GetNextSibling()
    {
        if (this.IsOnlyChild())
        {
            return null;
        }

        if (this.positionInParent == this.parent.children.Count - 1)
        {
            return null;
        }

        return this.parent.children[this.positionInParent + 1];
    }

    /// <summary>
    /// Returns a list of sibling nodes after the specified node or empty list if there is no such node.
    /// </summary>
    internal List<TreeNode7<T>> GetSiblingsAfter()
    {
        // The root check comes first through IsOnlyChild, so the parent is not null when the count
        // is read.
        if (this.IsOnlyChild() || this.positionInParent == this.parent.children.Count - 1)
        {
            return new List<TreeNode7<T>>(0);
        }

        return this.parent.children.GetRange(this.positionInParent + 1, this.parent.children.Count - this.positionInParent - 1);
    }

    /// <summary>
    /// Determines the index of the node in its siblings
    /// </summary>
    internal int GetPosition()
    {
        return this.positionInParent;
    }

    /// <summary>
    /// Moves the node one position to the left among its siblings, or leaves it in place if it is the first sibling already.
    /// </summary>
    internal TreeNode7<T> MoveLeft()
    {
        if (this.IsOnlyChild() || this.positionInParent == 0)
        {
            return this;
        }

        return this.MoveToPosition(this.positionInParent - 1);
    }

    /// <summary>
    /// Moves the node one position to the right among its siblings, or leaves it in place if it is the last sibling already.
    /// </summary>
    internal TreeNode7<T> MoveRight()
    {
        if (this.IsOnlyChild())
        {
            return this;
        }

        return this.MoveToPosition(this.positionInParent + 1);
    }

    /// <summary>
    /// Moves the node to the first position among its siblings
    /// </summary>
    internal TreeNode7<T> MoveToFirstPosition()
    {
        return this.MoveToPosition(0);
    }

    /// <summary>
    /// Moves the node to the last position among its siblings
    /// </summary>
    internal TreeNode7<T> MoveToLastPosition()
    {
        // A root has no siblings to move among.
        if (this.IsRoot())
        {
            return this;
        }

        return this.MoveToPosition(this.parent.children.Count - 1);
    }

    /// <summary>
    /// Moves specified node to a specified position
    /// </summary>
    /// <exception cref="System.ArgumentOutOfRangeException">newPosition</exception>
    internal TreeNode7<T> MoveToPosition(int newPosition)
    {
        if (newPosition < 0)
        {
            throw new System.ArgumentOutOfRangeException(nameof(newPosition), newPosition, "New position cannot be negative");
        }

        // A root counts as an only child here, so a root or a lone child is returned unchanged. A
        // negative index still throws first.
        if (this.IsOnlyChild())
        {
            return this;
        }

        var siblings = this.GetParent().children;

        // Optimize way out in case do not have siblings
        if (siblings.Count == 1)
        {
            this.positionInParent = 0;
            return this;
        }

        // Optimize way out in case we do not move at all
        if (newPosition == this.positionInParent)
        {
            return this;
        }

        // Special case: move to the end of collection regardless of the number of elements
        if (newPosition >= siblings.Count)
        {
            newPosition = siblings.Count - 1;
        }

        // This swaps with the node at the target index rather than shifting the nodes in between.
        // For example, with [a,b,c,d], calling a.MoveToPosition(2) gives [c,b,a,d]. Both swapped
        // nodes get their stored positions updated.
        int currentNodePosition = this.positionInParent;
        var siblingNode = siblings[newPosition];
        CollectionExtensions.SwapItems(siblings, this.positionInParent, newPosition);

        this.positionInParent = newPosition;
        siblingNode.positionInParent = currentNodePosition;

        return this;
    }

    /// <summary>
    /// Creates a new empty sibling node before the specified node.
    /// </summary>
    /// <exception cref="System.InvalidOperationException">Cannot prepend a new sibling before the current node, because current node is a root, while siblings should have a common parent.</exception>
    internal TreeNode7<T> InsertSiblingBefore()
    {
        if (this.IsRoot())
        {
            throw new System.InvalidOperationException($"Cannot prepend a new sibling before the current node, because current node is a root, while siblings should have a common parent.");
        }

        int pos = this.positionInParent;
        // The new node takes this node's index, and this node moves up by one. The loop starts at
        // pos+2 because this node was already handled. For [a,this,b], the new node is at 1, this
        // node at 2, and b moves from 2 to 3.
        var newSibling = new TreeNode7<T>(this.parent, new List<TreeNode7<T>>(0), pos);

        var siblings = this.parent.children;

        siblings.Insert(pos, newSibling);
        this.positionInParent = pos + 1;

        for (int i = pos + 2; i < siblings.Count; ++i)
        {
            siblings[i].positionInParent++;
        }

        return newSibling;
    }

    /// <summary>
    /// Creates a new empty sibling node after the specified node.
    /// </summary>
    /// <exception cref="System.InvalidOperationException">Cannot add a new sibling after the current node, because current node is a root, while siblings should have a common parent.</exception>
    internal TreeNode7<T> InsertSiblingAfter()
    {
        if (this.IsRoot())
        {
            throw new System.InvalidOperationException($"Cannot add a new sibling after the current node, because current node is a root, while siblings should have a common parent.");
        }

        int pos = this.positionInParent + 1;
        // The new node goes right after this node, and only the siblings behind it shift.
        var newSibling = new TreeNode7<T>(this.parent, new List<TreeNode7<T>>(0), pos);

        var siblings = this.parent.children;

        siblings.Insert(pos, newSibling);

        for (int i = pos + 1; i < siblings.Count; ++i)
        {
            siblings[i].positionInParent++;
        }

        return newSibling;
    }

    /// <summary>
    /// Adds an existing node as a sibling before the specified node.
    /// </summary>
    /// <exception cref="System.ArgumentNullException">existingNode</exception>
    /// <exception cref="System.InvalidOperationException">Cannot add an existing sibling before the current node, because current node is a root, while siblings should have a common parent.</exception>
    internal TreeNode7<T> AddSiblingBefore(TreeNode7<T> existingNode)
    {
        if (existingNode == null)
        {
            throw new System.ArgumentNullException(nameof(existingNode));
        }

        if (this.IsRoot())
        {
            throw new System.InvalidOperationException($"Cannot add an existing sibling before the current node, because current node is a root, while siblings should have a common parent.");
        }

        // Step 1. remove the node and take care of node's children
        existingNode.Detach();

        // Step 2. Move the node to a right place
        existingNode.parent = this.parent;

        int pos = this.positionInParent;
        existingNode.positionInParent = pos;

        // The children list and the stored positions are updated together, so each node's index
        // matches its place in the list.
        this.parent.children.Insert(pos, existingNode);

        // Also update the positions of this node and the following siblings
        this.positionInParent = pos + 1;
        for (int i = pos + 2; i < this.parent.children.Count; ++i)
        {
            this.parent.children[i].positionInParent++;
        }

        // Now return with what the caller has given us to work with
        return existingNode;
    }

    /// <summary>
    /// Adds an existing node as a sibling after the specified node.
    /// </summary>
    /// <exception cref="System.ArgumentNullException">existingNode</exception>
    /// <exception cref="System.InvalidOperationException">Cannot add an existing sibling after the current node, because current node is a root, while siblings should have a common parent.</exception>
    internal TreeNode7<T> AddSiblingAfter(TreeNode7<T> existingNode)
    {
        if (existingNode == null)
        {
            throw new System.ArgumentNullException(nameof(existingNode));
        }

        if (this.IsRoot())
        {
            throw new System.InvalidOperationException($"Cannot add an existing sibling after the current node, because current node is a root, while siblings should have a common parent.");
        }

        // Step 1. Remove the node and take care of node's children
        existingNode.Detach();

        // Step 2. Move the node to a right place
        existingNode.parent = this.parent;

        int pos = this.positionInParent + 1;
        existingNode.positionInParent = pos;

        this.parent.children.Insert(pos, existingNode);

        // Also update the positions of the following siblings
        for (int i = pos + 1; i < this.parent.children.Count; ++i)
        {
            this.parent.children[i].positionInParent++;
        }

        // Now return with what the caller has given us to work with
        return existingNode;
    }
    #endregion



    #region node children operations
    /// <summary>
    /// Returns the collection of node's children
    /// </summary>
    internal List<TreeNode7<T>> GetChildList()
    {
        if (this.children != null)
        {
            // A copy is returned, so changing the list does not change the tree.
            return new List<TreeNode7<T>>(this.children);
        }
        else
        {
            return new List<TreeNode7<T>>(0);
        }
    }

    /// <summary>
    /// Returns the number of children for this node
    /// </summary>
    internal int GetChildCount()
    {
        return this.children.Count;
    }

    /// <summary>
    /// Returns the first node's child or null if there are no children
    /// </summary>
    internal TreeNode7<T> GetFirstChild()
    {
        if (!this.IsLeaf())
        {
            return this.children[0];
        }

        return null;
    }

    /// <summary>
    /// Returns the last node's child or null if there are no children
    /// </summary>
    internal TreeNode7<T> GetLastChild()
    {
        if (!this.IsLeaf())
        {
            return this.children[this.children.Count - 1];
        }

        return null;
    }

    /// <summary>
    /// Returns child node at a specified position
    /// </summary>
    /// <exception cref="System.ArgumentOutOfRangeException">
    /// position
    /// or
    /// position
    /// </exception>
    internal TreeNode7<T> GetChild(int position)
    {
        if (position < 0)
        {
            throw new System.ArgumentOutOfRangeException(nameof(position), position, $"Specified position should not be negative");
        }

        if (position >= this.children.Count)
        {
            throw new System.ArgumentOutOfRangeException(nameof(position), position, $"Specified position should not exceed the number of all children '{this.children.Count}'");
        }

        return this.children[position];
    }

    /// <summary>
    /// Determines whether this node has no children. Children are optional.
    /// </summary>
    internal bool IsLeaf()
    {
        return CollectionExtensions.IsNullOrEmpty(this.children);
    }

    /// <summary>
    /// Removes all of this node's children from the tree and returns them.
    /// </summary>
    internal List<TreeNode7<T>> DetachChildren()
    {
        if (this.IsLeaf())
        {
            return new List<TreeNode7<T>>(0);
        }

        // The children are copied before the list is cleared so they can be returned. Each one
        // becomes a root with its subtree intact.
        var removedChildren = new List<TreeNode7<T>>(this.children);
        this.children.Clear();

        foreach (TreeNode7<T> child in removedChildren)
        {
            TreeNode7<T> childNode = child;
            childNode.parent = null;
            childNode.positionInParent = 0;
        }

        return removedChildren;
    }

    /// <summary>
    /// Removes specified child from the collection of node's children
    /// </summary>
    /// <exception cref="System.ArgumentOutOfRangeException">
    /// childPosition
    /// or
    /// childPosition
    /// </exception>
    internal TreeNode7<T> RemoveChild(int childPosition)
    {
        if (childPosition < 0)
        {
            throw new System.ArgumentOutOfRangeException(nameof(childPosition), childPosition, $"Child position cannot be lesser then 0");
        }

        // On a leaf this returns null for any non-negative position, without a range check.
        if (this.IsLeaf())
        {
            return null; // No children to return
        }

        if (childPosition >= this.children.Count)
        {
            throw new System.ArgumentOutOfRangeException(nameof(childPosition), childPosition, $"Child position '{childPosition}' exceeds the number of children '{this.children.Count}'");
        }

        // The removed node keeps its own subtree but becomes a root at position 0, and the nodes
        // after it shift down by one.
        TreeNode7<T> result = this.children[childPosition];
        this.children.RemoveAt(childPosition);

        // Decrement positions of all the nodes after the removed one
        for (int index = childPosition; index < this.children.Count; index++)
        {
            this.children[index].positionInParent--;
        }

        result.parent = null;
        result.positionInParent = 0;

        return result;
    }

    /// <summary>
    /// Creates a new empty node as the first child of this node
    /// </summary>
    internal TreeNode7<T> PrependNewChild()
    {
        return this.InsertNewChild(0);
    }

    /// <summary>
    /// Adds an existing node as the first child of the specific node (before any children, making the specified node a parent of the node passed as the parameter as well).
    /// </summary>
    internal TreeNode7<T> PrependChild(TreeNode7<T> existingNode)
    {
        TreeNode7<T> parentNode = this;
        return parentNode.InsertChild(existingNode, 0);
    }

    /// <summary>
    /// Creates a new empty node as the last child of this node
    /// </summary>
    internal TreeNode7<T> AppendNewChild()
    {
        if (this.IsLeaf())
        {
            return this.InsertNewChild(0);
        }

        return this.InsertNewChild(this.children.Count);
    }

    /// <summary>
    /// Adds an existing node as the last child of the specific node (after all children, making the specified node a parent of the node passed as the parameter as well).
    /// </summary>
    /// <exception cref="System.ArgumentNullException">existingNode</exception>
    internal TreeNode7<T> AddChild(TreeNode7<T> existingNode)
    {
        if (ObjectComparer.Compare<T>(this, existingNode) == ComparisonResult.Equal)
        {
            throw new System.ArgumentException("Cannot append the existing node to the itself", nameof(existingNode));
        }

        if (this.IsLeaf())
        {
            return this.InsertChild(existingNode, 0);
        }

        return this.InsertChild(existingNode, this.children.Count);
    }

    /// <summary>
    /// Creates new empty child node
    /// </summary>
    /// <exception cref="System.ArgumentOutOfRangeException">position</exception>
    internal TreeNode7<T> InsertNewChild(int position)
    {
        if (position < 0)
        {
            throw new System.ArgumentOutOfRangeException(nameof(position));
        }

        // No children: add after
        if (this.children.Count == 0)
        {
            position = 0;
        }
        else if (position >= this.children.Count)
        {
            position = this.children.Count;
        }

        // Positions past the end are clamped to append. For example, inserting at 9 with 2
        // children puts the new node at index 2.
        TreeNode7<T> result = new TreeNode7<T>(this, new List<TreeNode7<T>>(0), position);

        this.children.Insert(position, result);
        for (int i = position + 1; i < this.children.Count; ++i)
        {
            this.children[i].positionInParent++;
        }

        return result;
    }

    /// <summary>
    /// Adds an existing node as a child of this node at a specific position.
    /// </summary>
    internal TreeNode7<T> InsertChild(TreeNode7<T> existingNode, int position)
    {
        if (existingNode == null)
        {
            throw new System.ArgumentNullException(nameof(existingNode));
        }

        if (position < 0)
        {
            throw new System.ArgumentOutOfRangeException(nameof(position));
        }

        // Detaching first matters when the node is already a child of this node: its removal
        // shifts the later children down, so the position is clamped against the reduced count.
        // For example, moving the second of three children to position 5 clamps to 2, the end of
        // the remaining two.
        var pos = position;

        // Step 1. Remove the node and take care of node's children
        existingNode.Detach();

        // Step 2. Move the node to a right place
        if (this.children.Count == 0)
        {
            // No children: add after
            pos = 0;
        }
        else if (position >= this.children.Count)
        {
            pos = this.children.Count;
        }

        existingNode.parent = this;
        existingNode.positionInParent = pos;

        if (pos - this.children.Count == 1)
        {
            this.children.Add(existingNode);
        }
        else
        {
            this.children.Insert(pos, existingNode);
        }

        // Also update the positions of the following children - start from 'after pos'
        for (int i = pos + 1; i < this.children.Count; ++i)
        {
            this.children[i].positionInParent++;
        }

        return existingNode; // Return with what the caller has given us to work with
    }

    /// <summary>
    /// Injects a pre-created node between this node and its children (the children move to the new node, which becomes this node's only child)
    /// </summary>
    internal TreeNode7<T> InjectChild(TreeNode7<T> newSingleChild)
    {
        if (newSingleChild == null)
        {
            throw new System.ArgumentNullException(nameof(newSingleChild));
        }

        if (this == newSingleChild)
        {
            throw new System.ArgumentException("Cannot inject the node to the itself", nameof(newSingleChild));
        }

        // The injected node must be a leaf, so that it ends up holding exactly this node's former
        // children.
        if (!newSingleChild.IsLeaf())
        {
            throw new System.ArgumentException("New single child node should have no children", nameof(newSingleChild));
        }

        // The children keep their order under the injected node, which then becomes this node's
        // only child.
        if (!this.IsLeaf())
        {
            // 1) Remove children
            foreach (var child in this.DetachChildren())
            {
                // 2) Add as children to the new node
                newSingleChild.AddChild(child);
            }
        }

        // 3) Add itself to the injected node
        this.AddChild(newSingleChild);

        return newSingleChild;
    }
    #endregion node children operations


#pragma warning disable IDE0022 // Use expression body for methods
#pragma warning disable CA1062 // Validate arguments of public methods
    internal List<TreeNode7<T>> TraverseNodes(TraversalOrder traversalType, SearchDirection direction)
    {
        if (!System.Enum.IsDefined(traversalType.GetType(), traversalType))
        {
            throw new System.ComponentModel.InvalidEnumArgumentException(nameof(traversalType), (int)traversalType, traversalType.GetType());
        }

        if (!System.Enum.IsDefined(direction.GetType(), direction))
        {
            throw new System.ComponentModel.InvalidEnumArgumentException(nameof(direction), (int)direction, direction.GetType());
        }

        switch (traversalType)
        {
            case TraversalOrder.DepthFirst:
                switch (direction)
                {
                    case SearchDirection.Forward:
                        return TreeNode7<T>.TraverseDepthFirstForward(this);
                    case SearchDirection.Backward:
                        return TreeNode7<T>.TraverseDepthFirstBackward(this);
                    default:
                        throw new System.InvalidOperationException($"Enexpected value of enum: " + direction.ToString());
                }
            case TraversalOrder.BreadthFirst:
                switch (direction)
                {
                    case SearchDirection.Forward:
                        return TreeNode7<T>.TraverseBreadthFirstForward(this);
                    case SearchDirection.Backward:
                        return TreeNode7<T>.TraverseBreadthFirstBackward(this);
                    default:
                        throw new System.InvalidOperationException($"Enexpected value of enum: " + direction.ToString());
                }
            default:
                throw new System.InvalidOperationException($"Enexpected value of enum: " + traversalType.ToString());
        }
    }

    internal List<TreeNode7<T>> TraverseFromRoot(TraversalOrder traversalType, SearchDirection direction)
    {
        if (!System.Enum.IsDefined(traversalType.GetType(), traversalType))
        {
            throw new System.ComponentModel.InvalidEnumArgumentException(nameof(traversalType), (int)traversalType, traversalType.GetType());
        }

        if (!System.Enum.IsDefined(direction.GetType(), direction))
        {
            throw new System.ComponentModel.InvalidEnumArgumentException(nameof(direction), (int)direction, direction.GetType());
        }

        // The traversal starts at the root, so the result covers the whole tree no matter which
        // node it is called on.
        TreeNode7<T> rootNode = this.GetRoot();

        switch (traversalType)
        {
            case TraversalOrder.DepthFirst:
                switch (direction)
                {
                    case SearchDirection.Forward:
                        return TreeNode7<T>.TraverseDepthFirstForward(rootNode);
                    case SearchDirection.Backward:
                        return TreeNode7<T>.TraverseDepthFirstBackward(rootNode);
                    default:
                        throw new System.InvalidOperationException($"Enexpected value of enum: " + direction.ToString());
                }
            case TraversalOrder.BreadthFirst:
                switch (direction)
                {
                    case SearchDirection.Forward:
                        return TreeNode7<T>.TraverseBreadthFirstForward(rootNode);
                    case SearchDirection.Backward:
                        return TreeNode7<T>.TraverseBreadthFirstBackward(rootNode);
                    default:
                        throw new System.InvalidOperationException($"Unexpected value of enum: " + direction.ToString());

                }
            default:
                throw new System.InvalidOperationException($"Unexpected value of enum: " + traversalType.ToString());
        }
    }
#pragma warning restore CA1062 // Validate arguments of public methods
#pragma warning restore IDE0022 // Use expression body for methods

    /// <summary>
    /// Finds the specific item using a callback
    /// </summary>
    /// <exception cref="System.ArgumentNullException">predicate</exception>
    /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">direction</exception>
    internal TreeNode7<T> FindNode(System.Predicate<TreeNode7<T>> predicate, SearchDirection direction)
    {
        if (predicate == null)
        {
            throw new System.ArgumentNullException(nameof(predicate));
        }

        // The search is always breadth-first, and direction only sets whether children are queued
        // left to right or right to left. The start node is tested first, the first match wins,
        // and null is returned when nothing matches.
        var queue = new System.Collections.Generic.Queue<TreeNode7<T>>();
        queue.Enqueue(this);

        switch (direction)
        {
            case SearchDirection.Forward:
                while (queue.Count > 0)
                {
                    var node = queue.Dequeue();

                    if (predicate(node))
                    {
                        return node;
                    }

                    for (int i = 0; i < node.children.Count; ++i)
                    {
                        var child = node.children[i];
                        queue.Enqueue(child);
                    }
                }

                return null;
            case SearchDirection.Backward:
                while (queue.Count > 0)
                {
                    var node = queue.Dequeue();

                    if (predicate(node))
                    {
                        return node;
                    }

                    for (int i = node.children.Count - 1; i >= 0; --i)
                    {
                        var child = node.children[i];
                        queue.Enqueue(child);
                    }
                }

                return null;
            // An undefined direction throws here, before the predicate is ever called.
            default:
                throw new System.ComponentModel.InvalidEnumArgumentException(nameof(direction), (int)direction, direction.GetType());
        }
    }

    /// <summary>
    /// Calculates the number of all children plus specific node
    /// </summary>
    internal int CountNodes(bool includeOwn)
    {
        // The traversal includes this node, so excluding it subtracts one. A leaf counts 0 in that
        // case.
        int count = this.TraverseNodes(TraversalOrder.DepthFirst, SearchDirection.Forward).Count;
        if (includeOwn)
        {
            return count;
        }
        else
        {
            return count - 1;
        }
    }

    /// <summary>
    /// Calculates the number of all nodes in the whole tree
    /// </summary>
    internal int CountNodesFromRoot(bool includeOwn)
    {
        // This counts the whole tree from the root. Excluding "own" subtracts one node from that
        // total, whichever node this is.
        int count = this.TraverseFromRoot(TraversalOrder.DepthFirst, SearchDirection.Forward).Count;
        if (includeOwn)
        {
            return count;
        }
        else
        {
            return count - 1;
        }
    }

    /// <summary>
    /// Traverses specified node children
    /// </summary>
    private static List<TreeNode7<T>> TraverseDepthFirstForward(TreeNode7<T> startNode)
    {
        // We will need a stack (for DFS) for storing the nodes we still need to go through
        var resultList = new List<TreeNode7<T>>((startNode.children.Count) + 1);

        var stack = new Stack<TreeNode7<T>>();
        stack.Push(startNode);

        while (stack.Count > 0)
        {
            var node = stack.Pop();
            resultList.Add(node);

            // Children are pushed last to first, so the leftmost child is popped first and the
            // result is pre-order, left to right, with the start node first.
            for (int i = node.children.Count - 1; i >= 0; --i)
            {
                var child = node.children[i];
                stack.Push(child);
            }
        }

        return resultList;
    }

    /// <summary>
    /// Traverses specified node children
    /// </summary>
    private static List<TreeNode7<T>> TraverseDepthFirstBackward(TreeNode7<T> startNode)
    {
        // We will need a stack (for DFS) for storing the nodes we still need to go through
        var resultList = new List<TreeNode7<T>>((startNode.children.Count) + 1);

        var stack = new Stack<TreeNode7<T>>();
        stack.Push(startNode);

        while (stack.Count > 0)
        {
            var node = stack.Pop();
            resultList.Add(node);

            // Children are pushed first to last, so the rightmost child is popped first, giving a
            // mirrored pre-order.
            for (int i = 0; i < node.children.Count; ++i)
            {
                var child = node.children[i];
                stack.Push(child);
            }
        }

        return resultList;
    }

    /// <summary>
    /// Traverses specified node children
    /// </summary>
    private static List<TreeNode7<T>> TraverseBreadthFirstForward(TreeNode7<T> startNode)
    {
        // We will need a queue (for BFS) for storing the nodes we still need to go through
        var resultList = new List<TreeNode7<T>>((startNode.children.Count) + 1);
        var queue = new System.Collections.Generic.Queue<TreeNode7<T>>();

        queue.Enqueue(startNode);

        while (queue.Count > 0)
        {
            var node = queue.Dequeue();
            resultList.Add(node);

            // This gives level order, left to right within each level, starting with the start
            // node.
            for (int i = 0; i < node.children.Count; ++i)
            {
                var child = node.children[i];
                queue.Enqueue(child);
            }
        }

        return resultList;
    }

    /// <summary>
    /// Traverses specified node children
    /// </summary>
    private static List<TreeNode7<T>> TraverseBreadthFirstBackward(TreeNode7<T> startNode)
    {
        // We will need a queue (for BFS) for storing the nodes we still need to go through
        var resultList = new List<TreeNode7<T>>((startNode.children.Count) + 1);
        var queue = new System.Collections.Generic.Queue<TreeNode7<T>>();

        queue.Enqueue(startNode);

        while (queue.Count > 0)
        {
            var node = queue.Dequeue();
            resultList.Add(node);

            // This gives level order, right to left within each level.
            for (int i = node.children.Count - 1; i >= 0; --i)
            {
                var child = node.children[i];
                queue.Enqueue(child);
            }
        }

        return resultList;
    }

    /// <summary>
    /// ICloneable hands out the result as an object, so callers must cast it back.
    /// </summary>
    object System.ICloneable.Clone()
    {
        return this.CloneNode();
    }

    /// <summary>
    /// Recursively clones specified node and sets it as new parent's child.
    /// </summary>
    private static void CloneChildren(TreeNode7<T> sourceNode, TreeNode7<T> newParent)
    {
        // Traverse through children of a clone and re-create them
        // recursively
        for (int i = 0; i < sourceNode.GetChildCount(); ++i)
        {
            // Values are copied by assignment, so for a reference type T, the source and the clone
            // share the same value objects. The recursion depth equals the height of the subtree.
            TreeNode7<T> child = sourceNode.GetChild(i);
            TreeNode7<T> clonedChild = newParent.AppendNewChild();
            clonedChild.SetValue(child.GetValue());

            CloneChildren(child, clonedChild);
        }
    }



    #region equatable implementation
    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    ///  <returns>true if the current object is equal to the other parameter; otherwise, false.</returns> 
    public bool Equals(TreeNode7<T> other)
    {
        return TreeNode7<T>.IsSameNode(this, other);
    }

    /// <summary>
    /// Indicates whether this instance and a specified object are equal.
    /// </summary>
    /// <param name="obj">Another object to compare to.</param>
    /// <returns>
    /// <c>true</c> if <c>obj</c> and this instance are the same type and represent the same value; otherwise, <c>false</c>. Returns <c>false</c> if obj is null.
    /// </returns>         
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }

        // The types must match exactly, not just be compatible.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.Equals((TreeNode7<T>)obj);
    }

    public override int GetHashCode()
    {
        if (this.children == null)
        {
            return 0;
        }

        // List does not override GetHashCode, so this is a per-instance hash. Because the children
        // list is never replaced, the hash stays fixed for the node's lifetime and agrees with
        // reference equality.
        return this.children.GetHashCode();
    }
    #endregion 

    #region static operators for equatable implementation 
    public static bool IsSameNode(TreeNode7<T> left, TreeNode7<T> right)
    {
        // Equality is reference identity. Two null operands compare equal.
        return (object)left == (object)right;
    }

    public static bool operator ==(TreeNode7<T> left, TreeNode7<T> right)
    {
        return TreeNode7<T>.IsSameNode(left, right);
    }

    public static bool operator !=(TreeNode7<T> left, TreeNode7<T> right)
    {
        return !(TreeNode7<T>.IsSameNode(left, right));
    }
    #endregion 
} // class end
