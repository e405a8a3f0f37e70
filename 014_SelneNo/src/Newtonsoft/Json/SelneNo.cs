using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Xml;

#nullable enable
namespace Newtonsoft.Json
{
    /// <summary>Represents an error that occurs during JSON processing.</summary>
    [Serializable]
    internal class JsonException : Exception
    {
        /// <summary>Initializes a new instance of the <see cref="T:Newtonsoft.Json.JsonException" /> class.</summary>
        public JsonException()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="T:Newtonsoft.Json.JsonException" /> class
        /// with a specified error message.</summary>
        /// <param name="message">The error message that describes the reason
        /// for the exception.</param>
        public JsonException(string message) : base(message)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="T:Newtonsoft.Json.JsonException" /> class
        /// with a specified error message and a reference to the inner exception
        /// that is the cause of this exception.</summary>
        /// <param name="message">The error message that describes the reason
        /// for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current
        /// exception. If the <paramref name="innerException" /> parameter is not
        /// <see langword="null" />, the current exception is raised in a
        /// <see langword="catch" /> block that handles the inner exception.</param>
        public JsonException(string message, Exception? innerException) :
            base(message, innerException)
        {
        }

        /// <summary>Initializes a new instance of the JsonException class with serialized data.</summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" />
        /// object that holds the serialized
        /// object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" />
        /// object that contains contextual information about the source or destination.</param>
        public JsonException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        internal static JsonException Create(IFlagSet lineInfo, string path, string message)
        {
            // The message is formatted with location and path before construction. Unlike the
            // reader and serialization variants, this factory does not store line, position or
            // path as separate fields.
            message = MessageFormatter.bexo(lineInfo, path, message);
            return new JsonException(message);
        }
    }

    /// <summary>Represents an error that occurs during JSON deserialization.</summary>
    [Serializable]
    internal sealed class JsonReaderException : JsonException
    {
        private readonly int _lineNumber;

        private readonly int _linePosition;

        private readonly string? _path;

        /// <summary>Initializes a new instance of the
        /// <see cref="T:Newtonsoft.Json.JsonReaderException" /> class.</summary>
        public JsonReaderException()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="T:Newtonsoft.Json.JsonReaderException" />
        /// class with a specified error message.</summary>
        /// <param name="message">The error message that describes the reason for the exception.</param>
        public JsonReaderException(string message) : base(message)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="T:Newtonsoft.Json.JsonReaderException" />
        /// class with a specified error message and a reference to the inner exception
        /// that is the cause of this exception.</summary>
        /// <param name="message">The error message that describes the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If
        /// the <paramref name="innerException" /> parameter is not <see langword="null" />, the current
        /// exception is raised in a <see langword="catch" /> block that handles the inner exception.</param>
        public JsonReaderException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="T:Newtonsoft.Json.JsonReaderException" />
        /// class with serialized data.</summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" />
        /// object that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" />
        /// object that contains contextual information about the source or destination.</param>
        public JsonReaderException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="T:Newtonsoft.Json.JsonReaderException" />
        /// class with a specified error message, path, line number, line position and a reference
        /// to the inner exception that is the cause of this exception.</summary>
        /// <param name="message">The error message that describes the reason for the exception.</param>
        /// <param name="path">The path to the JSON value that caused the current error.</param>
        /// <param name="lineNumber">The line number indicating where the error occurred.</param>
        /// <param name="linePosition">The line position indicating where the error occurred.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.
        /// If the <paramref name="innerException" /> parameter is not <see langword="null" />,
        /// the current exception is raised in a <see langword="catch" /> block that
        /// handles the inner exception.</param>
        public JsonReaderException(string message, string? path, int lineNumber, int linePosition, Exception? innerException) :
            base(message, innerException)
        {
            // Path is kept as passed and may be null. Line and position are stored without checks,
            // so negative values are allowed.
            _path = path;
            _lineNumber = lineNumber;
            _linePosition = linePosition;
        }

        /// <summary>Gets the line number indicating where the error occurred.</summary>
        /// <returns>The line number indicating where the error occurred.</returns>
        public int LineNumber()
        {
            return _lineNumber;
        }

        /// <summary>Gets the line position indicating where the error occurred.</summary>
        /// <returns>The line position indicating where the error occurred.</returns>
        public int LinePosition()
        {
            return _linePosition;
        }

        /// <summary>Gets the path to the JSON value that caused the current error.</summary>
        /// <returns>The path to the JSON value that caused the current error.</returns>
        public string? Path
        {
            get
            {
                return _path;
            }
        }

        internal static JsonReaderException Create(JsonReader reader, string message)
        {
            return Create(reader, message, null);
        }

        internal static JsonReaderException Create(JsonReader reader, string message, Exception? ex)
        {
            // The reader is passed as the line-info source with a safe cast. A reader that does
            // not implement IFlagSet gives null, and then line and position fall back to 0.
            return Create(reader as IFlagSet, reader.dqhc, message, ex);
        }

        internal static JsonReaderException Create(IFlagSet? lineInfo, string path, string message, Exception? ex)
        {
            // The message is rewritten with location and path before the exception is built, so
            // Message already carries them. Callers should not append them again.
            message = MessageFormatter.bexo(lineInfo, path, message);
            int lineNumber, linePosition;
            // Line and position are taken only when the source reports that it holds line data.
            // Otherwise both stay 0, so 0 means unknown position, not the first line.
            if (lineInfo != null && lineInfo.IsSet())
            {
                lineNumber = lineInfo.GetValue();
                linePosition = lineInfo.GetMask();
            }
            else
            {
                lineNumber = 0;
                linePosition = 0;
            }
            return new JsonReaderException(message, path, lineNumber, linePosition, ex);
        }
    }

    /// <summary>Represents an error that occurs during JSON serialization and deserialization.</summary>
    [Serializable]
    internal sealed class JsonSerializationException : JsonException
    {
        private readonly int _lineNumber;

        private readonly int _linePosition;

        private readonly string? _path;

        /// <summary>Initializes a new instance of the
        /// <see cref="T:Newtonsoft.Json.JsonSerializationException" /> class.</summary>
        public JsonSerializationException()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="T:Newtonsoft.Json.JsonSerializationException" />
        /// class with a specified error message.</summary>
        /// <param name="message">The error message that describes the reason for the exception.</param>
        public JsonSerializationException(string message) : base(message)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="T:Newtonsoft.Json.JsonSerializationException" />
        /// class with a specified error message and a reference to the inner exception that is the cause of
        /// this exception.</summary>
        /// <param name="message">The error message that describes the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the
        /// <paramref name="innerException" /> parameter is not <see langword="null" />, the current exception is
        /// raised in a <see langword="catch" /> block that handles the inner exception.</param>
        public JsonSerializationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="T:Newtonsoft.Json.JsonSerializationException" />
        /// class with serialized data.</summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" />
        /// object that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" />
        /// object that contains contextual information about the source or destination.</param>
        public JsonSerializationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="T:Newtonsoft.Json.JsonSerializationException" />
        /// class with a specified error message, path, line number, line position and a reference to the inner
        /// exception that is the cause of this exception.</summary>
        /// <param name="message">The error message that describes the reason for the exception.</param>
        /// <param name="path">The path to the JSON value that caused the current error.</param>
        /// <param name="lineNumber">The line number indicating where the error occurred.</param>
        /// <param name="linePosition">The line position indicating where the error occurred.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.
        /// If the <paramref name="innerException" /> parameter is not <see langword="null" />,
        /// the current exception is raised in a <see langword="catch" /> block that handles the inner exception.</param>
        public JsonSerializationException(string message, string? path, int lineNumber, int linePosition, Exception? innerException) :
            base(message, innerException)
        {
            // Path, line and position are stored as passed, with no range checks.
            _path = path;
            _lineNumber = lineNumber;
            _linePosition = linePosition;
        }

        /// <summary>Gets the line number indicating where the error occurred.</summary>
        /// <returns>The line number indicating where the error occurred.</returns>
        public int LineNumber()
        {
            return _lineNumber;
        }

        /// <summary>Gets the line position indicating where the error occurred.</summary>
        /// <returns>The line position indicating where the error occurred.</returns>
        public int LinePosition()
        {
            return _linePosition;
        }

        /// <summary>Gets the path to the JSON value that caused the current error.</summary>
        /// <returns>The path to the JSON value that caused the current error.</returns>
        public string? Path
        {
            get
            {
                return _path;
            }
        }

        internal static JsonSerializationException Create(JsonReader reader, string message)
        {
            return Create(reader, message, null);
        }

        internal static JsonSerializationException Create(JsonReader reader, string message, Exception? ex)
        {
            // The safe cast yields null for readers that do not implement IFlagSet, which leads to
            // the 0/0 fallback below.
            return Create(reader as IFlagSet, reader.dqhc, message, ex);
        }

        internal static JsonSerializationException Create(IFlagSet? lineInfo, string path, string message, Exception? ex)
        {
            // The message is formatted with location and path here, so the stored Message already
            // includes them.
            message = MessageFormatter.bexo(lineInfo, path, message);
            int lineNumber, linePosition;
            // As in the reader exception, 0 for both line and position means no location was
            // available.
            if (lineInfo != null && lineInfo.IsSet())
            {
                lineNumber = lineInfo.GetValue();
                linePosition = lineInfo.GetMask();
            }
            else
            {
                lineNumber = 0;
                linePosition = 0;
            }
            return new JsonSerializationException(message, path, lineNumber, linePosition, ex);
        }
    }
}

namespace Newtonsoft.Json.Utilities.LinqBridge
{
    /// <summary>
    /// This is a value type, so copies are independent. Equality compares both fields, and the
    /// default instance holds default values for both.
    /// </summary>
    [Serializable]
    [CustomMarker]
    internal struct Tuple<TFirst, TSecond> : IEquatable<Tuple<TFirst, TSecond>>
    {
        private readonly TFirst _first;

        private readonly TSecond _second;

        public Tuple(TFirst first, TSecond second)
        {
            // The whole struct is zeroed before the fields are assigned. This keeps the
            // constructor valid even if more fields are added later and not all of them are set.
            this = default(Tuple<TFirst, TSecond>);
            _first = first;
            _second = second;
        }

        public TFirst GetFirst()
        {
            return _first;
        }

        public TSecond GetSecond()
        {
            return _second;
        }

        public override bool Equals(object obj)
        {
            // Any non-null boxed Tuple of the same type arguments is handed to ValueType.Equals,
            // which compares the two fields. It does not go through the typed Equals overload, so
            // a custom comparer on either field type is not consulted here.
            return obj != null && obj is Tuple<TFirst, TSecond> && base.Equals(obj);
        }

        public bool Equals(Tuple<TFirst, TSecond> other)
        {
            // Field comparison uses the default equality comparer for each type argument, so null
            // fields compare equal to null and reference-type fields use their own Equals.
            return EqualityComparer<TFirst>.Default.Equals(other.GetFirst(), GetFirst()) && EqualityComparer<TSecond>.Default.Equals(other.GetSecond(), GetSecond());
        }

        public override int GetHashCode()
        {
            // Hash seed and multiplier follow the usual field-combining pattern: each step
            // multiplies the running value by -1521134295 and adds one field's hash, so swapping
            // the two fields gives a different hash. Overflow wraps silently because the project
            // does not compile with checked arithmetic.
            int num = 2049903426;
            num = -1521134295 * num + EqualityComparer<TFirst>.Default.GetHashCode(GetFirst());
            // The second field's hash is folded in after the first, so the result depends on field
            // order. Two tuples equal under Equals always produce the same hash, because both use
            // the default comparers.
            return -1521134295 * num + EqualityComparer<TSecond>.Default.GetHashCode(GetSecond());
        }

        public override string ToString()
        {
            // The format string comes from the string table and receives first and then second as
            // arguments 0 and 1. Invariant culture keeps number and date text the same on every
            // machine.
            return string.Format((IFormatProvider) CultureInfo.InvariantCulture, StringTable.GetString(1523325612), new object[2] { GetFirst(), GetSecond() });
        }
    }
}

namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>Specifies that <see langword="null" /> is allowed as an input even if the
    /// corresponding type disallows it.</summary>
    [global::System.AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property, Inherited = false)]
    internal sealed class AllowNullAttribute : Attribute
    {
        /// <summary>Initializes the attribute.</summary>
        public AllowNullAttribute()
        {
        }
    }

    /// <summary>Specifies that this method will never return if the associated
    /// Boolean parameter has the specified value.</summary>
    [global::System.AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    internal class DoesNotReturnIfAttribute : Attribute
    {
        /// <summary>Gets a value indicating whether the parameter value should be
        /// <see langword="true" /> or <see langword="false" />.</summary>
        public bool ParameterValue { get; }

        /// <summary>Initializes the attribute.</summary>
        /// <param name="parameterValue">Parameter value that must not return.</param>
        public DoesNotReturnIfAttribute(bool parameterValue)
        {
            ParameterValue = parameterValue;
        }
    }

    /// <summary>Specifies that an output may be <see langword="null" /> even if the
    /// corresponding type disallows it.</summary>
    [global::System.AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, Inherited = false)]
    internal sealed class MaybeNullAttribute : Attribute
    {
        /// <summary>Initializes the attribute.</summary>
        public MaybeNullAttribute()
        {
        }
    }

    /// <summary>Specifies that an output will not be <see langword="null" /> even if the
    /// corresponding type allows it.</summary>
    [global::System.AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue | AttributeTargets.Method, AllowMultiple = true)]
    internal sealed class NotNullAttribute : Attribute
    {
        /// <summary>Initializes the attribute.</summary>
        public NotNullAttribute()
        {
        }
    }

    /// <summary>Specifies that when a method returns <see cref="P:ReturnValue" />, the parameter
    /// will not be <see langword="null" /> even if the corresponding type allows it.</summary>
    [global::System.AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
    internal sealed class NotNullWhenAttribute : Attribute
    {
        /// <summary>Gets the return value condition.</summary>
        public bool ReturnValue { get; }

        /// <summary>Initializes the attribute.</summary>
        /// <param name="returnValue">Return value.</param>
        public NotNullWhenAttribute(bool returnValue)
        {
            ReturnValue = returnValue;
        }
    }
}
#nullable restore
/// <summary>
/// Exposes a buffer with its length and a position as a long, so positions past int range can be
/// expressed.
/// </summary>
internal interface IBlockSource
{
    int GetLength();

    byte[] GetData();

    long GetPosition();
}
/// <summary>
/// Byte access by index through out and ref parameters. Clone returns a separate cursor, and it is
/// disposable, so each clone needs its own disposal.
/// </summary>
internal interface ICursor : IDisposable
{
    int GetOffset();

    void Fetch(int index, out byte value);

    void Store(int index, ref byte value);

    void Reset();

    ICursor Clone();
}
internal interface IBlockCipher
{
    int GetInputBlockSize();

    int GetOutputBlockSize();

    /// <summary>
    /// Returns an int result, and takes a caller-supplied random source used during encryption.
    /// Input and output block sizes are reported separately because they may differ.
    /// </summary>
    int Encrypt(byte[] input, int inputOffset, int length, byte[] output, int outputOffset, RandomNumberGenerator random);
}
internal struct Dimensions
{
    public int Width;

    public int Height;
}
internal enum CssProperty2
{
    /// <summary>
    /// Numbering starts at 1, so a default 0 value means no property. Members after Zoom's
    /// neighbours were appended out of alphabetical order, so new entries must be added at the end
    /// to keep the existing numeric values stable.
    /// </summary>
    AlignContent = 1,
    AlignItems,
    AlignmentAdjust,
    AlignmentBaseline,
    AlignSelf,
    Animation,
    AnimationDelay,
    AnimationDirection,
    AnimationDuration,
    AnimationFillMode,
    AnimationIterationCount,
    AnimationName,
    AnimationPlayState,
    AnimationTimingFunction,
    Azimuth,
    BackfaceVisibility,
    Background,
    BackgroundAttachment,
    BackgroundClip,
    BackgroundColor,
    BackgroundImage,
    BackgroundOrigin,
    BackgroundPosition,
    BackgroundRepeat,
    BackgroundSize,
    BaselineShift,
    Bleed,
    BookmarkLabel,
    BookmarkLevel,
    BookmarkState,
    BookmarkTarget,
    Border,
    BorderBottom,
    BorderBottomColor,
    BorderBottomLeftRadius,
    BorderBottomRightRadius,
    BorderBottomStyle,
    BorderBottomWidth,
    BorderCollapse,
    BorderColor,
    BorderImage,
    BorderImageOutset,
    BorderImageRepeat,
    BorderImageSlice,
    BorderImageSource,
    BorderImageWidth,
    BorderLeft,
    BorderLeftColor,
    BorderLeftStyle,
    BorderLeftWidth,
    BorderRadius,
    BorderRight,
    BorderRightColor,
    BorderRightStyle,
    BorderRightWidth,
    BorderSpacing,
    BorderStyle,
    BorderTop,
    BorderTopColor,
    BorderTopLeftRadius,
    BorderTopRightRadius,
    BorderTopStyle,
    BorderTopWidth,
    BorderWidth,
    Bottom,
    BoxDecorationBreak,
    BoxShadow,
    BoxSizing,
    CaptionSide,
    Clear,
    Clip,
    Color,
    ColumnCount,
    ColumnFill,
    ColumnGap,
    ColumnRule,
    ColumnRuleColor,
    ColumnRuleStyle,
    ColumnRuleWidth,
    Columns,
    ColumnSpan,
    ColumnWidth,
    Content,
    CounterIncrement,
    CounterReset,
    Crop,
    Cue,
    CueAfter,
    CueBefore,
    Cursor,
    Direction,
    Display,
    DominantBaseline,
    DropInitialAfterAdjust,
    DropInitialAfterAlign,
    DropInitialBeforeAdjust,
    DropInitialBeforeAlign,
    DropInitialSize,
    DropInitialValue,
    Elevation,
    EmptyCells,
    Fit,
    FitPosition,
    Flex,
    FlexBasis,
    FlexDirection,
    FlexFlow,
    FlexGrow,
    FlexShrink,
    FlexWrap,
    Float,
    FloatOffset,
    Font,
    FontFamily,
    FontLanguageOverride,
    FontSize,
    FontSizeAdjust,
    FontStretch,
    FontStyle,
    FontVariant,
    FontVariantCaps,
    FontVariantEastAsian,
    FontVariantLigatures,
    FontVariantNumeric,
    FontVariantPosition,
    FontVariantAlternates,
    FontWeight,
    GridCell,
    GridColumn,
    GridColumnAlign,
    GridColumns,
    GridColumnsizing,
    GridColumnspan,
    GridFlow,
    GridRow,
    GridRowAlign,
    GridRows,
    GridRowsizing,
    GridRowspan,
    GridTemplate,
    HangingPunctuation,
    Height,
    Hyphens,
    Icon,
    ImageOrientation,
    ImageResolution,
    ImeMode,
    InlineBoxAlign,
    JustifyContent,
    Left,
    LetterSpacing,
    LineBreak,
    LineHeight,
    LineStacking,
    LineStackingRuby,
    LineStackingShift,
    LineStackingStrategy,
    ListStyle,
    ListStyleImage,
    ListStylePosition,
    ListStyleType,
    Margin,
    MarginBottom,
    MarginLeft,
    MarginRight,
    MarginTop,
    Marks,
    MarqueeDirection,
    MarqueeLoop,
    MarqueePlayCount,
    MarqueeSpeed,
    MarqueeStyle,
    MaxHeight,
    MaxWidth,
    MinHeight,
    MinWidth,
    MoveTo,
    NavDown,
    NavIndex,
    NavLeft,
    NavRight,
    NavUp,
    ObjectFit,
    ObjectPosition,
    Opacity,
    Order,
    Orphans,
    Outline,
    OutlineColor,
    OutlineOffset,
    OutlineStyle,
    OutlineWidth,
    Overflow,
    OverflowStyle,
    OverflowWrap,
    OverflowX,
    OverflowY,
    Padding,
    PaddingBottom,
    PaddingLeft,
    PaddingRight,
    PaddingTop,
    PageBreakAfter,
    PageBreakBefore,
    PageBreakInside,
    PagePolicy,
    Pause,
    PauseAfter,
    PauseBefore,
    Perspective,
    PerspectiveOrigin,
    Pitch,
    PitchRange,
    PlayDuring,
    Position,
    Quotes,
    Resize,
    Rest,
    RestAfter,
    RestBefore,
    Richness,
    Right,
    Rotation,
    RotationPoint,
    RubyAlign,
    RubyOverhang,
    RubyPosition,
    RubySpan,
    Size,
    Speak,
    SpeakAs,
    SpeakHeader,
    SpeakNumeral,
    SpeakPunctuation,
    SpeechRate,
    Stress,
    StringSet,
    TableLayout,
    TabSize,
    TextAlign,
    TextAlignLast,
    TextCombineUpright,
    TextCombineMode,
    TextDecoration,
    TextDecorationColor,
    TextDecorationLine,
    TextDecorationSkip,
    TextDecorationStyle,
    TextEmphasis,
    TextEmphasisColor,
    TextEmphasisPosition,
    TextEmphasisStyle,
    TextHeight,
    TextIndent,
    TextJustify,
    TextOrientation,
    TextOverflow,
    TextShadow,
    TextSpaceCollapse,
    TextTransform,
    TextUnderlinePosition,
    Top,
    Transform,
    TransformOrigin,
    TransformStyle,
    Transition,
    TransitionDelay,
    TransitionDuration,
    TransitionProperty,
    TransitionTimingFunction,
    UnicodeBidi,
    VerticalAlign,
    Visibility,
    VoiceBalance,
    VoiceDuration,
    VoiceFamily,
    VoicePitch,
    VoiceRange,
    VoiceRate,
    VoiceStress,
    VoiceVolume,
    Volume,
    WhiteSpace,
    Widows,
    Width,
    WordBreak,
    WordSpacing,
    WritingMode,
    ZIndex,
    WordWrap,
    BreakAfter,
    BreakBefore,
    BreakInside,
    TargetPosition,
    TargetNew,
    TargetName,
    Target,
    Src,
    Zoom
}
internal interface IVisitor
{
    void Accept(ContextPair pair);
}
/// <summary>
/// Offset is a short and Level an sbyte, which limits their ranges to 16 and 8 bits.
/// </summary>
internal struct StateFlags
{
    public short Offset;

    public sbyte Level;

    public bool IsEnabled;
}
internal interface IRectangleRenderer
{
    SelneNo.RectangleF GetBounds();

    void Draw(SelneNo.Color[] colors, SelneNo.RectangleF source, SelneNo.RectangleF destination);
}
internal interface IXmpHeaderFactory
{
    SelneNo.Xmp.XmpHeaderPi Create(XmlDocument document, bool flag);
}
internal delegate void Callback3<TArg1, TArg2, TArg3>(TArg1 arg1, TArg2 arg2, TArg3 arg3);
internal interface IStringList2 : IEnumerable<string>, IEnumerable
{
    string Peek();

    void Push(string value);

    string Find(string value);

    string Remove(string value);

    string Normalize(string value);

    void Replace(string value, string oldValue, string newValue);

    int Count();

    string this[int index]
    {
        get;
    }

    IPacket CreateCursor();
}
internal enum MatchMode2
{
    /// <summary>
    /// Standard is 0 and is the default value of the enum.
    /// </summary>
    Standard,
    Exact,
    ExactMaxAllowed,
    SmallObject
}
internal interface IWriter
{
    void Write(string name, INodeTree tree, bool flag);
}
internal interface ILookup
{
    IStateNode Lookup(string key);
}
internal interface IStringTable
{
    string GetName(int index);

    string GetValue(int index);

    int Count();

    bool Contains(string name);

    bool TryGetPair(string name, string value);
}
internal enum BsonType : sbyte
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no named type.
    /// </summary>
    Number = 1,
    String,
    Object,
    Array,
    Binary,
    Undefined,
    Oid,
    Boolean,
    Date,
    Null,
    Regex,
    Reference,
    Code,
    Symbol,
    CodeWScope,
    Integer,
    TimeStamp,
    Long,
    /// <summary>
    /// MinKey and MaxKey sit outside the 1..18 sequence. The enum's sbyte base holds -1 and 127
    /// directly.
    /// </summary>
    MinKey = -1,
    MaxKey = 127
}
internal interface IDocumentWriter : IDisposable
{
    TextReader GetTextReader();

    Stream GetStream();

    void SetStream(Stream stream);

    string GetTitle();

    void SetTitle(string value);

    string GetAuthor();

    void SetAuthor(string value);

    string GetSubject();

    void SetSubject(string value);

    string GetKeywords();

    void SetKeywords(string value);

    string GetCreator();

    void SetCreator(string value);

    bool GetCompressed();

    void SetCompressed(bool value);
}
[Label]
internal interface INodeBase : IStyleSheetPart, CadNamedObject, IStreamWriter
{
    List<INodeBase> GetChildren();

    void SetChildren(List<INodeBase> value);

    int GetIndex();

    void SetIndex(int value);

    int? GetOptionalIndex();

    void SetOptionalIndex(int? value);

    string GetName2();

    void SetName2(string value);

    double GetWeight();

    void SetWeight(double value);

    string GetLabel();

    void SetLabel(string value);

    short GetShortCode();

    void SetShortCode(short value);

    int GetCount();

    void SetCount(int value);

    byte[] GetBytes();

    void SetBytes(byte[] value);

    klf GetKind();

    void SetKind(klf value);

    ObjectKind GetMode();

    void SetMode(ObjectKind value);

    short GetShortValue();

    void SetShortValue(short value);

    string GetTag();

    void SetTag(string value);

    SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName GetEntityType();

    byte GetByteValue();

    void SetByteValue(byte value);

    int GetIntValue();

    void SetIntValue(int value);

    bool GetFlagA();

    void SetFlagA(bool value);

    bool GetFlagB();

    void SetFlagB(bool value);

    bool GetFlagC();

    void SetFlagC(bool value);

    bool GetFlagD();

    void SetFlagD(bool value);

    byte GetSmallByte();

    void SetSmallByte(byte value);
}
internal interface IPaintTarget
{
    void Paint(VectorRenderer renderer);
}
/// <summary>
/// Two bytes plus an int range from Low to High. No ordering between Low and High is enforced here.
/// </summary>
internal struct Pair8
{
    public byte First;

    public byte Second;

    public int Low;

    public int High;
}
[Label]
internal interface IMetrics
{
    double GetScale();

    void SetScale(double value);

    int GetDepth();

    void SetDepth(int value);

    int GetPriority();

    void SetPriority(int value);
}
internal interface IPixelSource3
{
    byte[] GetPixels(int index, int offset, int count, SelneNo.Rectangle rectangle);
}
internal interface ISigmaSource : cwb
{
    double Sigma
    {
        get;
    }
}
internal delegate void IStartHandler();
internal delegate void IStopHandler();
internal interface INameProvider2
{
    IList<string> GetNames();
}
internal interface IContainer2
{
    IDocumentSession GetRoot();

    IStreamInfo GetContext();

    void AddVisitor(IVisitor visitor);

    void RemoveVisitor(IVisitor visitor);

    IErrorSink GetOptions();

    void SetOptions(IErrorSink options);

    BuilderBase GetSettings();

    void SetSettings(BuilderBase settings);

    IStreamReader Open(string path);

    IStreamReader Open(IConfigNode node);

    IStreamReader Open(Stream stream);

    IStreamReader OpenWith(string path, IConfigNode node);

    IStringList2 Resolve(string path, IConfigNode node);

    IStringList2 Resolve(StyleNode node);

    void Attach(IDocumentSession session);

    void Attach(StyleNode node);

    eif CreateReader(StyleNode node);

    IPropertyMap GetStyles();

    void SetBase(string value);

    void SetRoot(string value);

    Dictionary<Aspose.Css.Model.PseudoElementType, StyleScope> GetPseudoElements();

    int GetPropertyIndex(CssProperty2 property);

    bool HasPseudoElement(Aspose.Css.Model.PseudoElementType type);
}
[Label]
internal interface IImageFormatDetector : IFormatProvider2
{
    bool IsMatch(SelneNo.StreamContainer stream, RenderOptions3 options);

    IImageDecoder2 GetLoader();

    SelneNo.FileFormat Detect(Stream stream);
}
internal interface IStreamReader : INodeLink
{
    IPacket GetTokens();

    IIndexedCollection2 GetSource2();

    long GetOffset(string name, int index);

    void Seek(int position);
}
/// <summary>
/// The fields follow the layout of a 2x3 affine matrix, with the offsets holding the translation.
/// The default value is all zeros, not identity.
/// </summary>
internal struct Matrix6
{
    public double M11;

    public double M12;

    public double M21;

    public double M22;

    public double OffsetX;

    public double OffsetY;
}
internal interface IBinder
{
    void Bind(bhr context, string name, object value, IConfigNode source, IConfigNode target);
}
internal interface INodeList : INodeCollection, IEnumerable<IConfigNode>, IEnumerable
{
    ecs GetNode2(string name);

    ecs GetNodeFor(ecs node);

    ecs FindNode(string name);

    ecs FindNode(ecs node);

    ecs FindNodes(string name, string namespaceUri);

    ecs Insert(ecs node);

    ecs Replace2(string name, string value);

    bool Contains(string name);
}
internal interface IStateHolder
{
    void SetState(StateHolder5 state);

    StateHolder5 GetState();
}
internal interface IRenderSettings3 : IUnitProvider
{
    SelneNo.SmoothingMode GetSmoothingMode();

    void SetSmoothingMode(SelneNo.SmoothingMode value);

    SelneNo.CompositingQuality GetCompositingQuality();

    void SetCompositingQuality(SelneNo.CompositingQuality value);

    SelneNo.InterpolationMode GetInterpolationMode();

    void SetInterpolationMode(SelneNo.InterpolationMode value);

    SelneNo.TextRenderingHint GetTextRenderingHint();

    void SetTextRenderingHint(SelneNo.TextRenderingHint value);

    void Draw(SelneNo.Image image);

    void Draw(SelneNo.Image image, Bitmap bitmap, Graphics graphics);

    SelneNo.Rectangle GetClipBounds(Graphics graphics);
}
internal interface IDocumentNode : IPacket
{
    string GetTitle();

    IStringList GetOwner();

    IStreamReader GetTree();
}
internal interface IToggle
{
    bool IsEnabled();

    void SetEnabled(bool value);
}
internal interface IHeaderInfo : IPacket
{
    string GetVersion();

    string GetTitle();

    string GetAuthor();

    string GetSubject();

    string GetKeywords();

    string GetCreator();
}
internal delegate TResult IFactory<TResult>();
internal interface IProcessor2
{
    void Process(LoadContext2 context);
}
internal interface IProducer<T>
{
    CachedDataItem<T> Produce();
}
internal interface IReset
{
    void Reset();
}
internal interface ILogger2
{
    TraceLevel GetLevel();

    void Log(TraceLevel level, string message, Exception exception);
}
internal interface IResourceLoader
{
    IKeyValueStore GetLoader();

    IGlyphLookup2 GetCache();

    void SetCache(IGlyphLookup2 cache);

    bool IsLoaded();

    bool IsReady();

    IDocumentModel Load(IDocumentWriter source);

    IDocumentModel Load(string path);

    IConfigNode Read(IDocumentWriter source, IConfigNode node, ushort flags);

    void Flush();
}
internal interface IMatrixSource
{
    void Transform(float[] source, float[] destination);

    float[] GetValues();
}
internal delegate void IRegionHandler(SelneNo.RegionAction action);
internal interface ISession
{
    ICellGrid GetHandle();

    bwc GetState();

    bool IsOpen();
}
internal interface IReportBuilder
{
    FontFormat GetSection();

    string GetTitle();

    void SetTitle(string value);

    FontFlags GetBody();

    string GetFooter();

    void SetFooter(string value);

    string GetHeader();

    void SetHeader(string value);

    LocaleTable GetLeftMargin();

    LocaleTable GetRightMargin();

    int GetPageCount();

    IGeometryCalculator GetStyle();

    IHandleTable GetCreator();

    IResourceCatalog GetLayout();

    FontDescriptor2 GetFont();

    IImageWriter GetColor();

    DocumentBase Build(FontFormat format);
}
internal interface INodeCollection : IEnumerable<IConfigNode>, IEnumerable
{
    int Count();

    IConfigNode GetNode(string name);

    IConfigNode Add(IConfigNode node);

    IConfigNode Remove(string name);

    IConfigNode this[int index]
    {
        get;
    }

    IConfigNode Replace(string name, string value);

    IConfigNode Insert(IConfigNode node);

    IConfigNode Move(string name, string target);
}
internal interface IShortWriter
{
    /// <summary>
    /// Writes count values starting at offset, stepping by stride.
    /// </summary>
    void Write(short[] values, int offset, int count, int stride);
}
internal interface ISerializer
{
    void Serialize(object value, BinaryWriter writer);

    object Deserialize(BinaryReader reader);
}
internal interface ITokenFactory
{
    GlyphRunBounds Create(char character, LoadContext2 context);

    GlyphRunBounds Create(char character, ContextReference reference, LoadContext2 context);

    IEnumerable<GlyphRunBounds> CreateAll(ShapeLayoutBase layout);
}
internal interface IProvider
{
    ILogger GetProvider();
}
internal interface IRectangleFiller : IArgbPixelWriter
{
    void Fill(SelneNo.Rectangle rectangle, long[] values);
}
internal interface IConverter
{
    FontDescriptor2 Convert(StreamSource2 source);
}
internal interface IGeometry
{
    bool IsEmpty();

    void Compute(float x, float y, float z, float[] result);

    float[][][] Subdivide(float x0, float y0, float x1, float y1, int columns, int rows, float[][][] result);

    float[][] Interpolate(float x, float y, float z, int count, float[][] source, float[][] result);

    float[] GetPoints(bool closed);

    void SetColor(Color color);
}
internal interface IIdentity
{
    short GetId();

    string GetName();

    bool Matches(IScopedConfig config, string name);

    int GetVersion();
}
internal interface IObserver
{
    void OnChanged(object sender, ChangeArgs args);
}
internal interface IImageTransform
{
    void RotateFlip(SelneNo.RotateFlipType rotateFlipType);

    void Resize(int newWidth, int newHeight, SelneNo.ResizeType resizeType);

    void Resize(double widthRatio, double heightRatio, SelneNo.ResizeType resizeType);

    void Rotate(float angle, bool resizeProportionally, SelneNo.Color backgroundColor);

    void Crop(SelneNo.Rectangle rectangle);
}
internal interface IRenderer
{
    void BeginPage(Aspose.Rendering.GarmenixPage page);

    void EndPage(Aspose.Rendering.GarmenixPage page);

    void BeginPath(Aspose.Rendering.GarmenixPath path);

    void EndPath(Aspose.Rendering.GarmenixPath path);

    void BeginFigure(Aspose.Rendering.GarmenixPathFigure figure);

    void EndFigure(Aspose.Rendering.GarmenixPathFigure figure);

    void DrawSegment(Aspose.Rendering.GarmenixPolyLineSegment segment);

    void DrawItem(BezierNode node);

    void BeginCanvas(Aspose.Rendering.GarmenixCanvas canvas);

    void EndCanvas(Aspose.Rendering.GarmenixCanvas canvas);

    void DrawGlyphs(Aspose.Rendering.GarmenixGlyphs glyphs);

    void DrawShape(RasterImageNode node);

    void Flush();
}
internal interface IIndexedCollection
{
    int Count();

    ValueCodeBase this[int index]
    {
        get;
    }
}
internal interface IUnitProvider
{
    SelneNo.GraphicsUnit GetUnit();

    void SetUnit(SelneNo.GraphicsUnit unit);

    /// <summary>
    /// Clone returns a separate provider, so changing its unit does not affect the original.
    /// </summary>
    IUnitProvider Clone();
}
internal interface IByteWriter : IXmlLoader
{
    void Write(int offset, byte[] data);
}
[Label]
internal enum LayerEffect
{
    /// <summary>
    /// The values are explicit from 0. Reordering the members changes their numbers.
    /// </summary>
    DropShadow = 0,
    OuterGlow,
    PatternOverlay,
    GradientOverlay,
    ColorOverlay,
    Satin,
    InnerGlow,
    InnerShadow,
    Stroke,
    BevelEmboss
}
internal interface ICompressible
{
    bool Compress
    {
        get;
        set;
    }
}
/// <summary>
/// The default value has a null Label and IsSet false.
/// </summary>
internal struct Flags3
{
    public bool IsSet;

    public int Level;

    public string Label;
}
[Label]
internal interface IPolicyProvider
{
    FillKind GetPolicy();
}
internal interface IConverter2<TInput, TOutput>
{
    TOutput Convert(TInput input);
}
internal interface IPropertyMap
{
    CounterStyleDefinition this[string name]
    {
        get;
    }
}
internal interface IRegionLoader : SelneNo.IPartialRawDataLoader
{
    SelneNo.Rectangle GetBounds();
}
internal interface IShortMatrixWriter
{
    short[][] Write(short[][] values);
}
internal interface IAnalyzer
{
    IIntFilter Analyze(ResizeFilter filter);

    IInt64Transformer Inspect(ResizeFilter filter);
}
internal interface IChunkReader
{
    byte Count();

    byte[] ReadChunk();

    void Load(SelneNo.StreamContainer stream);
}
