/*
 * Keeps IndexTerm values in a red-black binary search tree in which a node's Counted flag plays
 * the role of red and false means black. Add walks down comparing terms, merges an equal term into
 * the node that already holds it, or links a new red node and calls FixAfterInsert, which
 * recolours and rotates to restore the rules. count grows only for new nodes. Validate checks that
 * the values gathered by GetBlackCounts all match and that the root reports itself consistent.
 */
using System.Collections.Generic;

internal sealed class RedBlackTree
{
    private BinaryTreeNode<IndexTerm> root;
    private int count;
    /// <summary>
    /// Walks down to a childless node, unlinks it from its parent in both directions and steps back
    /// up, repeating until only the root remains; this needs no recursion.
    /// </summary>
    public void Clear()
    {
        if (root == null)
        {
            return;
        }

        var node = root;
        while (true)
        {
            if (node.Left != null)
            {
                node = node.Left;
            }
            else if (node.Right != null)
            {
                node = node.Right;
            }
            else
            {
                // Only the root has no parent, so a childless, parentless node here means every
                // other node has already been detached.
                if (node.Parent == null)
                {
                    break;
                }

                if (node.Parent.Left == node)
                {
                    node = node.Parent;
                    node.Left.Parent = null;
                    node.Left = null;
                }
                else
                {
                    node = node.Parent;
                    node.Right.Parent = null;
                    node.Right = null;
                }
            }
        }

        root = null;
        count = 0;
    }

    public int GetCount()
    {
        return count;
    }

    public void Add(IndexTerm term)
    {
        // The first node becomes the root and is created black (false), so FixAfterInsert is not
        // needed for it.
        if (root == null)
        {
            root = new BinaryTreeNode<IndexTerm>(term, false);
        }
        else
        {
            var current = root;
            while (true)
            {
                // A term that compares equal with == is merged into the stored one and not
                // inserted, so count stays unchanged for it; e.g. a stored Count of 2 plus an
                // incoming 1 gives 3.
                if (current.Value == term)
                {
                    current.Value.Count += term.Count;
                    // Positions are appended only when the stored term already has an array, and
                    // then the incoming Positions must not be null; e.g. stored [3, 7] plus
                    // incoming [12] becomes [3, 7, 12].
                    if (current.Value.Positions != null)
                    {
                        int[] existing = current.Value.Positions;
                        int[] merged;
                        int existingLength = existing.Length;
                        merged = new int[existingLength + term.Positions.Length];

                        for (int i = 0; i < existing.Length; i++)
                        {
                            merged[i] = existing[i];
                        }

                        for (int j = 0; j < term.Positions.Length; j++)
                        {
                            merged[existingLength + j] = term.Positions[j];
                        }

                        current.Value.Positions = merged;
                    }

                    return;
                }
                else if (term < current.Value)
                {
                    if (current.Left == null)
                    {
                        // New nodes start red (true), which leaves black counts unchanged, so the
                        // only rule that can break is a red node under a red parent.
                        current.Left = new BinaryTreeNode<IndexTerm>(term, true);
                        current.Left.Parent = current;
                        current = current.Left;
                        break;
                    }

                    current = current.Left;
                }
                else
                {
                    if (current.Right == null)
                    {
                        current.Right = new BinaryTreeNode<IndexTerm>(term, true);
                        current.Right.Parent = current;
                        current = current.Right;
                        break;
                    }

                    current = current.Right;
                }
            }

            FixAfterInsert(current);
        }

        count++;
    }

    public NodeEnumerator GetEnumerator()
    {
        return new NodeEnumerator(root);
    }

    public System.Collections.Generic.List<int> GetBlackCounts()
    {
        System.Collections.Generic.List<int> depths = new System.Collections.Generic.List<int>(count);
        if (root != null)
        {
            root.CollectDepths(depths, 0);
        }

        return depths;
    }

    /// <summary>
    /// root is dereferenced directly, so this needs a non-empty tree; Validate returns earlier when
    /// GetBlackCounts is empty, which covers an empty tree.
    /// </summary>
    public bool IsBlackBalanced()
    {
        if (root.Parent != null)
        {
            return false;
        }

        return root.IsConsistent();
    }

    public void Validate()
    {
        var depths = GetBlackCounts();
        if (depths.Count == 0)
        {
            return;
        }

        // Every value must equal the first; e.g. [2, 2, 3] throws at the third entry.
        int firstDepth = depths[0];
        for (int i = 1; i < depths.Count; i++)
        {
            if (firstDepth != depths[i])
            {
                throw new System.InvalidOperationException("Black node count is not the same for each branch.");
            }
        }

        if (!IsBlackBalanced())
        {
            throw new System.InvalidOperationException("Tree is inconsistent.");
        }
    }

    private static BinaryTreeNode<IndexTerm> GetUncle(BinaryTreeNode<IndexTerm> node)
    {
        // Without a grandparent there is no uncle; FixAfterInsert treats a null uncle like a black
        // one.
        if (node == null || node.Parent == null || node.Parent.Parent == null)
        {
            return null;
        }

        var grandparent = node.Parent.Parent;

        if (node.Parent == grandparent.Left)
        {
            return grandparent.Right;
        }
        else
        {
            return grandparent.Left;
        }
    }

    /// <summary>
    /// Lifts node.Right into node's place: node becomes the pivot's left child and takes the
    /// pivot's old left subtree as its right child, e.g. A with right child B and B.Left = C
    /// becomes B over A, with A.Right = C. node.Right must not be null, and root is updated when
    /// node was the root.
    /// </summary>
    private void RotateLeft(BinaryTreeNode<IndexTerm> node)
    {
        var pivot = node.Right;
        pivot.Parent = node.Parent;
        if (node.Parent == null)
        {
            root = pivot;
        }
        else if (node.Parent.Left == node)
        {
            node.Parent.Left = pivot;
        }
        else
        {
            node.Parent.Right = pivot;
        }

        node.Right = pivot.Left;
        if (pivot.Left != null)
        {
            pivot.Left.Parent = node;
        }

        node.Parent = pivot;
        pivot.Left = node;
    }

    /// <summary>
    /// Mirror of RotateLeft: node.Left becomes the subtree top, and its old right subtree becomes
    /// node's left.
    /// </summary>
    private void RotateRight(BinaryTreeNode<IndexTerm> node)
    {
        var pivot = node.Left;
        pivot.Parent = node.Parent;
        if (node.Parent == null)
        {
            root = pivot;
        }
        else if (node.Parent.Left == node)
        {
            node.Parent.Left = pivot;
        }
        else
        {
            node.Parent.Right = pivot;
        }

        node.Left = pivot.Right;
        if (pivot.Right != null)
        {
            pivot.Right.Parent = node;
        }

        node.Parent = pivot;
        pivot.Right = node;
    }

    private void FixAfterInsert(BinaryTreeNode<IndexTerm> node)
    {
        // The root is always turned black, which also ends the recursion from the red-uncle case.
        if (node.Parent == null)
        {
            node.Counted = false;
        }
        else if (node.Parent.Counted)
        {
            var uncle = GetUncle(node);
            if (uncle != null)
            {
                // Red uncle: parent and uncle turn black, grandparent turns red, and the check
                // repeats from the grandparent, which may now sit under a red parent of its own.
                if (uncle.Counted)
                {
                    node.Parent.Counted = false;
                    uncle.Counted = false;
                    var ancestor = node.Parent.Parent;
                    ancestor.Counted = true;
                    FixAfterInsert(ancestor);
                    return;
                }
            }

            // A zig-zag case is first made straight by rotating at the parent; node then points at
            // the old parent, now the lower of the two red nodes, and grandparent still holds the
            // right node.
            var grandparent = node.Parent.Parent;
            if (node == node.Parent.Right &&
                node.Parent == grandparent.Left)
            {
                RotateLeft(node.Parent);
                node = node.Left;
            }
            else if (node == node.Parent.Left && node.Parent == grandparent.Right)
            {
                RotateRight(node.Parent);
                node = node.Right;
            }

            // The parent turns black and the grandparent red, then a rotation at the grandparent
            // lifts the parent above it, leaving a black top with two red children; the else
            // branch handles the right-right case.
            node.Parent.Counted = false;
            grandparent.Counted = true;
            if (node == node.Parent.Left && node.Parent == grandparent.Left)
            {
                RotateRight(grandparent);
            }
            else
            {
                RotateLeft(grandparent);
            }
        }
    }
}
