/*
 * Maps CSS value types to string converters and hands out the converter for a requested type.
 * Get<T> is the entry point: it asks GetHandlers for the shared dictionary, indexes it by
 * typeof(T) and casts the found IStringConverter to EnumConverterContract<T>. GetHandlers builds
 * the dictionary on the first call under a lock, using double-checked null tests, and later calls
 * return that same instance. Each registered type maps to one converter object created during that
 * first build, so all callers share it. The table is fixed in code, so supporting another type
 * means adding an entry to the initializer.
 */
using System;

/// <summary>
/// Provides access to serialization mappers collection.
/// </summary>
internal static class TypeHandlerRegistry
{
    /// <summary>
    /// Null until the first GetHandlers call completes, then holds the one dictionary for the rest
    /// of the program's run; nothing shown replaces, clears or adds to it afterwards. Keys are
    /// compared as Type objects, so lookups match only the exact registered type. A base type, an
    /// underlying integral type or a nullable wrapper of a registered key finds nothing.
    /// </summary>
    private static System.Collections.Generic.Dictionary<System.Type, IStringConverter> handlers;

    /// <summary>
    /// Guards only the creation of handlers. It is private and readonly, so no other code can lock
    /// on it or swap it. It is not taken again once the dictionary exists, because the outer null
    /// test skips the lock.
    /// </summary>
    private static readonly object syncRoot = new object();

    /// <summary>
    /// Resolves the serialization mapper of the specified CSS value type.
    /// </summary>
    internal static EnumConverterContract<T> Get<T>()
        where T : struct
    {
        // The struct constraint keeps reference types and Nullable<T> out, so a nullable CSS value
        // type cannot be requested even when its underlying type is registered. typeof(T) is
        // resolved for each closed generic type, so Get<Display>() looks up exactly the Display
        // key.
        var type = typeof(T);
        // Two failures can reach the caller here. If typeof(T) has no entry, the dictionary
        // indexer throws KeyNotFoundException; if the registered converter is not an
        // EnumConverterContract<T>, the cast throws InvalidCastException. For example,
        // Get<Display>() finds the DisplayTypeConverter instance from the table and returns it
        // typed as EnumConverterContract<Display>, provided that class is such a contract. Because
        // the value is first cast to object, the type check happens entirely at run time rather
        // than being checked by the compiler.
        return ((EnumConverterContract<T>)(object)(GetHandlers())[type]);
    }

    /// <summary>
    /// Lazily builds the type-to-converter table once and returns it. Callers get the shared
    /// dictionary itself, not a copy, so adding or removing entries through it would change what
    /// every later Get&lt;T&gt; sees.
    /// </summary>
    private static System.Collections.Generic.Dictionary<System.Type, IStringConverter> GetHandlers()
    {
        // Fast path: once the field is set, calls return without taking the lock, so steady-state
        // lookups cost one null test plus the dictionary read.
        if (handlers == null)
        {
            // Two threads can both see null above; the lock lets only one of them build the table
            // at a time.
            lock (syncRoot)
            {
                // Re-tested inside the lock because a thread that waited here may find the table
                // already built by the thread that held the lock first. Without this check, it
                // would build and assign a second dictionary, replacing the first one along with
                // its converter instances.
                if (handlers == null)
                {
                    // The collection initializer adds every entry to a temporary dictionary and
                    // assigns the field only after the last Add, so the field goes from null
                    // straight to a full table. Add throws ArgumentException on a repeated key, so
                    // listing one type twice makes this block throw. The field then stays null,
                    // the exception reaches the caller of Get<T>, and each later call repeats the
                    // build and throws again. Every value must implement IStringConverter to
                    // compile; for Get<T> to succeed, it must also be an EnumConverterContract<T>
                    // for its key type.
                    handlers = new System.Collections.Generic.Dictionary<System.Type, IStringConverter>
                    {
                        { typeof(Aspose.Css.Model.Type.AbsoluteFontSize), new AbsoluteFontSizeConverter() },
                        { typeof(Aspose.Css.Model.Type.Azimuth), new AzimuthConverter() },
                        { typeof(Aspose.Css.Model.Type.AttachmentType), new AttachmentTypeSerializer() },
                        { typeof(Aspose.Css.Model.Type.BackgroundPositionType), new BackgroundPositionTypeConverter() },
                        { typeof(Aspose.Css.Model.Type.BorderCollapse), new BorderCollapseConverter() },
                        { typeof(Aspose.Css.Model.Type.BorderStyle), new BorderStyleConverter() },
                        { typeof(Aspose.Css.Model.Type.CaptionSide), new CaptionSideConverter() },
                        { typeof(Aspose.Css.Model.Type.ClearType), new ClearTypeConverter() },
                        { typeof(Aspose.Css.Model.Type.Direction), new DirectionConverter() },
                        { typeof(Aspose.Css.Model.Type.EmptyCells), new EmptyCellsConverter() },
                        { typeof(Aspose.Css.Model.Type.FloatType), new FloatTypeConverter() },
                        { typeof(Aspose.Css.Model.Type.FontStyle), new FontStyleConverter() },
                        { typeof(Aspose.Css.Model.Type.ListStylePosition), new ListStylePositionConverter() },
                        { typeof(Aspose.Css.Model.Type.Overflow), new OverflowConverter() },
                        { typeof(Aspose.Css.Model.Type.PageBreak), new PageBreakSerializer() },
                        { typeof(Aspose.Css.Model.Type.PositionType), new PositionTypeConverter() },
                        { typeof(Aspose.Css.Model.Type.TableLayout), new TableLayoutConverter() },
                        { typeof(Aspose.Css.Model.Type.TextAlign), new TextAlignConverter() },
                        { typeof(Aspose.Css.Model.Type.TextTransform), new TextTransformConverter() },
                        { typeof(Aspose.Css.Model.Type.Visibility), new VisibilityConverter() },
                        { typeof(Aspose.Css.Model.Type.CssUnitType), new CssUnitTypeConverter() },
                        { typeof(Aspose.Css.Model.Type.RepeatType), new RepeatTypeConverter() },
                        { typeof(Aspose.Css.Model.Type.CursorType), new CursorTypeConverter() },
                        { typeof(Aspose.Css.Model.Type.Display), new DisplayTypeConverter() },
                        { typeof(Aspose.Css.Model.Type.RelativeFontSize), new RelativeFontSizeConverter() },
                        { typeof(Aspose.Css.Model.Type.FontVariant), new FontVariantConverter() },
                        { typeof(Aspose.Css.Model.Type.FontWeight), new FontWeightConverter() },
                        { typeof(Aspose.Css.Model.Type.ReferToSystemFont), new ReferToSystemFontConverter() },
                        { typeof(Aspose.Css.Model.Type.ListStyleType), new ListStyleTypeConverter() },
                        { typeof(Aspose.Css.Model.Type.TextDecoration), new TextDecorationConverter() },
                        { typeof(Aspose.Css.Model.Type.UnicodeBidi), new UnicodeBidiConverter() },
                        { typeof(Aspose.Css.Model.Type.VerticalAlign), new VerticalAlignConverter() },
                        { typeof(Aspose.Css.Model.Type.WhiteSpace), new WhiteSpaceConverter() },
                        { typeof(Aspose.Css.Model.Type.MediaType), new MediaTypeConverter() },
                        { typeof(Aspose.Css.Model.Type.Elevation), new ElevationConverter() },
                        { typeof(Aspose.Css.Model.Type.Pitch), new PitchConverter() },
                        { typeof(CssUrlReader.UrlAttributeType), new UrlAttributeTypeConverter() },
                        { typeof(Aspose.Css.Model.Type.SpeakHeader), new SpeakHeaderConverter() },
                        { typeof(Aspose.Css.Model.Type.SpeakNumeral), new SpeakNumeralConverter() },
                        { typeof(Aspose.Css.Model.Type.SpeakPunctuation), new SpeakPunctuationConverter() },
                        { typeof(Aspose.Css.Model.Type.Speak), new SpeakTypeConverter() },
                        { typeof(Aspose.Css.Model.Type.SpeechRate), new SpeechRateConverter() },
                        { typeof(Aspose.Css.Model.Type.Volume), new VolumeConverter() },
                        { typeof(Aspose.Css.Model.Type.GenericVoice), new GenericVoiceSerializer() },
                        { typeof(Aspose.Css.Model.Type.BorderWidth), new BorderWidthConverter() },
                        { typeof(Aspose.Css.Model.PseudoElementType), new PseudoElementTypeConverter() },
                        { typeof(Aspose.Css.Model.Type.TextDecorationStyle), new TextDecorationStyleConverter() },
                        { typeof(Aspose.Css.Model.Type.TextDecorationSkip), new TextDecorationSkipConverter() },
                        { typeof(Aspose.Css.Model.Type.TextEmphasisPosition), new TextEmphasisPositionConverter() },
                        { typeof(Aspose.Css.Model.Type.TextEmphasisStyle), new TextEmphasisStyleConverter() },
                        { typeof(Aspose.Css.Model.Type.HangingPunctuation), new HangingPunctuationConverter() },
                        { typeof(Aspose.Css.Model.Type.OverflowWrap), new OverflowWrapConverter() },
                        { typeof(Aspose.Css.Model.Type.Hyphens), new HyphensConverter() },
                        { typeof(Aspose.Css.Model.Type.LineBreak), new LineBreakConverter() },
                        { typeof(Aspose.Css.Model.Type.TextAlignLast), new TextAlignLastConverter() },
                        { typeof(Aspose.Css.Model.Type.TextJustify), new TextJustifyConverter() },
                        { typeof(Aspose.Css.Model.Type.TextSpaceCollapse), new TextSpaceCollapseConverter() },
                        { typeof(Aspose.Css.Model.Type.TextUnderlinePosition), new TextUnderlinePositionConverter() },
                        { typeof(Aspose.Css.Model.Type.WordBreak), new WordBreakConverter() },
                        { typeof(Aspose.Css.Model.Type.WritingMode), new WritingModeConverter() },
                        { typeof(Aspose.Css.Model.Type.TextOrientation), new TextOrientationConverter() },
                        { typeof(Aspose.Css.Model.Type.TextCombineHorizontalType), new TextCombineConverter() },
                        { typeof(Aspose.Css.Model.Type.TextCombineMode), new TextCombineModeConverter() },
                        { typeof(Aspose.Css.Model.Type.Box), new BoxKeywordConverter() },
                        { typeof(Aspose.Css.Model.Type.BorderImageRepeat), new BorderImageRepeatConverter() },
                        { typeof(Aspose.Css.Model.Type.OverflowStyle), new OverflowStyleSerializer() },
                        { typeof(Aspose.Css.Model.Type.GridAlign), new GridAlignConverter() },
                        { typeof(Aspose.Css.Model.Type.GridFlow), new GridFlowConverter() },
                        { typeof(Aspose.Css.Model.Type.MarqueeDirection), new MarqueeDirectionConverter() },
                        { typeof(Aspose.Css.Model.Type.MarqueeSpeed), new MarqueeSpeedConverter() },
                        { typeof(Aspose.Css.Model.Type.MarqueeStyle), new MarqueeStyleConverter() },
                        { typeof(Aspose.Css.Model.Type.AnimationDirection), new AnimationDirectionConverter() },
                        { typeof(Aspose.Css.Model.Type.TimingFunction), new TimingFunctionConverter() },
                        { typeof(Aspose.Css.Model.Type.AnimationFillMode), new AnimationFillModeConverter() },
                        { typeof(Aspose.Css.Model.Type.AnimationPlayState), new AnimationPlayStateConverter() },
                        { typeof(Aspose.Css.Common.Orientation), new OrientationConverter2() },
                        { typeof(Aspose.Css.Common.TvScan), new TvScanKeywordConverter() },
                        { typeof(Aspose.Css.Model.Type.Marks), new MarksConverter() },
                        { typeof(Aspose.Css.Model.Type.BookmarkState), new BookmarkStateConverter() },
                        { typeof(Aspose.Css.Model.Type.BackfaceVisibility), new BackfaceVisibilityConverter() },
                        { typeof(Aspose.Css.Model.Type.Align), new AlignConverter() },
                        { typeof(Aspose.Css.Model.Type.TransformStyle), new TransformStyleConverter() },
                        { typeof(Aspose.Css.Model.Type.BoxSizing), new BoxSizingConverter() },
                        { typeof(Aspose.Css.Model.Type.FlexDirection), new FlexDirectionConverter() },
                        { typeof(Aspose.Css.Model.Type.FlexWrap), new FlexWrapConverter() },
                        { typeof(Aspose.Css.Model.Type.JustifyContent), new JustifyContentStringConverter() },
                        { typeof(Aspose.Css.Model.Type.AlignContent), new AlignContentConverter() },
                        { typeof(Aspose.Css.Model.Type.AlignItems), new AlignItemsConverter() },
                        { typeof(Aspose.Css.Model.Type.Fit), new FitConverter() },
                        { typeof(Aspose.Css.Model.Type.PagePolicy), new PagePolicyConverter() },
                        { typeof(Aspose.Css.Model.Type.RubyAlign), new RubyAlignConverter() },
                        { typeof(Aspose.Css.Model.Type.RubyOverhang), new RubyOverhangConverter() },
                        { typeof(Aspose.Css.Model.Type.RubyPosition), new RubyPositionConverter() },
                        { typeof(Aspose.Css.Model.Type.ObjectFit), new ObjectFitConverter() },
                        { typeof(Aspose.Css.Model.Type.ColumnSpan), new ColumnSpanConverter() },
                        { typeof(Aspose.Css.Model.Type.ColumnFill), new ColumnFillConverter() },
                        { typeof(Aspose.Css.Model.Type.DominantBaseline), new DominantBaselineConverter() },
                        { typeof(Aspose.Css.Model.Type.LineStackingStrategy), new LineStackingStrategyConverter() },
                        { typeof(Aspose.Css.Model.Type.LineStackingRuby), new LineStackingRubyConverter() },
                        { typeof(Aspose.Css.Model.Type.LineStackingShift), new LineStackingShiftConverter() },
                        { typeof(Aspose.Css.Model.Type.AlignmentBaseline), new AlignmentBaselineConverter() },
                        { typeof(Aspose.Css.Model.Type.BaselineShift), new BaselineShiftConverter() },
                        { typeof(Aspose.Css.Model.Type.AlignmentAdjust), new AlignmentAdjustCodec() },
                        { typeof(Aspose.Css.Model.Type.Rest), new RestTypeNameMap() },
                        { typeof(Aspose.Css.Model.Type.SpeakAs), new SpeakAsConverter() },
                        { typeof(Aspose.Css.Model.Type.DropInitialAfterAdjust), new DropInitialAfterAdjustConverter() },
                        { typeof(Aspose.Css.Model.Type.DropInitialBeforeAdjust), new DropInitialBeforeAdjustConverter() },
                        { typeof(Aspose.Css.Model.Type.FontStretch), new FontStretchConverter() },
                        { typeof(Aspose.Css.Model.Type.FontVariantAlternates), new FontVariantAlternatesConverter() },
                        { typeof(Aspose.Css.Model.Type.MarginBox), new MarginBoxConverter() },
                        { typeof(Aspose.Css.Model.Type.FontVariantCaps), new FontVariantCapsConverter() },
                        { typeof(Aspose.Css.Model.Type.FontVariantEastAsian), new FontVariantEastAsianSerializer() },
                        { typeof(Aspose.Css.Model.Type.FontVariantLigatures), new LigaturesConverter() },
                        { typeof(Aspose.Css.Model.Type.FontVariantNumeric), new FontVariantNumericConverter() },
                        { typeof(Aspose.Css.Model.Type.FontVariantPosition), new FontVariantPositionSerializer() },
                        { typeof(Aspose.Css.Model.Type.PageSize), new PageSizeConverter() },
                        { typeof(Aspose.Css.Model.Type.PageOrientation), new PageOrientationConverter() },
                        { typeof(CounterStyleDefinition.CounterStyleType), new CounterStyleTypeConverter() },
                        { typeof(Aspose.Css.Model.Type.WordWrap), new WordWrapConverter() },
                        { typeof(Aspose.Css.Model.Type.Break), new BreakValueConverter() },
                        { typeof(Aspose.Css.Model.Type.VoiceBalance), new VoiceBalanceConverter() },
                        { typeof(Aspose.Css.Model.Type.TextHeight), new TextHeightConverter() },
                        { typeof(Aspose.Css.Model.Type.TargetPosition), new TargetPositionConverter() },
                        { typeof(Aspose.Css.Model.Type.TargetNew), new TargetNewConverter() },
                        { typeof(Aspose.Css.Model.Type.TargetName), new TargetNameConverter() },
                        { typeof(Aspose.Css.Model.Type.ImeMode), new ImeModeConverter() },
                        { typeof(Aspose.Css.Model.Type.Resize), new ResizeConverter() }
                    };
                }
            }
        }

        // Returns the same instance on every call after the first successful build.
        return handlers;
    }
}
