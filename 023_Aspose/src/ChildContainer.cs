/*
 * Composite image element that holds its children in a ChildList and routes most work to them.
 * Size, ID, save and child-element queries come from the first child, with 0 or false when the
 * list is empty or null. Transforms (SetBounds, Align, Rotate, ApplyRotateFlip) go to every child
 * and then store a size or position in scaleX/scaleY. Bounds and Render go to the
 * subclass-supplied GetRoot. Output either writes each child to one stream or combines the
 * children's EMF renders into a MemoryStream; most members expect SetChildren to have been called
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal abstract class ChildContainer : ImageEffectBase, IChildContainer
{
    /// <summary>
    /// Backing store for GetChildren/SetChildren; stays null until SetChildren is called, and the
    /// transform, output and item members read its Length without a null check.
    /// </summary>
    private ChildList children;

    /// <summary>
    /// The element that GetBoundsInfo and Render delegate to; it may be this object itself, which
    /// GetBoundsInfo guards against.
    /// </summary>
    public abstract ImageBase GetRoot();

    protected ChildContainer() { }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool HasChildElements()
    {
        // Only the first child is consulted, and it must be a DocumentBase; a null or empty list
        // gives false.
        return GetChildren() != null && GetChildren().Length > 0 && ((DocumentBase)GetChildren()[0]).HasChildElements();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int NewId()
    {
        // ID, Width and Height all come from the first child alone, with 0 for a null or empty
        // list.
        if (GetChildren() == null || GetChildren().Length == 0)
        {
            return 0;
        }
        return GetChildren()[0].NewId();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int Width()
    {
        if (GetChildren() == null || GetChildren().Length == 0)
        {
            return 0;
        }
        return GetChildren()[0].Width();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int Height()
    {
        if (GetChildren() == null || GetChildren().Length == 0)
        {
            return 0;
        }
        return GetChildren()[0].Height();

    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual ChildList GetChildren()
    {
        return children;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual void SetChildren(ChildList value)
    {
        children = value;
    }

    #region Transform

    [System.Runtime.CompilerServices.SpecialName]
    public override BoundsInfo GetBoundsInfo()
    {
        ImageBase shape = GetRoot();
        // Reference comparison: if the root is this object, calling root.GetBoundsInfo would
        // re-enter this same override endlessly.
        if ((object)this == (object)shape)
        {
            return base.GetBoundsInfo();
        } //prevent a dead loop...
        BoundsInfo transform = shape != null ? shape.GetBoundsInfo() : null;
        // A null root, or a root that returns null, falls back to the base bounds.
        return transform ?? (base.GetBoundsInfo());
    }
    #endregion Transform
    public override void Save()
    {
        // Only the first child is saved, and it must be a DocumentBase.
        if (GetChildren() != null && GetChildren().Length > 0)
        {
            ((DocumentBase)GetChildren()[0]).Save();
        }
    }

    public override void SetBounds(IntRect bounds)
    {
        // Each child gets the same bounds; afterwards scaleX/scaleY hold the bounds' width and
        // height.
        for (int i = 0; i < GetChildren().Length; i++)
        {
            GetChildren()[i].SetBounds(bounds);
        }
        this.scaleX = bounds.GetWidth();
        this.scaleY = bounds.GetHeight();
    }

    public override void Align(int x, int y, FilterKernelSpec bUt)
    {
        for (int i = 0; i < GetChildren().Length; i++)
        {
            GetChildren()[i].Align(x, y, bUt);
        }
        // In this overload scaleX/scaleY are set to the alignment position, not to a size.
        this.scaleX = x;
        this.scaleY = y;
    }

    public override void Rotate(float dpi)
    {
        int linewidth = 0;
        int shadowOffset = 0;
        // After each child rotates, its post-rotation size is folded into a running maximum:
        // children of 100x40 and 60x80 leave scaleX 100 and scaleY 80, and an empty list leaves
        // both 0.
        for (int i = 0; i < GetChildren().Length; i++)
        {
            (GetChildren()[i] as ImageEffectBase).Rotate(dpi);
            linewidth = Math.Max(GetChildren()[i].Width(), linewidth);
            shadowOffset = Math.Max(GetChildren()[i].Height(), shadowOffset);
        }
        this.scaleX = linewidth;
        this.scaleY = shadowOffset;
    }

    /// <summary>
    /// Unlike the FilterKernelSpec overload, this one leaves scaleX/scaleY unchanged.
    /// </summary>
    public override void Align(int x, int y, LayoutContext clippingRegion)
    {
        for (int i = 0; i < GetChildren().Length; i++)
        {
            GetChildren()[i].Align(x, y, clippingRegion);
        }
    }

    public override void ApplyRotateFlip(Orientation2 myImage)
    {
        int linewidth = 0;
        int shadowOffset = 0;
        // Same maximum-size tracking as Rotate, taken after each child's flip so it reflects the
        // new sizes.
        for (int i = 0; i < GetChildren().Length; i++)
        {
            GetChildren()[i].ApplyRotateFlip(myImage);
            linewidth = Math.Max(GetChildren()[i].Width(), linewidth);
            shadowOffset = Math.Max(GetChildren()[i].Height(), shadowOffset);
        }
        this.scaleX = linewidth;
        this.scaleY = shadowOffset;
    }

    public override void AddHandler(NullableSettings process)
    {
        // Children that are not ImageEffectBase are skipped; a null process gives each child its
        // default handler instead.
        foreach (ImageBase shape in GetChildren())
        {
            ImageEffectBase shp2 = shape as ImageEffectBase;
            if (shp2 != null)
            {
                if (process != null)
                {
                    shp2.AddHandler(process);
                }
                else
                {
                    shp2.AddDefaultHandler();
                }
            }
        }
        // Calls the base default handler, not this class's override, so AddDefaultHandler →
        // AddHandler(null) ends here without recursion.
        base.AddDefaultHandler();
    }

    public override void AddDefaultHandler()
    {
        AddHandler((NullableSettings)null);
    }

    public override void ApplyColorTable(ColorTable g, bool destroyShadow)
    {
        for (int i = 0; i < GetChildren().Length; i++)
        {
            GetChildren()[i].ApplyColorTable(g, destroyShadow);
        }
    }

    /// <summary>
    /// Concatenates the children's items in list order; children that are not ImageEffectBase
    /// contribute nothing.
    /// </summary>
    public override ItemInfo[] GetItems()
    {
        List<ItemInfo> myStrokes = new List<ItemInfo>();
        for (int i = 0; i < GetChildren().Length; i++)
        {
            ImageEffectBase shp = GetChildren()[i] as ImageEffectBase;
            if (shp != null)
            {
                myStrokes.AddRange(shp.GetItems());
            }
        }
        return myStrokes.ToArray();
    }
    internal override void ApplyData(object data)
    {
        base.ApplyData(data);
        // The state read after base.ApplyData, not the raw data, is what each child receives, so
        // base must run first.
        object tp = GetState();
        foreach (ImageBase shape in GetChildren())
        {
            shape.ApplyData(tp);
        }
    }
    internal override bool ApplyOptions(DecodeOptions2 shp)
    {
        if (!base.ApplyOptions(shp))
        {
            return false;
        }

        if (GetChildren() == null)
        {
            return false;
        }

        // The children's own results are ignored; true only means base accepted and a list exists.
        foreach (ImageBase shape in GetChildren())
        {
            shape.ApplyOptions(shp);
        }
        return true;
    }
    internal override RenderResult Render(IImageData context, RenderMode outputType, IntRect bounds)
    {
        // An empty list is rejected before the root is used.
        if (GetChildren().Length == 0)
        {
            throw new System.IndexOutOfRangeException(ResourceCache.Lookup(596798554));
        }

        return ((ImageEffectBase)GetRoot()).Render(context, outputType, bounds);
    }
    protected override void WriteContent(Stream stream)
    {
        // Children are written one after another, in list order, into the same stream.
        for (int i = 0; i < GetChildren().Length; i++)
        {
            ((DocumentBase)GetChildren()[i]).SaveToStream(stream);
        }
    }

    public override Stream RenderToStream(IImageData context, IntRect bounds, out int id)
    {
        StreamWriterSet drawing = new StreamWriterSet();
        foreach (ImageBase shape in GetChildren())
        {
            // Each child is rendered in Emf mode with the same bounds, and the results are
            // collected in list order.
            RenderResult emf = shape.Render(context, RenderMode.Emf, bounds);
            drawing.Add(emf);
        }

        StreamWriter converter = new StreamWriter();
        {
            MemoryStream stream = new MemoryStream();

            // The combined drawing is written into a fresh MemoryStream that passes to the caller;
            // id is always -1 here.
            converter.Write(stream, drawing);
            id = -1;
            return stream;
        }
    }
    protected override void Reset()
    {
        if (GetChildren() != null)
        {
            // Disposes each non-null child but keeps the list itself before the base reset runs.
            foreach (ImageBase shape in GetChildren())
            {
                if (shape != null)
                {
                    shape.Dispose();
                }
            }
        }
        base.Reset();
    }
    internal override void RenderTo(StreamList2 drawing, FloatRectangle cache)
    {
        ((ImageEffectBase)GetChildren()[0]).RenderTo(drawing, cache);

        // The first child draws into the list before the base implementation adds its own output.
        base.RenderTo(drawing, cache);
    }
}
