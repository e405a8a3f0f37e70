using System.Collections.Generic;

#pragma warning disable 1591

/// <summary>
/// A text frame entry that exposes its geometry, metrics and colors to the layout.
/// </summary>
internal sealed class LayoutEntry : IContainerNode, IDefinitionSource, IShapeNode, IShapeMetrics, INamedShapeItem, IShapeItem, ITextRenderItem
{
    private readonly string mLabel;
    private readonly TextFrameData mFrameData;
    private readonly FillSource2 mFill;
    private readonly FontBase mFont;
    private readonly bool mIsLocked;
    private readonly bool mIsVisible;
    private readonly LineSpacingMeasure mMeasure;

    /// <summary>
    /// Wraps one text frame as a single shape that is its own child, parameters, metrics, item and
    /// geometry; the line-spacing measure is built once here from the frame data.
    /// </summary>
    public LayoutEntry(string label, TextFrameData frameData, FillSource2 fill, FontBase font, bool isLocked, bool isVisible)
    {
        mLabel = label;
        mFrameData = frameData;
        mFill = fill;
        mFont = font;
        mIsLocked = isLocked;
        mIsVisible = isVisible;
        mMeasure = new LineSpacingMeasure(frameData.GetLineSpacing());
    }

    /// <summary>
    /// Always a one-element list holding this entry, so the layout sees exactly one child node.
    /// </summary>
    IList<IShapeNode> IContainerNode.GetChildren()
    {
        return new List<IShapeNode>(1) { this };
    }

    IDefinitionSource IContainerNode.GetParameters()
    {
        return this;
    }

    TextAnchorAlignment IDefinitionSource.GetDefinition()
    {
        return GetAlignment(mFrameData.GetEndBorder());
    }

    /// <summary>
    /// The Start and End sides swap between Left and Right when HasFlag2 is set; Middle is always
    /// Center, and any other value falls back to Left.
    /// </summary>
    private TextAnchorAlignment GetAlignment(BorderSide side)
    {
        switch (side)
        {
            case BorderSide.Start:
                return mFrameData.HasFlag2() ? TextAnchorAlignment.Left : TextAnchorAlignment.Right;
            case BorderSide.Middle:
                return TextAnchorAlignment.Center;
            case BorderSide.End:
                return mFrameData.HasFlag2() ? TextAnchorAlignment.Right : TextAnchorAlignment.Left;
            default:
                return TextAnchorAlignment.Left;
        }
    }

    IList<IShapeItem> IShapeNode.GetItems()
    {
        return new List<IShapeItem>(1) { this };
    }

    IShapeMetrics IShapeNode.GetMetrics()
    {
        return this;
    }

    FillAlignment IShapeMetrics.GetFill()
    {
        return GetFillAlignment(mFrameData.GetStartBorder());
    }

    /// <summary>
    /// Maps the start border to a fill alignment with no flag-based swap; unknown sides default to
    /// Start.
    /// </summary>
    private static FillAlignment GetFillAlignment(BorderSide side)
    {
        switch (side)
        {
            case BorderSide.Start:
                return FillAlignment.Start;
            case BorderSide.Middle:
                return FillAlignment.Center;
            case BorderSide.End:
                return FillAlignment.End;
            default:
                return FillAlignment.Start;
        }
    }

    double IShapeMetrics.GetWidth()
    {
        return 0d;
    }

    /// <summary>
    /// Height scales with font size; for example, a space-top of 2 at size 10 gives 20.
    /// </summary>
    double IShapeMetrics.GetHeight()
    {
        return mFrameData.GetSpaceTop() * mFont.GetSize();
    }

    /// <summary>
    /// Scaled by font size and 0.81; for example, a space-bottom of 2 at size 10 gives about 16.2.
    /// </summary>
    double IShapeMetrics.GetRotation()
    {
        return mFrameData.GetSpaceBottom() * mFont.GetSize() * 0.81f;
    }

    IMatrixTransform IShapeMetrics.GetOffset()
    {
        return new UnitScaler(1d);
    }

    IMatrixTransform IShapeMetrics.GetScale()
    {
        return new UnitScaler(0d);
    }

    IMatrixTransform IShapeMetrics.GetPivot()
    {
        return new UnitScaler(0d);
    }

    bool IShapeMetrics.IsVisible()
    {
        return mIsVisible;
    }

    ITextRenderItem IShapeItem.GetGeometry()
    {
        return this;
    }

    string INamedShapeItem.GetLabel()
    {
        return mLabel;
    }

    IMeasureProvider ITextRenderItem.GetMeasureProvider()
    {
        return mMeasure;
    }

    /// <summary>
    /// Only a SolidFill supplies a color; any other fill, or null, yields black.
    /// </summary>
    ColorValue2 ITextRenderItem.GetForeColor()
    {
        SolidFill solidFill = mFill as SolidFill;
        if (solidFill == null)
            return ColorValue2.Black;

        return solidFill.GetColor();
    }

    ColorValue2 ITextRenderItem.GetBackColor()
    {
        return ColorValue2.Empty;
    }

    FontBase ITextRenderItem.Font
    {
        get { return mFont; }
    }

    public bool IsLocked
    {
        get { return mIsLocked; }
    }
}
