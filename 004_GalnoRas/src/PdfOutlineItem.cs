/*
 * Models one node of a PDF outline, the bookmark tree. Nodes are held as a doubly linked sibling
 * list with parent, first-child and last-child links, all built by AddChild. WriteBody writes the
 * node's dictionary: the root gets /Type /Outlines, while other items get a title, links, a count
 * and an optional destination. The FontStream overload passes each child to WriteTo in sibling
 * order.
 */
using System;

internal sealed class PdfOutlineItem : PdfIndirectObject
{
    private readonly NamedProperty dest;
    private readonly bool open;
    private readonly bool root;

    [Index]
    internal PdfOutlineItem parent;

    [Index]
    internal PdfOutlineItem prev;

    internal PdfOutlineItem next;

    internal PdfOutlineItem First;

    internal PdfOutlineItem last;

    internal PdfOutlineItem(FormFieldContext document, NamedProperty dest, bool open, bool root)
        : base(document)
    {
        this.dest = dest;
        this.open = open;
        this.root = root;
    }

    protected override void WriteBody(PdfWriter store)
    {
        store.BeginDictionary();
        if (root)
        {
            InitFlat(store);
        }
        else
        {
            InitOpen(store);
        }
        store.EndDictionary();
    }

    private void InitFlat(PdfWriter store)
    {
        store.Write("/Type", "/Outlines");
        // For the root, /First, /Last and /Count appear only once at least one child has been
        // added.
        if (First != null)
        {
            store.Write("/First", First.ReferenceString());
        }
        if (last != null)
        {
            store.Write("/Last", last.ReferenceString());
        }
        if (First != null)
        {
            store.Write("/Count", CountItemsPlusMe());
        }
    }

    private void InitOpen(PdfWriter store)
    {
        // A missing destination or a name without text falls back to a single space, so /Title is
        // never empty.
        string title = dest != null && TextUtilities.HasText(dest.GetName()) ? dest.GetName() : " ";
        store.WriteText("/Title", title);
        // parent is set only by AddChild, so writing a non-root item that was never added would
        // throw NullReferenceException here.
        store.Write("/Parent", parent.ReferenceString());
        if (prev != null)
        {
            store.Write("/Prev", prev.ReferenceString());
        }
        if (next != null)
        {
            store.Write("/Next", next.ReferenceString());
        }
        if (First != null)
        {
            store.Write("/First", First.ReferenceString());
        }
        if (last != null)
        {
            store.Write("/Last", last.ReferenceString());
        }
        if (First != null)
        {
            int num = CountItemsPlusMe();
            if (!open)
            {
                // A closed item's /Count is negated; for example, three closed children under a
                // closed item give -3.
                num = -num;
            }
            store.Write("/Count", num);
        }
        if (dest != null && dest.GetPayload() != null)
        {
            store.Write("/Dest");
            dest.GetPayload().SerializeObject(store);
        }
    }

    protected override void WriteBody(FontStream store)
    {
        for (PdfOutlineItem outline = First; outline != null; outline = outline.next)
        {
            outline.WriteTo(store);
        }
    }

    /// <summary>
    /// Appends x as the last child and links it after the previous last; x's own next link is left
    /// as it was.
    /// </summary>
    internal void AddChild(PdfOutlineItem x)
    {
        if (First == null)
        {
            First = x;
        }
        else
        {
            last.next = x;
            x.prev = last;
        }
        last = x;
        x.parent = this;
    }

    /// <summary>
    /// Counts visible descendants: each child counts one, and an open child adds its own count
    /// recursively. For example, with two children where the first is open and has three closed
    /// children, the result is (1 + 3) + 1 = 5.
    /// </summary>
    private int CountItemsPlusMe()
    {
        int num = 0;
        for (PdfOutlineItem outline = First; outline != null; outline = outline.next)
        {
            num++;
            if (outline.open)
            {
                num += outline.CountItemsPlusMe();
            }
        }
        return num;
    }
}
