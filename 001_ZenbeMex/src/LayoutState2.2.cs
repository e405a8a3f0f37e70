/*
 * Holds the measurements and fill choices for one layout item: a width, a height, left, top and
 * right margins, a bounds rectangle, and three optional Border2 fills. ResolveFill picks from the
 * fills in a fixed order of priority.
 */
using System.Drawing;

internal sealed class LayoutState2
{
    /// <summary>
    /// Bounds are set explicitly to RectangleF.Empty, which is all zero. The float fields start at
    /// 0 and the fills start at null.
    /// </summary>
    public LayoutState2()
    {
        SetBounds(RectangleF.Empty);
    }

    internal float GetWidth()
    {
        return mWidth;
    }

    internal void SetWidth(float value)
    {
        mWidth = value;
    }

    internal float GetHeight()
    {
        return mHeight;
    }

    internal void SetHeight(float value)
    {
        mHeight = value;
    }

    internal float GetMarginLeft()
    {
        return mMarginLeft;
    }

    internal void SetMarginLeft(float value)
    {
        mMarginLeft = value;
    }

    internal float GetMarginTop()
    {
        return mMarginTop;
    }

    internal void SetMarginTop(float value)
    {
        mMarginTop = value;
    }

    internal float GetMarginRight()
    {
        return mMarginRight;
    }

    internal void SetMarginRight(float value)
    {
        mMarginRight = value;
    }

    internal RectangleF GetBounds()
    {
        return mBounds;
    }

    internal void SetBounds(RectangleF value)
    {
        mBounds = value;
    }

    internal Border2 GetPrimaryFill()
    {
        return mPrimaryFill;
    }

    internal void SetPrimaryFill(Border2 value)
    {
        mPrimaryFill = value;
    }

    internal Border2 GetSecondaryFill()
    {
        return mSecondaryFill;
    }

    internal void SetSecondaryFill(Border2 value)
    {
        mSecondaryFill = value;
    }

    internal Border2 GetFallbackFill()
    {
        return mFallbackFill;
    }

    internal void SetFallbackFill(Border2 value)
    {
        mFallbackFill = value;
    }

    /// <summary>
    /// The first non-null fill wins, in the order secondary, primary, fallback. With only primary
    /// and fallback set, the result is primary. With all three unset, the result is null, so
    /// callers must handle a missing fill.
    /// </summary>
    internal Border2 ResolveFill()
    {
        return GetSecondaryFill() ?? GetPrimaryFill() ?? GetFallbackFill();
    }

    private float mWidth;
    private float mHeight;
    private float mMarginLeft;
    private float mMarginTop;
    private float mMarginRight;
    /// <summary>
    /// Bounds are stored apart from mWidth and mHeight, so setting one never updates the others.
    /// </summary>
    private RectangleF mBounds;
    private Border2 mPrimaryFill;
    private Border2 mSecondaryFill;
    private Border2 mFallbackFill;
}
