/*
 * Base for a family of steppers that all share index 7, each supplying a label and a numeric
 * value. TryStep accepts only input whose character code equals that index, then returns the
 * registered entity whose value matches the numeric argument. GetAll builds the candidate list
 * fresh on every call, in a fixed order that decides which entity wins when several match.
 * CreateDefault returns a new LargeFontDescriptor without doing any lookup.
 */
using System.Collections.Generic;

internal abstract class RegisteredEntity : StepperBase
{
    /// <summary>
    /// Each subclass supplies its own label text.
    /// </summary>
    internal abstract string GetLabel();

    /// <summary>
    /// All subclasses share this value, and TryStep compares the incoming character against it.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetIndex()
    {
        return 7;
    }

    /// <summary>
    /// Builds a new list of new instances on each call, so an entity returned by TryStep is a fresh
    /// object every time. Order matters, because TryStep returns the first entry whose value
    /// matches.
    /// </summary>
    private static IEnumerable<RegisteredEntity> GetAll()
    {
        return new List<RegisteredEntity>
        {
            new SmallScaleUnit(),
            new DefaultSizeProvider4(),
            new ConstantProvider2(),
            new FixedValueProvider(),
            new RoundedOffsetEntry(),
            new FixedValueDescriptor(),
            new FixedWeightRule(),
            new NamedScaleProvider(),
            new DefaultSizeProvider(),
            new FixedValueSource(),
            new NumericTokenTwo(),
            new DefaultFontSize(),
            new LargeWidthSetting(),
            new NamedWidthEntry(),
            new FormatVariantA(),
            new FixedValueEntry(),
            new FormatVariantB(),
            new NumericTokenOne(),
            new WideFontMetrics(),
            new OffsetCaptionStyle(),
            new LowercaseAGlyph(),
            new ScreenResolution(),
            new DetailLevelEntry(),
            new LongRecord(),
            new PlotSizeA(),
            new FixedSizeProfile(),
            new RotatedLabelStyle(),
            new DefaultScaleInfo(),
            new UnitNameEntry(),
            new ItemDescriptor(),
            new ConstantInfoProvider(),
            new LargeRecordKind(),
            new SmallRecordKind(),
            new DefaultDoubleUnit(),
            new FixedUnitOne(),
            new UppercaseNGlyph(),
            new ScaleLarge(),
            new DefaultMetricsProfile(),
            new ConstantValueSource(),
            new ScaleTypeA(),
            new MediumScaleUnit(),
            new StandardResolution(),
            new MajorMagnitude(),
            new SizeSeventyProvider(),
            new DoubleLiteralValue(),
            new MetadataDescriptor(),
            new DefaultWidthSetting(),
            new MediumMagnitude(),
            new FixedUnitThree(),
            new ExtraLargeFontDescriptor(),
            new ScaleTypeB(),
            new RefreshRateSetting(),
            new RoundedFactorEntry(),
            new DefaultSizeSetting(),
            new DetailScaleEntry(),
            new ConstantProvider(),
            new DefaultSizeProvider2(),
            new NarrowFontMetrics(),
            new MinorMagnitude(),
            new SecondaryRule(),
            new DefaultSettingProvider(),
            new DefaultValueProvider2(),
            new DefaultScaleProvider(),
            new LargeFontDescriptor(),
            new DefaultNodeTemplate(),
            new ScaleDescriptor2(),
            new Angle45Marker(),
            new FixedHeightDescriptor(),
            new DefaultDimensionProvider(),
            new SampleCommand(),
            new DefaultScaleOption(),
            new Angle39Marker(),
            new TypeProfileEntry(),
            new ThirtyFiveUnitType(),
            new ScaleLabelProvider(),
            new DefaultTextStyle(),
            new LargeUnit(),
            new NumberFormatEntry(),
            new DefaultWidthElement(),
            new DefaultSettingsProvider2(),
            new ScaleLabelEntry(),
            new ClipCommand(),
            new SizeTwentyFourOption(),
            new LengthUnitDescriptor(),
            new FixedUnitTwo(),
            new DefaultUnit(),
            new DefaultTemplate(),
            new TypeOptionEntry(),
            new SixteenUnitType(),
            new LineInfoEntry(),
            new NumericDescriptor(),
            new DefaultLargeFontStyle(),
            new ScaleDescriptor(),
            new PlotSizeB(),
            new Layout9Spec(),
            new SmallUnit(),
            new ShortCaptionStyle(),
            new Layout6Spec(),
            new ScaleSmall(),
            new SmallFontStyle(),
            new PhaseEntry(),
            new SizeZeroOption(),
            new UnitBaseline(),
            new SizeZeroOption()
        };
    }

    /// <summary>
    /// Returns a new instance on each call and does not consult GetAll.
    /// </summary>
    internal static RegisteredEntity CreateDefault()
    {
        return new LargeFontDescriptor();
    }

    /// <summary>
    /// Returns false, with obj left null, when inChar is not 7 or when no entity matches. For
    /// example, inArg 12.9 becomes 12 and matches the first listed entity whose value truncates to
    /// 12, such as 12.0 or 12.5; an inArg of -0.5 becomes 0.
    /// </summary>
    internal override bool TryStep(int inChar, double inArg, out StepperBase obj)
    {
        obj = null;
        if (inChar != GetIndex())
        {
            return false;
        }

        foreach (var instance in GetAll())
        {
            // Only the integer parts are compared, so fractional differences between the argument
            // and an entity's value are ignored.
            if ((int)inArg == (int)instance.GetValue())
            {
                obj = instance;
                return true;
            }
        }

        return false;
    }
}
