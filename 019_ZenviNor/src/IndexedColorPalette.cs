/*
 * Color table holding a four-entry array that the constructor fills with fixed values. SetColors
 * replaces the whole array, and GetColors hands back that same array instance. GetData builds a
 * fresh palette and passes it to CopyColorsTo.
 */
using System;

/// <summary>
/// Palette of four default colors.
/// </summary>
internal sealed class IndexedColorPalette : ColorTableBase
{
    private Color5[] defaultColors;

    /// <summary>
    /// Constructor
    /// </summary>
    public IndexedColorPalette()
    {
        this.LoadParameterToDefaultParameters();
    }

    private void LoadParameterToDefaultParameters()
    {
        this.defaultColors = new Color5[4];
        this.defaultColors[0] = new Color5(255, 255, 255);
        this.defaultColors[1] = new Color5(000, 000, 000);
        this.defaultColors[2] = new Color5(255, 000, 000);
        this.defaultColors[3] = new Color5(000, 255, 000);
    }

    /// <summary>
    /// defaultColors
    /// </summary>
    public override Color5[] GetColors()
    {
        return this.defaultColors;
    }

    public override void SetColors(Color5[] value)
    {
        this.defaultColors = value;
    }

    /// <summary>
    /// GetColorCount returns this fixed value, not the length of the color array.
    /// </summary>
    private readonly int flagsParamGroupCode = 2;

    public override int GetColorCount()
    {
        return this.flagsParamGroupCode;
    }

    public override object GetData()
    {
        ColorTableBase flagsConverter = new IndexedColorPalette();
        CopyColorsTo(flagsConverter);
        return flagsConverter;
    }

    public override bool Equals(object obj)
    {
        if (this == obj) return true;
        if (obj == null || this.GetType() != obj.GetType())
            return false;
        IndexedColorPalette instance = (IndexedColorPalette)obj;

        // object.Equals on arrays compares references, so two palettes are equal only when they
        // share one array instance or both hold null.
        if (!object.Equals(this.defaultColors, instance.defaultColors) ||
            this.flagsParamGroupCode != instance.flagsParamGroupCode)
            return false;
        return true;
    }

    /// <summary>
    /// The hash comes from the base class alone and ignores the colors.
    /// </summary>
    public override int GetHashCode()
    {
        int hash_code = 0;
        hash_code = base.GetHashCode();
        return hash_code;
    }
}
