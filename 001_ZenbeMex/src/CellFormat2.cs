/*
 * Stores a cell's formatting values: vertical alignment, four paddings, spacing before and after,
 * preferred width, a merge continuation flag, an alignment flag, wrap and fit flags, text
 * orientation, borders and shading. Each field starts from a static default, most of them read
 * from CellPropertyBag by key when the class is first used. Equals, SerializeFields and Clone each
 * walk the same fifteen values through the getters, so a new field must be added to all three.
 * Borders and Shading are created on demand when their field is null.
 */
using System;
using ZenbeMex.Tables;
using ZenbeMex.XAttr;

internal sealed class CellFormat2 : CellFormatBase
{
    private bool _wrapText;

    private bool _fitText;

    /// <summary>
    /// Both this field and _borders start as the one static default object shared by every
    /// instance, so the lazy creation in Shading() and Borders() runs only after a setter has
    /// stored null.
    /// </summary>
    [pelvilia]
    private ShadingFormat _shading = DefaultShading;

    [pelvilia]
    private BordersFormat _borders = DefaultBorders;

    private ZenbeMex.TextOrientation _textOrientation = DefaultTextOrientation;

    private bool _applyAlignment = DefaultApplyAlignment;

    private bool _isVerticalMergeContinuation = DefaultIsVerticalMergeContinuation;

    private PreferredWidth _preferredWidth = DefaultPreferredWidth;

    private CellVerticalAlignment _verticalAlignment = DefaultVerticalAlignment;

    private int _topPadding = DefaultTopPadding;

    private int _rightPadding = DefaultRightPadding;

    private int _bottomPadding = DefaultBottomPadding;

    private int _leftPadding = DefaultLeftPadding;

    /// <summary>
    /// Spacing before and after reuse the top and bottom padding defaults rather than keys of their
    /// own.
    /// </summary>
    private int _spacingBefore = DefaultTopPadding;

    private int _spacingAfter = DefaultBottomPadding;

    private static readonly ShadingFormat DefaultShading = new ShadingFormat(null, true);

    private static readonly BordersFormat DefaultBorders = new BordersFormat(null, true);

    /// <summary>
    /// Defaults are read once from CellPropertyBag by numeric key, and each cast needs the stored
    /// value to have the matching type, or the static initializer throws InvalidCastException.
    /// </summary>
    private static readonly ZenbeMex.TextOrientation DefaultTextOrientation = (ZenbeMex.TextOrientation)CellPropertyBag.GetDefaultValue(3050);

    private static readonly bool DefaultApplyAlignment = (bool)CellPropertyBag.GetDefaultValue(3180);

    /// <summary>
    /// Stored as a bool: true only when the bag's default merge value is CellMerge.Previous.
    /// </summary>
    private static readonly bool DefaultIsVerticalMergeContinuation = (CellMerge)CellPropertyBag.GetDefaultValue(3030) == CellMerge.Previous;

    private static readonly PreferredWidth DefaultPreferredWidth = (PreferredWidth)CellPropertyBag.GetDefaultValue(3020);

    private static readonly CellVerticalAlignment DefaultVerticalAlignment = (CellVerticalAlignment)CellPropertyBag.GetDefaultValue(3060);

    /// <summary>
    /// Padding defaults pass the bag's int through PointConverter.dort, so these fields hold dort's
    /// result, not the bag's raw number.
    /// </summary>
    private static readonly int DefaultTopPadding = PointConverter.dort((int)CellPropertyBag.GetDefaultValue(3090));

    private static readonly int DefaultRightPadding = PointConverter.dort((int)CellPropertyBag.GetDefaultValue(3070));

    private static readonly int DefaultBottomPadding = PointConverter.dort((int)CellPropertyBag.GetDefaultValue(3100));

    private static readonly int DefaultLeftPadding = PointConverter.dort((int)CellPropertyBag.GetDefaultValue(3080));

    internal CellFormat2(FormatSource parentStyleSheet) : base(parentStyleSheet)
    {
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }

        // Only when the base check passes is obj cast to CellFormat2 and compared value by value.
        if (!base.auci(obj))
        {
            return false;
        }

        CellFormat2 obj2 = (CellFormat2)obj;
        // Value types are compared with ==, while PreferredWidth, Borders and Shading go through
        // object.Equals so their own Equals decides; calling Borders() and Shading() may create
        // those objects on either side.
        if (VerticalAlignment() == obj2.VerticalAlignment() && TopPadding() == obj2.TopPadding() && RightPadding() == obj2.RightPadding() && BottomPadding() == obj2.BottomPadding() && LeftPadding() == obj2.LeftPadding() && IsVerticalMergeContinuation() == obj2.IsVerticalMergeContinuation() && ApplyAlignment() == obj2.ApplyAlignment() && WrapText() == obj2.WrapText() && TextOrientation() == obj2.TextOrientation() && FitText() == obj2.FitText() &&
            object.Equals(PreferredWidth(), obj2.PreferredWidth()) && object.Equals(Borders(), obj2.Borders()) && object.Equals(Shading(), obj2.Shading()) && SpacingAfter() == obj2.SpacingAfter() && SpacingBefore() == obj2.SpacingBefore())
        {
            return true;
        }

        return false;
    }

    protected override void SerializeFields()
    {
        // Enums are cast to int to reach the int overload; the fifteen writes follow a fixed
        // order, and changing it changes the written sequence.
        base.auci((int)VerticalAlignment());
        base.auci(TopPadding());
        base.auci(RightPadding());
        base.auci(BottomPadding());
        base.auci(LeftPadding());
        base.auci(IsVerticalMergeContinuation());
        base.auci(ApplyAlignment());
        base.auci(WrapText());
        base.auci((int)TextOrientation());
        base.auci(FitText());
        base.auci(PreferredWidth());
        base.auci(Borders());
        base.auci(Shading());
        base.auci(SpacingBefore());
        base.auci(SpacingAfter());
    }

    internal CellVerticalAlignment VerticalAlignment()
    {
        return _verticalAlignment;
    }

    internal void SetVerticalAlignment(CellVerticalAlignment value)
    {
        // Every setter here calls aucn() before storing and does no range or null check, so a
        // negative padding or a null width is stored as given.
        aucn();
        _verticalAlignment = value;
    }

    internal int TopPadding()
    {
        return _topPadding;
    }

    internal void SetTopPadding(int value)
    {
        aucn();
        _topPadding = value;
    }

    internal int SpacingBefore()
    {
        return _spacingBefore;
    }

    internal void SetSpacingBefore(int value)
    {
        aucn();
        _spacingBefore = value;
    }

    internal int RightPadding()
    {
        return _rightPadding;
    }

    internal void SetRightPadding(int value)
    {
        aucn();
        _rightPadding = value;
    }

    internal int BottomPadding()
    {
        return _bottomPadding;
    }

    internal void SetBottomPadding(int value)
    {
        aucn();
        _bottomPadding = value;
    }

    internal int SpacingAfter()
    {
        return _spacingAfter;
    }

    internal void SetSpacingAfter(int value)
    {
        aucn();
        _spacingAfter = value;
    }

    internal int LeftPadding()
    {
        return _leftPadding;
    }

    internal void SetLeftPadding(int value)
    {
        aucn();
        _leftPadding = value;
    }

    internal PreferredWidth PreferredWidth()
    {
        return _preferredWidth;
    }

    internal void SetPreferredWidth(PreferredWidth value)
    {
        aucn();
        _preferredWidth = value;
    }

    internal bool IsVerticalMergeContinuation()
    {
        return _isVerticalMergeContinuation;
    }

    internal void SetIsVerticalMergeContinuation(bool value)
    {
        aucn();
        _isVerticalMergeContinuation = value;
    }

    internal bool ApplyAlignment()
    {
        return _applyAlignment;
    }

    internal void SetApplyAlignment(bool value)
    {
        aucn();
        _applyAlignment = value;
    }

    internal bool WrapText()
    {
        return _wrapText;
    }

    internal void SetWrapText(bool value)
    {
        aucn();
        _wrapText = value;
    }

    internal ZenbeMex.TextOrientation TextOrientation()
    {
        return _textOrientation;
    }

    internal void SetTextOrientation(ZenbeMex.TextOrientation value)
    {
        aucn();
        _textOrientation = value;
    }

    internal bool HasVerticalText()
    {
        return IsVerticalOrientation(TextOrientation());
    }

    internal static bool IsVerticalOrientation(ZenbeMex.TextOrientation value)
    {
        // True for Downward, Upward, VerticalFarEast and VerticalRotatedFarEast; every other value
        // counts as not vertical.
        switch (value)
        {
            case ZenbeMex.TextOrientation.Downward:
            case ZenbeMex.TextOrientation.Upward:
            case ZenbeMex.TextOrientation.VerticalFarEast:
            case ZenbeMex.TextOrientation.VerticalRotatedFarEast:
                return true;
            default:
                return false;
        }
    }

    [xyy]
    internal BordersFormat Borders()
    {
        // Reached only after SetBorders(null); the new object gets aucm() and false, unlike the
        // static default built with null and true.
        if (_borders == null)
        {
            _borders = new BordersFormat(aucm(), false);
        }

        return _borders;
    }

    internal void SetBorders(BordersFormat value)
    {
        aucn();
        _borders = value;
    }

    [xyy]
    internal ShadingFormat Shading()
    {
        if (_shading == null)
        {
            _shading = new ShadingFormat(aucm(), false);
        }

        return _shading;
    }

    internal void SetShading(ShadingFormat value)
    {
        aucn();
        _shading = value;
    }

    internal bool FitText()
    {
        return _fitText;
    }

    internal void SetFitText(bool value)
    {
        aucn();
        _fitText = value;
    }

    internal static CellFormat2 Clone(CellFormat2 original)
    {
        // A null original yields a new instance with all defaults and a null parent style sheet.
        if (original == null)
        {
            return new CellFormat2(null);
        }

        // The copy keeps the original's aucm() as parent style sheet; borders and shading go
        // through BordersFormat.aepb and ShadingFormat.enyv, the other values are passed as is,
        // each through its setter so aucn() runs every time.
        CellFormat2 format = new CellFormat2(original.aucm());
        format.SetVerticalAlignment(original.VerticalAlignment());
        format.SetTopPadding(original.TopPadding());
        format.SetRightPadding(original.RightPadding());
        format.SetBottomPadding(original.BottomPadding());
        format.SetLeftPadding(original.LeftPadding());
        format.SetPreferredWidth(original.PreferredWidth());
        format.SetIsVerticalMergeContinuation(original.IsVerticalMergeContinuation());
        format.SetApplyAlignment(original.ApplyAlignment());
        format.SetWrapText(original.WrapText());
        format.SetTextOrientation(original.TextOrientation());
        // Reading original.Borders() or Shading() can itself create the object on the original
        // when its field was null.
        format.SetBorders(BordersFormat.aepb(original.Borders()));
        format.SetShading(ShadingFormat.enyv(original.Shading()));
        format.SetSpacingBefore(original.SpacingBefore());
        format.SetSpacingAfter(original.SpacingAfter());
        format.SetFitText(original.FitText());
        return format;
    }
}
