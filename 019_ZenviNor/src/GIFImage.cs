/*
 * Holds three unrelated helpers: preset fonts chosen by platform, a per-channel colour blend, and
 * a holder of display settings for an entity. Each font factory reports a substitution through
 * ErrorReporter before building its font, and GetFontByName sends a name to one of those
 * factories. The blender scales a channel pair to the 0–1 range, applies a darkening or lightening
 * curve picked by the source value, and passes the new source byte to ComposeResult for alpha
 * mixing. The appearance class keeps plain get/set state with defaults and a list of records that
 * it creates on first use.
 */
using System;
using System.Collections.Generic;

internal sealed class FontPresets
{
    /// <summary>
    /// Set once when the type initialises, so every factory takes the same branch for the life of
    /// the process.
    /// </summary>
    private static bool isWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

    public static TextFont CreateBodyFont()
    {
        // The substitution is reported before the font is built, so every call logs once whichever
        // platform branch is taken below.
        ErrorReporter.ReportFontSubstitution(ResourceStrings2.GetString(-923558952));
        if (isWindows)
        {
            return new TextFont(ResourceStrings2.GetString(-923522130), 9f);
        }
        return new TextFont(ResourceStrings2.GetString(-923577061), 8f);
    }

    public static TextFont CreateHeaderFont()
    {
        ErrorReporter.ReportFontSubstitution(ResourceStrings2.GetString(-923558982));
        if (isWindows)
        {
            return new TextFont(ResourceStrings2.GetString(-923522130), 9f);
        }
        return new TextFont(ResourceStrings2.GetString(-923577061), 8f);
    }

    public static TextFont CreateFooterFont()
    {
        ErrorReporter.ReportFontSubstitution(ResourceStrings2.GetString(-923559065));
        if (isWindows)
        {
            return new TextFont(ResourceStrings2.GetString(-923522130), 9f);
        }
        return new TextFont(ResourceStrings2.GetString(-923577061), 8f);
    }

    public static TextFont CreateCaptionFont()
    {
        ErrorReporter.ReportFontSubstitution(ResourceStrings2.GetString(-923559044));
        if (isWindows)
        {
            return new TextFont(ResourceStrings2.GetString(-923522130), 9f);
        }
        return new TextFont(ResourceStrings2.GetString(-923577061), 8f);
    }

    public static TextFont CreateLegendFont()
    {
        ErrorReporter.ReportFontSubstitution(ResourceStrings2.GetString(-923559073));
        if (isWindows)
        {
            return new TextFont(ResourceStrings2.GetString(-923522130), 9f);
        }
        return new TextFont(ResourceStrings2.GetString(-923577061), 8f);
    }

    public static TextFont CreateTitleFont()
    {
        ErrorReporter.ReportFontSubstitution(ResourceStrings2.GetString(-923559106));
        if (isWindows)
        {
            return new TextFont(ResourceStrings2.GetString(-923522130), 9f);
        }
        return new TextFont(ResourceStrings2.GetString(-923577061), 8f);
    }

    public static TextFont CreateWideFont()
    {
        // When the flag is on, this factory throws instead of returning a font, using the same
        // substitution message text. Callers of GetFontByName can then get an exception rather
        // than null.
        if (FeatureFlags4.IsEnabled())
        {
            throw new NotImplementedException(ErrorReporter.GetFontSubstitutionMessage(ResourceStrings2.GetString(-923559138)));
        }
        ErrorReporter.ReportFontSubstitution(ResourceStrings2.GetString(-923559138));
        if (isWindows)
        {
            // The wide preset is the only one whose Windows size is 8.25 rather than 9.
            return new TextFont(ResourceStrings2.GetString(-923316577), 8.25f);
        }
        return new TextFont(ResourceStrings2.GetString(-923577061), 8f);
    }

    public static TextFont CreateNarrowFont()
    {
        if (FeatureFlags4.IsEnabled())
        {
            throw new NotImplementedException(ErrorReporter.GetFontSubstitutionMessage(ResourceStrings2.GetString(-923558672)));
        }
        ErrorReporter.ReportFontSubstitution(ResourceStrings2.GetString(-923558672));
        if (isWindows)
        {
            return new TextFont(ResourceStrings2.GetString(-923558701), 8f);
        }
        return new TextFont(ResourceStrings2.GetString(-923577061), 8f);
    }

    /// <summary>
    /// Compares each known name in turn with Equals on the resource string. A null name or any
    /// unmatched name falls through every test.
    /// </summary>
    public static TextFont GetFontByName(string name)
    {
        if (ResourceStrings2.GetString(-923558746).Equals(name))
        {
            return CreateBodyFont();
        }
        if (ResourceStrings2.GetString(-923558732).Equals(name))
        {
            return CreateWideFont();
        }
        if (ResourceStrings2.GetString(-923558782).Equals(name))
        {
            return CreateNarrowFont();
        }
        if (ResourceStrings2.GetString(-923558767).Equals(name))
        {
            return CreateTitleFont();
        }
        if (ResourceStrings2.GetString(-923558803).Equals(name))
        {
            return CreateFooterFont();
        }
        if (ResourceStrings2.GetString(-923558786).Equals(name))
        {
            return CreateLegendFont();
        }
        if (ResourceStrings2.GetString(-923558839).Equals(name))
        {
            return CreateHeaderFont();
        }
        if (ResourceStrings2.GetString(-923558878).Equals(name))
        {
            return CreateCaptionFont();
        }
        // Null means the name was not recognised, so callers must check for it before use.
        return null;
    }
}

internal sealed class HslColorConverter : ColorBlenderBase2
{
    public override byte BlendChannel(byte backdrop, byte source, byte alpha, byte backdropAlpha, byte sourceAlpha)
    {
        // Both channels are scaled to 0–1 so the curves below work on fractions; alpha values are
        // not used until ComposeResult.
        float backdropValue = backdrop / 255f;
        float sourceValue = source / 255f;
        if (sourceValue <= 0.5)
        {
            // For a source at or below half, the backdrop is darkened by a term that peaks at
            // mid-grey. For example, backdrop 128 and source 64 give b≈0.502 and s≈0.251, so 0.502
            // − 0.498 × 0.25 ≈ 0.377, which becomes 96.
            source = Convert.ToByte((backdropValue - (1f - 2f * sourceValue) * backdropValue * (1f - backdropValue)) * 255f);
        }
        else
        {
            double curve;
            if (backdropValue <= 0.25)
            {
                // For dark backdrops (up to 0.25) a cubic stands in for the square root. With
                // backdrop 51 (b=0.2), ((3.2 − 12) × 0.2 + 4) × 0.2 = 0.448.
                curve = ((16f * backdropValue - 12d) * backdropValue + 4d) * backdropValue;
            }
            else
            {
                curve = Math.Sqrt(backdropValue);
            }
            // Moves the backdrop toward the curve in proportion to how far the source is above
            // half. With backdrop 51 and source 255, 0.2 + 1 × (0.448 − 0.2) = 0.448, which
            // becomes 114.
            source = Convert.ToByte((backdropValue + (2d * sourceValue - 1d) * (curve - backdropValue)) * 255d);
        }
        // The blended value replaces source, and ComposeResult mixes it with the backdrop using
        // the three alpha values.
        return ComposeResult(backdrop, source, backdropAlpha, sourceAlpha, alpha);
    }
}

internal class EntityAppearance : IContentSource
{
    private object tag;

    private bool isSelected;

    private int order;

    internal List<DelegateInvoker2> records;

    private ElementHandler2 elementHandler;

    /// <summary>
    /// Defaults are a default line weight, white, and visible; order, tag, selection and handler
    /// start at their zero or null values.
    /// </summary>
    private PhotometricType lineWeight = PhotometricType.Default;

    private ZenviNor.Color color = ZenviNor.Color.White;

    private bool isVisible = true;

    public EntityAppearance()
    {
    }

    public PhotometricType GetLineWeight()
    {
        return lineWeight;
    }

    public void SetLineWeight(PhotometricType value)
    {
        lineWeight = value;
    }

    public ZenviNor.Color GetColor()
    {
        return color;
    }

    public void SetColor(ZenviNor.Color value)
    {
        color = value;
    }

    public bool IsVisible()
    {
        return isVisible;
    }

    public void SetVisible(bool value)
    {
        isVisible = value;
    }

    /// <summary>
    /// The records list stays null until the first call, so readers of the internal field must
    /// handle null. Each call appends one invoker built from the factory and its arguments.
    /// </summary>
    public void AddRecord(ArrayFactory factory, object[] arguments)
    {
        if (records == null)
        {
            records = new List<DelegateInvoker2>();
        }
        records.Add(new DelegateInvoker2(factory, arguments));
    }

    public int GetOrder()
    {
        return order;
    }

    public void SetOrder(int value)
    {
        order = value;
    }

    internal object GetTag()
    {
        return tag;
    }

    internal void SetTag(object value)
    {
        tag = value;
    }

    internal bool IsSelected()
    {
        return isSelected;
    }

    internal void SetSelected(bool value)
    {
        isSelected = value;
    }

    /// <summary>
    /// GetState reads the same field that SetLayer writes.
    /// </summary>
    public ElementHandler2 GetState()
    {
        return elementHandler;
    }

    public void SetLayer(ElementHandler2 value)
    {
        elementHandler = value;
    }
}
