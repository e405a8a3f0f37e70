/*
 * Static helpers for classifying and walking a document node tree, plus two procedures that change
 * it. The predicates sort nodes by NodeType into content, structural markers, range markers and
 * block-, row-, cell- or inline-level nodes. CanBeSame and the paragraph search both build on the
 * level predicates. Navigation helpers climb ancestors, count levels and indexes, and find
 * siblings or paragraphs, reaching into structured document tags and logical parents. InsertBefore
 * and UpdateEditableRangeNodes change the tree; UpdateEditableRangeNodes reads neighbouring range
 * markers and widens their marker type. No state is shared between calls.
 */
#nullable disable
using System;
using ZenbeMex.Drawing;
using ZenbeMex.Markup;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

namespace ZenbeMex
{
  /// <summary>
  /// Simple node utilities.
  /// </summary>
  internal static class NodeUtil
  {
    /// <summary>
    /// Returns 
    /// Txt length (regardless whether whitespaces are significant or not) - if node is a run.
    /// 0 - if node is structural (see IsStructural method).
    /// 1 - otherwise.
    /// </summary>
    internal static int GetContentLength(Node n)
    {
      // Examples: a run with text "abc" gives 3, a BookmarkStart gives 0, and a Table or Paragraph
      // gives 1, because any non-run node that is not structural counts as one unit.
      return n.NodeType != NodeType.Run ? (!NodeUtil.IsStructural(n) ? 1 : 0) : n.GetText().Length;
    }

    /// <summary>Checks whether two nodes represent the same node</summary>
    internal static bool AreSame(Node n1, Node n2)
    {
      // Identical references return true without calling IsSameAs; otherwise IsSameAs on the first
      // node decides.
      return object.ReferenceEquals((object) n1, (object) n2) || n1.IsSameAs(n2);
    }

    internal static Node GetAncestorOrThis(Node node, NodeType ancestorType)
    {
      // If no ancestor of that type is found, the node itself is returned instead of null.
      Node ancestor = node.GetAncestor(ancestorType);
      return ancestor != null ? ancestor : node;
    }

    internal static bool HasAncestor(Node node, NodeType ancestorType)
    {
      // GetAncestorOrThis returns the same reference only when no ancestor was found, so a
      // different reference means an ancestor of that type exists.
      return !object.ReferenceEquals((object) node, (object) NodeUtil.GetAncestorOrThis(node, ancestorType));
    }

    /// <summary>
    /// Finds nesting level of a node within tables. Stops at shapes, comments and footnotes.
    /// </summary>
    internal static int GetTableNestingLevel(Node n)
    {
      // The node itself is counted when it is a Table, then every Table on the way up. Example: a
      // paragraph in a cell of an inner table, which sits in a cell of an outer table, gives 2.
      int tableNestingLevel = 0;
      while (n != null)
      {
        if (NodeType.Table == n.NodeType)
          ++tableNestingLevel;
        n = n.ParentNode;
        if (n != null)
        {
          // The boundary is tested on the parent before its turn in the loop, so a table that
          // contains a shape counts for nothing when starting inside that shape.
          switch (n.NodeType)
          {
            case NodeType.GroupShape:
            case NodeType.Shape:
            case NodeType.Comment:
            case NodeType.Footnote:
              n = (Node) null;
              break;
          }
        }
      }
      return tableNestingLevel;
    }

    /// <summary>
    /// Unlike IsRangeMarker, this set includes SmartTag and StructuredDocumentTag but leaves out
    /// the structured document tag range start and end markers.
    /// </summary>
    internal static bool IsStructural(Node n)
    {
      switch (n.NodeType)
      {
        case NodeType.BookmarkStart:
        case NodeType.BookmarkEnd:
        case NodeType.EditableRangeStart:
        case NodeType.EditableRangeEnd:
        case NodeType.MoveFromRangeStart:
        case NodeType.MoveFromRangeEnd:
        case NodeType.MoveToRangeStart:
        case NodeType.MoveToRangeEnd:
        case NodeType.SmartTag:
        case NodeType.StructuredDocumentTag:
        case NodeType.CommentRangeStart:
        case NodeType.CommentRangeEnd:
          return true;
        default:
          return false;
      }
    }

    internal static bool HasContent(Node n)
    {
      if (n.NodeType != NodeType.Run)
        return !NodeUtil.IsStructural(n);
      // A run whose text is null or empty has no content, which matches its content length of 0 in
      // GetContentLength.
      return !StringUtil.IsNullOrEmpty(n.GetText());
    }

    internal static bool IsEmpty(Node n)
    {
      return !NodeUtil.HasContent(n);
    }

    internal static bool IsBookmark(Node n)
    {
      return n.NodeType == NodeType.BookmarkStart || n.NodeType == NodeType.BookmarkEnd;
    }

    internal static bool IsRangeMarker(Node n)
    {
      return NodeUtil.IsRangeMarker(n.NodeType);
    }

    /// <summary>
    /// The twelve range marker types: the start and end of bookmark, editable, move-from, move-to,
    /// structured-document-tag and comment ranges.
    /// </summary>
    internal static bool IsRangeMarker(NodeType nodeType)
    {
      switch (nodeType)
      {
        case NodeType.BookmarkStart:
        case NodeType.BookmarkEnd:
        case NodeType.EditableRangeStart:
        case NodeType.EditableRangeEnd:
        case NodeType.MoveFromRangeStart:
        case NodeType.MoveFromRangeEnd:
        case NodeType.MoveToRangeStart:
        case NodeType.MoveToRangeEnd:
        case NodeType.StructuredDocumentTagRangeStart:
        case NodeType.StructuredDocumentTagRangeEnd:
        case NodeType.CommentRangeStart:
        case NodeType.CommentRangeEnd:
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// System nodes count as separators only when they are FootnoteSeparator instances.
    /// GetTableNestingLevel stops at just the shape, comment and footnote members of this set.
    /// </summary>
    internal static bool IsStructuralSeparator(Node n)
    {
      switch (n.NodeType)
      {
        case NodeType.Document:
        case NodeType.HeaderFooter:
        case NodeType.GroupShape:
        case NodeType.Shape:
        case NodeType.Comment:
        case NodeType.Footnote:
        case NodeType.GlossaryDocument:
          return true;
        case NodeType.System:
          return n is FootnoteSeparator;
        default:
          return false;
      }
    }

    /// <summary>
    /// Range markers belong to every level in these predicates, but structured document tag range
    /// markers belong to none. A structured document tag qualifies only when its own Level is
    /// Block.
    /// </summary>
    internal static bool IsBlockLevelStructuralDocumentTag(Node node)
    {
      switch (node.NodeType)
      {
        case NodeType.Table:
        case NodeType.Paragraph:
        case NodeType.BookmarkStart:
        case NodeType.BookmarkEnd:
        case NodeType.EditableRangeStart:
        case NodeType.EditableRangeEnd:
        case NodeType.MoveFromRangeStart:
        case NodeType.MoveFromRangeEnd:
        case NodeType.MoveToRangeStart:
        case NodeType.MoveToRangeEnd:
        case NodeType.CommentRangeStart:
        case NodeType.CommentRangeEnd:
          return true;
        case NodeType.StructuredDocumentTag:
          return ((StructuredDocumentTag) node).Level == MarkupLevel.Block;
        case NodeType.System:
          return node is CustomXmlStart || node is CustomXmlEnd;
        default:
          return false;
      }
    }

    /// <summary>
    /// Same marker set as the block check, but with Row as the container type and no System case.
    /// </summary>
    internal static bool IsRowLevelStructuralDocumentTag(Node node)
    {
      switch (node.NodeType)
      {
        case NodeType.Row:
        case NodeType.BookmarkStart:
        case NodeType.BookmarkEnd:
        case NodeType.EditableRangeStart:
        case NodeType.EditableRangeEnd:
        case NodeType.MoveFromRangeStart:
        case NodeType.MoveFromRangeEnd:
        case NodeType.MoveToRangeStart:
        case NodeType.MoveToRangeEnd:
        case NodeType.CommentRangeStart:
        case NodeType.CommentRangeEnd:
          return true;
        case NodeType.StructuredDocumentTag:
          return ((StructuredDocumentTag) node).Level == MarkupLevel.Row;
        default:
          return false;
      }
    }

    internal static bool IsCellLevelStructuralDocumentTag(Node node)
    {
      switch (node.NodeType)
      {
        case NodeType.Cell:
        case NodeType.BookmarkStart:
        case NodeType.BookmarkEnd:
        case NodeType.EditableRangeStart:
        case NodeType.EditableRangeEnd:
        case NodeType.MoveFromRangeStart:
        case NodeType.MoveFromRangeEnd:
        case NodeType.MoveToRangeStart:
        case NodeType.MoveToRangeEnd:
        case NodeType.CommentRangeStart:
        case NodeType.CommentRangeEnd:
          return true;
        case NodeType.StructuredDocumentTag:
          return ((StructuredDocumentTag) node).Level == MarkupLevel.Cell;
        default:
          return false;
      }
    }

    /// <summary>
    /// The widest set: inline content such as runs, fields, shapes, footnotes and math, plus the
    /// markers, inline-level tags and custom XML start or end nodes.
    /// </summary>
    internal static bool IsInlineLevelStructuralDocumentTag(Node node)
    {
      switch (node.NodeType)
      {
        case NodeType.BookmarkStart:
        case NodeType.BookmarkEnd:
        case NodeType.EditableRangeStart:
        case NodeType.EditableRangeEnd:
        case NodeType.MoveFromRangeStart:
        case NodeType.MoveFromRangeEnd:
        case NodeType.MoveToRangeStart:
        case NodeType.MoveToRangeEnd:
        case NodeType.GroupShape:
        case NodeType.Shape:
        case NodeType.Comment:
        case NodeType.Footnote:
        case NodeType.Run:
        case NodeType.FieldStart:
        case NodeType.FieldSeparator:
        case NodeType.FieldEnd:
        case NodeType.FormField:
        case NodeType.SpecialChar:
        case NodeType.SmartTag:
        case NodeType.CommentRangeStart:
        case NodeType.CommentRangeEnd:
        case NodeType.OfficeMath:
        case NodeType.SubDocument:
          return true;
        case NodeType.StructuredDocumentTag:
          return ((StructuredDocumentTag) node).Level == MarkupLevel.Inline;
        case NodeType.System:
          return node is CustomXmlStart || node is CustomXmlEnd;
        default:
          return false;
      }
    }

    internal static bool IsShape(Node n)
    {
      switch (n.NodeType)
      {
        case NodeType.GroupShape:
        case NodeType.Shape:
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Structured document tag range markers never match. Nodes implementing IMarkupNode match only
    /// on an equal Level. Any other node goes through the predicate for markupNode's level; a
    /// BookmarkStart matches at all four levels, because every predicate lists it.
    /// </summary>
    internal static bool CanBeSame(IMarkupNode markupNode, Node node)
    {
      if (node.NodeType == NodeType.StructuredDocumentTagRangeStart || node.NodeType == NodeType.StructuredDocumentTagRangeEnd)
        return false;
      if (node is IMarkupNode)
        return markupNode.Level == ((IMarkupNode) node).Level;
      switch (markupNode.Level)
      {
        case MarkupLevel.Block:
          return NodeUtil.IsBlockLevelStructuralDocumentTag(node);
        case MarkupLevel.Cell:
          return NodeUtil.IsCellLevelStructuralDocumentTag(node);
        case MarkupLevel.Inline:
          return NodeUtil.IsInlineLevelStructuralDocumentTag(node);
        case MarkupLevel.Row:
          return NodeUtil.IsRowLevelStructuralDocumentTag(node);
        default:
          return false;
      }
    }

    internal static bool IsNotStructuralDocumentTag(NodeType nodeType)
    {
      // NodeType.Any yields false here, so this is not the exact negation of
      // IsStructuralDocumentTag.
      if (nodeType == NodeType.Any)
        return false;
      return nodeType != NodeType.StructuredDocumentTag && nodeType != NodeType.SmartTag;
    }

    internal static bool IsStructuralDocumentTag(NodeType nodeType)
    {
      return nodeType == NodeType.StructuredDocumentTag || nodeType == NodeType.SmartTag;
    }

    internal static bool IsStructuralDocumentTag(Node n)
    {
      return n != null && NodeUtil.IsStructuralDocumentTag(n.NodeType);
    }

    internal static bool IsStructuredDocumentTag(Node n)
    {
      // The null-conditional makes a null node fall to the default case and return false. Unlike
      // IsStructuralDocumentTag, this includes the range start and end types but not SmartTag.
      switch (n?.NodeType)
      {
        case NodeType.StructuredDocumentTag:
        case NodeType.StructuredDocumentTagRangeStart:
        case NodeType.StructuredDocumentTagRangeEnd:
          return true;
        default:
          return false;
      }
    }

    internal static bool IsMath(Node n)
    {
      return n != null && n.NodeType == NodeType.OfficeMath;
    }

    /// <summary>
    /// Returns the closest node among the node and its next siblings, looking into sibling structured document tags.
    /// </summary>
    internal static Node GetClosestSibling(Node node, bool forward)
    {
      // A structured document tag or smart tag is replaced by its first child (forward) or last
      // child (backward), skipping separators; if that is null the loop moves on. Backward mode
      // returns the first other node at once; forward mode accepts it only when it is composite.
      // For example, a non-composite node followed by a paragraph gives the paragraph.
      Node closestSibling = (Node) null;
      for (Node node1 = node; node1 != null && closestSibling == null; node1 = node1.NextSibling)
      {
        if (NodeUtil.IsStructuralDocumentTag(node1))
        {
          CompositeNode cn = (CompositeNode) node1;
          closestSibling = !forward ? cn.LastChildSkipSeparators : cn.FirstChildSkipSeparators;
        }
        else
          closestSibling = !forward || node1.IsComposite ? node1 : (Node) null;
      }
      return closestSibling;
    }

    /// <summary>
    /// Returns the closest node among the node and its previous siblings, looking into sibling structured document tags.
    /// </summary>
    internal static Node GetClosestSiblingStraight(Node node, bool forward)
    {
      // Same rules as GetClosestSibling, but it walks PreviousSibling and reads the tag's
      // FirstChildStraight or LastChildStraight instead of the separator-skipping children.
      Node closestSiblingStraight = (Node) null;
      for (Node node1 = node; node1 != null && closestSiblingStraight == null; node1 = node1.PreviousSibling)
      {
        if (NodeUtil.IsStructuralDocumentTag(node1))
        {
          CompositeNode cn = (CompositeNode) node1;
          closestSiblingStraight = !forward ? cn.LastChildStraight : cn.FirstChildStraight;
        }
        else
          closestSiblingStraight = !forward || node1.IsComposite ? node1 : (Node) null;
      }
      return closestSiblingStraight;
    }

    internal static Table GetTableOrSdtTable(Node node)
    {
      // If there is no table ancestor, the cast passes null through.
      return node.NodeType != NodeType.Table ? (Table) node.FindAncestor(NodeType.Table) : (Table) node;
    }

    /// <summary>
    /// Gets the index of a node within its parent. Zero if the node has no parent.
    /// </summary>
    internal static int GetNodeIndex(Node node)
    {
      if (node.ParentNode == null)
        return 0;
      int nodeIndex = 0;
      // A linear count of the siblings before the node; for example, the third child gives 2.
      for (Node firstChild = node.ParentNode.FirstChild; !object.ReferenceEquals((object) firstChild, (object) node); firstChild = firstChild.NextSibling)
        ++nodeIndex;
      return nodeIndex;
    }

    /// <summary>
    /// Returns nesting level of a node, counting the node itself. Zero if node is null.
    /// </summary>
    internal static int GetNodeLevel(Node node)
    {
      // Each step up adds one, so a node with no parent gives 1 and its child gives 2.
      int nodeLevel = 0;
      while (node != null)
      {
        node = node.ParentNode;
        ++nodeLevel;
      }
      return nodeLevel;
    }

    /// <summary>
    /// Returns ancestor node with specified level. Accepts negative level values.
    /// Returns null if not found.
    /// </summary>
    internal static Node GetAncestorWithSpecifiedLevel(Node node, int level)
    {
      // A level of zero or less returns the node unchanged. If the chain of parents runs out
      // first, the result is null.
      while (level > 0 && node != null)
      {
        node = node.ParentNode;
        --level;
      }
      return node;
    }

    /// <summary>Checks whether two nodes share the same nearest ancestor.</summary>
    internal static bool HasCommonParent(Node node1, Node node2)
    {
      // The comparison is by reference, so if both lookups yield null the result is true.
      return object.ReferenceEquals((object) node1.FindAncestor(NodeType.Any), (object) node2.FindAncestor(NodeType.Any));
    }

    /// <summary>
    /// Returns the angle of the enclosing shape, otherwise the text orientation angle of the paragraph or its cell,
    /// or 0.0f if the text is not rotated.
    /// </summary>
    internal static float GetWordWrapAngle(Node n)
    {
      // An enclosing shape decides the angle even when the paragraph has its own text orientation.
      Shape ancestor1 = (Shape) n.GetAncestor(NodeType.Shape);
      if (ancestor1 != null)
        return Converter.ConvertSplineVectorToAngle(ancestor1);
      Paragraph ancestor2 = (Paragraph) n.GetAncestor(NodeType.Paragraph);
      if (ancestor2 == null)
        return 0.0f;
      TextOrientation textOrientation = ancestor2.ParagraphAttributes.TextOrientation;
      // The paragraph's orientation is used only when HasTextOrientation is set; otherwise the
      // cell's orientation applies. A paragraph outside any cell then gives 0.
      if (!ancestor2.ParagraphAttributes.HasTextOrientation)
      {
        Cell ancestor3 = (Cell) n.GetAncestor(NodeType.Cell);
        if (ancestor3 == null)
          return 0.0f;
        textOrientation = ancestor3.CellAttributes.TextOrientation;
      }
      switch (textOrientation)
      {
        case TextOrientation.Downward:
          return 90f;
        case TextOrientation.Upward:
          return 270f;
        default:
          return 0.0f;
      }
    }

    /// <summary>
    /// Inserts a node before a specified reference node or one of its ancestors.
    /// </summary>
    internal static void InsertBefore(Node newChild, Node refChild)
    {
      Node refNodeInParent;
      // Climbs from refChild until it reaches a node whose parent accepts newChild. For example,
      // if a run's paragraph rejects newChild but the paragraph's parent accepts it, newChild goes
      // right before the paragraph.
      for (refNodeInParent = refChild; refNodeInParent.ParentNode != null; refNodeInParent = refNodeInParent.ParentNode)
      {
        if (refNodeInParent.ParentNode.CanInsertChild(newChild))
          break;
      }
      // Reaching a node with no parent means no ancestor accepted newChild, including when
      // refChild itself has no parent.
      if (refNodeInParent.ParentNode == null)
        throw new InvalidOperationException("refNode");
      refNodeInParent.InsertBeforeSelf(newChild);
    }

    internal static Node GetFirstChildNodeOfType(Node parent, INodePredicate predicate)
    {
      // Depth-first, pre-order search: the node itself is tested first, then each node from
      // GetChildNodes(NodeType.Any, false) is searched recursively in order. The first match wins;
      // null means none was found.
      if (!predicate.Invoke(parent))
      {
        if (parent.IsComposite)
        {
          foreach (Node parent1 in ((CompositeNode) parent).GetChildNodes(NodeType.Any, false))
          {
            Node typeOfType = NodeUtil.GetFirstChildNodeOfType(parent1, predicate);
            if (typeOfType != null)
              return typeOfType;
          }
        }
        return (Node) null;
      }
      return parent;
    }

    internal static Paragraph GetNextParagraph(Node node)
    {
      return NodeUtil.GetParagraph(node, true);
    }

    internal static Paragraph GetPreviousParagraph(Node node)
    {
      return NodeUtil.GetParagraph(node, false);
    }

    private static Paragraph GetParagraph(Node node, bool isForward)
    {
      // The index passed to GetChild: 0 when searching forward, -1 when searching backward.
      int num = isForward ? 0 : -1;
      Node cn = (Node) null;
      Node node1 = node;
      do
      {
        // Scans composite siblings in the search direction, stopping at the first one found. A
        // paragraph sibling is taken as is; for any other composite, GetChild looks for a
        // paragraph inside it.
        for (CompositeNode compositeNode = isForward ? node1.NextCompositeSibling : node1.PreviousCompositeSibling; cn == null && compositeNode != null; compositeNode = !isForward ? compositeNode.PreviousCompositeSibling : compositeNode.NextCompositeSibling)
        {
          if (compositeNode.NodeType == NodeType.Paragraph)
            cn = (Node) compositeNode;
          else if (compositeNode.IsComposite)
            cn = ((CompositeNode) compositeNode).GetChild(NodeType.Paragraph, num, true);
        }
        // When the siblings yield nothing, the search climbs to the logical parent and scans that
        // parent's siblings.
        node1 = node1.LogicalParent;
      }
      while (NodeUtil.CanParentContinue(cn, node1));
      return cn as Paragraph;
    }

    /// <summary>
    /// The climb goes on only while nothing is found and the new logical parent is a block-, cell-
    /// or row-level node. For a paragraph in a cell, this scans the cell's, row's and table's later
    /// siblings, then stops at a container outside these predicates.
    /// </summary>
    private static bool CanParentContinue(Node cn, Node parent)
    {
      if (cn != null)
        return false;
      if (parent == null)
        return false;
      return NodeUtil.IsBlockLevelStructuralDocumentTag(parent) || NodeUtil.IsCellLevelStructuralDocumentTag(parent) || NodeUtil.IsRowLevelStructuralDocumentTag(parent);
    }

    internal static bool IsSingleParagraphInCell(Paragraph para)
    {
      Cell cell = ((Node) para).LogicalParent as Cell;
      // False for a paragraph outside a cell, and for a paragraph sharing its cell with others.
      return cell != null && cell.FirstParagraph == para && cell.LastParagraph == para;
    }

    internal static void UpdateEditableRangeNodes(Node newChild, bool updateChildren)
    {
      CompositeNode parent = newChild as CompositeNode;
      // With updateChildren on a composite node, its own first and last children are examined;
      // otherwise its next and previous siblings are.
      Node closestSibling1 = !updateChildren || parent == null ? newChild.NextSibling : (Node) parent.FirstChild;
      // Unless a structured document tag lies ahead past range markers, Start markers just before
      // newChild become Both.
      if (!NodeUtil.IsEditableRangeStructuralTag(closestSibling1, true))
        NodeUtil.UpdateEditableRangeNodeType(newChild.PreviousSibling, RangeMarkerType.Start, false);
      Node closestSibling2 = !updateChildren || parent == null ? newChild.PreviousSibling : (Node) parent.LastChild;
      // Unless a structured document tag lies behind past range markers, End markers just after
      // newChild become Both.
      if (!NodeUtil.IsEditableRangeStructuralTag(closestSibling2, false))
        NodeUtil.UpdateEditableRangeNodeType(newChild.NextSibling, RangeMarkerType.End, true);
      if (parent == null)
        return;
      // End markers at the start of the composite's children become Both. This is skipped when a
      // structured document tag lies before the composite, or when the composite has no previous
      // content sibling and its parent is a structured document tag.
      if (!NodeUtil.IsEditableRangeStructuralTag(parent.PreviousSibling, false) && (((Node) parent).PreviousContentSibling != null || parent.ParentNode.NodeType != NodeType.StructuredDocumentTag))
        NodeUtil.UpdateEditableRangeNodeType((Node) parent.FirstChild, RangeMarkerType.End, true);
      // The mirror case: Start markers at the end of the children become Both, unless a tag
      // follows the composite or it is the last content inside a structured document tag parent.
      if (NodeUtil.IsEditableRangeStructuralTag(parent.NextSibling, true) || parent.NextContentSibling == null && parent.ParentNode.NodeType == NodeType.StructuredDocumentTag)
        return;
      NodeUtil.UpdateEditableRangeNodeType((Node) parent.LastChild, RangeMarkerType.Start, false);
    }

    private static bool IsEditableRangeStructuralTag(Node node, bool skipForwards)
    {
      // Walks across consecutive range markers. Example: BookmarkStart then
      // StructuredDocumentTagRangeStart gives true; BookmarkEnd then a Run gives false.
      for (; node != null; node = skipForwards ? node.NextSibling : node.PreviousSibling)
      {
        // Structured document tag range markers are also range markers, so this check must come
        // first for them to count as tags.
        if (NodeUtil.IsStructuredDocumentTag(node))
          return true;
        if (!NodeUtil.IsRangeMarker(node))
          break;
      }
      return false;
    }

    private static void UpdateEditableRangeNodeType(Node node, RangeMarkerType markerType, bool setForwards)
    {
      // Only consecutive range markers are visited, stopping at the first other node. Markers
      // already Both or of the opposite type are left as they are.
      for (; node != null && NodeUtil.IsRangeMarker(node); node = setForwards ? node.NextSibling : node.PreviousSibling)
      {
        IRangeMarker rangeMarker = node as IRangeMarker;
        if (rangeMarker != null && rangeMarker.MarkerType == markerType)
          rangeMarker.MarkerType = RangeMarkerType.Both;
      }
    }
  }
}
