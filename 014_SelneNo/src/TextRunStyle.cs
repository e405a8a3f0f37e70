/*
 * Holds the formatting of one run of text, covering position, font, emphasis flags, paragraph
 * spacing, tabs, color and direction, as fields behind get/set pairs. Apart from Clone, only
 * SetRun and ToColor do more than read or write one field. SetRun clears any explicit ARGB value.
 * ToColor resolves the run's color by a fixed precedence: it returns null when there is no usable
 * palette color, otherwise an explicit ARGB value, otherwise the palette color.
 */
using SelneNo;
using System.Collections.Generic;

[Tag]
internal sealed class TextRunStyle
{
    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    public float GetLeft()
    {
        return left;
    }

    public void SetLeft(float value)
    {
        left = value;
    }

    public float GetTop()
    {
        return top;
    }

    public void SetTop(float value)
    {
        top = value;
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

    public bool GetIsUnderline()
    {
        return isUnderline;
    }

    public void SetIsUnderline(bool value)
    {
        isUnderline = value;
    }

    public int GetAlignment()
    {
        return alignment;
    }

    public void SetAlignment(int value)
    {
        alignment = value;
    }

    public int GetIndent()
    {
        return indent;
    }

    public void SetIndent(int value)
    {
        indent = value;
    }

    public PaletteColor GetRun()
    {
        return run;
    }

    public void SetRun(PaletteColor font)
    {
        // Setting a palette color drops any explicit ARGB value, so ToColor uses the palette color
        // unless SetColorArgb is called after this.
        run = font;
        SetColorArgb(null);
    }

    public int? GetColorArgb()
    {
        return colorArgb;
    }

    public void SetColorArgb(int? font)
    {
        colorArgb = font;
    }

    public string GetFontName()
    {
        return fontName;
    }

    public void SetFontName(string value)
    {
        fontName = value;
    }

    public bool GetIsStrikeout()
    {
        return isStrikeout;
    }

    public void SetIsStrikeout(bool value)
    {
        isStrikeout = value;
    }

    public float GetFontSize()
    {
        return fontSize;
    }

    public void SetFontSize(float value)
    {
        fontSize = value;
    }

    public float GetCharacterSpacing()
    {
        return characterSpacing;
    }

    public void SetCharacterSpacing(float value)
    {
        characterSpacing = value;
    }

    public ColorIndex? GetColorIndex()
    {
        return colorIndex;
    }

    public void SetColorIndex(ColorIndex? value)
    {
        colorIndex = value;
    }

    public Marker GetMarker()
    {
        return marker;
    }

    public void SetMarker(Marker value)
    {
        marker = value;
    }

    public bool GetIsSuperscript()
    {
        return isSuperscript;
    }

    public void SetIsSuperscript(bool value)
    {
        isSuperscript = value;
    }

    public float GetBaselineShift()
    {
        return baselineShift;
    }

    public void SetBaselineShift(float value)
    {
        baselineShift = value;
    }

    /// <summary>
    /// Returns the stored list itself, so a caller's changes alter this style and any clone sharing
    /// it.
    /// </summary>
    public List<float> GetTabStops()
    {
        return tabStops;
    }

    public void SetTabStops(List<float> value)
    {
        tabStops = value;
    }

    public float GetLineSpacing()
    {
        return lineSpacing;
    }

    public void SetLineSpacing(float value)
    {
        lineSpacing = value;
    }

    public float GetSpaceBefore()
    {
        return spaceBefore;
    }

    public void SetSpaceBefore(float value)
    {
        spaceBefore = value;
    }

    public bool GetIsSubscript()
    {
        return isSubscript;
    }

    public void SetIsSubscript(bool value)
    {
        isSubscript = value;
    }

    public bool GetIsHidden()
    {
        return isHidden;
    }

    public void SetIsHidden(bool value)
    {
        isHidden = value;
    }

    public double GetRotation()
    {
        return rotation;
    }

    public void SetRotation(double value)
    {
        rotation = value;
    }

    public string GetLanguage()
    {
        return language;
    }

    public void SetLanguage(string value)
    {
        language = value;
    }

    public Justification2 GetEffects()
    {
        return effects;
    }

    public void SetEffects(Justification2 value)
    {
        effects = value;
    }

    public bool GetIsRightToLeft()
    {
        return isRightToLeft;
    }

    public void SetIsRightToLeft(bool value)
    {
        isRightToLeft = value;
    }

    public float GetSpaceAfter()
    {
        return spaceAfter;
    }

    public void SetSpaceAfter(float value)
    {
        spaceAfter = value;
    }

    public float GetFirstLineIndent()
    {
        return firstLineIndent;
    }

    public void SetFirstLineIndent(float value)
    {
        firstLineIndent = value;
    }

    /// <summary>
    /// MemberwiseClone copies fields shallowly; reference-typed members such as the tab-stop list
    /// are shared with the original, so a clone that must change tab stops needs its own list.
    /// </summary>
    public TextRunStyle Clone()
    {
        return (TextRunStyle)MemberwiseClone();
    }

    public ArgbColor ToColor()
    {
        // No palette color, or one whose index is 256, yields null even when an explicit ARGB
        // value is set.
        if (GetRun() == null || GetRun().GetIndex() == 256)
        {
            return null;
        }

        // An explicit value takes precedence over the palette color; bits 24–31 are ignored, so
        // 0x00336699 gives r 0x33, g 0x66 and b 0x99, which are passed to FromRgb in the order
        // 0x99, 0x66, 0x33.
        if (GetColorArgb().HasValue)
        {
            int r = (GetColorArgb().Value >> 16) & 0xFF;
            int g = (GetColorArgb().Value >> 8) & 0xFF;
            int b = GetColorArgb().Value & 0xFF;
            return ArgbColor.FromRgb(b, g, r);
        }

        // Otherwise the palette color's own conversion is used.
        return ArgbColor.FromDrawingColor(GetRun().ToDrawingColor());
    }

    /// <summary>
    /// Changed only through SetRun, which also clears colorArgb.
    /// </summary>
    private PaletteColor run;
    private string text;
    private float left;
    private float top;
    private bool isBold;
    private bool isItalic;
    private bool isUnderline;
    private int alignment;
    private int indent;
    /// <summary>
    /// Null means no explicit color, and ToColor then falls back to the palette color.
    /// </summary>
    private int? colorArgb;
    private string fontName;
    private bool isStrikeout;
    private float fontSize;
    private float characterSpacing;
    /// <summary>
    /// Stays null until SetColorIndex gives it a value.
    /// </summary>
    private ColorIndex? colorIndex;
    private Marker marker;
    private bool isSuperscript;
    private float baselineShift;
    /// <summary>
    /// Null until SetTabStops is called, so GetTabStops may return null.
    /// </summary>
    private List<float> tabStops;
    private float lineSpacing;
    private float spaceBefore;
    private bool isSubscript;
    private bool isHidden;
    private double rotation;
    private string language;
    private Justification2 effects;
    private bool isRightToLeft;
    private float spaceAfter;
    private float firstLineIndent;
}
