using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

/// <summary>
/// Base reader that turns one tokenized record into a <see cref="ParsedRecord"/>,
/// reading each value by position and falling back to defaults for missing ones.
/// </summary>
internal abstract class RecordReaderBase3 : IPlotBuilder
{
    /// <summary>Record built up by <see cref="ParseRecord"/>.</summary>
    protected ParsedRecord Record;

    /// <summary>Source block passed to <see cref="Build"/>.</summary>
    protected IBinaryBlock RecordSource;

    /// <summary>Key text of the current record.</summary>
    protected string Key;

    /// <summary>Tokenized values of the current record.</summary>
    protected ContextScope Row;

    /// <summary>Lookup that converts tokens into typed values.</summary>
    protected IStringLookup ValueLookup;

    /// <summary>First column lookup passed to <see cref="Build"/>.</summary>
    protected IDictionary<int, ContextScope> ColumnsByIndex;

    /// <summary>Second column lookup passed to <see cref="Build"/>.</summary>
    protected IDictionary<int, ContextScope> ColumnsSecondary;

    /// <summary>Third column lookup passed to <see cref="Build"/>.</summary>
    protected IDictionary<int, ContextScope> ColumnsFallback;

    /// <summary>
    /// Called before the values are read.
    /// Returns <see langword="false"/> to stop parsing.
    /// </summary>
    protected abstract bool PrepareRow();

    /// <summary>
    /// Called after parsing when validation is requested;
    /// returns <see langword="false"/> when the record is rejected.
    /// </summary>
    protected abstract bool ValidateRecord();

    /// <summary>
    /// Accepted date-time formats.
    /// </summary>
    private readonly string[] dateFormats = new string[]{
        ResourceStrings2.GetString(-923466619),
        ResourceStrings2.GetString(-923466593)
    };

    /// <summary>Parses the current record and returns it.</summary>
    /// <param name="source">Source block of the record.</param>
    /// <param name="validate">When <see langword="true"/>, <see cref="ValidateRecord"/> runs after parsing.</param>
    /// <param name="lookup">Lookup that converts tokens into typed values.</param>
    /// <param name="byIndex">First column lookup.</param>
    /// <param name="secondary">Second column lookup.</param>
    /// <param name="fallback">Third column lookup.</param>
    /// <returns>The populated record, or <see langword="null"/> when parsing or validation fails.</returns>
    public IMetadataReader Build(IBinaryBlock source, bool validate, IStringLookup lookup, IDictionary<int, ContextScope> byIndex, IDictionary<int, ContextScope> secondary, IDictionary<int, ContextScope> fallback)
    {
        // Each argument is checked and stored in turn, so a null later in the list still leaves
        // the earlier fields assigned from this call.
        if (byIndex == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923466647));
        ColumnsByIndex = byIndex;
        if (secondary == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923466626));
        ColumnsSecondary = secondary;
        if (fallback == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923466685));
        ColumnsFallback = fallback;
        if (source == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923466680));
        RecordSource = source;
        if (lookup == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923466659));
        ValueLookup = lookup;
        // Validation runs only after a successful parse, so ValidateRecord always sees a fully
        // populated Record.
        if (!ParseRecord())
            return null;

        if (validate && !ValidateRecord())
            return null;

        return Record;
    }

    /// <summary>
    /// Parses a date-time value and returns a <see cref="DateTime"/>,
    /// falling back to <see cref="DateTime.Now"/> when
    /// the text cannot be interpreted.
    /// </summary>
    /// <param name="index">Zero-based value index within the current record.</param>
    /// <returns>The interpreted date-time, or <see cref="DateTime.Now"/> when parsing fails.</returns>
    private DateTime ParseDate(int index)
    {
        // Only 13- or 15-character values are tried; a 13-character value gets a fixed prefix so
        // both lengths are matched by the same formats.
        string b = ValueLookup.GetStringValue(Row, index);
        if (!string.IsNullOrEmpty(b) && (b.Length == 13 || b.Length == 15))
        {
            if (b.Length == 13)
                b = ResourceStrings2.GetString(-923466718) + b;
            DateTime c;
            // Parsing uses the invariant culture, so the same text is read the same way on
            // machines with any regional settings.
            if (DateTime.TryParseExact(b, dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out c))
                return c;
        }
        // Empty, wrongly sized or unparsable text yields the current time rather than an error, so
        // a bad date never fails the record.
        return DateTime.Now;
    }

    /// <summary>
    /// Reads the values of the current record, filling
    /// <see cref="Record"/> with each typed value and falling back to
    /// defaults when a value is missing.
    /// Returns <see langword="false"/> when <see cref="PrepareRow"/> fails.
    /// </summary>
    protected bool ParseRecord()
    {
        // A fresh record is made before PrepareRow, so a rejected row never leaks values from the
        // previous parse.
        Record = new ParsedRecord();
        if (!PrepareRow())
            return false;
        // The last token is always read as the trailing field, so every optional index check below
        // compares against count minus one to keep that token out of the positional values.
        Record.SetNames(ValueLookup.SplitNames(ValueLookup.GetStringValue(Row, 0)));
        Record.SetLastField(ValueLookup.GetStringValue(Row, Row.GetCount() - 1));
        // Example: a row of 10 tokens has count minus one equal to 9, so indexes 3 to 8 are read
        // and index 9 is left as the trailing field only.
        if (Row.GetCount() - 1 > 3)
            Record.SetText1(ValueLookup.GetStringValue(Row, 3));
        if (Row.GetCount() - 1 > 4)
            Record.SetText2(ValueLookup.GetStringValue(Row, 4));
        if (Row.GetCount() - 1 > 5)
            Record.SetText3(ValueLookup.GetStringValue(Row, 5));
        if (Row.GetCount() - 1 > 6)
            Record.SetText4(ValueLookup.GetStringValue(Row, 6));
        if (Row.GetCount() - 1 > 7)
            Record.SetNumber1(ValueLookup.GetIntValue(Row, 7));
        if (Row.GetCount() - 1 > 8)
            Record.SetNumber2(ValueLookup.GetIntValue(Row, 8));
        if (Row.GetCount() - 1 > 9)
            Record.SetNumber3(ValueLookup.GetIntValue(Row, 9));
        if (Row.GetCount() - 1 > 10)
            Record.SetNumber4(ValueLookup.GetIntValue(Row, 10));
        if (Row.GetCount() - 1 > 11)
            Record.SetNumber5(ValueLookup.GetIntValue(Row, 11));
        if (Row.GetCount() - 1 > 12)
        {
            // For this column the flag is tested with false, unlike the later defaulted columns
            // that pass true.
            if (ValueLookup.HasFlag(Row, 12, false))
                Record.SetCode(Record.GetDefaultCode());
            else
                Record.SetCode(ValueLookup.GetStringValue(Row, 12));
        }
        else
            Record.SetCode(Record.GetDefaultCode());
        if (Row.GetCount() - 1 > 13)
        {
            if (ValueLookup.HasFlag(Row, 13, true))
                Record.SetScale(1.0);
            else
                Record.SetScale(ValueLookup.GetDoubleValue(Row, 13));
        }
        else
            Record.SetScale(1.0);
        if (Row.GetCount() - 1 > 14)
        {
            if (ValueLookup.HasFlag(Row, 14, true))
                Record.SetUnit(LengthUnit2.Inches);
            else
            {
                // An integer outside the defined enum values becomes Unknown rather than being
                // kept as a raw cast.
                Record.SetUnit((LengthUnit2)ValueLookup.GetIntValue(Row, 14));
                if (!Enum.IsDefined(typeof(LengthUnit2), Record.GetUnit()))
                    Record.SetUnit(LengthUnit2.Unknown);
            }
        }
        else
            Record.SetUnit(LengthUnit2.Inches);
        if (Row.GetCount() - 1 > 15)
        {
            if (ValueLookup.HasFlag(Row, 15, true))
                Record.SetSymbol(ResourceStrings2.GetString(-923326934));
            else
                Record.SetSymbol(ValueLookup.GetStringValue(Row, 15));
        }
        else
            Record.SetSymbol(ResourceStrings2.GetString(-923326934));
        if (Row.GetCount() - 1 > 16)
        {
            if (ValueLookup.HasFlag(Row, 16, true))
                Record.SetMultiplier(1);
            else
                Record.SetMultiplier(ValueLookup.GetIntValue(Row, 16));
        }
        else
            Record.SetMultiplier(1);
        if (Row.GetCount() - 1 > 17)
            Record.SetValue1(ValueLookup.GetDoubleValue(Row, 17));
        if (Row.GetCount() - 1 > 18)
            Record.SetCreatedAt(ParseDate(18));
        if (Row.GetCount() - 1 > 19)
            Record.SetValue2(ValueLookup.GetDoubleValue(Row, 19));
        if (Row.GetCount() - 1 > 20)
        {
            if (ValueLookup.HasFlag(Row, 20, true))
                Record.SetOffset(0.0);
            else
                Record.SetOffset(ValueLookup.GetDoubleValue(Row, 20));
        }
        else
            Record.SetOffset(0.0);
        if (Row.GetCount() - 1 > 21)
            Record.SetText5(ValueLookup.GetStringValue(Row, 21));
        if (Row.GetCount() - 1 > 22)
            Record.SetText6(ValueLookup.GetStringValue(Row, 22));
        if (Row.GetCount() - 1 > 23)
        {
            if (ValueLookup.HasFlag(Row, 23, true))
                Record.SetVersion(VersionKind.v2_0);
            else
            {
                // A raw value of zero is treated like a missing value and maps to v2_0; other
                // undefined values become Unknown.
                Record.SetVersion((VersionKind)ValueLookup.GetIntValue(Row, 23));
                if ((int)Record.GetVersion() == 0)
                    Record.SetVersion(VersionKind.v2_0);
                else if (!Enum.IsDefined(typeof(VersionKind), Record.GetVersion()))
                    Record.SetVersion(VersionKind.Unknown);
            }
        }
        else
            Record.SetVersion(VersionKind.v2_0);
        if (Row.GetCount() - 1 > 24)
        {
            if (ValueLookup.HasFlag(Row, 24, true))
                Record.SetStandard(DimensionStandard.None);
            else
            {
                Record.SetStandard((DimensionStandard)ValueLookup.GetIntValue(Row, 24));
                if (!Enum.IsDefined(typeof(DimensionStandard), Record.GetStandard()))
                    Record.SetStandard(DimensionStandard.Unknown);
            }
        }
        else
            Record.SetStandard(DimensionStandard.None);
        // Uses the same fallback as the creation date, so a bad modification date also becomes the
        // current time.
        if (Row.GetCount() - 1 > 25)
            Record.SetModifiedAt(ParseDate(25));
        if (Row.GetCount() - 1 > 26)
            Record.SetText7(ValueLookup.GetStringValue(Row, 26));
        return true;
    }
}
