/*
 * Wraps a structured document tag as a comparable node list and exposes its content in three
 * views: its text runs, one typed item for each node the tag enumerates, and a short description
 * made of a display name plus shape types. Each view is built the first time it is asked for and
 * then kept in a field, so changes made to the tag afterwards are not seen through the same
 * wrapper. Enumerating the wrapper yields the item list. A nested tag becomes a nested wrapper
 * that collects its own items only when it is enumerated.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Math;

internal sealed class ContentControl : ComparisonNodeList, IEntryKey, IChangeGroup, IStyledChange, IEnumerable, ComparableRunContainer
{
    /// <summary>
    /// Both the start and the end node of a bookmark with this name are skipped, so neither half of
    /// that pair ever shows up among the items.
    /// </summary>
    private const string GoBackBookmarkName = "_GoBack";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly StructuredDocumentTag tag;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private INamedNode2[] runs;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string description;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<DocumentNodeItem> items;

    internal ContentControl(StructuredDocumentTag tag)
        : base(tag)
    {
        this.tag = tag;
    }

    /// <summary>
    /// Takes the text of the tag's SdtType, so two tags of the same kind get the same identifier.
    /// </summary>
    public string Identifier
    {
        get { return tag.SdtType.ToString(); }
    }

    public INamedNode2[] Runs
    {
        get
        {
            if (runs == null)
            {
                runs = CollectRuns();
            }
            return runs;
        }
    }

    /// <summary>
    /// The first enumeration builds the item list and later ones reuse it, so each call walks the
    /// same list instances.
    /// </summary>
    public override IEnumerator GetEnumerator()
    {
        if (items == null)
        {
            items = CollectItems();
        }
        return items.GetEnumerator();
    }

    public string GetDescription()
    {
        if (description == null)
        {
            description = BuildDescription();
        }
        return description;
    }

    /// <summary>
    /// Clone(true) copies the tag and the copy gets a new wrapper whose caches start empty, so its
    /// runs, items and description are built from the copied nodes, not from this wrapper's cached
    /// lists.
    /// </summary>
    public ComparableRunContainer Clone2()
    {
        return new ContentControl((StructuredDocumentTag)tag.Clone(true));
    }

    private INamedNode2[] CollectRuns()
    {
        List<INamedNode2> result = new List<INamedNode2>();
        // Each run found by GetChildNodes becomes one TextItem, in the order the tag returns them.
        foreach (Run run in tag.GetChildNodes(NodeType.Run, false))
        {
            result.Add(new TextItem(run));
        }
        return result.ToArray();
    }

    /// <summary>
    /// Type checks run in a fixed order and the first match wins. A node that matches none of them
    /// falls through to a plain DocumentNodeItem, so every node adds exactly one item except
    /// bookmark nodes named _GoBack.
    /// </summary>
    private List<DocumentNodeItem> CollectItems()
    {
        List<DocumentNodeItem> result = new List<DocumentNodeItem>();
        foreach (Node node in tag)
        {
            if (node is Run run)
            {
                result.Add(new TextItem(run));
                continue;
            }
            if (node is SmartTag smartTag)
            {
                // A smart tag is flattened into a label-only text item holding its range text, so
                // its inner nodes are compared as text and not node by node.
                TextItem smartTagItem = new TextItem();
                smartTagItem.SetLabel(smartTag.Range.Text);
                result.Add(smartTagItem);
                continue;
            }
            if (node is Shape shape)
            {
                result.Add(new DrawingNode(shape));
                continue;
            }
            // Field starts, ends and separators are handled by the helper, which adds the item
            // itself and returns true.
            if (AddFieldItem(node, result))
            {
                continue;
            }
            if (node is GroupShape groupShape)
            {
                result.Add(new GroupShapeItem(groupShape));
                continue;
            }
            if (node is OfficeMath officeMath)
            {
                result.Add(new SelectorList(officeMath));
                continue;
            }
            if (node is StructuredDocumentTag childTag)
            {
                // A nested tag is wrapped recursively, and its own items are built only when that
                // wrapper is enumerated.
                result.Add(new ContentControl(childTag));
                continue;
            }
            if (node is Comment comment)
            {
                result.Add(new CommentWrapper(comment));
                continue;
            }
            if (node is CommentRangeStart commentStart)
            {
                result.Add(new CommentStartNode(commentStart));
                continue;
            }
            if (node is CommentRangeEnd commentEnd)
            {
                result.Add(new CommentRangeEndWrapper(commentEnd));
                continue;
            }
            if (node is BookmarkStart bookmarkStart)
            {
                if (!bookmarkStart.Name.Equals(GoBackBookmarkName))
                {
                    result.Add(new DocumentNodeItem(bookmarkStart));
                }
                continue;
            }
            if (node is BookmarkEnd bookmarkEnd)
            {
                if (!bookmarkEnd.Name.Equals(GoBackBookmarkName))
                {
                    result.Add(new DocumentNodeItem(bookmarkEnd));
                }
                continue;
            }
            // Any other node type is kept as a generic item, so it still takes part in the
            // comparison.
            result.Add(new DocumentNodeItem(node));
        }
        return result;
    }

    // Adds the item for a field start, end or separator; returns false for other nodes
    private static bool AddFieldItem(Node node, ICollection<DocumentNodeItem> result)
    {
        if (node is FieldStart fieldStart)
        {
            result.Add(new FieldStartItem(fieldStart));
            return true;
        }
        if (node is FieldEnd fieldEnd)
        {
            result.Add(new FieldEndItem(fieldEnd));
            return true;
        }
        if (node is FieldSeparator fieldSeparator)
        {
            result.Add(new FieldSeparatorNode(fieldSeparator));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts from GetDisplayName and appends a space plus the ShapeType of each shape the tag
    /// enumerates, skipping every other node; a display name "Box" with two shapes of types A and B
    /// gives "Box A B".
    /// </summary>
    private string BuildDescription()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(GetDisplayName());
        foreach (Node node in tag)
        {
            Shape shape = node as Shape;
            if (shape == null)
            {
                continue;
            }
            builder.Append(' ');
            builder.Append(shape.ShapeType);
        }
        return builder.ToString();
    }
}
