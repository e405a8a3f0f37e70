/*
 * Keeps ShapeContext3 entries in the order InsertSorted builds, comparing each new shape with
 * earlier ones: by Top and then Left when they share a parent node, and by Node.fgzg across
 * parents. Entries can also be found by shape, tested for a shape that ShapeWrapChecker does not
 * report as page-relative, and have per-paragraph format lists moved between paragraphs.
 */
using System.Collections;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class OrderedShapeList : IEnumerable<ShapeContext3>, IEnumerable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<ShapeContext3> items;

    public OrderedShapeList()
    {
        this.items = new List<ShapeContext3>();
    }

    public IEnumerator<ShapeContext3> GetEnumerator()
    {
        return this.items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Scans backward from the end and inserts just after the first entry that stops the scan, or
    /// at 0 if none does, including on an empty list. Example, same parent, tops 10 and 50, new top
    /// 30, efph false: 30 is not above 50 so the scan moves on, 30 &gt; 10 stops it, and the entry
    /// goes in at index 1.
    /// </summary>
    internal void InsertSorted(ShapeContext3 context)
    {
        Shape shape = context.GetShape();
        int index = this.items.Count;
        for (; index > 0; index--)
        {
            Shape previous = this.items[index - 1].GetShape();
            if (previous.ParentNode == shape.ParentNode)
            {
                if (MathUtil.efph(shape.Top, previous.Top, 5.669291338582678) && (shape.Left > previous.Left))
                    break;

                if (shape.Top > previous.Top)
                    break;

                continue;
            }

            // Across different parents, only fgzg on the two parent nodes can stop the scan.
            if (Node.fgzg(previous.ParentNode, shape.ParentNode))
                break;
        }

        this.items.Insert(index, context);
    }

    internal void Clear()
    {
        this.items.Clear();
    }

    internal void RemoveAt(int index)
    {
        this.items.RemoveAt(index);
    }

    internal ShapeContext3 FindByShape(Shape shape)
    {
        foreach (var entry in this.items)
        {
            if (entry.GetShape() == shape)
                return entry;
        }

        return null;
    }

    internal bool HasUnclippedShape()
    {
        foreach (var entry in this.items)
        {
            if (!ShapeWrapChecker.IsPageRelative(entry.GetShape()))
                return true;
        }

        return false;
    }

    /// <summary>
    /// In every entry, source's list is removed; its items are appended to target's list, or the
    /// list itself is stored under target if target has none.
    /// </summary>
    internal void MoveParagraphMarkers(Paragraph source, Paragraph target)
    {
        foreach (var context in this.items)
        {
            var paragraphItems = context.GetParagraphItems();

            List<IParagraphFormat> moved;
            if (paragraphItems.TryGetValue(source, out moved))
            {
                paragraphItems.Remove(source);

                List<IParagraphFormat> existing;
                if (paragraphItems.TryGetValue(target, out existing))
                {
                    existing.AddRange(moved);
                }
                else
                {
                    paragraphItems.Add(target, moved);
                }
            }
        }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ShapeContext3 this[int index]
    {
        get
        {
            return this.items[index];
        }
    }

    internal int GetCount()
    {
        return this.items.Count;
    }
}
