/*
 * Holds text formatting settings as plain fields behind getters and setters, with two pieces of
 * behavior. SetOwnerObject also clears any explicit color. ToDrawingColor turns the owner and the
 * optional packed color into an ArgbColor, preferring the packed value when present. Clone makes a
 * shallow copy of every field.
 */
using System.Collections.Generic;

[Label]
internal sealed class TextStyle
{
    private PaletteIndex ownerObject;
    private string label;
    private float offsetX;
    private float offsetY;
    /// <summary>
    /// The style flags are independent booleans, all false by default.
    /// </summary>
    private bool isBold;
    private bool isItalic;
    private bool isUnderlined;
    private int alignment;
    private int lineSpacing;
    /// <summary>
    /// Null means no explicit color; a set value is packed with red in the low byte, green in the
    /// next and blue in the third.
    /// </summary>
    private int? colorValue;
    private string fontName;
    private bool isWrapped;
    /// <summary>
    /// Width factor and height scale default to 0, like every other float field.
    /// </summary>
    private float widthFactor;
    private float heightScale;
    private ColorKind3? backgroundColor;
    private LabelInfo fillPattern;
    /// <summary>
    /// Kept separately from backgroundColor; nothing here ties the flag to whether a color is set.
    /// </summary>
    private bool hasBackground;
    private float gap;
    /// <summary>
    /// Null until SetTabStops runs; nothing creates a list by default.
    /// </summary>
    private List<float> tabStops;
    private float leftMargin;
    private float rightMargin;
    private bool isVertical;
    private bool isBackwards;
    private double angle;
    private string description;
    private FontDescriptor3 font;
    private bool isSymbol;
    private float spacing;
    private float baseline;

    public TextStyle()
    {
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public float GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(float value)
    {
        offsetX = value;
    }

    public float GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(float value)
    {
        offsetY = value;
    }

    public bool GetIsBold()
    {
        return isBold;
    }

    public void SetIsBold(bool value)
    {
        isBold = value;
    }

    public bool GetIsItalic()
    {
        return isItalic;
    }

    public void SetIsItalic(bool value)
    {
        isItalic = value;
    }

    public bool GetIsUnderlined()
    {
        return isUnderlined;
    }

    public void SetIsUnderlined(bool value)
    {
        isUnderlined = value;
    }

    public int GetAlignment()
    {
        return alignment;
    }

    public void SetAlignment(int value)
    {
        alignment = value;
    }

    public int GetLineSpacing()
    {
        return lineSpacing;
    }

    public void SetLineSpacing(int value)
    {
        lineSpacing = value;
    }

    public PaletteIndex GetOwnerObject()
    {
        return ownerObject;
    }

    public void SetOwnerObject(PaletteIndex value)
    {
        ownerObject = value;
        // Changing the owner always drops the explicit color, so to keep one, call SetColorValue
        // after SetOwnerObject, not before.
        SetColorValue(null);
    }

    public int? GetColorValue()
    {
        return colorValue;
    }

    public void SetColorValue(int? value)
    {
        colorValue = value;
    }

    public string GetFontName()
    {
        return fontName;
    }

    public void SetFontName(string value)
    {
        fontName = value;
    }

    public bool GetIsWrapped()
    {
        return isWrapped;
    }

    public void SetIsWrapped(bool value)
    {
        isWrapped = value;
    }

    public float GetWidthFactor()
    {
        return widthFactor;
    }

    public void SetWidthFactor(float value)
    {
        widthFactor = value;
    }

    public float GetHeightScale()
    {
        return heightScale;
    }

    public void SetHeightScale(float value)
    {
        heightScale = value;
    }

    public ColorKind3? GetBackgroundColor()
    {
        return backgroundColor;
    }

    public void SetBackgroundColor(ColorKind3? value)
    {
        backgroundColor = value;
    }

    public LabelInfo GetFillPattern()
    {
        return fillPattern;
    }

    public void SetFillPattern(LabelInfo value)
    {
        fillPattern = value;
    }

    public bool GetHasBackground()
    {
        return hasBackground;
    }

    public void SetHasBackground(bool value)
    {
        hasBackground = value;
    }

    public float GetGap()
    {
        return gap;
    }

    public void SetGap(float value)
    {
        gap = value;
    }

    public List<float> GetTabStops()
    {
        return tabStops;
    }

    public void SetTabStops(List<float> value)
    {
        tabStops = value;
    }

    public float GetLeftMargin()
    {
        return leftMargin;
    }

    public void SetLeftMargin(float value)
    {
        leftMargin = value;
    }

    public float GetRightMargin()
    {
        return rightMargin;
    }

    public void SetRightMargin(float value)
    {
        rightMargin = value;
    }

    public bool GetIsVertical()
    {
        return isVertical;
    }

    public void SetIsVertical(bool value)
    {
        isVertical = value;
    }

    public bool GetIsBackwards()
    {
        return isBackwards;
    }

    public void SetIsBackwards(bool value)
    {
        isBackwards = value;
    }

    public double GetAngle()
    {
        return angle;
    }

    public void SetAngle(double value)
    {
        angle = value;
    }

    public string GetDescription()
    {
        return description;
    }

    public void SetDescription(string value)
    {
        description = value;
    }

    public FontDescriptor3 GetFont()
    {
        return font;
    }

    public void SetFont(FontDescriptor3 value)
    {
        font = value;
    }

    public bool GetIsSymbol()
    {
        return isSymbol;
    }

    public void SetIsSymbol(bool value)
    {
        isSymbol = value;
    }

    public float GetSpacing()
    {
        return spacing;
    }

    public void SetSpacing(float value)
    {
        spacing = value;
    }

    public float GetBaseline()
    {
        return baseline;
    }

    public void SetBaseline(float value)
    {
        baseline = value;
    }

    public TextStyle Clone()
    {
        // MemberwiseClone copies shallowly: the clone shares the tab-stop list, font, fill pattern
        // and owner objects with this style, so changing the list through one shows in the other.
        return (TextStyle)MemberwiseClone();
    }

    public ArgbColor ToDrawingColor()
    {
        // The owner test comes first, so with no owner or an owner index of 256 the result is null
        // even when an explicit color is set.
        if (GetOwnerObject() == null || GetOwnerObject().GetIndex() == 256)
        {
            return null;
        }

        if (GetColorValue().HasValue)
        {
            // Worked example: 0x00FF8040 gives blue 0xFF (255), green 0x80 (128) and red 0x40
            // (64); bits 24 and up are dropped by the masks.
            int blue = GetColorValue().Value >> 16 & 255;
            int green = GetColorValue().Value >> 8 & 255;
            // The low byte is passed as the first argument, with green and blue after it.
            return ArgbColor.FromRgb(GetColorValue().Value & 255, green, blue);
        }

        // Without an explicit color, the owner's own color is converted instead.
        return ArgbColor.FromDrawingColor(GetOwnerObject().ToColor());
    }
}
