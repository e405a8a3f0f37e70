/*
 * Holds adjustable colour-test settings and four predicates that compare a colour's luminance,
 * saturation or brightness against them, leaving palette lookup and predicate creation to
 * subclasses. The constructor runs ResetDefaults, so every setting except opacity starts from the
 * values set there. The setters clamp the fractional settings to 0..1 and tolerance to 0..360, but
 * store threshold as given.
 */
using System;
using System.Drawing;

internal abstract class ColorFilter : IColorSettings
{
    /// <summary>
    /// It has no initializer and ResetDefaults does not set it, so it stays 0 until SetOpacity is
    /// called.
    /// </summary>
    private float opacity;
    private int threshold;

    public abstract int GetPaletteIndex();

    public abstract int FindColorIndex(Color color);

    public abstract Func<Color, bool> CreateColorPredicate(byte[] data, int width, int height, int stride);

    private int tolerance = 7;
    private float hue = 0.25f;
    private float saturation = 0.2f;
    private float brightness = 0.8f;

    public ColorFilter()
    {
        // ResetDefaults is virtual, so a subclass override runs here, before that subclass's own
        // constructor body.
        ResetDefaults();
    }

    public float GetOpacity()
    {
        return this.opacity;
    }

    public void SetOpacity(float value)
    {
        this.opacity = value;
        if (this.opacity > 1f)
        {
            this.opacity = 1f;
        }
        if (this.opacity < 0f)
        {
            this.opacity = 0f;
        }
    }

    public int GetTolerance()
    {
        return this.tolerance;
    }

    public void SetTolerance(int value)
    {
        this.tolerance = value;
        if (this.tolerance > 360)
        {
            this.tolerance = 360;
        }
        if (this.tolerance < 0)
        {
            this.tolerance = 0;
        }
    }

    public float GetHue()
    {
        return this.hue;
    }

    public void SetHue(float value)
    {
        this.hue = value;
        if (this.hue > 1f)
        {
            this.hue = 1f;
        }
        if (this.hue < 0f)
        {
            this.hue = 0f;
        }
    }

    public float GetSaturation()
    {
        return this.saturation;
    }

    public void SetSaturation(float value)
    {
        this.saturation = value;
        if (this.saturation > 1f)
        {
            this.saturation = 1f;
        }
        if (this.saturation < 0f)
        {
            this.saturation = 0f;
        }
    }

    public float GetBrightness()
    {
        return this.brightness;
    }

    public void SetBrightness(float value)
    {
        this.brightness = value;
        if (this.brightness > 1f)
        {
            this.brightness = 1f;
        }
        if (this.brightness < 0f)
        {
            this.brightness = 0f;
        }
    }

    public int GetThreshold()
    {
        return this.threshold;
    }

    /// <summary>
    /// IsTransparent compares a 0..255 luminance against this unclamped value, so any value above
    /// 255 makes every colour pass and 0 or below makes none pass.
    /// </summary>
    public void SetThreshold(int value)
    {
        this.threshold = value;
    }

    public virtual void ResetDefaults()
    {
        this.SetThreshold(130);
        this.SetTolerance(7);
        this.SetHue(0.25f);
        this.SetSaturation(0.2f);
        this.SetBrightness(0.8f);
    }

    public virtual bool IsTransparent(Color color)
    {
        // The Rec. 709 luma weights add up to 1, so the sum stays within 0..255 before the byte
        // cast truncates it. For (200, 100, 50) the sum is 42.52 + 71.52 + 3.61 = 117.65, which
        // gives 117, below the default threshold of 130.
        byte luminance = (byte)(0.2126 * (double)color.R + 0.7152 * (double)color.G + 0.0722 * (double)color.B);
        return (int)luminance < this.GetThreshold();
    }

    public virtual bool IsOpaque(Color color)
    {
        // The colour's saturation is tested against the value kept by SetHue, which defaults to
        // 0.25.
        float colorSaturation = color.GetSaturation();
        return colorSaturation > this.GetHue();
    }

    public virtual bool IsGrayscale(Color color)
    {
        // The colour's brightness is tested against the value kept by SetSaturation, which
        // defaults to 0.2.
        float colorBrightness = color.GetBrightness();
        return colorBrightness > this.GetSaturation();
    }

    public virtual bool IsDark(Color color)
    {
        float colorBrightness = color.GetBrightness();
        return colorBrightness < this.GetBrightness();
    }
}
