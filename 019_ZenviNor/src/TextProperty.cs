/// <summary>
/// Property enumerators.
/// </summary>
[StringValue]
internal enum TextProperty
{
    /// <summary>
    /// Font
    /// </summary>
    Font,

    /// <summary>
    /// FontSize
    /// </summary>
    FontSize,

    /// <summary>
    /// FauxBold
    /// </summary>
    FauxBold,

    /// <summary>
    /// FauxItalic
    /// </summary>
    FauxItalic,

    /// <summary>
    /// AutoLeading
    /// </summary>
    AutoLeading,

    /// <summary>
    /// Leading
    /// </summary>
    Leading,

    /// <summary>
    /// HorizontalScale
    /// </summary>
    HorizontalScale,

    /// <summary>
    /// VerticalScale
    /// </summary>
    VerticalScale,

    /// <summary>
    /// Tracking
    /// </summary>
    Tracking,

    /// <summary>
    /// BaselineShift
    /// </summary>
    BaselineShift,

    /// <summary>
    /// CharacterRotation
    /// </summary>
    CharacterRotation,

    /// <summary>
    /// AutoKern
    /// </summary>
    AutoKern,

    /// <summary>
    /// FontCaps
    /// </summary>
    FontCaps,

    /// <summary>
    /// FontBaseline
    /// </summary>
    FontBaseline,

    /// <summary>
    /// FontOTPosition
    /// </summary>
    FontOTPosition,

    /// <summary>
    /// StrikethroughPosition
    /// </summary>
    StrikethroughPosition,

    /// <summary>
    /// UnderlinePosition
    /// </summary>
    UnderlinePosition,

    /// <summary>
    /// UnderlineOffset
    /// </summary>
    UnderlineOffset,

    /// <summary>
    /// Ligatures
    /// </summary>
    Ligatures,

    /// <summary>
    /// DiscretionaryLigatures
    /// </summary>
    DiscretionaryLigatures,

    /// <summary>
    /// ContextualLigatures
    /// </summary>
    ContextualLigatures,

    /// <summary>
    /// AlternateLigatures
    /// </summary>
    AlternateLigatures,

    /// <summary>
    /// OldStyle
    /// </summary>
    OldStyle,

    /// <summary>
    /// Fractions
    /// </summary>
    Fractions,

    /// <summary>
    /// Ordinals
    /// </summary>
    Ordinals,

    /// <summary>
    /// Swash
    /// </summary>
    Swash,

    /// <summary>
    /// Titling
    /// </summary>
    Titling,

    /// <summary>
    /// ConnectionForms
    /// </summary>
    ConnectionForms,

    /// <summary>
    /// StylisticAlternates
    /// </summary>
    StylisticAlternates,

    /// <summary>
    /// Ornaments
    /// </summary>
    Ornaments,

    /// <summary>
    /// FigureStyle
    /// </summary>
    FigureStyle,

    /// <summary>
    /// ProportionalMetrics
    /// </summary>
    ProportionalMetrics,

    /// <summary>
    /// Kana
    /// </summary>
    Kana,

    /// <summary>
    /// Italics
    /// </summary>
    Italics,

    /// <summary>
    /// Ruby
    /// </summary>
    Ruby,

    /// <summary>
    /// BaselineDirection
    /// </summary>
    BaselineDirection,

    /// <summary>
    /// Tsume
    /// </summary>
    Tsume,

    /// <summary>
    /// StyleRunAlignment
    /// </summary>
    StyleRunAlignment,

    /// <summary>
    /// Language
    /// </summary>
    Language,

    /// <summary>
    /// JapaneseAlternateFeature
    /// </summary>
    JapaneseAlternateFeature,

    /// <summary>
    /// EnableWariChu
    /// </summary>
    EnableWariChu,

    /// <summary>
    /// WariChuLineCount
    /// </summary>
    WariChuLineCount,

    /// <summary>
    /// WariChuLineGap
    /// </summary>
    WariChuLineGap,

    /// <summary>
    /// WariChuSubLineAmount
    /// </summary>
    WariChuSubLineAmount,

    /// <summary>
    /// WariChuWidowAmount
    /// </summary>
    WariChuWidowAmount,

    /// <summary>
    /// WariChuOrphanAmount
    /// </summary>
    WariChuOrphanAmount,

    /// <summary>
    /// WariChuJustification
    /// </summary>
    WariChuJustification,

    /// <summary>
    /// TCYUpDownAdjustment
    /// </summary>
    TCYUpDownAdjustment,

    /// <summary>
    /// TCYLeftRightAdjustment
    /// </summary>
    TCYLeftRightAdjustment,

    /// <summary>
    /// LeftAki
    /// </summary>
    LeftAki,

    /// <summary>
    /// RightAki
    /// </summary>
    RightAki,

    /// <summary>
    /// JiDori
    /// </summary>
    JiDori,

    /// <summary>
    /// NoBreak
    /// </summary>
    NoBreak,

    /// <summary>
    /// FillColor
    /// </summary>
    FillColor,

    /// <summary>
    /// StrokeColor
    /// </summary>
    StrokeColor,

    /// <summary>
    /// Blend
    /// </summary>
    Blend,

    /// <summary>
    /// FillFlag
    /// </summary>
    FillFlag,

    /// <summary>
    /// StrokeFlag
    /// </summary>
    StrokeFlag,

    /// <summary>
    /// FillFirst
    /// </summary>
    FillFirst,

    /// <summary>
    /// FillOverPrint
    /// </summary>
    FillOverPrint,

    /// <summary>
    /// StrokeOverPrint
    /// </summary>
    StrokeOverPrint,

    /// <summary>
    /// LineCap
    /// </summary>
    LineCap,

    /// <summary>
    /// LineJoin
    /// </summary>
    LineJoin,

    /// <summary>
    /// LineWidth
    /// </summary>
    LineWidth,

    /// <summary>
    /// MiterLimit
    /// </summary>
    MiterLimit,

    /// <summary>
    /// LineDashOffset
    /// </summary>
    LineDashOffset,

    /// <summary>
    /// LineDashArray
    /// </summary>
    LineDashArray,

    /// <summary>
    /// Type1EncodingNames
    /// </summary>
    Type1EncodingNames,

    /// <summary>
    /// Kashidas
    /// </summary>
    Kashidas,

    /// <summary>
    /// DirOverride
    /// </summary>
    DirOverride,

    /// <summary>
    /// DigitSet
    /// </summary>
    DigitSet,

    /// <summary>
    /// DiacVPos
    /// </summary>
    DiacVPos,

    /// <summary>
    /// DiacXOffset
    /// </summary>
    DiacXOffset,

    /// <summary>
    /// DiacYOffset
    /// </summary>
    DiacYOffset,

    /// <summary>
    /// OverlapSwash
    /// </summary>
    OverlapSwash,

    /// <summary>
    /// JustificationAlternates
    /// </summary>
    JustificationAlternates,

    /// <summary>
    /// StretchedAlternates
    /// </summary>
    StretchedAlternates,
    /// <summary>
    /// These two follow StretchedAlternates implicitly, taking 85 and 86.
    /// </summary>
    FillVisibleFlag,
    StrokeVisibleFlag,
    /// <summary>
    /// Pinned to 88, which leaves 87 unused; adding a member before this line shifts the implicit
    /// values above but not this one.
    /// </summary>
    HindiNumbers = 88
}
