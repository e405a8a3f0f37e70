using System.Collections;
using System.Collections.Generic;
using ZenbeMex;

/// <summary>
/// Represents a node enumerator for iterating through the document.
/// </summary>
internal class NodeEnumerator2 : IEnumerator<Node>, IRequestHandler
{
    #region Fields
    #region · Private ·
    private readonly NodeRange _markupSource;
    private DocumentNodeCursor _position;
    #endregion
    #endregion

    #region Constructors
    #region · Internal ·
    /// <summary>
    /// Initializes the enumerator.
    /// </summary>
    /// <param name="markupSource">The range containing the nodes to enumerate.</param>
    internal NodeEnumerator2(NodeRange markupSource)
    {
        _markupSource = markupSource;
    }
    #endregion
    #endregion

    #region Methods
    #region · IEnumerator ·
    #region • Public •
    /// <summary>
    /// Clean up after the enumeration.
    /// </summary>
    public void Dispose()
    {
    }
    #endregion

    /// <summary>
    /// Moves to the next node in the document.
    /// </summary>
    /// <returns>True if there is a node to move to.</returns>
    bool IEnumerator.MoveNext()
    {
        return MoveNextNode();
    }
    #endregion

    #region · Internal ·
    /// <summary>
    /// Moves to the next node in the document.
    /// </summary>
    /// <returns>True if there is a node to move to.</returns>
    internal bool MoveNextNode()
    {
        return MoveNextNode(true);
    }

    /// <summary>
    /// Moves to the next node in the document.
    /// </summary>
    /// <param name="enterChildren">When true, the enumerator examines every node including child nodes. When false, the enumerator only examines top level nodes.</param>
    /// <returns>True if there is a node to move to.</returns>
    internal bool MoveNextNode(bool enterChildren)
    {
        return AdvanceCursor(enterChildren, true);
    }

    /// <summary>
    /// Moves to the next node in the range.
    /// </summary>
    /// <param name="enterChildren">
    /// When true, the enumerator examines every node including child nodes.
    /// When false, the enumerator only examines top level nodes.
    /// </param>
    /// <param name="skipRepeated">When true, the enumerator keeps moving until it reaches a node other than the current one.</param>
    /// <returns>True if there is a node to move to.</returns>
    internal bool AdvanceCursor(bool enterChildren, bool skipRepeated)
    {
        // A range already read to its end, or whose end lies before its start, yields nothing,
        // even on the first call.
        if (_markupSource.ReachedEnd() || _markupSource.IsReversed())
            return false;

        if (_position == null)
        {
            // The first call only places the cursor. A non-blank start is itself the first node;
            // otherwise the code falls through and takes one step.
            _position = _markupSource.GetStart().Clone();

            if (_markupSource.StartNotBlank())
                return true;
        }

        // Checked before stepping, so a range that starts on its own end node can end without
        // moving.
        if (IsPastRangeEnd(true))
            return false;

        Node previous = GetCurrentNode();
        do
        {
            // Passing this as the handler lets Handle reposition _position in the middle of the
            // step. A failed step ends the enumeration.
            if (!_position.TryMoveVisit(null, true, enterChildren, true, !skipRepeated, true, this))
                return false;

            // With skipRepeated false, reaching the exact end position also stops, not only the
            // end state of the end node.
            if (IsPastRangeEnd(skipRepeated))
                return false;
        }
        while (skipRepeated && (_position.IsAtEnd() || GetCurrentNode() == previous));

        return true;
    }

    /// <summary>
    /// Gets the range being enumerated.
    /// </summary>
    internal NodeRange GetNavigator()
    {
        return _markupSource;
    }

    /// <summary>
    /// Gets the node at the current position.
    /// </summary>
    internal Node GetCurrentNode()
    {
        if (_position == null)
            return null;
        return _position.GetNode();
    }

    /// <summary>
    /// Gets the current position.
    /// </summary>
    internal DocumentNodeCursor GetCursor()
    {
        return _position;
    }
    #endregion

    #region · IEnumerable ·
    #region • Public •
    /// <summary>
    /// Resets the enumerator.
    /// </summary>
    public void Reset()
    {
        // The next MoveNext starts again from the range start, as on the first call.
        _position = null;
    }
    #endregion
    #endregion

    #region · IRequestHandler ·
    /// <summary>
    /// Move the node.
    /// </summary>
    /// <param name="mode">Requested action.</param>
    void IRequestHandler.Handle(MatchKind mode)
    {
        switch (mode)
        {
            case MatchKind.MoveToParent:
                // Only a Body resolves to a different node, its parent section, so the cursor is
                // moved with EndAt only when it is on a body.
                Node parentToStartFrom = ResolveContainer(GetCurrentNode());
                if (parentToStartFrom != GetCurrentNode())
                    _position = DocumentNodeCursor.EndAt(parentToStartFrom);
                break;
            case MatchKind.MoveToFirstChild:
                // A Body or HeaderFooter moves the cursor to the first child of the relevant body.
                // Other nodes leave the cursor where it is.
                Node childToStartFrom = GetFirstChildOrSelf(GetCurrentNode());
                if (childToStartFrom != GetCurrentNode())
                    _position = DocumentNodeCursor.StartAt(childToStartFrom);
                break;
        }
        // Runs for every mode, including when the position was not changed.
        OnNodeAction(mode);
    }
    #endregion

    #region · Protected ·
    /// <summary>
    /// Called when the position has changed in the container.
    /// </summary>
    /// <param name="mode">Requested action.</param>
    protected virtual void OnNodeAction(MatchKind mode) { }

    /// <summary>
    /// Returns the section of a body node, or the node itself otherwise.
    /// </summary>
    protected static Node ResolveContainer(Node node)
    {
        if (node == null)
            return null;
        if (node.NodeType == NodeType.Body)
            return node.ParentNode;
        return node;
    }

    /// <summary>
    /// Returns the first child of the body for a body or a header/footer node, or the node itself otherwise.
    /// </summary>
    [MarkerAttribute3]
    protected static Node GetFirstChildOrSelf(Node node)
    {
        if (node == null)
            return null;

        switch (node.NodeType)
        {
            case NodeType.Body:
                return ((Body)node).FirstChild;
            case NodeType.HeaderFooter:
                // Casts the parent to Section, so a header/footer must sit directly under a
                // section.
                Body body = ((Section)node.ParentNode).Body;
                if (body == null)
                    return null;
                return body.FirstChild;
        }
        return node;
    }

    protected bool MatchesForward()
    {
        return _markupSource.GetStart().IsAtSamePosition(_position);
    }

    protected bool MatchesBackward()
    {
        return _markupSource.GetEnd().IsAtSamePosition(_position);
    }

    protected bool EndsForward()
    {
        return _markupSource.GetStart().IsSameNode(_position);
    }

    protected bool EndsBackward()
    {
        return _markupSource.GetEnd().IsSameNode(_position);
    }
    #endregion

    #region · Private ·
    /// <summary>
    /// True only while the cursor is on the range's end node. atCursorEnd picks whether the end
    /// state of that node counts, or the exact end position.
    /// </summary>
    private bool IsPastRangeEnd(bool atCursorEnd)
    {
        if (!EndsBackward())
            return false;

        // When the end node differs from the start node and the range end is blank, merely
        // reaching that node ends the range.
        if (!EndsForward() && !_markupSource.EndNotBlank())
            return true;

        if (_position.IsAtEnd() & atCursorEnd)
            return true;

        if (!atCursorEnd && _position.IsAtSamePosition(_markupSource.GetEnd()))
            return true;

        return false;
    }
    #endregion

    #region Properties
    #region · IEnumerable ·
    #region • Public •
    /// <summary>
    /// Provides a current node in the enumerated document.
    /// </summary>
    public Node Current
    {
        get { return GetCurrentNode(); }
    }

    /// <summary>
    /// Provides a current node in the enumerated document.
    /// </summary>
    object IEnumerator.Current
    {
        get { return this.Current; }
    }
    #endregion
    #endregion
    #endregion
    #endregion
}
