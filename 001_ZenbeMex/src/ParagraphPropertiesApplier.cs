/*
 * Fills a paragraph format from imported properties through two entry points. The
 * ConversionOptions2 overload sets Bidi from the options' boundary when one is given, sets borders
 * through the injected factory, and then resolves direction with that Bidi value. The PropertyBag5
 * overload uses the factory-less border helper and passes false for bidi. Both then run the shared
 * keyed steps, apply shading and call the subclass hook. Each keyed step reads one property
 * through GetProperty and leaves the format untouched when the key is missing or the value has the
 * wrong kind.
 */
using System;

/// <summary>
/// Base for applying imported paragraph properties to an ZenbeMex ParagraphFormat; subclasses
/// supply the remaining properties, which are always applied last so they can override what the
/// shared steps set.
/// </summary>
internal abstract class ParagraphPropertiesApplier
{
    protected abstract void ApplyRemainingProperties(ZenbeMex.ParagraphFormat p0, ConversionOptions2 p1);
    protected abstract void ApplyRemainingProperties(ZenbeMex.ParagraphFormat p0, PropertyBag5 p1);
    protected ParagraphPropertiesApplier(BorderFactory factory)
    {
        borderFactory = factory;
    }
    internal void ApplyParagraph(ZenbeMex.ParagraphFormat format, ConversionOptions2 options)
    {
        // When the boundary is Unspecified, the format keeps its current Bidi value, and the
        // direction step below uses that value.
        if (options.eupf().csbg != Boundary.Unspecified)
        {
            format.Bidi = options.eupf().csbg == Boundary.RightToLeft;
        }
        PropertyBag5 properties = options.euox();
        // Runs before ApplyProperties, whose ApplyBorders step then sets widths on the same
        // Borders entries.
        BorderHelper.SetParagraphBordersWith(properties, format, borderFactory);
        DirectionResolver.dbtt(properties, format.Bidi, format);
        ApplyProperties(format, properties);
        // In this overload, shading comes from options.eupj().ewmn() and not from the property
        // bag.
        ApplyShading(format, new FontFeatureSet(options.eupj().ewmn()));
        this.ApplyRemainingProperties(format, options);
    }
    internal void ApplyParagraph(ZenbeMex.ParagraphFormat format, PropertyBag5 properties)
    {
        BorderHelper.SetParagraphBorders(properties, format);
        DirectionResolver.dbtt(properties, false, format);
        ApplyProperties(format, properties);
        ApplyShading(format, new FontFeatureSet(properties));
        this.ApplyRemainingProperties(format, properties);
    }
    /// <summary>
    /// A missing key yields null, which every caller treats as leave unchanged. Otherwise the
    /// item's value goes through dosx().abbo().
    /// </summary>
    protected static ValueKind3 GetProperty(PropertyBag5 properties, string key)
    {
        PropertyItem2 item = properties[key];
        if (item == null)
        {
            return null;
        }
        return item.dosx().abbo();
    }
    /// <summary>
    /// ParagraphFormatReader runs last, after the individual steps, on the same format.
    /// </summary>
    private static void ApplyProperties(ZenbeMex.ParagraphFormat format, PropertyBag5 properties)
    {
        ParagraphPropertiesApplier.ApplyBorders(format, properties);
        ParagraphPropertiesApplier.ApplyKeepTogether(format, properties);
        ParagraphPropertiesApplier.ApplyPageBreakBefore(format, properties);
        ParagraphPropertiesApplier.ApplyKeepWithNext(format, properties);
        ParagraphPropertiesApplier.ApplyWidowControl(format, properties);
        ParagraphPropertiesApplier.ApplyOrphanControl(format, properties);
        ParagraphPropertiesApplier.ApplyStringProperty(format, properties);
        ParagraphPropertiesApplier.ApplyFirstLineIndent(format, properties);
        ParagraphPropertiesApplier.ApplyBaselineAlignment(format, properties);
        ParagraphPropertiesApplier.ApplyParagraphProperties(format, properties);
    }
    private static void ApplyBorders(ZenbeMex.ParagraphFormat format, PropertyBag5 properties)
    {
        ParagraphPropertiesApplier.ApplyBorderWidth(StringTable2.Lookup(-2076431879), ZenbeMex.BorderType.Top, format, properties);
        ParagraphPropertiesApplier.ApplyBorderWidth(StringTable2.Lookup(-2076441863), ZenbeMex.BorderType.Right, format, properties);
        ParagraphPropertiesApplier.ApplyBorderWidth(StringTable2.Lookup(-2076431914), ZenbeMex.BorderType.Bottom, format, properties);
        ParagraphPropertiesApplier.ApplyBorderWidth(StringTable2.Lookup(-2076441945), ZenbeMex.BorderType.Left, format, properties);
    }
    /// <summary>
    /// The width from bkhp is set through fcjp only when MathUtil.efpg does not match it against
    /// -Double.MaxValue.
    /// </summary>
    private static void ApplyBorderWidth(string key, ZenbeMex.BorderType borderType, ZenbeMex.ParagraphFormat format, PropertyBag5 properties)
    {
        ValueKind3 value = ParagraphPropertiesApplier.GetProperty(properties, key);
        if (value == null)
        {
            return;
        }
        double width = FontSizeCalculator.bkhp(value);
        if (!MathUtil.efpg(width, -1.7976931348623157E+308d))
        {
            format.Borders[borderType].fcjp(width);
        }
    }
    private static void ApplyKeepTogether(ZenbeMex.ParagraphFormat format, PropertyBag5 properties)
    {
        ValueKind3 value = ParagraphPropertiesApplier.GetProperty(properties, StringTable2.Lookup(-2076432361));
        if (value == null)
        {
            return;
        }
        // KeepTogether becomes true only when cjki matches the value against ValueKind3.cjdg. Any
        // other value clears it.
        format.KeepTogether = value.cjki(ValueKind3.cjdg);
    }
    private static void ApplyPageBreakBefore(ZenbeMex.ParagraphFormat format, PropertyBag5 properties)
    {
        ValueKind3 value = ParagraphPropertiesApplier.GetProperty(properties, StringTable2.Lookup(-2076431889));
        if (value == null)
        {
            return;
        }
        // Same pattern as KeepTogether, but matched against ValueKind3.cjdw.
        format.PageBreakBefore = value.cjki(ValueKind3.cjdw);
    }
    private static void ApplyKeepWithNext(ZenbeMex.ParagraphFormat format, PropertyBag5 properties)
    {
        ValueKind3 value = ParagraphPropertiesApplier.GetProperty(properties, StringTable2.Lookup(-2076936552));
        if (value == null)
        {
            return;
        }
        format.KeepWithNext = value.cjki(ValueKind3.cjdg);
    }
    private static void ApplyWidowControl(ZenbeMex.ParagraphFormat format, PropertyBag5 properties)
    {
        ValueKind3 value = ParagraphPropertiesApplier.GetProperty(properties, StringTable2.Lookup(-2076431964));
        if (value == null)
        {
            return;
        }
        // Non-numeric values are ignored. A number above zero enables the setting, for example 2
        // gives true, while 0 or a negative number gives false.
        if (value.cjkm() == ElementKind.Number)
        {
            format.WidowControl = value.ayve() > 0.0d;
        }
    }
    private static void ApplyOrphanControl(ZenbeMex.ParagraphFormat format, PropertyBag5 properties)
    {
        ValueKind3 value = ParagraphPropertiesApplier.GetProperty(properties, StringTable2.Lookup(-2076432255));
        if (value == null)
        {
            return;
        }
        if (value.cjkm() == ElementKind.Number)
        {
            format.WidowControl = value.ayve() > 0.0d;
        }
    }
    private static void ApplyStringProperty(ZenbeMex.ParagraphFormat format, PropertyBag5 properties)
    {
        ValueKind3 value = ParagraphPropertiesApplier.GetProperty(properties, StringTable2.Lookup(-2076430237));
        if (value == null)
        {
            return;
        }
        // Only string values are converted through bkhr and passed to fhgo.
        if (value.cjkm() == ElementKind.String)
        {
            format.fhgo(FontSizeCalculator.bkhr(((StringArgument)value).eocf()));
        }
    }
    private static void ApplyFirstLineIndent(ZenbeMex.ParagraphFormat format, PropertyBag5 properties)
    {
        // List items keep their indent untouched.
        if (format.IsListItem)
        {
            return;
        }
        double indent = properties.fbdz(StringTable2.Lookup(-2076432237));
        // When efpt reports the absolute value as unusable, a percentage of 612 is tried instead,
        // for example 10 percent gives 10 * 612 / 100 = 61.2.
        if (MathUtil.efpt(indent))
        {
            double percent = properties.fbee(StringTable2.Lookup(-2076432237));
            if (!MathUtil.efpt(percent))
            {
                indent = percent * 612.0d / 100.0d;
            }
        }
        if (!MathUtil.efpt(indent))
        {
            // The indent is round-tripped through dprs and dprt with a cast to short, so the
            // stored value is limited to what that 16-bit form can hold.
            indent = UnitConverter.dprt((int)(short)UnitConverter.dprs(indent));
            format.FirstLineIndent = indent;
        }
    }
    private static void ApplyShading(ZenbeMex.ParagraphFormat format, FontFeatureSet shading)
    {
        // The format's Shading is changed only when ctpz() reports something to apply.
        if (shading.ctpz())
        {
            shading.ctpz(format.Shading);
        }
    }
    private static void ApplyBaselineAlignment(ZenbeMex.ParagraphFormat format, PropertyBag5 properties)
    {
        ValueKind3 value = ParagraphPropertiesApplier.GetProperty(properties, StringTable2.Lookup(-2076432183));
        if (value == null)
        {
            return;
        }
        // Only string values are mapped to a baseline alignment through bkhs.
        if (value.cjkm() == ElementKind.String)
        {
            format.BaselineAlignment = FontSizeCalculator.bkhs(((StringArgument)value).eocf());
        }
    }
    private static void ApplyParagraphProperties(ZenbeMex.ParagraphFormat format, PropertyBag5 properties)
    {
        ParagraphFormatReader.ApplyParagraphProperties(properties, format);
    }
    /// <summary>
    /// Used only by the ConversionOptions2 overload, for paragraph borders.
    /// </summary>
    private readonly BorderFactory borderFactory;
}
