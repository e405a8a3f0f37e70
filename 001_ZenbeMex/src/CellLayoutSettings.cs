/// <summary>
/// Holds a cell's four border widths, four padding values, a top and a bottom text, and four styles
/// of three different types, each behind its own getter and setter pair. Nothing is validated,
/// derived or combined here, so every value reads back exactly as it was last set. A new instance
/// leaves every float at zero and both texts and all style references null until a setter runs.
/// </summary>
internal sealed class CellLayoutSettings
{
    /// <summary>
    /// Border and padding values are stored as given, so negative, zero or NaN widths pass through
    /// to whatever reads them.
    /// </summary>
    private float borderTop;

    private float borderBottom;

    private float borderLeft;

    private float borderRight;

    private float paddingTop;

    private float paddingBottom;

    private float paddingLeft;

    private float paddingRight;

    /// <summary>
    /// Either text stays null until its setter runs; no getter substitutes a default.
    /// </summary>
    private string topText;

    private string bottomText;

    /// <summary>
    /// The top style is a TransformMatrix and the bottom style a PathGroup, so these two slots take
    /// different kinds of object; only left and right share a type.
    /// </summary>
    private TransformMatrix topStyle;

    private PathGroup bottomStyle;

    private ShapeTransform leftStyle;

    private ShapeTransform rightStyle;

    /// <summary>
    /// Constructor.
    /// </summary>
    public CellLayoutSettings()
    {
    }

    internal float GetBorderTop()
    {
        return borderTop;
    }

    internal void SetBorderTop(float value)
    {
        borderTop = value;
    }

    internal float GetBorderBottom()
    {
        return borderBottom;
    }

    internal void SetBorderBottom(float value)
    {
        borderBottom = value;
    }

    internal float GetBorderLeft()
    {
        return borderLeft;
    }

    internal void SetBorderLeft(float value)
    {
        borderLeft = value;
    }

    internal float GetBorderRight()
    {
        return borderRight;
    }

    internal void SetBorderRight(float value)
    {
        borderRight = value;
    }

    internal float GetPaddingTop()
    {
        return paddingTop;
    }

    internal void SetPaddingTop(float value)
    {
        paddingTop = value;
    }

    internal float GetPaddingBottom()
    {
        return paddingBottom;
    }

    internal void SetPaddingBottom(float value)
    {
        paddingBottom = value;
    }

    internal float GetPaddingLeft()
    {
        return paddingLeft;
    }

    internal void SetPaddingLeft(float value)
    {
        paddingLeft = value;
    }

    internal float GetPaddingRight()
    {
        return paddingRight;
    }

    internal void SetPaddingRight(float value)
    {
        paddingRight = value;
    }

    internal string GetTopText()
    {
        return topText;
    }

    internal void SetTopText(string value)
    {
        topText = value;
    }

    internal string GetBottomText()
    {
        return bottomText;
    }

    internal void SetBottomText(string value)
    {
        bottomText = value;
    }

    internal TransformMatrix GetTopStyle()
    {
        return topStyle;
    }

    internal void SetTopStyle(TransformMatrix value)
    {
        topStyle = value;
    }

    internal PathGroup GetBottomStyle()
    {
        return bottomStyle;
    }

    internal void SetBottomStyle(PathGroup value)
    {
        bottomStyle = value;
    }

    internal ShapeTransform GetLeftStyle()
    {
        return leftStyle;
    }

    internal void SetLeftStyle(ShapeTransform value)
    {
        leftStyle = value;
    }

    internal ShapeTransform GetRightStyle()
    {
        return rightStyle;
    }

    internal void SetRightStyle(ShapeTransform value)
    {
        rightStyle = value;
    }
}
