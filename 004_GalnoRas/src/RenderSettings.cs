/*
 * Holds optional GDI+ drawing settings: a StringFormat, compositing mode and quality,
 * interpolation, smoothing, text rendering hint, and an enabled flag. Each value has a plain
 * getter and setter, and null means not set. HasAnySetting reports whether any of the checked
 * settings is set. Clone gives a separate copy for each caller.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

[Metadata]
internal sealed class RenderSettings
{
    /// <summary>
    /// A reference type, so a clone shares this same StringFormat object with the original.
    /// </summary>
    private StringFormat stringFormat;

    /// <summary>
    /// Null means not set; HasAnySetting treats each null field as absent.
    /// </summary>
    private CompositingMode? compositingMode;

    private CompositingQuality? compositingQuality;

    private InterpolationMode? interpolationMode;

    private SmoothingMode? smoothingMode;

    private TextRenderingHint? textRenderingHint;

    private bool isEnabled;

    public StringFormat GetStringFormat()
    {
        return stringFormat;
    }

    public void SetStringFormat(StringFormat value)
    {
        stringFormat = value;
    }

    public CompositingMode? GetCompositingMode()
    {
        return compositingMode;
    }

    public void SetCompositingMode(CompositingMode? value)
    {
        compositingMode = value;
    }

    public CompositingQuality? GetCompositingQuality()
    {
        return compositingQuality;
    }

    public void SetCompositingQuality(CompositingQuality? value)
    {
        compositingQuality = value;
    }

    public InterpolationMode? GetInterpolationMode()
    {
        return interpolationMode;
    }

    public void SetInterpolationMode(InterpolationMode? value)
    {
        interpolationMode = value;
    }

    public SmoothingMode? GetSmoothingMode()
    {
        return smoothingMode;
    }

    public void SetSmoothingMode(SmoothingMode? value)
    {
        smoothingMode = value;
    }

    public TextRenderingHint? GetTextRenderingHint()
    {
        return textRenderingHint;
    }

    public void SetTextRenderingHint(TextRenderingHint? value)
    {
        textRenderingHint = value;
    }

    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }

    internal bool HasAnySetting()
    {
        // Only the string format, compositing mode, interpolation, smoothing and text hint are
        // tested. For example, with only smoothing set, the condition is false and the method
        // returns true.
        if (GetStringFormat() == null && !GetCompositingMode().HasValue && !GetInterpolationMode().HasValue && !GetSmoothingMode().HasValue)
        {
            return GetTextRenderingHint().HasValue;
        }
        return true;
    }

    internal RenderSettings Clone()
    {
        // A shallow copy: nullable enums and the flag are copied by value, but changing the shared
        // StringFormat affects both instances.
        return (RenderSettings)MemberwiseClone();
    }
}
