/*
 * Wraps the XmlReaderWrapper base with helpers that turn XML attributes into typed values: on/off
 * flags, integers, lengths with unit suffixes, preferred widths, borders and shading. Lengths pass
 * from the typed readers through ParseMeasure and ParseMeasureCore. These split the number from
 * its suffix, resolve the suffix with ParseLengthUnit, convert into the reader's chosen unit, and
 * notify the ParseState3 when an explicit unit was seen. Unknown attributes are reported to the
 * optional warning callback without ending an attribute loop, while skipped elements are reported
 * as they are skipped. The reader also carries state that cooperating parsers share during one
 * parse: field text, started field characters, form-field containers, shape names, a depth and a
 * current node.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Tables;

/// <summary>
/// Incapsulates input stream and provides access to it by higher-level parsers.
/// </summary>
internal class ReaderBase2 : XmlReaderWrapper
{
    internal string Tag;
    /// <summary>
    /// Only stored and returned here; callers set and interpret it.
    /// </summary>
    private int _depth;
    private Node _currentNode;
    /// <summary>
    /// May be null. Every warning path goes through EmitWarning, which checks it, so a reader
    /// without a callback drops its warnings.
    /// </summary>
    private readonly IWarningCallback mWarningCallback;
    private readonly WarningSource mWarningSource;
    /// <summary>
    /// Static, so all readers share the one compiled instance once IsDecimalNumber has built it.
    /// </summary>
    private static Regex s_percentRegex;
    private readonly StringBuilder _fieldTextBuilder = new StringBuilder();
    private readonly Stack<FieldChar> _startedFieldChars = new Stack<FieldChar>();
    private readonly Stack<FormFieldData> _containers = new Stack<FormFieldData>();
    private readonly Dictionary<ShapeBase, string> _shapeNames = new Dictionary<ShapeBase, string>();

    /// <summary>
    /// No callback is set, so this reader drops all warnings.
    /// </summary>
    internal ReaderBase2(Stream stream) : this(stream, null, WarningSource.Nrx) { }

    internal ReaderBase2(Stream stream, IWarningCallback warningCallback, WarningSource warningSource)
        : base(stream)
    {
        mWarningCallback = warningCallback;
        mWarningSource = warningSource;
    }

    internal ReaderBase2(String pathToFile, IDictionary<String, String> documentVariables)
        : this(pathToFile, documentVariables, null, WarningSource.Nrx)
    {
    }

    internal ReaderBase2(String pathToFile, Dictionary<String, String> documentVariables, IWarningCallback warningCallback)
        : this(pathToFile, (IDictionary<String, String>)documentVariables, warningCallback, WarningSource.Nrx)
    {
    }

    private ReaderBase2(String pathToFile, IDictionary<String, String> documentVariables, IWarningCallback warningCallback, WarningSource warningSource)
        : base(pathToFile, documentVariables)
    {
        mWarningCallback = warningCallback;
        mWarningSource = warningSource;
    }

    /// <summary>
    /// Skips current element and reports a warning.
    /// </summary>
    public override void SkipToEnd()
    {
        // The message is formatted only when a callback exists, since EmitWarning discards it
        // otherwise. RaiseWarning still skips the element either way.
        String message = mWarningCallback != null ? String.Format(StringTable2.Lookup(-2077015345), GetLocalName(), WarningInfo.GetSourceDescription(mWarningSource)) : null;
        RaiseWarning(WarningType.MinorFormattingLoss, mWarningSource, message);
    }

    internal void RaiseWarning(WarningType type, WarningSource source, string description)
    {
        // The element is skipped before the warning goes out, so the callback runs with the reader
        // already past it.
        base.SkipToEnd();
        EmitWarning(type, source, description);
    }

    internal void WarnUnexpectedContent(bool isDocx)
    {
        base.SkipToEnd();
        // isDocx only chooses which warning source the report carries.
        EmitWarning(WarningType.UnexpectedContent, isDocx ? WarningSource.Docx : WarningSource.WordML,
            mWarningCallback != null ? String.Format(StringTable2.Lookup(-2077014727), GetLocalName()) : null);
    }

    /// <summary>
    /// Skips the current element without emitting any warning.
    /// </summary>
    internal void FlushWarning()
    {
        base.SkipToEnd();
    }

    private void WarnUnexpectedAttribute()
    {
        // Only reports and skips nothing, so the attribute loops in ReadBorder, ReadShading and
        // the others simply continue. The message is formatted even when no callback exists.
        EmitWarning(WarningType.UnexpectedContent, WarningSource.Nrx,
            String.Format(StringTable2.Lookup(-2077014667), GetLocalName()));
    }

    internal void EmitWarning(WarningType type, WarningSource source, string description)
    {
        if (mWarningCallback != null)
            mWarningCallback.Warning(new WarningInfo(type, source, description));
    }

    internal virtual bool ResolveUnsupported()
    {
        // The base has no way to resolve this, so a subclass that relies on it must override it.
        throw new InvalidOperationException(StringTable2.Lookup(-2077014617));
    }

    /// <summary>
    /// ReadValue and ReadValueString read two different attributes. The one ReadValueString reads
    /// is also used by ReadAttribute, ReadIntValue, ReadToggle, ReadTriState and the matching
    /// branches of ReadBorder and ReadShading.
    /// </summary>
    internal String ReadValue()
    {
        return base.GetAttribute(StringTable2.Lookup(-2076903949), null);
    }

    internal String ReadValueString()
    {
        return base.GetAttribute(StringTable2.Lookup(-2076800189), null);
    }

    internal int ReadIntValue()
    {
        String value = ReadValueString();
        // A missing or invalid value yields 0 instead of an error.
        if (StringHelper.IsValid(value))
            return NumberFormatter3.ParseInt(value);
        return 0;
    }

    internal bool ReadToggle()
    {
        String value = ReadValueString();
        // An absent value counts as on. A present value goes through IsOnValue, which throws if
        // the value is unrecognised.
        return !StringHelper.IsValid(value) || IsOnValue(value);
    }

    internal String ReadAttribute(String defaultValue)
    {
        return GetAttribute(StringTable2.Lookup(-2076800189), defaultValue);
    }

    internal int ReadAttribute(int defaultValue)
    {
        return GetAttributeInt(StringTable2.Lookup(-2076800189), defaultValue);
    }

    internal double ReadAttribute(double defaultValue)
    {
        return GetAttributeDouble(StringTable2.Lookup(-2076800189), defaultValue);
    }

    internal bool ReadFlag(bool defaultValue)
    {
        return GetAttributeBool(StringTable2.Lookup(-2076800189), defaultValue);
    }

    /// <summary>
    /// Unlike ReadToggle, an absent value yields Undefined, so callers can tell "not given" from
    /// "off".
    /// </summary>
    internal BoolValueWrapper ReadTriState()
    {
        String value = ReadValueString();
        if (StringHelper.IsValid(value))
            return BoolValueWrapper.FromBool(IsOnValue(value));
        return BoolValueWrapper.Undefined;
    }

    internal bool ReadBoolOr(bool defaultValue)
    {
        // Reads the element text, not an attribute. Two true and two false spellings are
        // recognised, the same ones IsOnValue also accepts. Anything else returns defaultValue
        // instead of throwing.
        String value = ReadText();
        if (value == StringTable2.Lookup(-2076897078) || value == StringTable2.Lookup(-2076887458))
            return true;
        if (value == StringTable2.Lookup(-2076897058) || value == StringTable2.Lookup(-2076887042))
            return false;
        return defaultValue;
    }

    internal char ReadSymbolChar(FontProperties font)
    {
        // These defaults apply when the attributes are absent. The font name is applied to font
        // even when no font attribute was given.
        char letter = '\xF0FF';
        String fontName = StringTable2.Lookup(-2076913400);
        while (HasAttributes())
        {
            String attrName = GetLocalName();
            if (attrName == StringTable2.Lookup(-2076873786))
                fontName = GetValue();
            else
                if (attrName == StringTable2.Lookup(-2076734781))
                    letter = (char)ValueConverter8.ParseHexInt(GetValue());
                else
                    WarnUnexpectedAttribute();
        }
        font.SetSymbolFont(fontName);
        return letter;
    }

    internal Border ReadBorder()
    {
        Border border = new Border();
        bool isDefaultColor = true;
        while (HasAttributes())
        {
            String attrName = GetLocalName();
            if (attrName == null) { WarnUnexpectedAttribute(); continue; }
            // Names are dispatched on length and then on one character, to avoid comparing against
            // every known name. Each branch still compares the full name, so an unknown name of
            // matching length falls through to WarnUnexpectedAttribute.
            switch (attrName.Length)
            {
                case 5:
                    switch (attrName[0])
                    {
                        case 'c':
                            if (attrName == StringTable2.Lookup(-2076904382))
                            {
                                // isDefaultColor stays true only when the colour value equals one
                                // specific string. Any other colour makes it false, which feeds
                                // the check after the loop.
                                isDefaultColor = GetValue() == StringTable2.Lookup(-2076768867);
                                border.SetColor(ValueConverter8.ParseColor(GetValue()));
                                break;
                            }
                            WarnUnexpectedAttribute();
                            break;
                        case 's':
                            if (attrName == StringTable2.Lookup(-2076887777)) { border.SetDistance(ValueInt()); break; }
                            WarnUnexpectedAttribute();
                            break;
                        case 'f':
                            if (attrName == StringTable2.Lookup(-2076798499)) { border.SetFrame(ValueBool()); break; }
                            WarnUnexpectedAttribute();
                            break;
                        default:
                            WarnUnexpectedAttribute();
                            break;
                    }
                    break;
                case 10:
                    switch (attrName[5])
                    {
                        case 'C':
                            if (attrName == StringTable2.Lookup(-2077014560)) { border.SetThemeColor(GetValue()); break; }
                            WarnUnexpectedAttribute();
                            break;
                        case 'S':
                            if (attrName == StringTable2.Lookup(-2077015017)) { border.SetThemeShade(GetValue()); break; }
                            WarnUnexpectedAttribute();
                            break;
                        default:
                            WarnUnexpectedAttribute();
                            break;
                    }
                    break;
                case 3:
                    if (attrName == StringTable2.Lookup(-2076800189))
                    {
                        // Returns a fresh empty border at once, dropping attributes already read
                        // and leaving later attributes unread.
                        if (GetValue() == StringTable2.Lookup(-2077015001))
                            return Border.CreateEmpty();
                        // The base ReadLineStyle returns None; DocxReader overrides it to parse
                        // the value.
                        border.SetLineStyle(ReadLineStyle());
                    }
                    else WarnUnexpectedAttribute();
                    break;
                case 2:
                    if (attrName == StringTable2.Lookup(-2077014530)) { border.SetLineWidth(ValueInt()); break; }
                    WarnUnexpectedAttribute();
                    break;
                case 6:
                    if (attrName == StringTable2.Lookup(-2077014539)) { border.Shadow = ValueBool(); break; }
                    WarnUnexpectedAttribute();
                    break;
                case 9:
                    if (attrName == StringTable2.Lookup(-2077015034)) { border.SetThemeTint(GetValue()); break; }
                    WarnUnexpectedAttribute();
                    break;
                case 8:
                    // This attribute is recognised but not applied; it only produces a minor
                    // formatting loss warning.
                    if (attrName == StringTable2.Lookup(-2077014986)) { EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Nrx, String.Format(StringTable2.Lookup(-2077014947), GetLocalName())); break; }
                    WarnUnexpectedAttribute();
                    break;
                default:
                    WarnUnexpectedAttribute();
                    break;
            }
        }
        // A border without a line style but with an explicit colour is marked to keep that colour.
        if (border.LineStyle == LineStyle.None && !isDefaultColor)
            border.SetKeepColor(true);
        return border;
    }


    internal Shading ReadShading()
    {
        Shading shading = new Shading();
        while (HasAttributes())
        {
            String attrName = GetLocalName();
            if (attrName == null) { WarnUnexpectedAttribute(); continue; }
            int attrLen = attrName.Length;
            switch (attrLen)
            {
                case 10:
                    // As in ReadBorder, index 5 separates the theme names of equal length, and the
                    // full comparison still decides.
                    switch (attrName[5])
                    {
                        case 'C': if (attrName == StringTable2.Lookup(-2077014560)) shading.SetThemeColor(GetValue()); else WarnUnexpectedAttribute(); break;
                        case 'S': if (attrName == StringTable2.Lookup(-2077015017)) shading.SetThemeShade(GetValue()); else WarnUnexpectedAttribute(); break;
                        default: WarnUnexpectedAttribute(); break;
                    }
                    break;
                case 9:
                    switch (attrName[5])
                    {
                        case 'F': if (attrName == StringTable2.Lookup(-2077014941)) shading.SetThemeFill(GetValue()); else WarnUnexpectedAttribute(); break;
                        case 'T': if (attrName == StringTable2.Lookup(-2077015034)) shading.SetThemeTint(GetValue()); else WarnUnexpectedAttribute(); break;
                        default: WarnUnexpectedAttribute(); break;
                    }
                    break;
                case 3:
                    if (attrName == StringTable2.Lookup(-2076800189)) shading.Texture = WordEnumMappings.ParseTextureIndex(GetValue()); else WarnUnexpectedAttribute();
                    break;
                case 5:
                    if (attrName == StringTable2.Lookup(-2076904382)) shading.SetForegroundColor(ValueConverter8.ParseColor(GetValue())); else WarnUnexpectedAttribute();
                    break;
                case 4:
                    if (attrName == StringTable2.Lookup(-2076715305)) shading.SetBackgroundColor(ValueConverter8.ParseColor(GetValue())); else WarnUnexpectedAttribute();
                    break;
                case 14:
                    if (attrName == StringTable2.Lookup(-2077014893)) shading.SetThemeFillTint(GetValue()); else WarnUnexpectedAttribute();
                    break;
                case 13:
                    if (attrName == StringTable2.Lookup(-2077014906)) shading.SetThemeFillShade(GetValue()); else WarnUnexpectedAttribute();
                    break;
                default:
                    WarnUnexpectedAttribute();
                    break;
            }
        }
        return shading;
    }


    internal int ReadWidthPoints(ParseState3 context)
    {
        // Reads a preferred width and converts it through PreferredWidth.ToTwips, whatever its
        // type.
        return ReadPreferredWidth(context).ToTwips();
    }

    internal PreferredWidth ReadPreferredWidth(ParseState3 context)
    {
        int twips = 0;
        PreferredWidthType type = PreferredWidthType.Auto;
        bool percent = false;
        bool measured = false;
        bool typeAttrFound = false;

        while (HasAttributes())
        {
            String attrName = GetLocalName();
            if (attrName == StringTable2.Lookup(-2076887482))
            {
                // A trailing % marks a percentage. IsDecimalNumber only accepts values whose last
                // character is not a digit, so "measured" means a number with a unit suffix.
                percent = EndsWithPercent(GetValue());
                measured = !percent && IsDecimalNumber(GetValue());

                if (measured)
                {
                    // Suffixed values go through ParseMeasure with HalfPoint as the target unit
                    // and are then rounded.
                    twips = ReadIntPoints(context);
                    if (context != null)
                        context.ParsedSomeExplicitUnits();
                }
                else if (percent)
                {
                    // The whole-number part is scaled by 50: "37.8%" floors to 37, and 37 times 50
                    // is stored as 1850.
                    twips = MathUtil.RoundToInt(System.Math.Floor(NumberFormatter3.ParseSingle(GetValue().Substring(0, GetValue().Length - 1))) * 50d);
                    if (context != null)
                        context.ParsedSomeExplicitUnits();
                }
                else
                    twips = NumberFormatter3.ParseInt32(GetValue());
            }
            else if (attrName == StringTable2.Lookup(-2076907344))
            {
                type = WordEnumMappings.ParsePreferredWidthType(GetValue());
                typeAttrFound = true;
            }
            else
                WarnUnexpectedAttribute();
        }

        // A % value is always Percent. Otherwise Points is forced when no type attribute was seen,
        // or when a suffixed value claimed Percent or Auto. A plain number with an explicit type
        // keeps that type.
        if (percent)
            type = PreferredWidthType.Percent;
        else if (!typeAttrFound || (measured && (type == PreferredWidthType.Percent || type == PreferredWidthType.Auto)))
            type = PreferredWidthType.Points;

        return PreferredWidth.FromType(type, twips);
    }

    internal int ReadTwipsValue(ParseState3 context)
    {
        // Reads the named value attribute with twips as the target unit and rounds it; missing or
        // digit-free input gives 0 through ParseMeasure.
        return MathUtil.RoundToInt(ParseMeasure(ReadValueString(), LengthUnit.Twip, context));
    }

    internal int ReadPointsValue(ParseState3 context)
    {
        // Same as ReadTwipsValue, but with half points as the target unit.
        return MathUtil.RoundToInt(ParseMeasure(ReadValueString(), LengthUnit.HalfPoint, context));
    }

    public double ReadDoubleOr(string attrName, double defaultValue, ParseState3 context)
    {
        // Uses Emu as the default unit. NaN, meaning a missing or digit-free value, returns
        // defaultValue.
        double val = ParsePointValue(base.GetAttribute(attrName, null), context);

        if (Double.IsNaN(val))
            return defaultValue;

        return val;
    }

    internal static double ParseMeasure(string s, LengthUnit defaultUnit, ParseState3 context)
    {
        double val = ParseMeasureCore(s, defaultUnit, context);

        // NaN becomes 0, so callers cannot tell a missing value from zero.
        if (Double.IsNaN(val))
            return 0d;

        return val;
    }

    internal static double ParseMeasure(String s, LengthUnit defaultUnit)
    {
        return ParseMeasure(s, defaultUnit, null);
    }

    private static double ParseMeasureCore(string s, LengthUnit defaultUnit, ParseState3 context)
    {
        double retVal = Double.NaN;

        if (!StringHelper.IsValid(s))
            return retVal;

        // Find beginning of unit
        int unitIndex;
        // Scans back to the last digit. For "2.5ab" it stops at index 2, giving the number "2.5"
        // and the suffix "ab", which ParseLengthUnit must then recognise or throw on.
        for (unitIndex = s.Length - 1; unitIndex >= 0; --unitIndex)
        {
            if ((s[unitIndex] >= '0') && (s[unitIndex] <= '9'))
                break;
        }

        string numberString = s.Substring(0, unitIndex + 1);
        // Input with no digit at all leaves an empty number string and yields NaN.
        if (!StringHelper.IsValid(numberString))
            return Double.NaN;

        // An explicit unit exists whenever anything follows the last digit.
        bool expl = unitIndex < s.Length - 1;
        double val = NumberFormatter3.ParseDouble(numberString);
        if (Double.IsNaN(val))
            return Double.NaN;

        // A bare number goes through MathUtil.ToPoints. Its unit then resolves to defaultUnit, so
        // the conversion below has the same source and target unit.
        if (!expl)
            val = MathUtil.ToPoints(val);

        LengthUnit unit = ParseLengthUnit(s.Substring(unitIndex + 1, s.Length - unitIndex - 1), defaultUnit);

        // A suffix that ParseLengthUnit maps to None makes the result 0, not NaN.
        if (unit == LengthUnit.None)
            retVal = 0;
        else
        {
            retVal = ValueConverter8.ConvertLength(val, unit, defaultUnit);
            // Only explicit suffixes notify the context.
            if (expl && context != null)
                context.ParsedSomeExplicitUnits();
        }

        return retVal;
    }

    internal static double ParsePointValue(String s, ParseState3 context)
    {
        return ParseMeasureCore(s, LengthUnit.Emu, context);
    }

    internal static int ParseIntMeasure(string str, ParseState3 context)
    {
        // Percentages here are only rounded, without the scaling by 50 used in ReadPreferredWidth,
        // so "37.8%" gives 38.
        if (EndsWithPercent(str))
        {
            if (context != null)
                context.ParsedSomeExplicitUnits();
            return MathUtil.RoundToInt(NumberFormatter3.ParseSingle(str.Substring(0, str.Length - 1)));
        }
        else
            return NumberFormatter3.ParseInt(str);
    }

    internal PreferredWidth ReadOptionalWidth(ParseState3 context)
    {
        // The fallback equals the compared string, so a missing type attribute also returns null.
        if (GetAttribute(StringTable2.Lookup(-2076907344), StringTable2.Lookup(-2077015001)) == StringTable2.Lookup(-2077015001))
            return null;

        return ReadPreferredWidth(context);
    }

    /// <summary>
    /// In base readers every border line style is None; subclasses override this to parse the
    /// value.
    /// </summary>
    protected virtual LineStyle ReadLineStyle()
    {
        return LineStyle.None;
    }

    private static bool EndsWithPercent(string str)
    {
        // An empty string is not a percentage.
        return str.Length >= 1 && str[str.Length - 1] == '%';
    }

    internal static bool IsDecimalNumber(String width)
    {
        // Values ending in a digit have no suffix and are rejected before the regex runs.
        if (!StringHelper.IsValid(width) || StringHelper.IsDigit(width[width.Length - 1]))
            return false;

        //Lazy instantiation of the rex, compile the first time we need it.
        if (s_percentRegex == null)
            s_percentRegex = new Regex(StringTable2.Lookup(-2077014870), RegexOptions.Compiled);

        return s_percentRegex.IsMatch(width);
    }

    private static LengthUnit ParseLengthUnit(string unitStr, LengthUnit defaultUnit)
    {
        if (unitStr != null)
        {
            // Two-character suffixes are told apart by their second character. Two spellings map
            // to Pica and one maps to None.
            switch (unitStr.Length)
            {
                case 2:
                    switch (unitStr[1])
                    {
                        case 'n':
                            if (unitStr == StringTable2.Lookup(-2076903662))
                                return LengthUnit.Inch;
                            break;
                        case 't':
                            if (unitStr == StringTable2.Lookup(-2076874063))
                                return LengthUnit.Point;
                            break;
                        case 'm':
                            if (unitStr == StringTable2.Lookup(-2076956484))
                                return LengthUnit.Centimeter;
                            if (unitStr == StringTable2.Lookup(-2076903653))
                                return LengthUnit.Millimeter;
                            break;
                        case 'c':
                            if (unitStr == StringTable2.Lookup(-2077014843))
                                return LengthUnit.Pica;
                            break;
                        case 'i':
                            if (unitStr == StringTable2.Lookup(-2077014788))
                                return LengthUnit.Pica;
                            break;
                        case 'L':
                            if (unitStr == StringTable2.Lookup(-2077014805))
                                return LengthUnit.None;
                            break;
                    }
                    break;
                case 1:
                    if (unitStr == StringTable2.Lookup(-2076895631))
                        return LengthUnit.None;
                    break;
                // An empty suffix means a bare number, which resolves to the caller's default
                // unit.
                case 0:
                    // No unit string was supplied - use defaultUnit
                    return defaultUnit;
            }
        }
        // A null or unrecognised suffix throws ArgumentOutOfRangeException, which ParseMeasure
        // passes on to its callers.
        throw new ArgumentOutOfRangeException(String.Format(StringTable2.Lookup(-2077014814), unitStr));
    }

    internal StringBuilder GetTextBuilder()
    {
        // Returns the live builder, which callers share and change across the parse.
        return _fieldTextBuilder;
    }

    internal Stack<FieldChar> GetFieldStack()
    {
        return _startedFieldChars;
    }

    internal int GetDepth()
    {
        return _depth;
    }

    internal void SetDepth(int value)
    {
        _depth = value;
    }

    internal void PushContainer(FormFieldData info)
    {
        _containers.Push(info);
    }

    internal void PopContainer()
    {
        // Stack.Pop throws InvalidOperationException on an empty stack, so each pop must match an
        // earlier PushContainer.
        _containers.Pop();
    }

    internal int ReadIntPoints(ParseState3 context)
    {
        // These read the current attribute value through GetValue, unlike ReadTwipsValue, which
        // looks up a named attribute.
        return MathUtil.RoundToInt(ParseMeasure(GetValue(), LengthUnit.HalfPoint, context));
    }

    internal int ReadIntPointsCeil(ParseState3 context)
    {
        // Uses the ceiling instead of rounding, so a parsed 10.2 becomes 11, not 10.
        return MathUtil.CeilToInt(ParseMeasure(GetValue(), LengthUnit.HalfPoint, context));
    }

    internal int ReadEighthPoints(ParseState3 context)
    {
        // Same as ReadIntPoints, with eighth points as the target unit.
        return MathUtil.RoundToInt(ParseMeasure(GetValue(), LengthUnit.EighthPoint, context));
    }

    internal double ReadDoubleValue(ParseState3 context)
    {
        return ParseMeasure(GetValue(), LengthUnit.Emu, context);
    }

    public override bool ValueBool()
    {
        // Throws through IsOnValue on any unrecognised value.
        return IsOnValue(GetValue());
    }

    internal Node GetCurrentNode()
    {
        return _currentNode;
    }

    internal void SetCurrentNode(Node value)
    {
        _currentNode = value;
    }

    internal static bool IsOnValue(String value)
    {
        // Four spellings mean on and five mean off. Anything else, null included, throws
        // InvalidOperationException with the value in the message.
        if (value == StringTable2.Lookup(-2077014266) || value == StringTable2.Lookup(-2076898735) || value == StringTable2.Lookup(-2076897078) || value == StringTable2.Lookup(-2076887458))
            return true;
        if (value == StringTable2.Lookup(-2076767933) || value == StringTable2.Lookup(-2076847721) || value == StringTable2.Lookup(-2076897058) || value == StringTable2.Lookup(-2076887042))
            return false;
        if (value == StringTable2.Lookup(-2077014211))
            return false;

        throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2077014220), value));
    }

    internal IWarningCallback GetWarningCallback()
    {
        return mWarningCallback;
    }

    internal Dictionary<ShapeBase, string> GetShapeNames()
    {
        // The dictionary is returned live, so entries that callers add persist for this reader.
        return _shapeNames;
    }
}
