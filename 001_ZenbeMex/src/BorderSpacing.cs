/// <summary>
/// Plain holder for four margins, four paddings and two flags. The setters store values as given,
/// so negative or NaN values pass through.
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
    /// Both flags start false until set.
    /// </summary>
    private bool startEnabled;

    private bool endEnabled;

    internal float GetLeftMargin()
    {
        return leftMargin;
    }

    internal void SetLeftMargin(float d)
    {
        leftMargin = d;
    }

    internal float GetTopMargin()
    {
        return topMargin;
    }

    internal void SetTopMargin(float d)
    {
        topMargin = d;
    }

    internal float GetRightMargin()
    {
        return rightMargin;
    }

    internal void SetRightMargin(float d)
    {
        rightMargin = d;
    }

    internal float GetBottomMargin()
    {
        return bottomMargin;
    }

    internal void SetBottomMargin(float d)
    {
        bottomMargin = d;
    }

    internal float GetLeftPadding()
    {
        return leftPadding;
    }

    internal void SetLeftPadding(float d)
    {
        leftPadding = d;
    }

    internal float GetTopPadding()
    {
        return topPadding;
    }

    internal void SetTopPadding(float d)
    {
        topPadding = d;
    }

    internal float GetRightPadding()
    {
        return rightPadding;
    }

    internal void SetRightPadding(float d)
    {
        rightPadding = d;
    }

    internal float GetBottomPadding()
    {
        return bottomPadding;
    }

    internal void SetBottomPadding(float d)
    {
        bottomPadding = d;
    }

    public bool IsStartEnabled()
    {
        return startEnabled;
    }

    public void SetStartEnabled(bool d)
    {
        startEnabled = d;
    }

    public bool IsEndEnabled()
    {
        return endEnabled;
    }

    public void SetEndEnabled(bool d)
    {
        endEnabled = d;
    }
}
