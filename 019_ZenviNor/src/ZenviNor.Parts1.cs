/*
 * Keeps INode2 items in a red-black search tree ordered by CompareTo: smaller keys go down the
 * GetLeftChild side and larger ones down the GetFirstChild side, and a missing child counts as
 * black. Insert walks down to an empty slot and links the node in red. It then runs InsertCase1
 * through InsertCase5 to restore the colour rules, rotating through ReplaceNode, RotateLeft and
 * RotateRight. Remove finds the node, switches to the in-order predecessor when both children
 * exist, and runs DeleteCase1 through DeleteCase6 before unlinking. Listeners attached through the
 * compare-and-swap handler methods hear of inserts and changes, and Enumerator2 walks an in-order
 * snapshot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal sealed class RedBlackTree
{
    /// <summary>
    /// Top of the tree; null means empty. Both SetRoot and ReplaceNode write it, so a rotation at
    /// the top makes the pivot the new root.
    /// </summary>
    private INode2 root;
    /// <summary>
    /// Multicast listeners run at the end of Insert, after rebalancing, so they see the new node
    /// with its final colour and links.
    /// </summary>
    private Action<INode2> insertedHandler;
    /// <summary>
    /// Listeners called from OnNodeChanged; they are combined and removed only through the
    /// compare-and-swap methods below.
    /// </summary>
    private Action<INode2, NodeChange> changedHandler;

    public RedBlackTree(INode2 root)
    {
        SetRoot(root);
    }

    public INode2 GetRoot()
    {
        return root;
    }

    public void SetRoot(INode2 node)
    {
        root = node;
    }

    /// <summary>
    /// Treats a null child as black, so the case checks can read colours of missing nodes without
    /// null tests; e.g. a node with no children reports black for both sides.
    /// </summary>
    private static NodeColor ColorOf(INode2 node)
    {
        if (node == null)
        {
            return NodeColor.Black;
        }
        return node.GetColor();
    }

    /// <summary>
    /// Binary-search walk from the root: a negative CompareTo goes to GetLeftChild, a positive one
    /// to GetFirstChild, and zero returns the match. Falling off a leaf returns null. The cost is
    /// the tree height.
    /// </summary>
    private INode2 FindNode(INode2 key)
    {
        INode2 current = GetRoot();
        while (current != null)
        {
            int comparison = key.CompareTo(current);
            if (comparison == 0)
            {
                return current;
            }
            current = comparison < 0 ? current.GetLeftChild() : current.GetFirstChild();
        }
        return null;
    }

    /// <summary>
    /// found is null whenever false is returned.
    /// </summary>
    public bool TryFind(INode2 key, out INode2 found)
    {
        INode2 node = FindNode(key);
        if (node == null)
        {
            found = null;
            return false;
        }
        found = node;
        return true;
    }

    /// <summary>
    /// Puts newNode where oldNode hangs: at the root when oldNode has no parent, otherwise in
    /// whichever child slot of the parent held oldNode. SetParent writes the slot that GetLeftChild
    /// reads, as the check shows. newNode may be null, which is how Remove unlinks a childless
    /// node. oldNode's own links are left as they were.
    /// </summary>
    private void ReplaceNode(INode2 oldNode, INode2 newNode)
    {
        if (oldNode.GetParentNode() == null)
        {
            SetRoot(newNode);
        }
        else if (Equals(oldNode, oldNode.GetParentNode().GetLeftChild()))
        {
            oldNode.GetParentNode().SetParent(newNode);
        }
        else
        {
            oldNode.GetParentNode().SetFirstChild(newNode);
        }
        if (newNode != null)
        {
            newNode.SetParentNode(oldNode.GetParentNode());
        }
    }

    /// <summary>
    /// Lifts node's GetFirstChild child into node's place: the pivot's GetLeftChild subtree moves
    /// under node on that side, and node becomes the pivot's GetLeftChild. Example: A with
    /// GetFirstChild B, whose GetLeftChild is C, ends with B in A's place, A under B and C under A.
    /// The pivot must not be null. ReplaceNode must run first, while node still points at its old
    /// parent.
    /// </summary>
    private void RotateLeft(INode2 node)
    {
        INode2 pivot = node.GetFirstChild();
        ReplaceNode(node, pivot);
        node.SetFirstChild(pivot.GetLeftChild());
        if (pivot.GetLeftChild() != null)
        {
            pivot.GetLeftChild().SetParentNode(node);
        }
        pivot.SetParent(node);
        node.SetParentNode(pivot);
    }

    /// <summary>
    /// Mirror of RotateLeft: the GetLeftChild child rises, its GetFirstChild subtree becomes node's
    /// GetLeftChild, and node becomes its GetFirstChild.
    /// </summary>
    private void RotateRight(INode2 node)
    {
        INode2 pivot = node.GetLeftChild();
        ReplaceNode(node, pivot);
        node.SetParent(pivot.GetFirstChild());
        if (pivot.GetFirstChild() != null)
        {
            pivot.GetFirstChild().SetParentNode(node);
        }
        pivot.SetFirstChild(node);
        node.SetParentNode(pivot);
    }

    public void Insert(INode2 node)
    {
        // New nodes start red so no path gains a black node; only a red-red clash can arise, which
        // InsertCase1 onward repairs.
        node.SetData(NodeColor.Red);
        INode2 inserted = node;
        if (GetRoot() == null)
        {
            SetRoot(inserted);
        }
        else
        {
            INode2 current = GetRoot();
            while (true)
            {
                int comparison = node.CompareTo(current);
                // An equal key is refused with a FrameworkException before anything is linked, so
                // the tree's shape is unchanged.
                if (comparison == 0)
                {
                    string text = node == null ? null : node.ToString();
                    throw new FrameworkException(ResourceStrings2.GetString(-923272752) + text + ResourceStrings2.GetString(-923272798));
                }
                if (comparison < 0)
                {
                    if (current.GetLeftChild() == null)
                    {
                        current.SetParent(inserted);
                        break;
                    }
                    current = current.GetLeftChild();
                }
                else
                {
                    if (current.GetFirstChild() == null)
                    {
                        current.SetFirstChild(inserted);
                        break;
                    }
                    current = current.GetFirstChild();
                }
            }
            // The parent link is set after the loop, when current is the node whose empty slot
            // took the new one.
            inserted.SetParentNode(current);
        }
        InsertCase1(inserted);
        insertedHandler?.Invoke(inserted);
    }

    /// <summary>
    /// Case 1 blackens a node that has become the root; e.g. the first insert into an empty tree
    /// ends here as a black root.
    /// </summary>
    private void InsertCase1(INode2 node)
    {
        if (node.GetParentNode() == null)
        {
            node.SetData(NodeColor.Black);
            return;
        }
        InsertCase2(node);
    }

    private void InsertCase2(INode2 node)
    {
        // A black parent means a red child breaks no rule, so fixing stops.
        if (ColorOf(node.GetParentNode()) == NodeColor.Black)
        {
            return;
        }
        InsertCase3(node);
    }

    private void InsertCase3(INode2 node)
    {
        // With GetRight() also red, colours are pushed up: the parent and GetRight() go black and
        // GetPrevious() goes red. Fixing then restarts from GetPrevious(), because its new red may
        // clash with its own parent. This is the only insert step that goes back to InsertCase1.
        if (ColorOf(node.GetRight()) == NodeColor.Red)
        {
            node.GetParentNode().SetData(NodeColor.Black);
            node.GetRight().SetData(NodeColor.Black);
            node.GetPrevious().SetData(NodeColor.Red);
            InsertCase1(node.GetPrevious());
            return;
        }
        InsertCase4(node);
    }

    private void InsertCase4(INode2 node)
    {
        // When node and its parent hang on opposite sides, a rotation at the parent lines them up.
        // Node then moves to the old parent, so InsertCase5 works on a straight line.
        if (Equals(node, node.GetParentNode().GetFirstChild()) && Equals(node.GetParentNode(), node.GetPrevious().GetLeftChild()))
        {
            RotateLeft(node.GetParentNode());
            node = node.GetLeftChild();
        }
        else if (Equals(node, node.GetParentNode().GetLeftChild()) && Equals(node.GetParentNode(), node.GetPrevious().GetFirstChild()))
        {
            RotateRight(node.GetParentNode());
            node = node.GetFirstChild();
        }
        InsertCase5(node);
    }

    private void InsertCase5(INode2 node)
    {
        // The parent turns black and GetPrevious() red, then a rotation at GetPrevious() lifts the
        // parent above it. The rotation is right when both node and parent are GetLeftChild links,
        // left otherwise.
        node.GetParentNode().SetData(NodeColor.Black);
        node.GetPrevious().SetData(NodeColor.Red);
        if (Equals(node, node.GetParentNode().GetLeftChild()) && Equals(node.GetParentNode(), node.GetPrevious().GetLeftChild()))
        {
            RotateRight(node.GetPrevious());
            return;
        }
        RotateLeft(node.GetPrevious());
    }

    /// <summary>
    /// Follows GetFirstChild links to the greatest key under node; node must not be null.
    /// </summary>
    private static INode2 MaxNode(INode2 node)
    {
        while (node.GetFirstChild() != null)
        {
            node = node.GetFirstChild();
        }
        return node;
    }

    public void Remove(INode2 key, out INode2 replaced)
    {
        // When key is not found, nothing changes and replaced stays null.
        replaced = null;
        INode2 target = FindNode(key);
        if (target == null)
        {
            return;
        }
        // With two children, the greatest node of the left subtree, the next smaller key, is the
        // one actually unlinked. It has no GetFirstChild child, so at most one child remains to
        // splice in, and replaced tells the caller which node left the tree.
        if (target.GetLeftChild() != null && target.GetFirstChild() != null)
        {
            INode2 predecessor = MaxNode(target.GetLeftChild());
            predecessor.SetRight(target);
            target = predecessor;
            replaced = predecessor;
        }
        // child is null when the node being unlinked is a leaf.
        INode2 child = target.GetFirstChild() ?? target.GetLeftChild();
        // Removing a black node leaves its paths one black short. The fix-up therefore runs while
        // the node is still linked, after it takes its child's colour (black for a null child). A
        // red node needs no fix-up.
        if (ColorOf(target) == NodeColor.Black)
        {
            target.SetData(ColorOf(child));
            DeleteCase1(target);
        }
        // Unlinking happens only after the fix-up, which needs the node's parent links in place.
        ReplaceNode(target, child);
        // A red root can be made black freely, since every path gains one black equally.
        if (ColorOf(GetRoot()) == NodeColor.Red)
        {
            GetRoot().SetData(NodeColor.Black);
        }
    }

    /// <summary>
    /// Delete fix-up passes for a black node whose paths are one black short. At the root the
    /// shortage is shared by every path, so nothing more is needed.
    /// </summary>
    private void DeleteCase1(INode2 node)
    {
        if (node.GetParentNode() == null)
        {
            return;
        }
        DeleteCase2(node);
    }

    private void DeleteCase2(INode2 node)
    {
        // A red GetLeft() is first turned black and the parent red, with a rotation at the parent
        // (left when node is its GetLeftChild, right otherwise). The later cases then see a black
        // GetLeft().
        if (ColorOf(node.GetLeft()) == NodeColor.Red)
        {
            node.GetParentNode().SetData(NodeColor.Red);
            node.GetLeft().SetData(NodeColor.Black);
            if (Equals(node, node.GetParentNode().GetLeftChild()))
            {
                RotateLeft(node.GetParentNode());
            }
            else
            {
                RotateRight(node.GetParentNode());
            }
        }
        DeleteCase3(node);
    }

    private void DeleteCase3(INode2 node)
    {
        // When the parent, GetLeft() and both of GetLeft()'s children are black, GetLeft() turns
        // red so both sides under the parent are short alike. The shortage then moves up: the
        // passes restart on the parent.
        if (ColorOf(node.GetParentNode()) == NodeColor.Black
            && ColorOf(node.GetLeft()) == NodeColor.Black
            && ColorOf(node.GetLeft().GetLeftChild()) == NodeColor.Black
            && ColorOf(node.GetLeft().GetFirstChild()) == NodeColor.Black)
        {
            node.GetLeft().SetData(NodeColor.Red);
            DeleteCase1(node.GetParentNode());
            return;
        }
        DeleteCase4(node);
    }

    private void DeleteCase4(INode2 node)
    {
        // With a red parent instead, swapping the colours of the parent and GetLeft() adds the
        // missing black on node's side and ends the fix-up.
        if (ColorOf(node.GetParentNode()) == NodeColor.Red
            && ColorOf(node.GetLeft()) == NodeColor.Black
            && ColorOf(node.GetLeft().GetLeftChild()) == NodeColor.Black
            && ColorOf(node.GetLeft().GetFirstChild()) == NodeColor.Black)
        {
            node.GetLeft().SetData(NodeColor.Red);
            node.GetParentNode().SetData(NodeColor.Black);
            return;
        }
        DeleteCase5(node);
    }

    private void DeleteCase5(INode2 node)
    {
        // If GetLeft()'s child on node's side is red and the other one black, a rotation at
        // GetLeft() lifts that red child. DeleteCase6 then finds a red child on the far side.
        if (Equals(node, node.GetParentNode().GetLeftChild())
            && ColorOf(node.GetLeft()) == NodeColor.Black
            && ColorOf(node.GetLeft().GetLeftChild()) == NodeColor.Red
            && ColorOf(node.GetLeft().GetFirstChild()) == NodeColor.Black)
        {
            node.GetLeft().SetData(NodeColor.Red);
            node.GetLeft().GetLeftChild().SetData(NodeColor.Black);
            RotateRight(node.GetLeft());
        }
        else if (Equals(node, node.GetParentNode().GetFirstChild())
            && ColorOf(node.GetLeft()) == NodeColor.Black
            && ColorOf(node.GetLeft().GetFirstChild()) == NodeColor.Red
            && ColorOf(node.GetLeft().GetLeftChild()) == NodeColor.Black)
        {
            node.GetLeft().SetData(NodeColor.Red);
            node.GetLeft().GetFirstChild().SetData(NodeColor.Black);
            RotateLeft(node.GetLeft());
        }
        DeleteCase6(node);
    }

    private void DeleteCase6(INode2 node)
    {
        // GetLeft() takes the parent's colour, and the parent and GetLeft()'s far-side child go
        // black. A rotation at the parent toward node then finishes the fix-up with no further
        // passes.
        node.GetLeft().SetData(ColorOf(node.GetParentNode()));
        node.GetParentNode().SetData(NodeColor.Black);
        if (Equals(node, node.GetParentNode().GetLeftChild()))
        {
            node.GetLeft().GetFirstChild().SetData(NodeColor.Black);
            RotateLeft(node.GetParentNode());
            return;
        }
        node.GetLeft().GetLeftChild().SetData(NodeColor.Black);
        RotateRight(node.GetParentNode());
    }

    /// <summary>
    /// Visits every node in ascending CompareTo order; an empty tree visits nothing, and a null
    /// action is skipped.
    /// </summary>
    public void ForEach(Action<INode2> action)
    {
        INode2 start = GetRoot();
        if (start != null)
        {
            Traverse(action, start);
        }
    }

    /// <summary>
    /// In-order recursion: the GetLeftChild subtree, the node, then the GetFirstChild subtree. The
    /// recursion depth equals the tree height.
    /// </summary>
    private static void Traverse(Action<INode2> action, INode2 node)
    {
        if (node.GetLeftChild() != null)
        {
            Traverse(action, node.GetLeftChild());
        }
        if (action != null)
        {
            action(node);
        }
        if (node.GetFirstChild() != null)
        {
            Traverse(action, node.GetFirstChild());
        }
    }

    /// <summary>
    /// Walks in the same in-order as ForEach; Enumerator2 uses it to fill its queue.
    /// </summary>
    internal void ForEachNode(Action<INode2> action)
    {
        INode2 start = GetRoot();
        if (start != null)
        {
            TraverseNodes(action, start);
        }
    }

    private static void TraverseNodes(Action<INode2> action, INode2 node)
    {
        if (node.GetLeftChild() != null)
        {
            TraverseNodes(action, node.GetLeftChild());
        }
        if (action != null)
        {
            action(node);
        }
        if (node.GetFirstChild() != null)
        {
            TraverseNodes(action, node.GetFirstChild());
        }
    }

    /// <summary>
    /// The enumerator copies the nodes now, so later inserts or removals are not seen through it.
    /// </summary>
    public Enumerator2 GetEnumerator()
    {
        return new Enumerator2(this);
    }

    public void Clear()
    {
    }

    internal void OnNodeChanged(INode2 node, NodeChange change)
    {
        if (changedHandler != null)
        {
            changedHandler(node, change);
        }
    }

    /// <summary>
    /// Lock-free add: Delegate.Combine builds a new list from the value read, and CompareExchange
    /// stores it only if the field still holds that value. Otherwise CompareExchange returns the
    /// newer value and the loop retries, so concurrent adds are not lost.
    /// </summary>
    internal void AddInsertedHandler(Action<INode2> handler)
    {
        Action<INode2> current = insertedHandler;
        Action<INode2> expected;
        do
        {
            expected = current;
            Action<INode2> combined = (Action<INode2>)Delegate.Combine(expected, handler);
            current = Interlocked.CompareExchange(ref insertedHandler, combined, expected);
        } while (current != expected);
    }

    /// <summary>
    /// Same retry loop with Delegate.Remove; removing a handler that is not attached leaves the
    /// list as it was.
    /// </summary>
    internal void RemoveInsertedHandler(Action<INode2> handler)
    {
        Action<INode2> current = insertedHandler;
        Action<INode2> expected;
        do
        {
            expected = current;
            Action<INode2> reduced = (Action<INode2>)Delegate.Remove(expected, handler);
            current = Interlocked.CompareExchange(ref insertedHandler, reduced, expected);
        } while (current != expected);
    }

    /// <summary>
    /// Same compare-and-swap pattern as the insert handlers, applied to the change listeners.
    /// </summary>
    internal void AddChangedHandler(Action<INode2, NodeChange> handler)
    {
        Action<INode2, NodeChange> current = changedHandler;
        Action<INode2, NodeChange> expected;
        do
        {
            expected = current;
            Action<INode2, NodeChange> combined = (Action<INode2, NodeChange>)Delegate.Combine(expected, handler);
            current = Interlocked.CompareExchange(ref changedHandler, combined, expected);
        } while (current != expected);
    }

    internal void RemoveChangedHandler(Action<INode2, NodeChange> handler)
    {
        Action<INode2, NodeChange> current = changedHandler;
        Action<INode2, NodeChange> expected;
        do
        {
            expected = current;
            Action<INode2, NodeChange> reduced = (Action<INode2, NodeChange>)Delegate.Remove(expected, handler);
            current = Interlocked.CompareExchange(ref changedHandler, reduced, expected);
        } while (current != expected);
    }

    internal sealed class Enumerator2 : IEnumerator<INode2>, IDisposable, IEnumerator
    {
        /// <summary>
        /// Starts before the first item, so the first MoveNext moves it to 0; reading Current
        /// before that or past the end makes ElementAt throw.
        /// </summary>
        private int index = -1;
        private readonly Queue<INode2> nodes = new Queue<INode2>();

        internal Enumerator2(RedBlackTree tree)
        {
            tree.ForEachNode(new Action<INode2>(AddNode));
        }

        public INode2 Current
        {
            get
            {
                // ElementAt walks the queue from the front to reach index.
                return nodes.ElementAt(index);
            }
        }

        public void Dispose()
        {
        }

        object IEnumerator.Current
        {
            get
            {
                return nodes.ElementAt(index);
            }
        }

        public bool MoveNext()
        {
            index++;
            return index < nodes.Count;
        }

        /// <summary>
        /// Rewinds over the same snapshot without reading the tree again.
        /// </summary>
        public void Reset()
        {
            index = -1;
        }

        private void AddNode(INode2 node)
        {
            nodes.Enqueue(node);
        }
    }
}
