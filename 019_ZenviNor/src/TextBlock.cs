/*
 * A serializable text shape that holds two strings, a location, a colour, a font, a bold flag,
 * line spacing and an index. useSecondaryText chooses which string GetDisplayText and
 * SetDisplayText work on. The shape is passed to a VisualNode only while enabled, and its outline
 * is a rectangle built from its bounds' point and its location.
 */
using System;
using System.Runtime.CompilerServices;

[Serializable]
internal sealed class TextBlock : ShapeElement
{
    private bool useSecondaryText;
    private int index;
    /// <summary>
    /// Created once by the static constructor at 12 points in regular style, and shared by every
    /// instance until SetFont replaces it.
    /// </summary>
    private static readonly TextFont2 defaultFont;
    private bool isBold;
    private float lineSpacing;
    private string primaryText = string.Empty;
    private string secondaryText = string.Empty;
    private FloatPoint location = FloatPoint.Empty;
    /// <summary>
    /// Holds an ArgbColor3, which stays Black unless SetAlignment changes it.
    /// </summary>
    private ArgbColor3 alignment = ArgbColor3.Black;
    private TextFont2 font = TextBlock.defaultFont;

    /// <summary>
    /// Moves the base point 1.75 to the left and the location 3.5 to the right: a basePoint of (10,
    /// 5) and a file of (2, 4) give a base of (8.25, 5) and a location of (5.5, 4).
    /// </summary>
    public TextBlock(Vector3D2 basePoint, string group, FloatPoint file, bool multiStr)
      : base(new Vector3D2(basePoint.GetX() - 1.75, basePoint.GetY()), group)
    {
        this.location = new FloatPoint(file.GetX() + 3.5f, file.GetY());
        this.useSecondaryText = multiStr;
    }

    public TextBlock()
    {
    }

    static TextBlock()
    {
        TextBlock.defaultFont = FontRegistry2.GetInstance().CreateFont(ResourceStrings2.GetString(-923522113), 12f, FontStyle3.Regular);
    }

    internal override void Visit(VisualNode basicDrawableVisitor)
    {
        if (this.IsEnabled())
            basicDrawableVisitor.VisitBuf(this);
    }

    public bool GetUseSecondaryText()
    {
        return this.useSecondaryText;
    }

    public void SetUseSecondaryText(bool multiValue)
    {
        this.useSecondaryText = multiValue;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }

    public string GetPrimaryText()
    {
        return this.primaryText;
    }

    public void SetPrimaryText(string value)
    {
        this.primaryText = value;
    }

    public string GetDisplayText()
    {
        // Switching useSecondaryText changes which stored string is shown without copying either
        // one; GetPrimaryText ignores the flag.
        return this.useSecondaryText ? this.secondaryText : this.primaryText;
    }

    public void SetDisplayText(string value)
    {
        if (this.useSecondaryText)
        {
            this.secondaryText = value;
            return;
        }
        this.primaryText = value;
    }

    public TextFont2 GetFont()
    {
        return this.font;
    }

    public void SetFont(TextFont2 value)
    {
        this.font = value;
    }

    public FloatPoint GetLocation()
    {
        return this.location;
    }

    public void SetLocation(FloatPoint value)
    {
        this.location = value;
    }

    public ArgbColor3 GetAlignment()
    {
        return this.alignment;
    }

    public void SetAlignment(ArgbColor3 value)
    {
        this.alignment = value;
    }

    [SpecialName]
    public override FloatRect BuildShape()
    {
        // The rectangle is rebuilt on each call from the current bounds and location, so
        // SetLocation changes the next result.
        Offset2D basePoint = this.GetBounds().ToPointF();
        return new FloatRect(basePoint, this.GetLocation());
    }

    public float GetLineSpacing()
    {
        return this.lineSpacing;
    }

    public void SetLineSpacing(float value)
    {
        this.lineSpacing = value;
    }

    public bool GetIsBold()
    {
        return this.isBold;
    }

    public void SetIsBold(bool value)
    {
        this.isBold = value;
    }
}
