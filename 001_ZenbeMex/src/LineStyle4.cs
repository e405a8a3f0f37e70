/// <summary>
/// Line width, margins, scale and fill of a line.
/// </summary>
internal sealed class LineStyle4
{
    /// <summary>
    /// Plain holder of a line's width, four margins, scale and fill. The default constructor starts
    /// with width 12, zero margins, scale 1 and no fill. The copy constructor copies every value
    /// from another instance through its getters, so later setter calls on either instance do not
    /// change the other's floats. A null fill is the default state.
    /// </summary>
    internal LineStyle4()
    {
        SetLineWidth(12f);
        SetLeftMargin(0f);
        SetTopMargin(0f);
        SetRightMargin(0f);
        SetBottomMargin(0f);
        SetScale(1f);
        SetFill(null);
    }

    internal LineStyle4(LineStyle4 other)
    {
        SetLineWidth(other.GetLineWidth());
        SetLeftMargin(other.GetLeftMargin());
        SetTopMargin(other.GetTopMargin());
        SetRightMargin(other.GetRightMargin());
        SetBottomMargin(other.GetBottomMargin());
        SetScale(other.GetScale());
        SetFill(other.GetFill());
    }

    internal float GetLineWidth()
    {
        return mLineWidth;
    }

    internal void SetLineWidth(float value)
    {
        mLineWidth = value;
    }

    internal float GetLeftMargin()
    {
        return mLeftMargin;
    }

    internal void SetLeftMargin(float value)
    {
        mLeftMargin = value;
    }

    internal float GetTopMargin()
    {
        return mTopMargin;
    }

    internal void SetTopMargin(float value)
    {
        mTopMargin = value;
    }

    internal float GetRightMargin()
    {
        return mRightMargin;
    }

    internal void SetRightMargin(float value)
    {
        mRightMargin = value;
    }

    internal float GetBottomMargin()
    {
        return mBottomMargin;
    }

    internal void SetBottomMargin(float value)
    {
        mBottomMargin = value;
    }

    internal float GetScale()
    {
        return mScale;
    }

    internal void SetScale(float value)
    {
        mScale = value;
    }

    internal FluentResult GetFill()
    {
        return mFill;
    }

    internal void SetFill(FluentResult value)
    {
        mFill = value;
    }

    private float mLineWidth;
    private float mLeftMargin;
    private float mTopMargin;
    private float mRightMargin;
    private float mBottomMargin;
    private float mScale;
    private FluentResult mFill;
}
