/// <summary>
/// A mutable holder for page layout values: four margins, header and footer distances, gutter width
/// and line spacing as floats, a title and subtitle, a header and body style, and left and right
/// borders. Each value has a plain getter and setter pair with no logic tying values together, so
/// setting one never changes another.
/// </summary>
internal sealed class PageLayoutSettings
{
    /// <summary>
    /// The float fields are 0 until they are set.
    /// </summary>
    private float topMargin;
    private float bottomMargin;
    private float leftMargin;
    private float rightMargin;
    private float headerDistance;
    private float footerDistance;
    private float gutterWidth;
    private float lineSpacing;
    /// <summary>
    /// The strings and the four object fields stay null until set, so their getters can return
    /// null.
    /// </summary>
    private string title;
    private string subtitle;
    private TransformMatrix headerStyle;
    private PathData bodyStyle;
    private ShapeTransform leftBorder;
    private ShapeTransform rightBorder;

    public PageLayoutSettings()
    {
    }

    internal float GetTopMargin()
    {
        return topMargin;
    }

    /// <summary>
    /// Setters store any float as given, with no range check; negative values and NaN come back
    /// unchanged.
    /// </summary>
    internal void SetTopMargin(float value)
    {
        topMargin = value;
    }

    internal float GetBottomMargin()
    {
        return bottomMargin;
    }

    internal void SetBottomMargin(float value)
    {
        bottomMargin = value;
    }

    internal float GetLeftMargin()
    {
        return leftMargin;
    }

    internal void SetLeftMargin(float value)
    {
        leftMargin = value;
    }

    internal float GetRightMargin()
    {
        return rightMargin;
    }

    internal void SetRightMargin(float value)
    {
        rightMargin = value;
    }

    internal float GetHeaderDistance()
    {
        return headerDistance;
    }

    internal void SetHeaderDistance(float value)
    {
        headerDistance = value;
    }

    internal float GetFooterDistance()
    {
        return footerDistance;
    }

    internal void SetFooterDistance(float value)
    {
        footerDistance = value;
    }

    internal float GetGutterWidth()
    {
        return gutterWidth;
    }

    /// <summary>
    /// The gutter width is kept apart from the side margins, and no getter adds it to them.
    /// </summary>
    internal void SetGutterWidth(float value)
    {
        gutterWidth = value;
    }

    internal float GetLineSpacing()
    {
        return lineSpacing;
    }

    internal void SetLineSpacing(float value)
    {
        lineSpacing = value;
    }

    internal string GetTitle()
    {
        return title;
    }

    internal void SetTitle(string value)
    {
        title = value;
    }

    internal string GetSubtitle()
    {
        return subtitle;
    }

    internal void SetSubtitle(string value)
    {
        subtitle = value;
    }

    internal TransformMatrix GetHeaderStyle()
    {
        return headerStyle;
    }

    internal void SetHeaderStyle(TransformMatrix value)
    {
        headerStyle = value;
    }

    internal PathData GetBodyStyle()
    {
        return bodyStyle;
    }

    internal void SetBodyStyle(PathData value)
    {
        bodyStyle = value;
    }

    internal ShapeTransform GetLeftBorder()
    {
        return leftBorder;
    }

    internal void SetLeftBorder(ShapeTransform value)
    {
        leftBorder = value;
    }

    internal ShapeTransform GetRightBorder()
    {
        return rightBorder;
    }

    internal void SetRightBorder(ShapeTransform value)
    {
        rightBorder = value;
    }
}
