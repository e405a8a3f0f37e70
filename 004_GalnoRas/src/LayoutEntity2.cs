/*
 * Builds a tree of layout entities that mirrors a layout enumeration. AddChild maps the
 * enumerator's current entity type to a concrete subclass. It copies the page index, rectangle,
 * type, kind and current object into the new node, links the node to this parent and appends it to
 * Children. Queries then walk the tree: CollectText joins descendant text depth-first,
 * FindChildrenByType filters by a type mask, and GetChildrenOfType filters direct children by
 * exact runtime class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using ZenbeMex;
using ZenbeMex.Layout;

internal abstract class LayoutEntity2
{
    protected LayoutEntity2()
    {
    }

    public int GetPageIndex()
    {
        return PageIndex;
    }

    public RectangleF GetRectangle()
    {
        return Rectangle;
    }

    public LayoutEntityType GetEntityType()
    {
        return EntityType;
    }

    /// <summary>
    /// Recurses in child order, so text comes out in the order the children were added; a node with
    /// no children yields an empty string.
    /// </summary>
    public virtual string CollectText()
    {
        StringBuilder stringBuilder = new StringBuilder();
        foreach (LayoutEntity2 child in Children)
        {
            stringBuilder.Append(child.CollectText());
        }
        return stringBuilder.ToString();
    }

    public LayoutEntity2 GetParent()
    {
        return Parent;
    }

    public virtual Node GetContentNode()
    {
        return ContentNode;
    }

    internal virtual void SetContentNode(Node node)
    {
        ContentNode = node;
    }

    internal object GetTag()
    {
        return tag;
    }

    internal void SetTag(object value)
    {
        tag = value;
    }

    internal LayoutEntity2 AddChild(LayoutEnumerator le)
    {
        LayoutEntity2 child = CreateChild(le);
        Children.Add(child);
        return child;
    }

    private LayoutEntity2 CreateChild(LayoutEnumerator le)
    {
        LayoutEntity2 child;
        // Any value without a case throws InvalidOperationException, so AddChild leaves Children
        // unchanged.
        switch (le.Type)
        {
            case LayoutEntityType.Page:
                child = new SectionAccessor();
                break;
            case LayoutEntityType.Column:
                child = new BodyLocator();
                break;
            case LayoutEntityType.Row:
                child = new TableRowLocator();
                break;
            case LayoutEntityType.Cell:
                child = new CellLocator();
                break;
            case LayoutEntityType.Line:
                child = new ParagraphWrapper2();
                break;
            case LayoutEntityType.Span:
                child = new NodeTextProvider(le.Text);
                break;
            case LayoutEntityType.Footnote:
                child = new ParagraphEntity();
                break;
            case LayoutEntityType.Endnote:
                child = new ColumnEntity();
                break;
            case LayoutEntityType.HeaderFooter:
                child = new LineEntity();
                break;
            case LayoutEntityType.TextBox:
                child = new ParagraphNodeResolver();
                break;
            case LayoutEntityType.Comment:
                child = new SectionEntity();
                break;
            case LayoutEntityType.NoteSeparator:
                child = new FootnoteNodeProvider();
                break;
            default:
                throw new InvalidOperationException("Unknown layout type");
        }
        child.Kind = le.Kind;
        child.PageIndex = le.PageIndex;
        child.Rectangle = le.Rectangle;
        child.EntityType = le.Type;
        // The tag keeps the enumerator's current object, which can be read back later through
        // GetTag.
        child.SetTag(le.Current);
        child.Parent = this;
        return child;
    }

    public ItemCollection5<LayoutEntity2> FindChildrenByType(LayoutEntityType type, bool recursive)
    {
        List<LayoutEntity2> list = new List<LayoutEntity2>();
        foreach (LayoutEntity2 child in Children)
        {
            // Matches when every bit of the child's type is also set in type, so OR-ing types
            // widens the search; for example, when the values are distinct bits, Row | Cell
            // matches both Row and Cell children.
            if ((child.GetEntityType() & type) == child.GetEntityType())
            {
                list.Add(child);
            }
            // Descends into every child whether or not it matched and adds the child's results
            // right after it, so the list comes out in pre-order.
            if (recursive)
            {
                list.AddRange(child.FindChildrenByType(type, true));
            }
        }
        return new ItemCollection5<LayoutEntity2>(list);
    }

    protected ItemCollection5<T> GetChildrenOfType<T>() where T : LayoutEntity2, new()
    {
        // A throwaway T is created only to read its runtime type. The comparison is exact, so
        // subclasses of T are not returned, and only direct children are checked.
        T item = Activator.CreateInstance<T>();
        List<T> list = new List<T>();
        foreach (LayoutEntity2 child in Children)
        {
            if (child.GetType() == item.GetType())
            {
                list.Add((T)child);
            }
        }
        return new ItemCollection5<T>(list);
    }

    private object tag;

    protected string Kind;

    protected int PageIndex;

    protected Node ContentNode;

    protected RectangleF Rectangle;

    protected LayoutEntityType EntityType;

    protected LayoutEntity2 Parent;

    protected List<LayoutEntity2> Children = new List<LayoutEntity2>();
}
