/*
 * Adapts one AnnotationRecord, together with a name, brush, font and enabled flag, to a chain of
 * layout interfaces by implementing them all itself. Each accessor that asks for a provider,
 * metrics source or host returns this object, and each list accessor returns a new one-element
 * list holding it. Anchor and alignment come from the record's page kinds, size comes from record
 * values scaled by the font size, and the foreground color comes from the brush. The text measure
 * is built once in the constructor and returned by every GetMeasureProvider call.
 */
using System.Collections.Generic;

internal sealed class ResourceContext : IPointsHolder, IAnchorProvider, IFeatureSource, IMetricsSource, ElementNode2, IElementSource, IHost
{
    private readonly string name;

    private readonly AnnotationRecord record;

    private readonly Brush2 brush;

    private readonly SizedFont font;

    private readonly bool enabled;

    private readonly ScaledTextMeasure measure;

    public ResourceContext(string name, AnnotationRecord record, Brush2 brush, SizedFont font, bool enabled)
    {
        this.name = name;
        this.record = record;
        this.brush = brush;
        this.font = font;
        this.enabled = enabled;
        // The record must not be null, because btpn is called on it at once and a null record
        // would throw NullReferenceException.
        measure = new ScaledTextMeasure(record.btpn());
    }

    IList<IFeatureSource> IPointsHolder.GetFeatureSources()
    {
        // A new list is allocated on each call, so a caller that changes it does not affect later
        // results.
        List<IFeatureSource> sources = new List<IFeatureSource>(1);
        sources.Add(this);
        return sources;
    }

    IAnchorProvider IPointsHolder.GetAnchorProvider()
    {
        return this;
    }

    ValidationResult IAnchorProvider.GetAnchor()
    {
        return ToValidationResult(record.btpk());
    }

    /// <summary>
    /// Left and Right swap to End and Start when btpr returns true, Center always gives Middle, and
    /// unknown kinds fall back to Start. For example, Right gives End when btpr is false and Start
    /// when it is true.
    /// </summary>
    private ValidationResult ToValidationResult(PageKind kind)
    {
        switch (kind)
        {
            case PageKind.Left:
                if (record.btpr())
                {
                    return ValidationResult.End;
                }
                return ValidationResult.Start;

            case PageKind.Center:
                return ValidationResult.Middle;

            case PageKind.Right:
                if (record.btpr())
                {
                    return ValidationResult.Start;
                }
                return ValidationResult.End;

            default:
                return ValidationResult.Start;
        }
    }

    IList<IElementSource> IFeatureSource.GetElementSources()
    {
        List<IElementSource> sources = new List<IElementSource>(1);
        sources.Add(this);
        return sources;
    }

    IMetricsSource IFeatureSource.GetMetrics()
    {
        return this;
    }

    Alignment2 IMetricsSource.GetAlignment()
    {
        return ToAlignment(record.btpj());
    }

    /// <summary>
    /// Unlike the anchor, alignment ignores btpr and reads a different page kind from btpj; unknown
    /// kinds fall back to Left.
    /// </summary>
    private static Alignment2 ToAlignment(PageKind kind)
    {
        switch (kind)
        {
            case PageKind.Left:
                return Alignment2.Left;

            case PageKind.Center:
                return Alignment2.Center;

            case PageKind.Right:
                return Alignment2.Right;

            default:
                return Alignment2.Left;
        }
    }

    double IMetricsSource.GetIndent()
    {
        return 0d;
    }

    double IMetricsSource.GetWidth()
    {
        // Width is the record value scaled by font size; for example, 3 with a font size of 12
        // gives 36.
        float width = record.btpl();
        return width * font.GetFontSize();
    }

    double IMetricsSource.GetHeight()
    {
        // Height applies an extra 0.81 factor, so a record value of 2 with a font size of 10 gives
        // 16.2.
        float height = record.btpm();
        return height * font.GetFontSize() * 0.81f;
    }

    /// <summary>
    /// Scale and offsets are fixed: a factor of 1 for scale and 0 for both offsets, whatever the
    /// record holds.
    /// </summary>
    IPointHandler IMetricsSource.GetScaleHandler()
    {
        return new ScaleTransformer(1d);
    }

    IPointHandler IMetricsSource.GetOffsetXHandler()
    {
        return new ScaleTransformer(0d);
    }

    IPointHandler IMetricsSource.GetOffsetYHandler()
    {
        return new ScaleTransformer(0d);
    }

    IHost IElementSource.GetElements()
    {
        return this;
    }

    string ElementNode2.GetName()
    {
        return name;
    }

    IMeasureProvider IHost.GetMeasureProvider()
    {
        return measure;
    }

    ArgbColor3 IHost.GetForeground()
    {
        // Only a brush that is a TargetHolder supplies its target color; any other brush,
        // including null, yields cffo.
        if ((object)brush is TargetHolder holder)
        {
            return holder.GetTarget();
        }
        return ArgbColor3.cffo;
    }

    ArgbColor3 IHost.GetBackground()
    {
        return ArgbColor3.Empty;
    }

    SizedFont IHost.Scale
    {
        get
        {
            return font;
        }
    }

    public bool IsEnabled()
    {
        return enabled;
    }
}
