/*
 * Holds seventeen layout values for a shape-like object as a value that StructuralHashBase can
 * hash: edges, wrap distances, anchors, alignments, wrap type and side, text orientation and two
 * flags. Every setter calls ThrowIfHashed, so values must be set before the hash is computed. With
 * computeHash true, the constructor hashes the default values at once. Equals and AppendHashFields
 * cover the same values, and the static helpers convert a row height or fetch the layout belonging
 * to one of several node kinds.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;
using System;

sealed class ShapeLayout3 : StructuralHashBase
{
    /// <summary>
    /// Each field takes part in both Equals and the hash, so a new field must be added to both.
    /// </summary>
    int left;
    int top;
    int right;
    int bottom;
    int distanceLeft;
    int distanceTop;
    int distanceRight;
    int distanceBottom;
    /// <summary>
    /// Enum-valued settings, which are hashed through their integer values.
    /// </summary>
    RelativeVerticalPosition verticalAnchor;
    VerticalAlignment verticalAlign;
    RelativeHorizontalPosition horizontalAnchor;
    ZenbeMex.Drawing.HorizontalAlignment horizontalAlign;
    WrapType wrapType;
    ZenbeMex.TextOrientation orientation;
    /// <summary>
    /// The two bools are hashed with AddBoolHash rather than as ints.
    /// </summary>
    bool lockAnchor;
    ZenbeMex.Drawing.WrapSide wrapSide;
    bool allowOverlap;

    internal ShapeLayout3(LayoutContext4 context, bool computeHash)
        : base(context)
    {
        if (computeHash)
        {
            ComputeHash();
        }
    }

    public override bool Equals(object obj)
    {
        // The same reference is equal at once; otherwise the base IsEqualTo check must pass before
        // the cast, which relies on it.
        if (obj == this)
        {
            return true;
        }

        if (!IsEqualTo(obj))
        {
            return false;
        }

        ShapeLayout3 other = (ShapeLayout3)obj;
        return Left() == other.Left()
            && Top() == other.Top()
            && Right() == other.Right()
            && Bottom() == other.Bottom()
            && DistanceLeft() == other.DistanceLeft()
            && DistanceTop() == other.DistanceTop()
            && DistanceRight() == other.DistanceRight()
            && DistanceBottom() == other.DistanceBottom()
            && HorizontalAlign() == other.HorizontalAlign()
            && HorizontalAnchor() == other.HorizontalAnchor()
            && VerticalAlign() == other.VerticalAlign()
            && VerticalAnchor() == other.VerticalAnchor()
            && WrapType() == other.WrapType()
            && Orientation() == other.Orientation()
            && LockAnchor() == other.LockAnchor()
            && WrapSide() == other.WrapSide()
            && AllowOverlap() == other.AllowOverlap();
    }

    protected override void AppendHashFields()
    {
        AddIntHash(Left());
        AddIntHash(Top());
        AddIntHash(Right());
        AddIntHash(Bottom());
        AddIntHash(DistanceLeft());
        AddIntHash(DistanceTop());
        AddIntHash(DistanceRight());
        AddIntHash(DistanceBottom());
        AddIntHash((int)HorizontalAlign());
        AddIntHash((int)HorizontalAnchor());
        AddIntHash((int)VerticalAlign());
        AddIntHash((int)VerticalAnchor());
        AddIntHash((int)WrapType());
        AddIntHash((int)Orientation());
        AddBoolHash(LockAnchor());
        AddIntHash((int)WrapSide());
        AddBoolHash(AllowOverlap());
    }

    internal int Left()
    {
        return left;
    }

    internal void Left(int value)
    {
        ThrowIfHashed();
        left = value;
    }

    internal int Top()
    {
        return top;
    }

    internal void Top(int value)
    {
        ThrowIfHashed();
        top = value;
    }

    internal int Right()
    {
        return right;
    }

    internal void Right(int value)
    {
        ThrowIfHashed();
        right = value;
    }

    internal int Bottom()
    {
        return bottom;
    }

    internal void Bottom(int value)
    {
        ThrowIfHashed();
        bottom = value;
    }

    internal int DistanceLeft()
    {
        return distanceLeft;
    }

    internal void DistanceLeft(int value)
    {
        ThrowIfHashed();
        distanceLeft = value;
    }

    internal int DistanceTop()
    {
        return distanceTop;
    }

    internal void DistanceTop(int value)
    {
        ThrowIfHashed();
        distanceTop = value;
    }

    internal int DistanceRight()
    {
        return distanceRight;
    }

    internal void DistanceRight(int value)
    {
        ThrowIfHashed();
        distanceRight = value;
    }

    internal int DistanceBottom()
    {
        return distanceBottom;
    }

    internal void DistanceBottom(int value)
    {
        ThrowIfHashed();
        distanceBottom = value;
    }

    internal WrapSide WrapSide()
    {
        return wrapSide;
    }

    internal void WrapSide(WrapSide value)
    {
        ThrowIfHashed();
        wrapSide = value;
    }

    internal WrapType WrapType()
    {
        return wrapType;
    }

    internal void WrapType(WrapType value)
    {
        ThrowIfHashed();
        wrapType = value;
    }

    internal bool IsTightOrThrough()
    {
        // True only for Tight and Through, which are a subset of IsWrapTextMode.
        return WrapType() == ZenbeMex.Drawing.WrapType.Tight || WrapType() == ZenbeMex.Drawing.WrapType.Through;
    }

    internal ZenbeMex.Drawing.HorizontalAlignment HorizontalAlign()
    {
        return horizontalAlign;
    }

    internal void HorizontalAlign(ZenbeMex.Drawing.HorizontalAlignment value)
    {
        ThrowIfHashed();
        horizontalAlign = value;
    }

    internal RelativeHorizontalPosition HorizontalAnchor()
    {
        return horizontalAnchor;
    }

    internal void HorizontalAnchor(RelativeHorizontalPosition value)
    {
        ThrowIfHashed();
        horizontalAnchor = value;
    }

    internal VerticalAlignment VerticalAlign()
    {
        return verticalAlign;
    }

    internal void VerticalAlign(VerticalAlignment value)
    {
        ThrowIfHashed();
        verticalAlign = value;
    }

    internal bool IsVerticalAlignSpecified()
    {
        // Bottom, Center, Inside, Outside and Top count as specified, and any other value gives
        // false.
        switch (VerticalAlign())
        {
            case VerticalAlignment.Bottom:
            case VerticalAlignment.Center:
            case VerticalAlignment.Inside:
            case VerticalAlignment.Outside:
            case VerticalAlignment.Top:
                return true;
        }

        return false;
    }

    internal RelativeVerticalPosition VerticalAnchor()
    {
        return verticalAnchor;
    }

    internal void VerticalAnchor(RelativeVerticalPosition value)
    {
        ThrowIfHashed();
        verticalAnchor = value;
    }

    internal bool IsAnchoredRelativeToText()
    {
        RelativeVerticalPosition anchor = VerticalAnchor();
        // Only Paragraph and Line anchors give true, and every other vertical anchor gives false.
        if (anchor != RelativeVerticalPosition.Paragraph && anchor != RelativeVerticalPosition.Line)
        {
            return false;
        }

        return true;
    }

    internal ZenbeMex.TextOrientation Orientation()
    {
        return orientation;
    }

    internal void Orientation(ZenbeMex.TextOrientation value)
    {
        ThrowIfHashed();
        orientation = value;
    }

    internal bool LockAnchor()
    {
        return lockAnchor;
    }

    internal void LockAnchor(bool value)
    {
        ThrowIfHashed();
        lockAnchor = value;
    }

    internal bool AllowOverlap()
    {
        return allowOverlap;
    }

    internal void AllowOverlap(bool value)
    {
        ThrowIfHashed();
        allowOverlap = value;
    }

    internal bool HasWrap()
    {
        // Any wrap type except Inline counts, so this is wider than WrapsTextAround.
        return WrapType() != ZenbeMex.Drawing.WrapType.Inline;
    }

    internal bool WrapsTextAround()
    {
        return IsWrapTextMode(WrapType());
    }

    internal bool IsVerticalText()
    {
        // Downward, Upward and VerticalFarEast count as vertical, and any other orientation does
        // not.
        switch (Orientation())
        {
            case ZenbeMex.TextOrientation.Downward:
            case ZenbeMex.TextOrientation.Upward:
            case ZenbeMex.TextOrientation.VerticalFarEast:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Encodes the rule in the result. Auto gives 0, a negative height is clamped to 0, and AtLeast
    /// is marked by negating the height before UnitConverter4.dort converts it. For example, height
    /// 240 with AtLeast becomes dort(-240), while -5 with any rule other than Auto becomes dort(0).
    /// </summary>
    internal static int ConvertHeight(int height, HeightRule rule)
    {
        if (rule == HeightRule.Auto)
        {
            return 0;
        }

        height = Math.Max(0, height);
        if (rule == HeightRule.AtLeast)
        {
            height = -height;
        }

        return UnitConverter4.dort(height);
    }

    /// <summary>
    /// Picks the layout by the source's run-time type, testing in the order shown; null or any
    /// other type throws ArgumentOutOfRangeException.
    /// </summary>
    internal static ShapeLayout3 FromSource(object source)
    {
        if (source is ParagraphStyle style)
        {
            return style.acse().cnam();
        }

        if (source is ContainerNode4 container)
        {
            return container.dnge().bhzl();
        }

        if (source is TextboxNode textbox)
        {
            return textbox.fase().ddup();
        }

        if (source is ParagraphContext context)
        {
            return context.bdbl().dnge().bhzl();
        }

        // A row reaches its layout through the same acse().cnam() chain as a paragraph style,
        // after baid and acte.
        if (source is RowNode row)
        {
            return row.baid().acte().acse().cnam();
        }

        throw new System.ArgumentOutOfRangeException(StringTable.cgza(1246949467), StringTable.cgza(1246949456));
    }

    /// <summary>
    /// TopBottom, Square, Tight and Through wrap text, while Inline and any other type give false.
    /// </summary>
    internal static bool IsWrapTextMode(WrapType type)
    {
        switch (type)
        {
            case ZenbeMex.Drawing.WrapType.TopBottom:
            case ZenbeMex.Drawing.WrapType.Square:
            case ZenbeMex.Drawing.WrapType.Tight:
            case ZenbeMex.Drawing.WrapType.Through:
                return true;
        }

        return false;
    }
}
