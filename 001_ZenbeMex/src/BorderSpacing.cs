/// <summary>
/// Stores four margins and four paddings as floats, plus two independent flags, each reached only
/// through its own getter and setter. No setter checks or clamps its value, so negatives, NaN or
/// infinities are kept exactly as given. A new instance starts with every value at 0 and both flags
/// false. Margins and paddings are separate fields, so changing one never affects the other.
/// </summary>
internal sealed class BorderSpacing
{
    private float leftMargin;

    private float topMargin;

    private float rightMargin;

    private float bottomMargin;

    private float leftPadding;

    private float topPadding;

    private float rightPadding;

    private float bottomPadding;

    /// <summary>
    /// Read by IsStartEnabled and written by SetStartEnabled; nothing in this class ties it to the
    /// margin or padding values, and the same holds for endEnabled.
    /// </summary>
    private bool startEnabled;

    private bool endEnabled;

    internal float GetLeftMargin()
    {
        return leftMargin;
    }

    internal void SetLeftMargin(float value)
    {
        leftMargin = value;
    }

    internal float GetTopMargin()
    {
        return topMargin;
    }

    internal void SetTopMargin(float value)
    {
        topMargin = value;
    }

    internal float GetRightMargin()
    {
        return rightMargin;
    }

    internal void SetRightMargin(float value)
    {
        rightMargin = value;
    }

    internal float GetBottomMargin()
    {
        return bottomMargin;
    }

    internal void SetBottomMargin(float value)
    {
        bottomMargin = value;
    }

    internal float GetLeftPadding()
    {
        return leftPadding;
    }

    internal void SetLeftPadding(float value)
    {
        leftPadding = value;
    }

    internal float GetTopPadding()
    {
        return topPadding;
    }

    internal void SetTopPadding(float value)
    {
        topPadding = value;
    }

    internal float GetRightPadding()
    {
        return rightPadding;
    }

    internal void SetRightPadding(float value)
    {
        rightPadding = value;
    }

    internal float GetBottomPadding()
    {
        return bottomPadding;
    }

    internal void SetBottomPadding(float value)
    {
        bottomPadding = value;
    }

    public bool IsStartEnabled()
    {
        return startEnabled;
    }

    public void SetStartEnabled(bool value)
    {
        startEnabled = value;
    }

    public bool IsEndEnabled()
    {
        return endEnabled;
    }

    public void SetEndEnabled(bool value)
    {
        endEnabled = value;
    }
}
