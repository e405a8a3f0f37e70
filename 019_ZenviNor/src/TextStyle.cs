/*
 * Holds a flat set of drawing attributes for a text style, such as size, position, colours, fill
 * and visibility flags, rotation, alignment, clip settings, layer and draw order. Each attribute
 * is read and written through its own Get/Set method pair. The constructor sets most fields
 * through those setters. Rotation, transform, clip path, locked, selectable, layer and draw order
 * keep their type defaults. Only the name is checked when it is assigned, and copying or comparing
 * with another style is handed to EntityComparer.
 */
using System;
using System.Text;

[StringValue]
internal sealed class TextStyle : ISized, IDrawingStyle
{
    /// <summary>
    /// Never null on a constructed instance, because the constructor ends by assigning it through
    /// SetName.
    /// </summary>
    private string name;

    private double width;

    private int layer;

    private bool visible;

    private double height;

    private int colorIndex;

    private int lineType;

    private ColorFlag fill;

    private ZenviNor.Color foreColor;

    private ZenviNor.Color backColor;

    private bool isFilled;

    private bool isDashed;

    private bool isHidden;

    private bool isLocked;

    private bool isSelectable;

    private AlignmentMode2 transform;

    private double rotation;

    private CapsKind clipPath;

    private bool isClipped;

    private bool isBackground;

    private bool isPrintable;

    private int drawOrder;

    private double left;

    private double top;

    private bool isVisibleInView;

    /// <summary>
    /// Defaults go through the setters rather than the fields, so the name gets the same check as a
    /// caller's value. If the resource lookup returns null, empty or space-only text, construction
    /// throws FormatException. Width starts at 12, and left and top start at 1.
    /// </summary>
    public TextStyle()
    {
        SetWidth(12d);
        SetVisible(true);
        SetHeight(0d);
        SetColorIndex(0);
        SetLineType(0);
        SetFill(ColorFlag.Solid);
        SetForeColor(ZenviNor.Color.Black);
        SetBackColor(ZenviNor.Color.Transparent);
        SetIsFilled(false);
        SetIsDashed(false);
        SetIsHidden(false);
        SetIsClipped(true);
        SetIsBackground(false);
        SetIsPrintable(false);
        SetIsVisibleInView(false);
        SetLeft(1d);
        SetTop(1d);
        SetName(ResourceStrings2.GetString(-923777282));
    }

    public double GetWidth()
    {
        return width;
    }

    public void SetWidth(double value)
    {
        width = value;
    }

    public int GetLayer()
    {
        return layer;
    }

    /// <summary>
    /// Kept private; outside code changes the layer through SetLayer.
    /// </summary>
    private void SetLayerValue(int value)
    {
        layer = value;
    }

    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// Null, empty or space-only text is rejected with a FormatException whose message comes from
    /// the resource table. Only the space character counts here, so a tab-only value is accepted.
    /// The stored value is trimmed of spaces and of the first ByteOrderMarks.Bom entry at both
    /// ends, so "  Body  " is stored as "Body".
    /// </summary>
    public void SetName(string value)
    {
        if (string.IsNullOrEmpty(value) || value.Trim(' ').Length == 0)
            throw new FormatException(ResourceStrings2.GetString(-923777322));
        name = value.Trim(ByteOrderMarks.Bom[0], ' ');
    }

    public bool GetVisible()
    {
        return visible;
    }

    public void SetVisible(bool value)
    {
        visible = value;
    }

    public double GetHeight()
    {
        return height;
    }

    public void SetHeight(double value)
    {
        height = value;
    }

    public int GetColorIndex()
    {
        return colorIndex;
    }

    public void SetColorIndex(int value)
    {
        colorIndex = value;
    }

    public int GetLineType()
    {
        return lineType;
    }

    public void SetLineType(int value)
    {
        lineType = value;
    }

    public ColorFlag GetFill()
    {
        return fill;
    }

    public void SetFill(ColorFlag value)
    {
        fill = value;
    }

    public ZenviNor.Color GetForeColor()
    {
        return foreColor;
    }

    public void SetForeColor(ZenviNor.Color value)
    {
        foreColor = value;
    }

    public ZenviNor.Color GetBackColor()
    {
        return backColor;
    }

    public void SetBackColor(ZenviNor.Color value)
    {
        backColor = value;
    }

    public bool GetIsFilled()
    {
        return isFilled;
    }

    public void SetIsFilled(bool value)
    {
        isFilled = value;
    }

    public bool GetIsDashed()
    {
        return isDashed;
    }

    public void SetIsDashed(bool value)
    {
        isDashed = value;
    }

    public bool GetIsHidden()
    {
        return isHidden;
    }

    public void SetIsHidden(bool value)
    {
        isHidden = value;
    }

    public bool GetIsLocked()
    {
        return isLocked;
    }

    public void SetIsLocked(bool value)
    {
        isLocked = value;
    }

    public bool GetIsSelectable()
    {
        return isSelectable;
    }

    public void SetIsSelectable(bool value)
    {
        isSelectable = value;
    }

    public AlignmentMode2 GetTransform()
    {
        return transform;
    }

    public void SetTransform(AlignmentMode2 value)
    {
        transform = value;
    }

    public double GetRotation()
    {
        return rotation;
    }

    public void SetRotation(double value)
    {
        rotation = value;
    }

    public CapsKind GetClipPath()
    {
        return clipPath;
    }

    public void SetClipPath(CapsKind value)
    {
        clipPath = value;
    }

    public bool GetIsClipped()
    {
        return isClipped;
    }

    public void SetIsClipped(bool value)
    {
        isClipped = value;
    }

    public bool GetIsBackground()
    {
        return isBackground;
    }

    public void SetIsBackground(bool value)
    {
        isBackground = value;
    }

    public bool GetIsPrintable()
    {
        return isPrintable;
    }

    public void SetIsPrintable(bool value)
    {
        isPrintable = value;
    }

    public int GetDrawOrder()
    {
        return drawOrder;
    }

    /// <summary>
    /// Kept private; outside code changes the draw order through SetDrawOrder.
    /// </summary>
    private void SetDrawOrderValue(int value)
    {
        drawOrder = value;
    }

    public double GetLeft()
    {
        return left;
    }

    public void SetLeft(double value)
    {
        left = value;
    }

    public double GetTop()
    {
        return top;
    }

    public void SetTop(double value)
    {
        top = value;
    }

    public bool GetIsVisibleInView()
    {
        return isVisibleInView;
    }

    public void SetIsVisibleInView(bool value)
    {
        isVisibleInView = value;
    }

    /// <summary>
    /// The argument is cast to ISized before anything is copied. An object that implements
    /// IDrawingStyle but not ISized makes the cast throw InvalidCastException, and no value
    /// changes.
    /// </summary>
    public void CopyFrom(IDrawingStyle other)
    {
        EntityComparer.CopyBoxValues(this, (ISized)other);
    }

    /// <summary>
    /// The result comes entirely from EntityComparer.AreEqualBoxes; this class adds no checks of
    /// its own.
    /// </summary>
    public bool IsEquivalentTo(IDrawingStyle other)
    {
        return EntityComparer.AreEqualBoxes(this, other);
    }

    /// <summary>
    /// Public forwarder to the private SetLayerValue, and the only shown way to change layer from
    /// outside.
    /// </summary>
    public void SetLayer(int value)
    {
        SetLayerValue(value);
    }

    /// <summary>
    /// Public forwarder to the private SetDrawOrderValue, mirroring SetLayer.
    /// </summary>
    public void SetDrawOrder(int value)
    {
        SetDrawOrderValue(value);
    }
}
