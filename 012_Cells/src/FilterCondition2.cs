/*
 * Turns a filter criterion such as "<>5" or ">=10" into an operator code and an operand. The
 * operand becomes a number, or a date serial, when the culture's number settings recognize it.
 * CreateMatrix applies the same parsing to every cell of a jagged array, or to its first cell
 * only. GetOperator and GetOperatorSymbol map the stored code back to a comparison and its text.
 */
using System;

internal sealed class FilterCondition2
{
    /// <summary>
    /// The codes are 9 for less than, 10 for less or equal, 11 for equal, 12 for greater or equal,
    /// 13 for greater than and 14 for not equal. Any other code reads as equal.
    /// </summary>
    internal byte OperatorCode;

    internal object Value;

    internal object RawValue;

    internal FilterCondition2(object value, CultureData culture)
    {
        Parse(value, culture);
    }

    internal CompareOp GetOperator()
    {
        switch (OperatorCode)
        {
            case 11:
                return CompareOp.Equal;
            case 12:
                return CompareOp.GreaterOrEqual;
            case 13:
                return CompareOp.GreaterThan;
            case 10:
                return CompareOp.LessOrEqual;
            case 9:
                return CompareOp.LessThan;
            case 14:
                return CompareOp.NotEqual;
            default:
                return CompareOp.Equal;
        }
    }

    internal string GetOperatorSymbol()
    {
        switch (OperatorCode)
        {
            case 11:
                return StringPool.Lookup(-187751041);
            case 12:
                return StringPool.Lookup(-187797890);
            case 13:
                return StringPool.Lookup(-187698678);
            case 10:
                return StringPool.Lookup(-187797897);
            case 9:
                return StringPool.Lookup(-187698629);
            case 14:
                return StringPool.Lookup(-187794871);
            default:
                return StringPool.Lookup(-187751041);
        }
    }

    /// <summary>
    /// With asMatrix, rows needs at least one row and rows[0] must be non-null. The length of
    /// rows[0] sets the column count, and each non-null row needs at least that many entries. Null
    /// rows are filled with one shared empty condition. Without asMatrix, only rows[0][0] is
    /// parsed.
    /// </summary>
    internal static object CreateMatrix(object value, CultureData culture, bool asMatrix)
    {
        if (value is object[][])
        {
            FilterCondition2 empty = new FilterCondition2(null, culture);
            object[][] rows = (object[][])value;
            if (asMatrix)
            {
                object[][] result = new object[rows.Length][];
                int columnCount = rows[0].Length;
                for (int row = 0; row < rows.Length; row++)
                {
                    result[row] = new object[columnCount];
                    if (rows[row] == null)
                    {
                        for (int column = 0; column < columnCount; column++)
                        {
                            result[row][column] = empty;
                        }
                    }
                    else
                    {
                        for (int column = 0; column < columnCount; column++)
                        {
                            result[row][column] = new FilterCondition2(rows[row][column], culture);
                        }
                    }
                }
                return result;
            }
            value = rows[0][0];
        }
        return new FilterCondition2(value, culture);
    }

    private void Parse(object value, CultureData culture)
    {
        OperatorCode = 11;
        Value = value;
        RawValue = value;
        // A non-string or an empty string keeps code 11 and stays as given in Value and RawValue.
        if (value == null || !(value is string))
        {
            return;
        }
        string text = (string)value;
        if (text.Length <= 0)
        {
            return;
        }
        switch (text[0])
        {
            // Two-character prefixes are tested before one-character ones. "<=7" gives 10 with
            // "7", "<>7" gives 14 with "7", and "<7" gives 9 with "7". An operator with nothing
            // after it, such as a bare "<", leaves text null.
            case '<':
                {
                    if (text.Length > 1)
                    {
                        char c = text[1];
                        if (c != '=')
                        {
                            if (c != '>')
                            {
                                OperatorCode = 9;
                                text = text.Substring(1);
                            }
                            else
                            {
                                OperatorCode = 14;
                                text = text.Substring(2);
                            }
                        }
                        else
                        {
                            OperatorCode = 10;
                            text = text.Substring(2);
                        }
                    }
                    else
                    {
                        OperatorCode = 9;
                        text = text.Substring(1);
                    }
                    if (text.Length <= 0)
                    {
                        text = null;
                    }
                    break;
                }
            case '>':
                if (text.Length > 1)
                {
                    if (text[1] == '=')
                    {
                        OperatorCode = 12;
                        text = text.Substring(2);
                    }
                    else
                    {
                        OperatorCode = 13;
                        text = text.Substring(1);
                    }
                }
                else
                {
                    OperatorCode = 13;
                    text = text.Substring(1);
                }
                if (text.Length <= 0)
                {
                    text = null;
                }
                break;
            // Only the '=' itself is removed, so "= 5" keeps the operand " 5". Text that does not
            // start with an operator is kept whole as an equality operand.
            case '=':
                OperatorCode = 11;
                text = text.Substring(1);
                if (text.Length <= 0)
                {
                    text = null;
                }
                break;
            default:
                OperatorCode = 11;
                break;
        }
        Value = text;
        RawValue = text;
        if (text == null)
        {
            return;
        }
        // A date match is stored as a serial number for the culture's date system, so Value and
        // RawValue both become numeric. Any other match kind, or no match, keeps the stripped
        // string.
        FormatMatch match = FormatHelper.FindSubstitutionTable(text, culture.GetNumberSettings());
        if (match != null)
        {
            switch (match.GetKind())
            {
                case CellKind3.Number:
                    Value = match.GetValue();
                    RawValue = match.GetValue();
                    break;
                case CellKind3.DateTime:
                    Value = DateConverter3.ToSerial((DateTime)match.GetValue(), culture.GetDateSystem());
                    RawValue = Value;
                    break;
            }
        }
    }
}
