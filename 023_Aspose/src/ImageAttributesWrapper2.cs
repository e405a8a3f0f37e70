/*
 * Wraps a System.Drawing ImageAttributes and forwards almost every call to it unchanged. The one
 * addition is in the SetWrapMode overloads, which also record the mode, color and clamp flag in
 * fields so the mode and color can be read back later. Only those overloads update the recorded
 * fields, so the fields hold their defaults after construction or cloning. Changes made directly
 * on the object returned by GetImageAttributes are not reflected in them. The wrapper owns the
 * wrapped instance, and Dispose disposes it even when it was passed in from outside.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

internal sealed class ImageAttributesWrapper2 : System.ICloneable, System.IDisposable
{
    /// <summary>
    /// Every forwarding method dereferences this, so it must be set and not yet disposed when they
    /// are called.
    /// </summary>
    private ImageAttributes attributes;
    /// <summary>
    /// Last mode passed to any SetWrapMode overload; WrapMode.Tile, the enum's zero value, until
    /// one is called.
    /// </summary>
    private WrapMode wrapMode;
    /// <summary>
    /// Set only by the two SetWrapMode overloads that take a color; the one-argument overload
    /// leaves it unchanged, and it is Color's default until then.
    /// </summary>
    private Color wrapColor;
    /// <summary>
    /// Stored only by the three-argument SetWrapMode overload.
    /// </summary>
    private bool clamp;

    public ImageAttributesWrapper2()
    {
        this.attributes = new ImageAttributes();
    }

    /// <summary>
    /// Adopts the given instance without copying it, so disposing this wrapper disposes the
    /// caller's object too. The recorded wrap fields start at their defaults whatever wrap settings
    /// that instance already has.
    /// </summary>
    public ImageAttributesWrapper2(ImageAttributes attributes)
    {
        this.attributes = attributes;
    }

    public void ClearBrushRemapTable()
    {
        this.attributes.ClearBrushRemapTable();
    }

    public void ClearColorKey()
    {
        this.attributes.ClearColorKey();
    }

    public void ClearColorKey(ColorAdjustType type)
    {
        this.attributes.ClearColorKey(type);
    }

    public void ClearColorMatrix()
    {
        this.attributes.ClearColorMatrix();
    }

    public void ClearColorMatrix(ColorAdjustType type)
    {
        this.attributes.ClearColorMatrix(type);
    }

    public void ClearGamma()
    {
        this.attributes.ClearGamma();
    }

    public void ClearGamma(ColorAdjustType type)
    {
        this.attributes.ClearGamma(type);
    }

    public void ClearNoOp()
    {
        this.attributes.ClearNoOp();
    }

    public void ClearNoOp(ColorAdjustType type)
    {
        this.attributes.ClearNoOp(type);
    }

    public void ClearOutputChannel()
    {
        this.attributes.ClearOutputChannel();
    }

    public void ClearOutputChannel(ColorAdjustType type)
    {
        this.attributes.ClearOutputChannel(type);
    }

    public void ClearOutputChannelColorProfile()
    {
        this.attributes.ClearOutputChannelColorProfile();
    }

    public void ClearOutputChannelColorProfile(ColorAdjustType type)
    {
        this.attributes.ClearOutputChannelColorProfile(type);
    }

    public void ClearRemapTable()
    {
        this.attributes.ClearRemapTable();
    }

    public void ClearRemapTable(ColorAdjustType type)
    {
        this.attributes.ClearRemapTable(type);
    }

    public void ClearThreshold()
    {
        this.attributes.ClearThreshold();
    }

    public void ClearThreshold(ColorAdjustType type)
    {
        this.attributes.ClearThreshold(type);
    }

    public void Dispose()
    {
        this.attributes.Dispose();
    }

    /// <summary>
    /// The new wrapper gets a clone of the wrapped attributes, but its recorded wrap mode, color
    /// and clamp flag are not carried over and start at their defaults.
    /// </summary>
    public object Clone()
    {
        return new ImageAttributesWrapper2((ImageAttributes)this.attributes.Clone());
    }

    /// <summary>
    /// GetAdjustedPalette writes the adjusted colors for the given category back into the passed
    /// palette, so callers read the result from palette; nothing is returned.
    /// </summary>
    public void AdjustPalette(ColorPalette palette, ColorAdjustType type)
    {
        this.attributes.GetAdjustedPalette(palette, type);
    }

    public void SetBrushRemapTable(ColorMap[] map)
    {
        this.attributes.SetBrushRemapTable(map);
    }

    public void SetColorKey(Color colorLow, Color colorHigh)
    {
        this.attributes.SetColorKey(colorLow, colorHigh);
    }

    public void SetColorKey(Color colorLow, Color colorHigh, ColorAdjustType type)
    {
        this.attributes.SetColorKey(colorLow, colorHigh, type);
    }

    public void SetColorMatrices(ColorMatrix newColorMatrix, ColorMatrix grayMatrix)
    {
        this.attributes.SetColorMatrices(newColorMatrix, grayMatrix);
    }

    public void SetColorMatrices(ColorMatrix newColorMatrix, ColorMatrix grayMatrix, ColorMatrixFlag flags)
    {
        this.attributes.SetColorMatrices(newColorMatrix, grayMatrix, flags);
    }

    public void SetColorMatrices(ColorMatrix newColorMatrix, ColorMatrix grayMatrix, ColorMatrixFlag flags, ColorAdjustType type)
    {
        this.attributes.SetColorMatrices(newColorMatrix, grayMatrix, flags, type);
    }

    public void SetColorMatrix(ColorMatrix newColorMatrix)
    {
        this.attributes.SetColorMatrix(newColorMatrix);
    }

    public void SetColorMatrix(ColorMatrix newColorMatrix, ColorMatrixFlag flags)
    {
        this.attributes.SetColorMatrix(newColorMatrix, flags);
    }

    public void SetColorMatrix(ColorMatrix newColorMatrix, ColorMatrixFlag flags, ColorAdjustType type)
    {
        this.attributes.SetColorMatrix(newColorMatrix, flags, type);
    }

    public void SetGamma(float gamma)
    {
        this.attributes.SetGamma(gamma);
    }

    public void SetGamma(float gamma, ColorAdjustType type)
    {
        this.attributes.SetGamma(gamma, type);
    }

    public void SetNoOp()
    {
        this.attributes.SetNoOp();
    }

    public void SetNoOp(ColorAdjustType type)
    {
        this.attributes.SetNoOp(type);
    }

    public void SetOutputChannel(ColorChannelFlag flags)
    {
        this.attributes.SetOutputChannel(flags);
    }

    public void SetOutputChannel(ColorChannelFlag flags, ColorAdjustType type)
    {
        this.attributes.SetOutputChannel(flags, type);
    }

    public void SetOutputChannelColorProfile(string colorProfileFilename)
    {
        this.attributes.SetOutputChannelColorProfile(colorProfileFilename);
    }

    public void SetOutputChannelColorProfile(string colorProfileFilename, ColorAdjustType type)
    {
        this.attributes.SetOutputChannelColorProfile(colorProfileFilename, type);
    }

    public void SetRemapTable(ColorMap[] map)
    {
        this.attributes.SetRemapTable(map);
    }

    public void SetRemapTable(ColorMap[] map, ColorAdjustType type)
    {
        this.attributes.SetRemapTable(map, type);
    }

    public void SetThreshold(float threshold)
    {
        this.attributes.SetThreshold(threshold);
    }

    public void SetThreshold(float threshold, ColorAdjustType type)
    {
        this.attributes.SetThreshold(threshold, type);
    }

    /// <summary>
    /// Each SetWrapMode overload records its values before forwarding, so if the forwarded call
    /// throws, the getters already report the new values.
    /// </summary>
    public void SetWrapMode(WrapMode mode)
    {
        this.wrapMode = mode;
        this.attributes.SetWrapMode(mode);
    }

    public void SetWrapMode(WrapMode mode, Color color)
    {
        this.wrapMode = mode;
        this.wrapColor = color;
        this.attributes.SetWrapMode(mode, color);
    }

    public void SetWrapMode(WrapMode mode, Color color, bool clamp)
    {
        this.wrapMode = mode;
        this.wrapColor = color;
        this.clamp = clamp;
        this.attributes.SetWrapMode(mode, color, clamp);
    }

    /// <summary>
    /// Returns the recorded value rather than querying the wrapped object.
    /// </summary>
    public WrapMode GetWrapMode()
    {
        return this.wrapMode;
    }

    public Color GetWrapColor()
    {
        return this.wrapColor;
    }

    /// <summary>
    /// Returns the live wrapped instance, not a copy; changing its wrap mode or disposing it
    /// through this reference bypasses the wrapper's recorded fields.
    /// </summary>
    public ImageAttributes GetImageAttributes()
    {
        return this.attributes;
    }
}
