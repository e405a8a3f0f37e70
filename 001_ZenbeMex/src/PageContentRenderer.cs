/*
 * Serializes an image shape as a page element. Render writes the element's entries, including
 * references to a content writer and a shape, and RenderChildren then writes those two objects.
 * Which optional entries appear depends on the source's host info.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class PageContentRenderer : PageElement
{
    private readonly ElementWriter4 contentWriter;

    private readonly ShapeBase3 shape;

    public PageContentRenderer(ElementContext d, System.Drawing.RectangleF e, ImageShape x)
        : base(d, e, x.GetLabel())
    {
        this.contentWriter = new ElementWriter4(d, x);
        this.shape = new ShapeBase3(d);
        // Shape bounds start at the origin with the element's width and height, in the element's
        // local coordinates.
        this.shape.SetBounds(new System.Drawing.RectangleF(0f, 0f, e.Width, e.Height));
    }

    internal override void Render(IClipboardLoader d, LookupTable2<ListItem> e, LookupTable2<ListItem> x)
    {
        // The lookup tables are not used here; output goes through WriteTo.
        this.WriteTo(d);
    }

    protected override void Render(IBinaryWriter d)
    {
        d.WriteReferenceEntry(StringTable2.Lookup(-2076955113), this.contentWriter);
        d.WriteKey(StringTable2.Lookup(-2076952925));
        d.BeginDictionary();
        d.WriteReferenceEntry(StringTable2.Lookup(-2076952871), this.shape);
        d.EndDictionary();
        // The extra integer entry is written only when host info reports struct parents.
        if (this.GetSource().GetHostInfo().HasStructParents()) d.WriteIntEntry(StringTable2.Lookup(-2076952296), 4);
        if (this.GetSource().GetHostInfo().HasContentsArray())
        {
            // The contents array holds the single content writer reference.
            d.WriteKey(StringTable2.Lookup(-2076955937));
            d.BeginArray();
            d.WriteReference(this.contentWriter);
            d.EndArray();
        }
    }

    protected override void RenderChildren(IClipboardLoader d)
    {
        this.shape.WriteTo(d);
        this.contentWriter.WriteTo(d);
    }

    [SpecialName]
    internal override string ElementName()
    {
        return StringTable2.Lookup(-2076955123);
    }
}
