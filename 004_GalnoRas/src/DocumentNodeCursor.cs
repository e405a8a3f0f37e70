/*
 * Tracks a position in a node tree as a node plus an index, with the node's length computed lazily
 * and cached. TryMoveVisit makes one step by trying five moves in a fixed order: a character step
 * inside a leaf, descent into the first or last child, a jump to the node's far edge, a move to a
 * sibling, and a climb to the parent. The first move that succeeds is the result, and it is
 * reported to the optional handler. Any change of node goes through SetNode so the cached length
 * is recomputed.
 */
using System;

internal sealed partial class DocumentNodeCursor
{
    private ZenbeMex.Node _node;

    /// <summary>
    /// Normally 0 through the node's length. It can be set outside that range, and TryMoveVisit
    /// clamps it before moving.
    /// </summary>
    private int _nextPosition;

    /// <summary>
    /// Holds -1 until GetTextLength computes it. SetNode and ResetLength clear it; SetIndex does
    /// not.
    /// </summary>
    private int _textLength;

    /// <summary>
    /// A position inside an ZenbeMex tree: a node plus an index from 0 to its text length. A
    /// non-phonetic Run counts its text length; every other node counts as 1.
    /// </summary>
    internal DocumentNodeCursor(ZenbeMex.Node node, int nextPosition)
    {
        _node = node;
        _nextPosition = nextPosition;
        ResetLength();
    }

    /// <summary>
    /// Has no node, so the first TryMove on it places it at the root and does nothing else.
    /// </summary>
    internal static readonly DocumentNodeCursor Empty = new DocumentNodeCursor((ZenbeMex.Node)null);

    internal static DocumentNodeCursor StartAt(ZenbeMex.Node node)
    {
        DocumentNodeCursor cursor = new DocumentNodeCursor(node);
        cursor.MoveToStart();
        return cursor;
    }

    internal static DocumentNodeCursor EndAt(ZenbeMex.Node node)
    {
        DocumentNodeCursor cursor = new DocumentNodeCursor(node);
        cursor.MoveToEnd();
        return cursor;
    }

    internal ZenbeMex.Node GetNode()
    {
        return _node;
    }

    internal void SetNode(ZenbeMex.Node node)
    {
        _node = node;
        ResetLength();
    }

    internal int GetIndex()
    {
        return _nextPosition;
    }

    internal void SetIndex(int index)
    {
        _nextPosition = index;
    }

    internal bool IsAtStart()
    {
        return 0 >= GetIndex();
    }

    internal bool IsAtEnd()
    {
        return GetTextLength() <= GetIndex();
    }

    internal bool IsNull()
    {
        return GetNode() == null;
    }

    internal void MoveToStart()
    {
        SetIndex(0);
    }

    internal void MoveToEnd()
    {
        SetIndex(GetTextLength());
    }

    internal bool TryMove(ZenbeMex.Node root, bool forward, bool descend, bool allowNested, bool stepChars, bool stopAtBoundary)
    {
        return TryMoveVisit(root, forward, descend, allowNested, stepChars, stopAtBoundary, null);
    }

    internal bool TryMoveVisit(ZenbeMex.Node root, bool forward, bool descend, bool allowNested, bool stepChars, bool stopAtBoundary, IRequestHandler handler)
    {
        // A cursor with no node enters the root at its start when moving forward or at its end
        // when moving backward; that counts as a successful move.
        if (IsNull())
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }
            SetNode(root);
            SetIndex(forward ? 0 : GetTextLength());
            return true;
        }
        // Clamps the index into 0..length, e.g. index 7 on a five-character run becomes 5 and
        // index -2 becomes 0.
        SetIndex(System.Math.Min(GetTextLength(), System.Math.Max(0, GetIndex())));
        MatchKind kind = MatchKind.None;
        // The order matters: a leaf is stepped through before the cursor leaves it, and a node is
        // entered before its siblings are visited.
        if (MoveWithinNode(forward, stepChars, stopAtBoundary))
        {
            kind = MatchKind.Character;
        }
        else if (MoveIntoChild(root, forward, descend, allowNested))
        {
            kind = MatchKind.Child;
        }
        else if (MoveToEdge(forward, stopAtBoundary))
        {
            kind = MatchKind.Edge;
        }
        else if (MoveToSibling(root, forward))
        {
            kind = MatchKind.Sibling;
        }
        else if (MoveToParent(root, forward, descend, allowNested, stepChars, stopAtBoundary))
        {
            kind = MatchKind.Parent;
        }
        if (kind != MatchKind.None)
        {
            if (handler != null)
            {
                handler.Handle(kind);
            }
            return true;
        }
        return false;
    }

    internal bool TryMoveNext(bool skipCharacters)
    {
        // Passes a null root, so the root checks in the sibling and parent moves never match and
        // traversal can climb until ParentNode is null. The cursor must already have a node, or
        // the null root throws.
        bool moved = TryMove(null, true, true, true, !skipCharacters, true);
        // When the first step lands anywhere except the end of a non-composite node, a second step
        // is taken.
        if (moved && !IsLeafEnd())
        {
            moved = TryMove(null, true, true, true, !skipCharacters, true);
        }
        return moved;
    }

    internal bool IsLeafEnd()
    {
        if (GetNode().IsComposite)
        {
            return false;
        }
        return IsAtEnd();
    }

    internal bool IsAtSamePosition(DocumentNodeCursor other)
    {
        if (other == null)
        {
            return false;
        }
        if (!IsSameNode(other))
        {
            return false;
        }
        return GetIndex() == other.GetIndex();
    }

    internal bool IsSameNode(DocumentNodeCursor other)
    {
        if (other == null)
        {
            return false;
        }
        return GetNode() == other.GetNode();
    }

    internal DocumentNodeCursor Clone()
    {
        // A shallow copy: it refers to the same node, but its index and cached length can change
        // independently.
        return (DocumentNodeCursor)MemberwiseClone();
    }

    private bool MoveWithinNode(bool forward, bool stepChars, bool stopAtBoundary)
    {
        if (GetNode() is ZenbeMex.CompositeNode)
        {
            return false;
        }
        if (!stepChars)
        {
            return false;
        }
        // Without boundary stops a step may not land on either end. For length 3, forward from 2
        // is refused (2+2 > 3) while 1 to 2 is allowed; with stops, 2 to 3 is allowed.
        if (forward)
        {
            if (GetIndex() + (stopAtBoundary ? 1 : 2) > GetTextLength())
            {
                return false;
            }
            SetIndex(GetIndex() + 1);
        }
        else
        {
            if (GetIndex() - (stopAtBoundary ? 1 : 2) < 0)
            {
                return false;
            }
            SetIndex(GetIndex() - 1);
        }
        return true;
    }

    private bool MoveIntoChild(ZenbeMex.Node root, bool forward, bool descend, bool allowNested)
    {
        if (!descend)
        {
            return false;
        }
        // A node is entered only from its start when moving forward or its end when moving
        // backward, so a node already passed through is not entered again.
        if (forward ? !IsAtStart() : !IsAtEnd())
        {
            return false;
        }
        // When nesting is off, text-like nodes other than the root are treated as opaque.
        if (!allowNested && GetNode() != root && WordNodeHelpers.IsTextLike(GetNode()))
        {
            return false;
        }
        if (!GetNode().IsComposite)
        {
            return false;
        }
        ZenbeMex.CompositeNode compositeNode = (ZenbeMex.CompositeNode)GetNode();
        if (!compositeNode.HasChildNodes)
        {
            return false;
        }
        ZenbeMex.Node child = forward ? compositeNode.FirstChild : compositeNode.LastChild;
        SetNode(child);
        // GetTextLength now measures the child because SetNode cleared the cache.
        SetIndex(forward ? 0 : GetTextLength());
        return true;
    }

    private bool MoveToEdge(bool forward, bool stopAtBoundary)
    {
        if (!stopAtBoundary)
        {
            return false;
        }
        // For a node of length 1, this moves the index from 0 to 1 (forward) or from 1 to 0
        // (backward).
        if (forward)
        {
            if (IsAtEnd())
            {
                return false;
            }
            MoveToEnd();
        }
        else
        {
            if (IsAtStart())
            {
                return false;
            }
            MoveToStart();
        }
        return true;
    }

    private bool MoveToSibling(ZenbeMex.Node root, bool forward)
    {
        // The root is the boundary, so the cursor never moves to the root's siblings.
        if (root == GetNode())
        {
            return false;
        }
        if (forward && GetNode().NextSibling != null)
        {
            SetNode(GetNode().NextSibling);
            SetIndex(0);
            return true;
        }
        if (!forward && GetNode().PreviousSibling != null)
        {
            SetNode(GetNode().PreviousSibling);
            SetIndex(GetTextLength());
            return true;
        }
        return false;
    }

    private bool MoveToParent(ZenbeMex.Node root, bool forward, bool descend, bool allowNested, bool stepChars, bool stopAtBoundary)
    {
        if (GetNode() == root)
        {
            return false;
        }
        if (GetNode().ParentNode == null)
        {
            return false;
        }
        if (!allowNested && root != GetNode().ParentNode && WordNodeHelpers.IsTextLike(GetNode().ParentNode))
        {
            return false;
        }
        // Lands on the parent's far edge, past the children already visited.
        SetNode(GetNode().ParentNode);
        SetIndex(forward ? GetTextLength() : 0);
        // With boundary stops, reaching the parent's edge is the step. Otherwise the move
        // continues from there with stops off. If that continuation fails, the cursor stays on the
        // parent even though false is returned.
        return stopAtBoundary || TryMove(root, forward, descend, allowNested, stepChars, false);
    }

    private int GetTextLength()
    {
        // Computed once per node; a Run whose text changes needs ResetLength before its length is
        // read again.
        if (_textLength == -1)
        {
            if (ZenbeMex.NodeType.Run == GetNode().NodeType && !((ZenbeMex.Run)GetNode()).IsPhoneticGuide)
            {
                _textLength = ((ZenbeMex.Run)GetNode()).Text.Length;
            }
            else
            {
                _textLength = 1;
            }
        }
        return _textLength;
    }

    internal void ResetLength()
    {
        _textLength = -1;
    }
}
