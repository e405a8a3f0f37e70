/*
 * Holds chart-axis settings in an integer-keyed property bag, where an instance may link to one of
 * three shared template instances through a ParentLink. The public constructor picks the template
 * from a flag and the document, and the private chained constructor records the link and installs
 * fresh value objects. The static constructor builds the templates once. CloneOptions replaces the
 * bag and each object-valued property on a memberwise clone with the result of that property's own
 * method.
 */
using ZenbeMex;
using ZenbeMex.Drawing.Charts;

internal sealed class AxisOptions
{
    /// <summary>
    /// Chains to the copy constructor with the template chosen by SelectDefaults, so the new
    /// instance links to that shared template instead of starting from nothing.
    /// </summary>
    internal AxisOptions(DocumentBase d, bool e) : this(SelectDefaults(d, e))
    {
    }
    /// <summary>
    /// Called only from CreateDefaults; passing null means the template gets no parent link.
    /// </summary>
    private AxisOptions():this((AxisOptions)null)
    {
    }
    /// <summary>
    /// Initialised before any constructor body runs, so the chained constructor can fill it at
    /// once.
    /// </summary>
    private INodeCollection properties = new EmptyPropertyBag();
    /// <summary>
    /// Each instance creates its own objects under these five keys instead of reaching them through
    /// the template.
    /// </summary>
    private AxisOptions(AxisOptions d)
    {
        if (d != null)
        {
            properties.ajlu(new ParentLink(d));
        }

        properties.ajlu(23, new AttributeValue());
        properties.ajlu(31, new ChartAxis3());
        properties.ajlu(12, BoolOrDoubleValue.bzzr(1d));
        properties.ajlu(14, BoolOrDoubleValue.bzzr(0.5d));
        properties.ajlu(22, new AxisScaling());
    }
    /// <summary>
    /// The three templates are built once, before first use, and each is a separate CreateDefaults
    /// result with no parent.
    /// </summary>
    static AxisOptions()
    {
        defaultOptions = CreateDefaults();
        crossTickOptions = CreateCrossTickDefaults();
        noTickOptions = CreateNoTickDefaults();
    }
    /// <summary>
    /// MemberwiseClone leaves the clone sharing this instance's property bag, so the bag is
    /// replaced first. Each object-valued property is then read from this instance and set on the
    /// clone as the result of its own method. Optional gridlines, extensions, display unit and font
    /// settings are carried over only when they are present.
    /// </summary>
    internal AxisOptions CloneOptions()
    {
        var t0 = (AxisOptions)MemberwiseClone();
        t0.properties = properties.ajlx();
        var t1 = (AttributeValue)this.GetProperty(AxisPropertyKey.NumberFormat);
        t0.SetProperty(AxisPropertyKey.NumberFormat, t1.daot());
        var t2 = (ChartAxis3)this.GetProperty(AxisPropertyKey.AxisFormat);
        t0.SetProperty(AxisPropertyKey.AxisFormat, t2.caph());
        var t3 = (BoolOrDoubleValue)this.GetProperty(AxisPropertyKey.MajorUnit);
        t0.SetProperty(AxisPropertyKey.MajorUnit, t3.bzzq());
        var t4 = (BoolOrDoubleValue)this.GetProperty(AxisPropertyKey.MinorUnit);
        t0.SetProperty(AxisPropertyKey.MinorUnit, t4.bzzq());
        var t5 = (AxisScaling)this.GetProperty(AxisPropertyKey.Scaling);
        t0.SetProperty(AxisPropertyKey.Scaling, t5.fddb());
        var t6 = (SettingsHolder2)this.GetOptionalProperty(AxisPropertyKey.MajorGridlines);
        if (t6 != null)
        {
            t0.SetProperty(AxisPropertyKey.MajorGridlines, t6.Clone());
        }

        var t7 = (SettingsHolder2)this.GetOptionalProperty(AxisPropertyKey.MinorGridlines);
        if (t7 != null)
        {
            t0.SetProperty(AxisPropertyKey.MinorGridlines, t7.Clone());
        }

        this.CopyExtensions(AxisPropertyKey.Extensions, t0);
        this.CopyExtensions(AxisPropertyKey.TitleExtensions, t0);
        this.CopyExtensions(AxisPropertyKey.FormatExtensions, t0);
        var t8 = (AxisDisplayUnit)this.GetOptionalProperty(AxisPropertyKey.DisplayUnit);
        if (t8 != null)
        {
            t0.SetProperty(AxisPropertyKey.DisplayUnit, t8.fdcq());
        }

        var t9 = (ChartFontSettings)this.GetOptionalProperty(AxisPropertyKey.FontSettings);
        if (t9 != null)
        {
            t0.SetProperty(AxisPropertyKey.FontSettings, t9.emeq());
        }

        return t0;
    }
    /// <summary>
    /// Does nothing when the extension table at key d is absent.
    /// </summary>
    private void CopyExtensions(AxisPropertyKey d, AxisOptions e)
    {
        var t0 = (LookupTable2<Extension>)this.GetOptionalProperty(d);
        if (t0 != null)
        {
            e.SetProperty(d, PropertyHolderBase.CopyProperties(t0));
        }
    }
    /// <summary>
    /// Keys are the enum values cast to int. GetProperty reads through ajlu, while
    /// GetOptionalProperty uses ajlv, whose results callers such as CloneOptions check for null.
    /// </summary>
    internal object GetProperty(AxisPropertyKey d)
    {
        return properties.ajlu((int)d);
    }
    internal void SetProperty(AxisPropertyKey d, object e)
    {
        properties.ajlu((int)d, e);
    }
    internal object GetOptionalProperty(AxisPropertyKey d)
    {
        return properties.ajlv((int)d);
    }
    internal bool HasProperty(AxisPropertyKey d)
    {
        return properties.ajlw((int)d);
    }
    /// <summary>
    /// The flag is checked first, then the document test. For example, e false with
    /// DictionaryHelper.czut(d) false gives the cross-tick template, and e false with czut true
    /// gives the plain defaults.
    /// </summary>
    private static AxisOptions SelectDefaults(DocumentBase d, bool e)
    {
        if (e)
        {
            return noTickOptions;
        }

        if (!DictionaryHelper.czut(d))
        {
            return crossTickOptions;
        }

        return defaultOptions;
    }
    /// <summary>
    /// Shared by every instance the public constructor creates with the matching choice.
    /// </summary>
    private static readonly AxisOptions defaultOptions;
    private static readonly AxisOptions crossTickOptions;
    private static readonly AxisOptions noTickOptions;
    /// <summary>
    /// Sets major ticks outside, minor ticks none, labels next to the axis, label offset 100, and
    /// label and tick spacing 1 with label spacing marked automatic; the other settings are zero,
    /// false or automatic.
    /// </summary>
    private static AxisOptions CreateDefaults()
    {
        var t0 = new AxisOptions();
        t0.SetProperty(AxisPropertyKey.AxisId, 0);
        t0.SetProperty(AxisPropertyKey.ReverseOrder, false);
        t0.SetProperty(AxisPropertyKey.Hidden, false);
        t0.SetProperty(AxisPropertyKey.CategoryType, default(AxisKind));
        t0.SetProperty(AxisPropertyKey.BaseTimeUnit, AxisTimeUnit.Automatic);
        t0.SetProperty(AxisPropertyKey.Crosses, AxisCrosses.Automatic);
        t0.SetProperty(AxisPropertyKey.CrossesAt, 0d);
        t0.SetProperty(AxisPropertyKey.CrossAxisId, 0);
        t0.SetProperty(AxisPropertyKey.AutoMode, default(Toggle));
        t0.SetProperty(AxisPropertyKey.Reserved, default(ReservedKind));
        t0.SetProperty(AxisPropertyKey.TickLabelOffset, 100);
        t0.SetProperty(AxisPropertyKey.MajorUnitScale, AxisTimeUnit.Automatic);
        t0.SetProperty(AxisPropertyKey.MinorUnitScale, AxisTimeUnit.Automatic);
        t0.SetProperty(AxisPropertyKey.MajorTickMark, AxisTickMark.Outside);
        t0.SetProperty(AxisPropertyKey.MinorTickMark, AxisTickMark.None);
        t0.SetProperty(AxisPropertyKey.NoMultiLevelLabels, false);
        t0.SetProperty(AxisPropertyKey.TickLabelPosition, AxisTickLabelPosition.NextToAxis);
        t0.SetProperty(AxisPropertyKey.TickLabelSpacing, 1);
        t0.SetProperty(AxisPropertyKey.TickLabelSpacingIsAuto, true);
        t0.SetProperty(AxisPropertyKey.TickMarkSpacing, 1);
        t0.SetProperty(AxisPropertyKey.AutoDate, false);
        return t0;
    }
    /// <summary>
    /// Same as the defaults, except that both tick marks cross the axis.
    /// </summary>
    private static AxisOptions CreateCrossTickDefaults()
    {
        var t0 = CreateDefaults();
        t0.SetProperty(AxisPropertyKey.MajorTickMark, AxisTickMark.Cross);
        t0.SetProperty(AxisPropertyKey.MinorTickMark, AxisTickMark.Cross);
        return t0;
    }
    /// <summary>
    /// Same as the defaults, except that neither tick mark is drawn.
    /// </summary>
    private static AxisOptions CreateNoTickDefaults()
    {
        var t0 = CreateDefaults();
        t0.SetProperty(AxisPropertyKey.MajorTickMark, AxisTickMark.None);
        t0.SetProperty(AxisPropertyKey.MinorTickMark, AxisTickMark.None);
        return t0;
    }
    /// <summary>
    /// Holds the template this instance was created from; it is stored in the property bag through
    /// the one-argument ajlu overload.
    /// </summary>
    private sealed class ParentLink : ISnapshotable
    {
        private AxisOptions owner;
        internal ParentLink(AxisOptions d)
        {
            owner = d;
        }
    }
}
