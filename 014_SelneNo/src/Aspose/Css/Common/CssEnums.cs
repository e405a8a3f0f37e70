/*
 * Enumerations that turn the keyword values of CSS properties, media features and pseudo selectors
 * into typed constants for the stylesheet model. They hold no logic. TextDecoration is the only
 * one with explicit values; every other enum here numbers its members from 0 in declaration order,
 * and its first member is what an unassigned field or default(T) yields. Moving, inserting or
 * removing a member therefore changes the integer of each later member, which matters wherever
 * these values are cast, stored or compared as numbers.
 */
namespace Aspose.Css.Common
{
    /// <summary>
    /// Portrait is 0 and Landscape is 1. PageOrientation puts Auto first, so only Landscape has the
    /// same integer in both enums, and a numeric cast from here turns Portrait (0) into Auto.
    /// </summary>
    internal enum Orientation
    {
        Portrait,
        Landscape,
    }

    internal enum TvScan
    {
        Progressive,
        Interlace,
    }
}

namespace Aspose.Css.Model
{
    /// <summary>
    /// Undefined is 0, so a field of this type that was never assigned reads as Undefined rather
    /// than as a real selector. Pseudo elements and names such as Hover and Left share one
    /// numbering, running up to Selection at 16.
    /// </summary>
    internal enum PseudoElementType
    {
        Undefined,
        FirstLine,
        FirstLetter,
        After,
        Before,
        Marker,
        First,
        Left,
        Right,
        Link,
        Visited,
        Focus,
        Active,
        Hover,
        Target,
        Default,
        Selection,
    }
}

namespace Aspose.Css.Model.Type
{
    /// <summary>
    /// The integer order follows keyword size, from XxSmall = 0 through Medium = 3 to XxxLarge = 7,
    /// so Medium compares less than Large (4).
    /// </summary>
    internal enum AbsoluteFontSize
    {
        XxSmall,
        XSmall,
        Small,
        Medium,
        Large,
        XLarge,
        XxLarge,
        XxxLarge,
    }

    /// <summary>
    /// Vertical and horizontal keywords share one numbering: Top 0, Center 1, Bottom 2, Left 3,
    /// Right 4.
    /// </summary>
    internal enum Align
    {
        Top,
        Center,
        Bottom,
        Left,
        Right,
    }

    internal enum AlignContent
    {
        FlexStart,
        FlexEnd,
        Center,
        SpaceBetween,
        SpaceAround,
        Stretch,
    }

    /// <summary>
    /// The first three members match AlignContent by value (0 to 2). After that the enums diverge:
    /// 3 is Baseline here but SpaceBetween there, and Stretch is 4 here but 5 there, so converting
    /// between them must go by name.
    /// </summary>
    internal enum AlignItems
    {
        FlexStart,
        FlexEnd,
        Center,
        Baseline,
        Stretch,
    }

    internal enum AlignmentAdjust
    {
        Auto,
        Baseline,
        BeforeEdge,
        TextBeforeEdge,
        Central,
        Middle,
        AfterEdge,
        TextAfterEdge,
        Ideographic,
        Alphabetic,
        Hanging,
        Mathematical,
    }

    /// <summary>
    /// Shares many names with AlignmentAdjust and DominantBaseline at different positions; Middle
    /// is 7 here, 5 in AlignmentAdjust and 9 in DominantBaseline, so none of the three can be cast
    /// into another.
    /// </summary>
    internal enum AlignmentBaseline
    {
        Baseline,
        UseScript,
        BeforeEdge,
        TextBeforeEdge,
        AfterEdge,
        TextAfterEdge,
        Central,
        Middle,
        Ideographic,
        Alphabetic,
        Hanging,
        Mathematical,
    }

    internal enum AnimationDirection
    {
        Normal,
        Reverse,
        Alternate,
        AlternateReverse,
    }

    /// <summary>
    /// None is 0, so the default fill mode is None.
    /// </summary>
    internal enum AnimationFillMode
    {
        None,
        Forwards,
        Backwards,
        Both,
    }

    internal enum AnimationPlayState
    {
        Running,
        Paused,
    }

    internal enum AttachmentType
    {
        Scroll,
        Fixed,
    }

    internal enum Azimuth
    {
        LeftSide,
        FarLeft,
        Left,
        CenterLeft,
        Center,
        CenterRight,
        Right,
        FarRight,
        RightSide,
        Leftwards,
        Rightwards,
    }

    internal enum BackfaceVisibility
    {
        Visible,
        Hidden,
    }

    /// <summary>
    /// Center is declared last (4), so the default value is Left, not Center.
    /// </summary>
    internal enum BackgroundPositionType
    {
        Left,
        Right,
        Top,
        Bottom,
        Center,
    }

    internal enum BaselineShift
    {
        Baseline,
        Sub,
        Super,
    }

    internal enum BookmarkState
    {
        Open,
        Closed,
    }

    internal enum BorderCollapse
    {
        Collapse,
        Separate,
    }

    internal enum BorderImageRepeat
    {
        Stretch,
        Repeat,
        Round,
        Space,
    }

    /// <summary>
    /// None (0) and Hidden (1) come before the visible styles, which run from Dotted = 2 to Outset
    /// = 9.
    /// </summary>
    internal enum BorderStyle
    {
        None,
        Hidden,
        Dotted,
        Dashed,
        Solid,
        Double,
        Groove,
        Ridge,
        Inset,
        Outset,
    }

    internal enum BorderWidth
    {
        Thin,
        Medium,
        Thick,
    }

    internal enum Box
    {
        BorderBox,
        PaddingBox,
        ContentBox,
    }

    /// <summary>
    /// Uses the same three names as Box in reverse order. Only PaddingBox (1) lines up, so a
    /// numeric cast maps ContentBox (0) to Box.BorderBox.
    /// </summary>
    internal enum BoxSizing
    {
        ContentBox,
        PaddingBox,
        BorderBox,
    }

    internal enum Break
    {
        Auto,
        Always,
        Avoid,
        Left,
        Right,
        Page,
        Column,
        AvoidPage,
        AvoidColumn,
    }

    internal enum CaptionSide
    {
        Top,
        Bottom,
    }

    /// <summary>
    /// None is last (3), so an unassigned value reads as Left rather than None; FloatType below has
    /// the same layout, with None = 2.
    /// </summary>
    internal enum ClearType
    {
        Left,
        Right,
        Both,
        None,
    }

    internal enum ColumnFill
    {
        Balance,
        Auto,
    }

    internal enum ColumnSpan
    {
        None,
        All,
    }

    /// <summary>
    /// Twenty members: Number is 0, so an unset unit reads as a plain number, Percent is 1, Deg is
    /// 10 and Dppx, the last, is 19.
    /// </summary>
    internal enum CssUnitType
    {
        Number,
        Percent,
        Ems,
        Exs,
        Px,
        Cm,
        Mm,
        In,
        Pt,
        Pc,
        Deg,
        Rad,
        Grad,
        Ms,
        S,
        Hz,
        Khz,
        Dpi,
        Dpcm,
        Dppx,
    }

    /// <summary>
    /// Auto is 0 and the default; Url is last at 17.
    /// </summary>
    internal enum CursorType
    {
        Auto,
        Crosshair,
        Default,
        Pointer,
        Move,
        EResize,
        NeResize,
        NWResize,
        NResize,
        SeResize,
        SWResize,
        SResize,
        WResize,
        Text,
        Wait,
        Progress,
        Help,
        Url,
    }

    internal enum Direction
    {
        Ltr,
        Rtl,
    }

    /// <summary>
    /// Inline is 0 and the default, while None sits at 21 between RubyTextGroup (20) and Grid (22).
    /// Table through TableCaption occupy the contiguous range 6 to 15.
    /// </summary>
    internal enum Display
    {
        Inline,
        Block,
        ListItem,
        InlineBlock,
        RunIn,
        Compact,
        Table,
        InlineTable,
        TableRowGroup,
        TableHeaderGroup,
        TableFooterGroup,
        TableRow,
        TableColumnGroup,
        TableColumn,
        TableCell,
        TableCaption,
        Ruby,
        RubyBase,
        RubyText,
        RubyBaseGroup,
        RubyTextGroup,
        None,
        Grid,
        InlineGrid,
    }

    internal enum DominantBaseline
    {
        Auto,
        UseScript,
        NoChange,
        ResetSize,
        Alphabetic,
        Hanging,
        Ideographic,
        Mathematical,
        Central,
        Middle,
        TextAfterEdge,
        TextBeforeEdge,
    }

    internal enum DropInitialAfterAdjust
    {
        Central,
        Middle,
        AfterEdge,
        TextAfterEdge,
        Ideographic,
        Alphabetic,
        Hanging,
        Mathematical,
    }

    internal enum DropInitialBeforeAdjust
    {
        BeforeEdge,
        TextBeforeEdge,
        Central,
        Middle,
        Hanging,
        Mathematical,
    }

    internal enum Elevation
    {
        Below,
        Level,
        Above,
        Higher,
        Lower,
    }

    internal enum EmptyCells
    {
        Show,
        Hide,
    }

    internal enum Fit
    {
        Fill,
        Hidden,
        Meet,
        Slice,
    }

    internal enum FlexDirection
    {
        Row,
        RowReverse,
        Column,
        ColumnReverse,
    }

    internal enum FlexWrap
    {
        Nowrap,
        Wrap,
        WrapReverse,
    }

    internal enum FloatType
    {
        Left,
        Right,
        None,
    }

    /// <summary>
    /// Normal is 0 and comes before UltraCondensed (1), so the integer order is not the width
    /// order: Normal is numerically below every condensed value.
    /// </summary>
    internal enum FontStretch
    {
        Normal,
        UltraCondensed,
        ExtraCondensed,
        Condensed,
        SemiCondensed,
        SemiExpanded,
        Expanded,
        ExtraExpanded,
        UltraExpanded,
    }

    internal enum FontStyle
    {
        Normal,
        Italic,
        Oblique,
    }

    internal enum FontVariant
    {
        Normal,
        SmallCaps,
    }

    internal enum FontVariantAlternates
    {
        Normal,
        Stylistic,
        HistoricalForms,
        Styleset,
        CharacterVariant,
        Swash,
        Ornaments,
        Annotation,
    }

    internal enum FontVariantCaps
    {
        Normal,
        SmallCaps,
        AllSmallCaps,
        PetiteCaps,
        AllPetiteCaps,
        TitlingCaps,
        Unicase,
    }

    internal enum FontVariantEastAsian
    {
        Normal,
        Fendevia78,
        Fendevia83,
        Fendevia90,
        Fendevia04,
        Simplified,
        Traditional,
        FullWidth,
        ProportionalWidth,
        Ruby,
    }

    internal enum FontVariantLigatures
    {
        Normal,
        None,
        CommonLigatures,
        NoCommonLigatures,
        DiscretionaryLigatures,
        NoDiscretionaryLigatures,
        HistoricalLigatures,
        NoHistoricalLigatures,
        Contextual,
        NoContextual,
    }

    internal enum FontVariantNumeric
    {
        Normal,
        LiningNums,
        OldstyleNums,
        ProportionalNums,
        TabularNums,
        DiagonalFractions,
        StackedFractions,
        Ordinal,
        SlashedZero,
    }

    internal enum FontVariantPosition
    {
        Normal,
        Sub,
        Super,
    }

    /// <summary>
    /// Holds only the four keywords, 0 to 3. A numeric weight such as 400 cast to this type is not
    /// a named member.
    /// </summary>
    internal enum FontWeight
    {
        Normal,
        Bold,
        Bolder,
        Lighter,
    }

    internal enum GenericVoice
    {
        Male,
        Female,
        Child,
    }

    internal enum GradientDirection
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Angle,
    }

    internal enum GridAlign
    {
        Start,
        End,
        Center,
        Stretch,
    }

    internal enum GridFlow
    {
        None,
        Rows,
        Columns,
    }

    internal enum HangingPunctuation
    {
        None,
        First,
        Last,
        ForceEnd,
        AllowEnd,
    }

    internal enum Hyphens
    {
        None,
        Manual,
        Auto,
    }

    internal enum ImeMode
    {
        Auto,
        Normal,
        Active,
        Inactive,
        Disabled,
    }

    internal enum JustifyContent
    {
        FlexStart,
        FlexEnd,
        Center,
        SpaceBetween,
        SpaceAround,
    }

    internal enum LineBreak
    {
        Auto,
        Loose,
        Normal,
        Strict,
    }

    internal enum LineStackingRuby
    {
        ExcludeRuby,
        IncludeRuby,
    }

    internal enum LineStackingShift
    {
        ConsiderShifts,
        DisregardShifts,
    }

    internal enum LineStackingStrategy
    {
        InlineLineHeight,
        BlockLineHeight,
        MaxHeight,
        GridHeight,
    }

    internal enum ListStylePosition
    {
        Outside,
        Inside,
    }

    /// <summary>
    /// Disc is 0 and the default; None is declared last at 14.
    /// </summary>
    internal enum ListStyleType
    {
        Disc,
        Circle,
        Square,
        Decimal,
        DecimalLeadingZero,
        LowerRoman,
        UpperRoman,
        LowerGreek,
        LowerLatin,
        UpperLatin,
        Armenian,
        Georgian,
        LowerAlpha,
        UpperAlpha,
        None,
    }

    internal enum MarginBox
    {
        TopLeftCorner,
        TopLeft,
        TopCenter,
        TopRight,
        TopRightCorner,
        BottomLeftCorner,
        BottomLeft,
        BottomCenter,
        BottomRight,
        BottomRightCorner,
        LeftTop,
        LeftMiddle,
        LeftBottom,
        RightTop,
        RightMiddle,
        RightBottom,
    }

    internal enum Marks
    {
        Crop,
        Cross,
        None,
    }

    internal enum MarqueeDirection
    {
        Reverse,
        Forward,
    }

    internal enum MarqueeSpeed
    {
        Slow,
        Normal,
        Fast,
    }

    internal enum MarqueeStyle
    {
        Scroll,
        Slide,
        Alternate,
    }

    /// <summary>
    /// None (0) comes before All (1), so a default MediaType is None and is distinct from All.
    /// </summary>
    internal enum MediaType
    {
        None,
        All,
        Braille,
        Embossed,
        Handheld,
        Print,
        Projection,
        Screen,
        Speech,
        Tty,
        Tv,
    }

    internal enum ObjectFit
    {
        Fill,
        Contain,
        Cover,
        None,
        ScaleDown,
    }

    internal enum Overflow
    {
        Visible,
        Hidden,
        Scroll,
        Auto,
    }

    internal enum OverflowStyle
    {
        Scrollbar,
        Panner,
        Move,
        Marquee,
    }

    internal enum OverflowWrap
    {
        Normal,
        BreakWord,
    }

    /// <summary>
    /// Its five members match the first five of Break by both name and value (Auto 0 to Right 4).
    /// Break's Page, Column, AvoidPage and AvoidColumn (5 to 8) have no counterpart here.
    /// </summary>
    internal enum PageBreak
    {
        Auto,
        Always,
        Avoid,
        Left,
        Right,
    }

    internal enum PageOrientation
    {
        Auto,
        Landscape,
        Portrait,
    }

    internal enum PagePolicy
    {
        Start,
        First,
        Last,
    }

    /// <summary>
    /// Letter, Legal and Ledger follow the lettered sizes at 5, 6 and 7.
    /// </summary>
    internal enum PageSize
    {
        A5,
        A4,
        A3,
        B5,
        B4,
        Letter,
        Legal,
        Ledger,
    }

    internal enum Pitch
    {
        XLow,
        Low,
        Medium,
        High,
        XHigh,
    }

    internal enum PositionType
    {
        Static,
        Relative,
        Absolute,
        Fixed,
    }

    internal enum ReferToSystemFont
    {
        Caption,
        Icon,
        Menu,
        MessageBox,
        SmallCaption,
        StatusBar,
    }

    internal enum RelativeFontSize
    {
        Larger,
        Smaller,
    }

    internal enum RepeatType
    {
        RepeatX,
        RepeatY,
        Repeat,
        NoRepeat,
    }

    internal enum Resize
    {
        None,
        Both,
        Horizontal,
        Vertical,
    }

    internal enum Rest
    {
        XWeak,
        Weak,
        Medium,
        Strong,
        XStrong,
    }

    internal enum RubyAlign
    {
        Auto,
        Left,
        Center,
        Right,
        DistributeLetter,
        DistributeSpace,
        LineEdge,
    }

    internal enum RubyOverhang
    {
        Auto,
        Start,
        End,
        None,
    }

    internal enum RubyPosition
    {
        Before,
        After,
        InterCharacter,
        Inline,
    }

    internal enum Speak
    {
        None,
        Normal,
        SpellOut,
    }

    internal enum SpeakAs
    {
        Normal,
        SpellOut,
        Digits,
        LiteralPunctuation,
        NoPunctuation,
    }

    internal enum SpeakHeader
    {
        Once,
        Always,
    }

    internal enum SpeakNumeral
    {
        Digits,
        Continuous,
    }

    internal enum SpeakPunctuation
    {
        Code,
        None,
    }

    /// <summary>
    /// The five absolute rates come first (XSlow 0 to XFast 4); the relative Faster (5) and Slower
    /// (6) follow, so values above 4 are not positions on the absolute scale.
    /// </summary>
    internal enum SpeechRate
    {
        XSlow,
        Slow,
        Medium,
        Fast,
        XFast,
        Faster,
        Slower,
    }

    internal enum TableLayout
    {
        Fixed,
        Auto,
    }

    /// <summary>
    /// String is last at 5; Current is 0 and the default.
    /// </summary>
    internal enum TargetName
    {
        Current,
        Root,
        Parent,
        New,
        Modal,
        String,
    }

    internal enum TargetNew
    {
        Window,
        Tab,
        None,
    }

    internal enum TargetPosition
    {
        Above,
        Behind,
        Front,
        Back,
    }

    /// <summary>
    /// TextAlignLast holds the same four names shifted up by three, after Auto, Start and End; for
    /// example Center is 2 here and 5 there.
    /// </summary>
    internal enum TextAlign
    {
        Left,
        Right,
        Center,
        Justify,
    }

    internal enum TextAlignLast
    {
        Auto,
        Start,
        End,
        Left,
        Right,
        Center,
        Justify,
    }

    internal enum TextCombineHorizontalType
    {
        Numeric,
        Digits,
        Alpha,
        Latin,
        Alphanumeric,
    }

    internal enum TextCombineMode
    {
        Auto,
        Compress,
        UseGlyphs,
        NoCompress,
    }

    /// <summary>
    /// Power-of-two values let one value carry several lines. Underline | LineThrough is 1 + 4 = 5,
    /// and ToString gives "Underline, LineThrough"; all four together make 15. None is 0, so
    /// HasFlag(None) is true for every value, and only a direct comparison with None detects no
    /// decoration.
    /// </summary>
    [System.Flags]
    internal enum TextDecoration
    {
        None = 0,
        Underline = 1,
        Overline = 2,
        LineThrough = 4,
        Blink = 8,
    }

    internal enum TextDecorationSkip
    {
        None,
        Objects,
        Spaces,
        Ink,
        Edges,
    }

    internal enum TextDecorationStyle
    {
        Dotted,
        Dashed,
        Solid,
        Double,
        Wavy,
    }

    internal enum TextEmphasisPosition
    {
        Over,
        Under,
        Right,
        Left,
    }

    /// <summary>
    /// Mixes fill (Filled, Open) and shape (Dot onward) members in one enum without [Flags].
    /// Combining them bitwise gives an unrelated member: Filled | Open is 1 | 2 = 3, which is Dot.
    /// </summary>
    internal enum TextEmphasisStyle
    {
        None,
        Filled,
        Open,
        Dot,
        Circle,
        DoubleCircle,
        Triangle,
        Sesame,
    }

    /// <summary>
    /// Auto is 0 and the default.
    /// </summary>
    internal enum TextHeight
    {
        Auto,
        FontSize,
        TextSize,
        MaxSize,
    }
}
