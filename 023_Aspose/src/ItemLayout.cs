/*
 * Holds layout values for one item: an anchor, eight unsigned 16-bit measures and an owning
 * ColorProfile2, all stored through plain getter and setter pairs. The parent state is handed to
 * the base class at construction.
 */
using System;

internal sealed class ItemLayout : ParentState
{
    private ImageFormat4 anchor;

    private ushort left;

    private ushort top;

    private ushort right;

    private ushort bottom;

    private ushort stride;

    private ushort span;

    private ushort gap;

    private ushort padding;


    private ColorProfile2 owner;

    /// <summary>
    /// Only the parent is set here; the anchor and owner start as null and every measure starts at
    /// zero until its setter is called.
    /// </summary>
    public ItemLayout(ParentState parent)
        : base(parent)
    {
    }

    internal ImageFormat4 Anchor()
    {
        return anchor;
    }

    internal void SetAnchor(ImageFormat4 value)
    {
        this.anchor = value;
    }

    internal ushort Left()
    {
        return left;
    }

    /// <summary>
    /// The setters store values as given without range checks or cross-checks between measures, so
    /// left may exceed right.
    /// </summary>
    internal void SetLeft(ushort value)
    {
        this.left = value;
    }

    internal ushort Top()
    {
        return top;
    }

    internal void SetTop(ushort value)
    {
        this.top = value;
    }

    internal ushort Right()
    {
        return right;
    }

    internal void SetRight(ushort value)
    {
        this.right = value;
    }

    internal ushort Bottom()
    {
        return bottom;
    }

    internal void SetBottom(ushort value)
    {
        this.bottom = value;
    }

    internal ushort Stride()
    {
        return stride;
    }

    internal void SetStride(ushort value)
    {
        this.stride = value;
    }

    internal ushort Span()
    {
        return span;
    }

    internal void SetSpan(ushort value)
    {
        this.span = value;
    }

    internal ushort Gap()
    {
        return gap;
    }

    internal void SetGap(ushort value)
    {
        this.gap = value;
    }

    internal ushort Padding()
    {
        return this.padding;
    }

    internal void SetPadding(ushort value)
    {
        this.padding = value;
    }

    internal ColorProfile2 Owner()
    {
        return this.owner;
    }

    internal void SetOwner(ColorProfile2 value)
    {
        this.owner = value;
    }
}
