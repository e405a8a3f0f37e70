/*
 * Stores a flat set of rendering attributes behind paired get and set methods and resolves an
 * effective color from them. Setting the color index also clears any direct color value, so
 * ComputeColor falls back to the index unless SetColorValue is called afterwards. ComputeColor
 * returns null for a missing index or index 256 and otherwise prefers the packed color value.
 * Without one, it treats index 7 as a contrast color chosen against the base color and looks up
 * any other index in a palette built over the object table. Clone makes a shallow memberwise copy.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Class contains material features
/// </summary>
internal sealed class RenderSettings12
{
    private short? colorIndex;
    private string label;
    private bool isVisible;
    private float width;
    private float height;
    private bool isLocked;
    private bool isSelected;
    private bool isHidden;
    private bool isEnabled;
    private int priority;
    private int depth;
    /// <summary>
    /// Read by ComputeColor as 0xRRGGBB packed into the low 24 bits; its shifts and masks ignore
    /// any higher bits.
    /// </summary>
    private int? colorValue;
    private string tag;
    private bool isDirty;
    private float offsetX;
    private float offsetY;
    private StyleKind3? mode;
    private TextStyleData source;
    private bool isCached;
    private float opacity;
    private List<float> samples;
    private float minValue;
    private float maxValue;
    private bool isTransparent;
    private bool isSmooth;
    private double scale;
    private string description;
    private AlignmentKind2 owner;
    private bool isReadOnly;
    private float spacing;
    private float threshold;

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    public bool GetIsVisible()
    {
        return this.isVisible;
    }

    public void SetIsVisible(bool value)
    {
        this.isVisible = value;
    }

    public float GetWidth()
    {
        return this.width;
    }

    public void SetWidth(float value)
    {
        this.width = value;
    }

    public float GetHeight()
    {
        return this.height;
    }

    public void SetHeight(float value)
    {
        this.height = value;
    }

    public bool GetIsLocked()
    {
        return this.isLocked;
    }

    public void SetIsLocked(bool value)
    {
        this.isLocked = value;
    }

    public bool GetIsSelected()
    {
        return this.isSelected;
    }

    public void SetIsSelected(bool value)
    {
        this.isSelected = value;
    }

    public bool GetIsHidden()
    {
        return this.isHidden;
    }

    public void SetIsHidden(bool value)
    {
        this.isHidden = value;
    }

    public bool GetIsEnabled()
    {
        return this.isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        this.isEnabled = value;
    }

    public int GetPriority()
    {
        return this.priority;
    }

    public void SetPriority(int value)
    {
        this.priority = value;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    public void SetDepth(int value)
    {
        this.depth = value;
    }

    public short? GetColorIndex()
    {
        return this.colorIndex;
    }

    public void SetColorIndex(short? value)
    {
        this.colorIndex = value;
        // Order matters: calling SetColorValue before SetColorIndex loses the value, because this
        // line resets it to null.
        SetColorValue(null);
    }

    public int? GetColorValue()
    {
        return this.colorValue;
    }

    public void SetColorValue(int? value)
    {
        this.colorValue = value;
    }

    public string GetTag()
    {
        return this.tag;
    }

    public void SetTag(string value)
    {
        this.tag = value;
    }

    public bool GetIsDirty()
    {
        return this.isDirty;
    }

    public void SetIsDirty(bool value)
    {
        this.isDirty = value;
    }

    public float GetOffsetX()
    {
        return this.offsetX;
    }

    public void SetOffsetX(float value)
    {
        this.offsetX = value;
    }

    public float GetOffsetY()
    {
        return this.offsetY;
    }

    public void SetOffsetY(float value)
    {
        this.offsetY = value;
    }

    public StyleKind3? GetMode()
    {
        return this.mode;
    }

    public void SetMode(StyleKind3? value)
    {
        this.mode = value;
    }

    public TextStyleData GetSource()
    {
        return this.source;
    }

    public void SetSource(TextStyleData value)
    {
        this.source = value;
    }

    public bool GetIsCached()
    {
        return this.isCached;
    }

    public void SetIsCached(bool value)
    {
        this.isCached = value;
    }

    public float GetOpacity()
    {
        return this.opacity;
    }

    public void SetOpacity(float value)
    {
        this.opacity = value;
    }

    public List<float> GetSamples()
    {
        return this.samples;
    }

    public void SetSamples(List<float> value)
    {
        this.samples = value;
    }

    public float GetMinValue()
    {
        return this.minValue;
    }

    public void SetMinValue(float value)
    {
        this.minValue = value;
    }

    public float GetMaxValue()
    {
        return this.maxValue;
    }

    public void SetMaxValue(float value)
    {
        this.maxValue = value;
    }

    public bool GetIsTransparent()
    {
        return this.isTransparent;
    }

    public void SetIsTransparent(bool value)
    {
        this.isTransparent = value;
    }

    public bool GetIsSmooth()
    {
        return this.isSmooth;
    }

    public void SetIsSmooth(bool value)
    {
        this.isSmooth = value;
    }

    public double GetScale()
    {
        return this.scale;
    }

    public void SetScale(double value)
    {
        this.scale = value;
    }

    public string GetDescription()
    {
        return this.description;
    }

    public void SetDescription(string value)
    {
        this.description = value;
    }

    public AlignmentKind2 GetOwner()
    {
        return this.owner;
    }

    public void SetOwner(AlignmentKind2 value)
    {
        this.owner = value;
    }

    public bool GetIsReadOnly()
    {
        return this.isReadOnly;
    }

    public void SetIsReadOnly(bool value)
    {
        this.isReadOnly = value;
    }

    public float GetSpacing()
    {
        return this.spacing;
    }

    public void SetSpacing(float value)
    {
        this.spacing = value;
    }

    public float GetThreshold()
    {
        return this.threshold;
    }

    public void SetThreshold(float value)
    {
        this.threshold = value;
    }

    public RenderSettings12 Clone()
    {
        // MemberwiseClone copies value fields, but reference fields such as the samples list and
        // the strings stay shared between the clone and its source.
        return (RenderSettings12)MemberwiseClone();
    }

    public ArgbColor3 ComputeColor(ArgbColor3 baseColor, ObjectTable objectTable)
    {
        // Both tests run before the color value is consulted, so a set color value is ignored
        // whenever the index is null or 256.
        if ((GetColorIndex() == null) || GetColorIndex() == 0x100)
        {
            return null;
        }
        else if (GetColorValue() != null)
        {
            // Unpacks 0xRRGGBB: for 0x123456, Red is 0x12, Green 0x34 and Blue 0x56. The call
            // below passes Blue, Green, Red in that order, so FromRgb receives 0x56, 0x34, 0x12.
            int Green = ((int) GetColorValue()) >> 8 & 0xff;
            int Red = ((int)GetColorValue()) >> 16 & 0xff;
            int Blue = ((int)GetColorValue()) & 0xff;
            return ArgbColor3.FromRgb(Blue, Green, Red);
        }
        else if (GetColorIndex() == 0x7)
        {
            // itotal sums the channel values and linvertTotal sums their distances from 255; for a
            // base of (200,200,200), itotal is 600 and linvertTotal 165.
            int itotal = (Math.Abs(baseColor.Red2()) + Math.Abs(baseColor.Green2())) + Math.Abs(baseColor.Blue2());
            int linvertTotal = (Math.Abs((int)(baseColor.Red2() - 255)) + Math.Abs((int)(baseColor.Green2() - 255))) + Math.Abs((int)(baseColor.Blue2() - 255));
            // With channels in 0 to 255 the two sums always add to 765, so this branch runs when
            // the channel sum is at most 382; the (200,200,200) example takes the else branch.
            if (itotal <= linvertTotal)
            {
                return ArgbColor3.FromNativeColor(PaletteColor2.FromIndex7Alt(objectTable).ToColor());
            }
            else
            {
                // Only bytes 0 to 2 of the palette bytes are read and passed in order as the three
                // FromRgb arguments.
                var objRGB = PaletteColor2.GetPaletteBytes(objectTable);
                return ArgbColor3.FromRgb((int)objRGB[0], (int)objRGB[1], (int)objRGB[2]);
            }
        }
        else
        {
            // Any other set index, for example 1 or 255, is resolved by building a PaletteColor2
            // from that index and the object table.
            return ArgbColor3.FromNativeColor(new PaletteColor2((int)((short) GetColorIndex()), objectTable).ToColor());
        }
    }
}
