/*
 * Extends BibliographyReader with helpers that read attribute or element values of the current
 * node and convert them into model objects: borders, shading, preferred widths, lengths, booleans
 * and symbol characters. Most readers loop over MoveToNextAttribute, compare GetLocalName with
 * names from StringTable, and report an unknown attribute as a warning instead of failing.
 * Warnings reach an optional callback through EmitWarning and are dropped when there is none.
 * Length parsing splits off a trailing unit suffix, converts the number to a requested
 * MeasureUnit, and tells an optional CompatibilityFixer when a suffix or percent was present. The
 * class also holds state shared with callers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

internal class WordsFieldReader : global::BibliographyReader
{
    internal string currentText;

    private readonly global::System.Text.StringBuilder textBuffer = new global::System.Text.StringBuilder();

    private readonly global::System.Collections.Generic.Stack<global::ZenbeMex.Fields.FieldChar> fieldStack = new global::System.Collections.Generic.Stack<global::ZenbeMex.Fields.FieldChar>();

    private int depth;

    private global::ZenbeMex.Node currentNode;

    private readonly global::ZenbeMex.IWarningCallback warningCallback;

    private readonly global::ZenbeMex.WarningSource warningSource;

    private readonly global::System.Collections.Generic.Stack<global::ElementCode> containers = new global::System.Collections.Generic.Stack<global::ElementCode>();

    private readonly global::System.Collections.Generic.Dictionary<global::ZenbeMex.Drawing.ShapeBase, string> shapeNames = new global::System.Collections.Generic.Dictionary<global::ZenbeMex.Drawing.ShapeBase, string>();

    /// <summary>
    /// Built on the first call to IsNumericValue with RegexOptions.Compiled, then shared by every
    /// instance through the static field.
    /// </summary>
    private static global::System.Text.RegularExpressions.Regex numericRegex;

    /// <summary>
    /// Readers built from a stream default to no callback and source Nrx, so their warnings are
    /// dropped.
    /// </summary>
    internal WordsFieldReader(global::System.IO.Stream stream)
        : this(stream, null, global::ZenbeMex.WarningSource.Nrx)
    {
    }

    internal WordsFieldReader(global::System.IO.Stream stream, global::ZenbeMex.IWarningCallback callback, global::ZenbeMex.WarningSource source)
        : base(stream)
    {
        warningCallback = callback;
        warningSource = source;
    }

    internal WordsFieldReader(string text, global::System.Collections.Generic.IDictionary<string, string> namespaces)
        : this(text, namespaces, null, global::ZenbeMex.WarningSource.Nrx)
    {
    }

    internal WordsFieldReader(string text, global::System.Collections.Generic.Dictionary<string, string> namespaces, global::ZenbeMex.IWarningCallback callback)
        : this(text, (global::System.Collections.Generic.IDictionary<string, string>)namespaces, callback, global::ZenbeMex.WarningSource.Nrx)
    {
    }

    private WordsFieldReader(string text, global::System.Collections.Generic.IDictionary<string, string> namespaces, global::ZenbeMex.IWarningCallback callback, global::ZenbeMex.WarningSource source)
        : base(text, namespaces)
    {
        warningCallback = callback;
        warningSource = source;
    }

    public override void ReportFormattingLoss()
    {
        // The message is formatted only when a callback exists, since EmitWarning ignores it
        // otherwise. RaiseWarning calls the base ReportFormattingLoss, not this override, so there
        // is no recursion.
        string message = ((warningCallback != null) ? string.Format(StringTable.Get(1246913778), GetLocalName(), global::ZenbeMex.WarningInfo.GetSourceName(warningSource)) : null);
        this.RaiseWarning(global::ZenbeMex.WarningType.MinorFormattingLoss, warningSource, message);
    }

    internal void RaiseWarning(global::ZenbeMex.WarningType type, global::ZenbeMex.WarningSource source, string message)
    {
        base.ReportFormattingLoss();
        this.EmitWarning(type, source, message);
    }

    internal void WarnUnexpectedContent(bool primary)
    {
        base.ReportFormattingLoss();
        // primary selects source value 9, otherwise 13. The message is built only when a callback
        // exists.
        this.EmitWarning(global::ZenbeMex.WarningType.UnexpectedContent, (global::ZenbeMex.WarningSource)((!primary) ? 13 : 9), (warningCallback != null) ? string.Format(StringTable.Get(1246913708), GetLocalName()) : null);
    }

    internal void ReportBaseWarning()
    {
        base.ReportFormattingLoss();
    }

    private void ReportUnexpectedAttribute()
    {
        // Unlike the warnings above, this one formats its message even without a callback and
        // skips the base loss report. Every reader below uses it for unrecognised attributes.
        this.EmitWarning(global::ZenbeMex.WarningType.UnexpectedContent, global::ZenbeMex.WarningSource.Nrx, string.Format(StringTable.Get(1246913624), GetLocalName()));
    }

    internal void EmitWarning(global::ZenbeMex.WarningType type, global::ZenbeMex.WarningSource source, string message)
    {
        if (warningCallback != null)
        {
            warningCallback.Warning(new global::ZenbeMex.WarningInfo(type, source, message));
        }
    }

    internal virtual bool ParseNotSupported()
    {
        // This version always throws InvalidOperationException, so only an override can return a
        // result.
        throw new global::System.InvalidOperationException(StringTable.Get(1246913546));
    }

    internal string ReadRawValue()
    {
        return base.GetAttribute(StringTable.Get(1247139446), null);
    }

    internal string ReadCurrentValue()
    {
        return base.GetAttribute(StringTable.Get(1247260259), null);
    }

    internal int ReadIntValue()
    {
        // A missing or empty value gives 0 instead of being parsed.
        string value = ReadCurrentValue();
        if (TextUtilities.HasContent(value))
        {
            return DateFormatter2.ParseInt(value);
        }

        return 0;
    }

    internal bool ReadBoolValue()
    {
        string value = ReadCurrentValue();
        // A missing or empty value counts as true. Otherwise ParseBoolean decides, and it throws
        // on text it does not recognise.
        return !TextUtilities.HasContent(value) || ParseBoolean(value);
    }

    internal string ReadString(string defaultValue)
    {
        return GetAttribute(StringTable.Get(1247260259), defaultValue);
    }

    internal int ReadInt32(int defaultValue)
    {
        // These overloads select the base GetAttribute overload by the type of the default, so the
        // int, double and bool conversions happen in the base class.
        return GetAttribute(StringTable.Get(1247260259), defaultValue);
    }

    internal double ReadDouble(double defaultValue)
    {
        return GetAttribute(StringTable.Get(1247260259), defaultValue);
    }

    internal bool ReadBoolOrDefault(bool defaultValue)
    {
        return GetAttribute(StringTable.Get(1247260259), defaultValue);
    }

    internal global::ExportFlag ReadFlagValue()
    {
        // Gives three states: Undefined when the value is missing or empty, otherwise a flag built
        // from the parsed boolean.
        string value = ReadCurrentValue();
        if (TextUtilities.HasContent(value))
        {
            return global::ExportFlag.FromBoolean(ParseBoolean(value));
        }

        return global::ExportFlag.Undefined;
    }

    internal bool ReadOnOffValue(bool defaultValue)
    {
        // Reads the element value instead of an attribute. Two spellings mean true and two mean
        // false, and any other text gives defaultValue without throwing.
        string value = GetElementValue();
        if ((value == StringTable.Get(1247031850)) || (value == StringTable.Get(1247024145)))
        {
            return true;
        }

        if ((value == StringTable.Get(1247031870)) || (value == StringTable.Get(1247024241)))
        {
            return false;
        }

        return defaultValue;
    }

    internal char ReadCharCode(RunFormat format)
    {
        // code starts as U+F0FF and fontName as a table string, and each keeps that value when its
        // attribute is missing.
        char code = '\uf0ff';
        string fontName = StringTable.Get(1247146819);
        while (MoveToNextAttribute())
        {
            string name = GetLocalName();
            if (name == StringTable.Get(1247037734))
            {
                fontName = GetValue();
                continue;
            }

            if (name == StringTable.Get(1247194456))
            {
                // The cast to char keeps only the low 16 bits of the parsed integer in the default
                // unchecked context.
                code = (char)ValueConverters.ParseInt(GetValue());
                continue;
            }

            this.ReportUnexpectedAttribute();
        }

        // The font is set on format even when no attribute named it, so the caller's format gets
        // the default font in that case.
        format.SetSymbolFont(fontName);
        return code;
    }

    internal global::ZenbeMex.Border ReadBorder()
    {
        string name;
        global::ZenbeMex.Border border = new global::ZenbeMex.Border();
        // Stays true unless a color attribute has a value other than one specific table string.
        // After the loop it decides whether the color counts as explicit.
        bool isAutoColor = true;
        while (MoveToNextAttribute())
        {
            name = GetLocalName();
            if (name == StringTable.Get(1247260259))
            {
                // A match returns a nil border at once, leaving the remaining attributes unread
                // and discarding anything already set.
                if (GetValue() == StringTable.Get(1246911370))
                {
                    return global::ZenbeMex.Border.CreateNil();
                }

                // The attribute's text is not parsed here. The style comes from
                // GetDefaultLineStyle, which returns None unless a subclass overrides it.
                border.SetLineStyle(GetDefaultLineStyle());
                continue;
            }

            if (name == StringTable.Get(1246911457))
            {
                border.SetLineWidth(GetNumericValue());
                continue;
            }

            if (name == StringTable.Get(1247024978))
            {
                border.SetDistance(GetNumericValue());
                continue;
            }

            if (name == StringTable.Get(1247139333))
            {
                isAutoColor = GetValue() == StringTable.Get(1247159308);
                // The value is parsed as a color even when it marked auto color above.
                border.SetColor(ValueConverters.ParseColor(GetValue()));
                continue;
            }

            if (name == StringTable.Get(1246911448))
            {
                border.Shadow = ReadBoolFromCurrent();
                continue;
            }

            if (name == StringTable.Get(1247262717))
            {
                border.SetFrame(ReadBoolFromCurrent());
                continue;
            }

            if (name == StringTable.Get(1246911435))
            {
                border.SetThemeColor(GetValue());
                continue;
            }

            if (name == StringTable.Get(1246911418))
            {
                border.SetThemeShade(GetValue());
                continue;
            }

            if (name == StringTable.Get(1246911401))
            {
                border.SetThemeTint(GetValue());
                continue;
            }

            if (name == StringTable.Get(1246911385))
            {
                // This attribute is recognised but not applied. It only produces a minor
                // formatting-loss warning.
                this.EmitWarning(global::ZenbeMex.WarningType.MinorFormattingLoss, global::ZenbeMex.WarningSource.Nrx, string.Format(StringTable.Get(1246911360), GetLocalName()));
                continue;
            }

            this.ReportUnexpectedAttribute();
        }

        // The color is marked explicit only when the style stayed None and a non-auto color was
        // read.
        if (border.LineStyle == global::ZenbeMex.LineStyle.None && !isAutoColor)
        {
            border.SetHasExplicitColor(true);
        }

        return border;
    }

    internal global::ZenbeMex.Shading ReadShading()
    {
        // Follows the ReadBorder pattern without an early return. Attributes that are not present
        // keep the Shading defaults.
        global::ZenbeMex.Shading shading = new global::ZenbeMex.Shading();
        while (MoveToNextAttribute())
        {
            string name = GetLocalName();
            if (name == StringTable.Get(1247260259))
            {
                shading.Texture = StyleConverter.ParseTexture(GetValue());
                continue;
            }

            if (name == StringTable.Get(1247139333))
            {
                shading.SetForegroundColor(ValueConverters.ParseColor(GetValue()));
                continue;
            }

            if (name == StringTable.Get(1247210091))
            {
                shading.SetBackgroundColor(ValueConverters.ParseColor(GetValue()));
                continue;
            }

            if (name == StringTable.Get(1246911435))
            {
                shading.SetThemeColor(GetValue());
                continue;
            }

            if (name == StringTable.Get(1246911418))
            {
                shading.SetThemeShade(GetValue());
                continue;
            }

            if (name == StringTable.Get(1246911401))
            {
                shading.SetThemeTint(GetValue());
                continue;
            }

            if (name == StringTable.Get(1246911318))
            {
                shading.SetThemeFill(GetValue());
                continue;
            }

            if (name == StringTable.Get(1246911302))
            {
                shading.SetThemeFillShade(GetValue());
                continue;
            }

            if (name == StringTable.Get(1246911273))
            {
                shading.SetThemeFillTint(GetValue());
                continue;
            }

            this.ReportUnexpectedAttribute();
        }

        return shading;
    }

    internal int ReadPreferredWidthPoints(CompatibilityFixer fixer)
    {
        // Returns only the raw integer and drops the width type.
        return ReadPreferredWidth(fixer).GetRawValue();
    }

    internal global::ZenbeMex.Tables.PreferredWidth ReadPreferredWidth(CompatibilityFixer fixer)
    {
        // value defaults to 0 and type to Auto when their attributes are absent. The flags record
        // which form the value attribute took, for the type rules after the loop.
        int value = 0;
        global::ZenbeMex.Tables.PreferredWidthType type = global::ZenbeMex.Tables.PreferredWidthType.Auto;
        bool isPercent = false;
        bool isMeasured = false;
        bool hasType = false;
        while (MoveToNextAttribute())
        {
            string name = GetLocalName();
            // A value ending in '%' is a percent. A value ending in a non-digit that matches the
            // numeric regex is measured and converted with its unit. Anything else is parsed as a
            // plain integer.
            if (name == StringTable.Get(1247022073))
            {
                isPercent = IsPercent(GetValue());
                isMeasured = !isPercent && IsNumericValue(GetValue());
                if (isMeasured)
                {
                    value = this.ReadRoundedLength(fixer);
                    if (fixer != null)
                    {
                        fixer.RecordAdjustment();
                    }
                }
                else if (isPercent)
                {
                    // The '%' is dropped, the number floored and scaled by 50. For example,
                    // "40.7%" floors to 40 and becomes 2000.
                    value = MathUtil.RoundToInt(Math.Floor(DateFormatter2.ParseDouble(GetValue().Substring(0, GetValue().Length - 1))) * 50);
                    if (fixer != null)
                    {
                        fixer.RecordAdjustment();
                    }
                }
                else
                {
                    value = DateFormatter2.ParseIntLoose(GetValue());
                }

                continue;
            }

            if (name == StringTable.Get(1247136171))
            {
                type = StyleConverter.ParsePreferredWidthType(GetValue());
                hasType = true;
                continue;
            }

            this.ReportUnexpectedAttribute();
        }

        // A percent value forces the Percent type whatever the type attribute said. Otherwise
        // Points is used when no type was read, or when a measured value came with type Percent or
        // type 0. A measured value with type Percent therefore ends up as Points.
        if (isPercent)
        {
            type = ZenbeMex.Tables.PreferredWidthType.Percent;
        }
        else
        {
            if (!hasType || (isMeasured && ((type == ZenbeMex.Tables.PreferredWidthType.Percent) || ((int)type == 0))))
            {
                type = ZenbeMex.Tables.PreferredWidthType.Points;
            }
        }

        return ZenbeMex.Tables.PreferredWidth.Create(type, value);
    }

    internal int ReadLeftIndent(CompatibilityFixer fixer)
    {
        // Left and right indents parse the same value into different MeasureUnit targets, 6 and 7.
        // A missing or unparsable value gives 0.
        return MathUtil.RoundToInt(ParseLength(ReadCurrentValue(), (global::MeasureUnit)6, fixer));
    }

    internal int ReadRightIndent(CompatibilityFixer fixer)
    {
        return MathUtil.RoundToInt(ParseLength(ReadCurrentValue(), (global::MeasureUnit)7, fixer));
    }

    public double ReadDoubleOrDefault(string name, double defaultValue, CompatibilityFixer fixer)
    {
        // NaN from a missing or unparsable attribute becomes defaultValue here, whereas
        // ParseLength turns NaN into 0.
        double value = ParsePointsLength(base.GetAttribute(name, null), fixer);
        if (double.IsNaN(value))
        {
            return defaultValue;
        }

        return value;
    }

    internal static double ParseLength(string text, global::MeasureUnit targetUnit, CompatibilityFixer fixer)
    {
        double value = TryParseLength(text, targetUnit, fixer);
        if (double.IsNaN(value))
        {
            return 0.0;
        }

        return value;
    }

    internal static double ParseLengthNoContext(string text, global::MeasureUnit targetUnit)
    {
        return ParseLength(text, targetUnit, null);
    }

    private static double TryParseLength(string text, global::MeasureUnit targetUnit, CompatibilityFixer fixer)
    {
        int lastDigit;
        double number;
        double result = double.NaN;
        if (TextUtilities.HasContent(text))
        {
            // Scans back for the last digit. Everything up to it is the number and the rest is the
            // unit suffix. For a six-character text ending in a two-letter suffix, lastDigit is 3,
            // the number is the first four characters and the suffix the last two.
            lastDigit = text.Length - 1;
            for (; lastDigit >= 0; lastDigit--)
            {
                if (text[lastDigit] >= '0' && text[lastDigit] <= '9')
                {
                    break;
                }
            }

            string numberText = text.Substring(0, lastDigit + 1);
            // Text with no digit leaves lastDigit at -1, so numberText is empty and NaN is
            // returned.
            if (!TextUtilities.HasContent(numberText))
            {
                return double.NaN;
            }

            // An empty suffix makes ParseUnit return targetUnit, so bare numbers are taken to be
            // in the target unit already and only need the MathUtil.Round step below.
            bool hasUnit = lastDigit < text.Length - 1;
            number = DateFormatter2.ParseDoubleOrNaN(numberText);
            if (double.IsNaN(number))
            {
                return double.NaN;
            }

            if (!hasUnit)
            {
                number = MathUtil.Round(number);
            }

            global::MeasureUnit unit = ParseUnit(text.Substring(lastDigit + 1, text.Length - lastDigit - 1), targetUnit);
            // A suffix that parses to MeasureUnit 0 gives 0.0 without any conversion.
            if ((int)unit == 0)
            {
                result = 0.0;
            }
            else
            {
                result = ValueConverters.ConvertUnits(number, unit, targetUnit);
                // Only values that carried an explicit unit suffix are reported to the fixer.
                if (hasUnit && fixer != null)
                {
                    fixer.RecordAdjustment();
                }
            }
        }

        return result;
    }

    internal static double ParsePointsLength(string text, CompatibilityFixer fixer)
    {
        return TryParseLength(text, (global::MeasureUnit)9, fixer);
    }

    internal static int ParseIntegerLength(string text, CompatibilityFixer fixer)
    {
        if (IsPercent(text))
        {
            if (fixer != null)
            {
                fixer.RecordAdjustment();
            }

            // Percent text is rounded without the 50x scaling used in ReadPreferredWidth, so "40%"
            // gives 40.
            return MathUtil.RoundToInt(DateFormatter2.ParseDouble(text.Substring(0, text.Length - 1)));
        }

        return DateFormatter2.ParseInt(text);
    }

    internal global::ZenbeMex.Tables.PreferredWidth ReadPreferredWidthOrNull(CompatibilityFixer fixer)
    {
        // Returns null when the type attribute is absent or equals the same table string used as
        // its default. Any other type value leads to a full read.
        if (!(GetAttribute(StringTable.Get(1247136171), StringTable.Get(1246911370)) != StringTable.Get(1246911370)))
        {
            return null;
        }

        return ReadPreferredWidth(fixer);
    }

    protected virtual ZenbeMex.LineStyle GetDefaultLineStyle()
    {
        return ZenbeMex.LineStyle.None;
    }

    private static bool IsPercent(string text)
    {
        // Empty text is not a percent. Only a trailing '%' counts.
        return text.Length >= 1 && text[text.Length - 1] == '%';
    }

    internal static bool IsNumericValue(string text)
    {
        // Empty text and text ending in a digit return false, so only values with a trailing
        // non-digit, such as a unit suffix, reach the regex.
        if (!TextUtilities.HasContent(text) || TextUtilities.IsAsciiDigit(text[text.Length - 1]))
        {
            return false;
        }

        if (numericRegex == null)
        {
            // The null check is the only guard, so the regex is built on the first call and reused
            // after that.
            numericRegex = new global::System.Text.RegularExpressions.Regex(StringTable.Get(1246911261), global::System.Text.RegularExpressions.RegexOptions.Compiled);
        }

        return numericRegex.IsMatch(text);
    }

    private static global::MeasureUnit ParseUnit(string text, global::MeasureUnit defaultUnit)
    {
        if (text != null)
        {
            // An empty suffix means no unit was written, so the caller's target unit is returned.
            if (text.Length == 0)
            {
                return defaultUnit;
            }

            if (text == StringTable.Get(1247139157))
            {
                return (global::MeasureUnit)3;
            }

            if (text == StringTable.Get(1247037521))
            {
                return (global::MeasureUnit)2;
            }

            if (text == StringTable.Get(1247086736))
            {
                return (global::MeasureUnit)4;
            }

            if (text == StringTable.Get(1247139166))
            {
                return (global::MeasureUnit)5;
            }

            if (text == StringTable.Get(1246911208) || text == StringTable.Get(1246911207))
            {
                return (global::MeasureUnit)1;
            }

            if (text == StringTable.Get(1246911198) || text == StringTable.Get(1247032465))
            {
                return (global::MeasureUnit)0;
            }
        }

        // A null or unrecognised suffix ends here with ArgumentOutOfRangeException, which
        // TryParseLength passes straight to its caller.
        throw new global::System.ArgumentOutOfRangeException(string.Format(StringTable.Get(1246911189), text));
    }

    internal global::System.Text.StringBuilder GetTextBuffer()
    {
        return textBuffer;
    }

    internal global::System.Collections.Generic.Stack<global::ZenbeMex.Fields.FieldChar> GetFieldStack()
    {
        return fieldStack;
    }

    internal int GetDepth()
    {
        return depth;
    }

    internal void SetDepth(int value)
    {
        depth = value;
    }

    internal void PushContainer(global::ElementCode container)
    {
        containers.Push(container);
    }

    /// <summary>
    /// Pops must match earlier PushContainer calls; Stack.Pop throws InvalidOperationException on
    /// an empty stack.
    /// </summary>
    internal void PopContainer()
    {
        containers.Pop();
    }

    /// <summary>
    /// These four read the current attribute's value with GetValue instead of a named attribute.
    /// They differ in target unit and rounding: rounded to unit 7, floored to unit 7, rounded to
    /// unit 8, or left unrounded in unit 9.
    /// </summary>
    internal int ReadRoundedLength(CompatibilityFixer fixer)
    {
        return MathUtil.RoundToInt(ParseLength(GetValue(), (global::MeasureUnit)7, fixer));
    }

    internal int ReadFloorLength(CompatibilityFixer fixer)
    {
        return MathUtil.FloorToInt(ParseLength(GetValue(), (global::MeasureUnit)7, fixer));
    }

    internal int ReadRoundedSize(CompatibilityFixer fixer)
    {
        return MathUtil.RoundToInt(ParseLength(GetValue(), (global::MeasureUnit)8, fixer));
    }

    internal double ReadExactLength(CompatibilityFixer fixer)
    {
        return ParseLength(GetValue(), (global::MeasureUnit)9, fixer);
    }

    public override bool ReadBoolFromCurrent()
    {
        return ParseBoolean(GetValue());
    }

    internal global::ZenbeMex.Node GetCurrentNode()
    {
        return currentNode;
    }

    internal void SetCurrentNode(global::ZenbeMex.Node node)
    {
        currentNode = node;
    }

    /// <summary>
    /// Four spellings give true. Four spellings, plus one more checked separately, give false.
    /// </summary>
    internal static bool ParseBoolean(string text)
    {
        if (text == StringTable.Get(1246911145) || text == StringTable.Get(1247029289) || text == StringTable.Get(1247031850) || text == StringTable.Get(1247024145))
        {
            return true;
        }

        if (text == StringTable.Get(1247160370) || text == StringTable.Get(1247081335) || text == StringTable.Get(1247031870) || text == StringTable.Get(1247024241))
        {
            return false;
        }

        if (text == StringTable.Get(1246911136))
        {
            return false;
        }

        // Any other text throws InvalidOperationException naming the value, so unexpected boolean
        // text stops the read.
        throw new global::System.InvalidOperationException(string.Format(StringTable.Get(1246911135), text));
    }

    internal global::ZenbeMex.IWarningCallback GetWarningCallback()
    {
        return warningCallback;
    }

    /// <summary>
    /// Returns the live dictionary, so callers add and look up shape names in the reader's own map.
    /// </summary>
    internal global::System.Collections.Generic.Dictionary<global::ZenbeMex.Drawing.ShapeBase, string> GetShapeNames()
    {
        return shapeNames;
    }
}
