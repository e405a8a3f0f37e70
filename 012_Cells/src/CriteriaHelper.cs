/*
 * Checks cell values against data-validation rules and reads the constants stored in those rules.
 * MatchesCriteria is the entry point. It gets the cell value and applies the early passes. Then it
 * hands off to MatchesList or EvaluateFormula, or computes a number and compares it with the bound
 * formulas held in xcz and xda. EvaluateValue and GetListValues turn a rule's stored operand or
 * list source into plain values. The validation's xcx flag is shared state: each formula
 * evaluation clears it first and reads it afterwards.
 */
using System;
using System.Collections;

internal sealed class CriteriaHelper
{
    /// <summary>
    /// List rules return their items. Other types parse data as one constant. Date and Time numbers
    /// go through DateConverter3.bbyy. WholeNumber and TextLength numbers are cast to int, which
    /// truncates toward zero: 3.7 gives 3 and -3.7 gives -3.
    /// </summary>
    internal static object EvaluateValue(DataValidation validation, byte[] data, int row, int column)
    {
        switch (validation.xdt())
        {
            case ValidationAction.List:
                {
                    // The list path ignores data and passes a null context, so GetListValues
                    // creates and disposes its own.
                    return GetListValues(validation, null, row, column);
                }
            case ValidationAction.Date:
            case ValidationAction.Time:
                {
                    object obj = ReadValue(validation, data);
                    if (obj == null)
                    {
                        return null;
                    }
                    if (obj is int)
                    {
                        return DateConverter3.bbyy((double)(int)obj, validation.xdb.bklg().opi().apni().bsne());
                    }
                    if (obj is double)
                    {
                        return DateConverter3.bbyy((double)obj, validation.xdb.bklg().opi().apni().bsne());
                    }
                    return obj;
                }
            case ValidationAction.WholeNumber:
            case ValidationAction.TextLength:
                {
                    object obj = ReadValue(validation, data);
                    if (obj == null)
                    {
                        return null;
                    }
                    if (obj is int)
                    {
                        return (int)obj;
                    }
                    if (obj is double)
                    {
                        return (int)(double)obj;
                    }
                    return obj;
                }
            default:
                {
                    return ReadValue(validation, data);
                }
        }
    }
    
    /// <summary>
    /// The reader comes from the validation's owner chain, so it is reloaded with data from offset
    /// 0 on every call before parsing.
    /// </summary>
    private static object ReadValue(DataValidation validation, byte[] data)
    {
        BinaryReader2 reader = validation.xdb.bklg().opi().apot();
        reader.rqh(data, 0, -1);
        return ReadBiffValue(reader);
    }
    
    /// <summary>
    /// Returns a string, int or double, or null when the token is none of 23, 30 and 31, or when
    /// btxy() reports true where nothing more is allowed.
    /// </summary>
    internal static object ReadBiffValue(BinaryReader2 reader)
    {
        byte token = reader.btya();
        switch (token)
        {
            case 23:
                {
                    // One byte between token 23 and the string is skipped before rqs reads the
                    // text.
                    reader.btxu(1);
                    string text = reader.rqs(false);
                    if (reader.btxy())
                    {
                        return null;
                    }
                    return text;
                }
            case 30:
                {
                    // An integer with nothing after it is returned as is. Otherwise only a
                    // following token 19 is accepted, and it negates the value: 30, 5, 19 yields
                    // -5.
                    int integer = reader.btyd();
                    if (!reader.btxy())
                    {
                        return integer;
                    }
                    if (reader.btya() == 19)
                    {
                        reader.btxu(1);
                        if (reader.btxy())
                        {
                            return null;
                        }
                        return -integer;
                    }
                    return null;
                }
            case 31:
                {
                    double number = reader.btye();
                    if (reader.btxy())
                    {
                        return null;
                    }
                    return number;
                }
            default:
                {
                    return null;
                }
        }
    }
    
    /// <summary>
    /// A formula that cannot be built passes. When xea() is true, a set xcx after evaluation also
    /// passes. Otherwise the result's truth value decides.
    /// </summary>
    private static bool EvaluateFormula(DataValidation validation, EvalContext context)
    {
        validation.xcx = false;
        Cell2 result = ControlLookup.CreateFromBytes((EvalContext2)context, validation.xcz, 0, -1);
        if (result == null)
        {
            return true;
        }
        result = result.pvj(context);
        if (validation.xea())
        {
            if (validation.xcx)
            {
                return true;
            }
        }
        return result.peh(context).ayra();
    }
    
    /// <summary>
    /// AnyValue rules, and rules with no xcz bytes, pass before the cell is even read.
    /// </summary>
    internal static bool MatchesCriteria(DataValidation validation, EvalContext context, ValueBuffer buffer, CellValue2 value)
    {
        if (validation.xdt() == ValidationAction.AnyValue)
        {
            return true;
        }
        if (validation.xcz == null)
        {
            return true;
        }
        bool isEmpty;
        // A supplied value wins. Otherwise the value is found by the context's row bkye and column
        // bkyf. A row or column that is not found counts as empty.
        if (value != null)
        {
            isEmpty = value.aktx();
        }
        else
        {
            int index = -1;
            if (buffer == null)
            {
                // Without a buffer the row is located through context.akpt. The buffer found there
                // is reused later to produce the cell's text.
                index = context.akpt.aifw().mwu(context.bkye);
                if (index > -1)
                {
                    buffer = context.akpt.aifw().mwp(index);
                    index = buffer.mwu((int)context.bkyf);
                }
            }
            else
            {
                index = buffer.mwu((int)context.bkyf);
            }
            if (index > -1)
            {
                value = buffer.Extract(index, new CellValue2(), 7);
                isEmpty = value.aktx();
            }
            else
            {
                isEmpty = true;
            }
        }
        // From here on, an empty cell implies xea() is false.
        if (isEmpty && validation.xea())
        {
            return true;
        }
        if (validation.xdt() == ValidationAction.List)
        {
            return MatchesList(validation, context, buffer, value);
        }
        if (validation.xdt() == ValidationAction.Custom)
        {
            return EvaluateFormula(validation, context);
        }
        double actual = 0.0;
        // Uses the length of the text from CellEditor.toq, so a number is measured by its text
        // form. An empty cell measures 0 and is still compared.
        if (validation.xdt() == ValidationAction.TextLength)
        {
            if (isEmpty)
            {
                actual = 0.0;
            }
            else
            {
                actual = CellEditor.toq(context.akpt, buffer, value).Length;
            }
        }
        else
        {
            // An empty cell fails here. A non-numeric value also fails unless xea() is true. In
            // that case it is marked empty and can pass only if a bound formula sets xcx or yields
            // pef().
            if (isEmpty || !value.akuc())
            {
                if (!validation.xea())
                {
                    return false;
                }
                isEmpty = true;
            }
            else
            {
                actual = value.akub();
                switch (validation.xdt())
                {
                    case ValidationAction.Date:
                        {
                            if (actual < 0.0)
                            {
                                return false;
                            }
                            break;
                        }
                    case ValidationAction.Time:
                        {
                            // Time values must lie in [0, 1): 0.5 passes and 1.0 fails.
                            if (actual < 0.0 || actual >= 1.0)
                            {
                                return false;
                            }
                            break;
                        }
                    case ValidationAction.WholeNumber:
                        {
                            // The range guard keeps the cast to long defined. Inside it, a
                            // fractional value fails (2.5 against 2). Magnitudes beyond about
                            // 9.22e18 skip the check.
                            if (actual < 9.2233720368547758E+18 && actual > -9.2233720368547758E+18 && !DoubleComparer.olc(actual, (double)((long)actual)))
                            {
                                return false;
                            }
                            break;
                        }
                }
            }
        }
        validation.xcx = false;
        Cell2 firstResult = ControlLookup.CreateFromBytes((EvalContext2)context, validation.xcz, 0, -1);
        if (firstResult == null)
        {
            return true;
        }
        firstResult = firstResult.pvj(context);
        if (validation.xea())
        {
            if (validation.xcx || firstResult.pef())
            {
                return true;
            }
        }
        Cell2 secondResult = null;
        // Only Between and NotBetween read a second bound from xda.
        if (validation.xdr() == ArgumentKind.Between || validation.xdr() == ArgumentKind.NotBetween)
        {
            secondResult = ControlLookup.CreateFromBytes((EvalContext2)context, validation.xda, 0, -1);
            if (secondResult == null)
            {
                return true;
            }
            secondResult = secondResult.pvj(context);
            if (validation.xea())
            {
                if (validation.xcx || secondResult.pef())
                {
                    return true;
                }
            }
        }
        if (isEmpty)
        {
            return false;
        }
        double bound1 = 0.0;
        double bound2 = 0.0;
        switch (validation.xdt())
        {
            case ValidationAction.WholeNumber:
            case ValidationAction.Decimal:
            case ValidationAction.Date:
            case ValidationAction.Time:
            case ValidationAction.TextLength:
                {
                    // A bound that cannot be built, or that ped cannot turn into a number, lets
                    // the value pass.
                    NumberValue number = firstResult.ped(context, ArgFlags.Number);
                    if (number == null)
                    {
                        return true;
                    }
                    bound1 = number.axdv();
                    if (secondResult != null)
                    {
                        number = secondResult.ped(context, ArgFlags.Number);
                        if (number == null)
                        {
                            return true;
                        }
                        bound2 = number.axdv();
                    }
                    break;
                }
        }
        // Equality in every branch is DoubleComparer.olc. A value olc-equal to the bound passes
        // GreaterOrEqual and LessOrEqual and fails GreaterThan and LessThan, even when the raw
        // doubles differ.
        switch (validation.xdr())
        {
            case ArgumentKind.Equal:
                {
                    return DoubleComparer.olc(actual, bound1);
                }
            case ArgumentKind.NotEqual:
                {
                    return !DoubleComparer.olc(actual, bound1);
                }
            case ArgumentKind.GreaterThan:
                {
                    return actual > bound1 && !DoubleComparer.olc(actual, bound1);
                }
            case ArgumentKind.GreaterOrEqual:
                {
                    return actual > bound1 || DoubleComparer.olc(actual, bound1);
                }
            case ArgumentKind.LessThan:
                {
                    return actual < bound1 && !DoubleComparer.olc(actual, bound1);
                }
            case ArgumentKind.LessOrEqual:
                {
                    return actual < bound1 || DoubleComparer.olc(actual, bound1);
                }
            case ArgumentKind.Between:
                {
                    // A value olc-equal to either bound also passes. With bounds 1 and 10, the
                    // values 10 and 5 pass while 11 fails.
                    return actual >= bound1 && actual <= bound2 || DoubleComparer.olc(actual, bound1) || DoubleComparer.olc(actual, bound2);
                }
            case ArgumentKind.NotBetween:
                {
                    // With bounds 1 and 10, the values 0.5 and 11 pass while 1 and 10 fail.
                    return (actual < bound1 && !DoubleComparer.olc(actual, bound1)) || (actual > bound2 && !DoubleComparer.olc(actual, bound2));
                }
            default:
                {
                    return true;
                }
        }
    }
    
    /// <summary>
    /// List text from xeb() is split on NUL, or else on comma, without trimming: "a, b" gives "a"
    /// and " b". Without list text, the xcz source is evaluated at the given cell and its distinct
    /// non-null values are returned.
    /// </summary>
    private static object[] GetListValues(DataValidation validation, EvalContext context, int row, int column)
    {
        string text = validation.xeb();
        if (text != null)
        {
            string[] parts;
            if (text.IndexOf('\0') != -1)
            {
                parts = text.Split(new char[1]);
            }
            else
            {
                if (text.IndexOf(',') != -1)
                {
                    parts = text.Split(new char[]
					{
						','
					});
                }
                else
                {
                    parts = new string[]
					{
						text
					};
                }
            }
            object[] values = new object[parts.Length];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = parts[i];
            }
            return values;
        }
        // A context created here belongs to this method, which disposes it on both returns below.
        bool ownsContext = false;
        if (context == null)
        {
            context = CellFormatMerger.CreateContext(validation.xdb.bklg(), ContextKind.Validation);
            context.aisw(validation);
            validation.xdq((EvalContext2)context);
            ownsContext = true;
        }
        context.bkye = row;
        context.bkyf = (short)column;
        Cell2 source = ControlLookup.CreateFromBytes((EvalContext2)context, validation.xcz, 0, -1);
        if (source == null)
        {
            if (ownsContext)
            {
                context.Dispose();
            }
            return new object[]
			{
				StringPool.Lookup(-187720498)
			};
        }
        // The column count comes from the first row and is used for every row. Null rows and null
        // cells are skipped.
        object[][] rows = ArrayViewFactory.ToJaggedArray(source.pee(context, CellFlags.Range), context, false);
        int rowCount = rows.Length;
        int columnCount = rows[0].Length;
        // Maps each value to the position where it was first seen. Stored indexes are boxed ints,
        // so a null lookup means the value is new. Keys match by Equals, so "A" and "a" stay
        // distinct.
        Hashtable hashtable = new Hashtable();
        int nextIndex = 0;
        for (int i = 0; i < rowCount; i++)
        {
            if (rows[i] != null)
            {
                for (int j = 0; j < columnCount; j++)
                {
                    if (rows[i][j] != null)
                    {
                        if (hashtable[rows[i][j]] == null)
                        {
                            hashtable[rows[i][j]] = nextIndex;
                            nextIndex++;
                        }
                    }
                }
            }
        }
        // Writing each key at its stored index restores first-seen order: A, B, A, C gives A, B,
        // C.
        object[] result = new object[hashtable.Count];
        foreach (object current in hashtable.Keys)
        {
            nextIndex = (int)hashtable[current];
            result[nextIndex] = current;
        }
        if (ownsContext)
        {
            context.Dispose();
        }
        return result;
    }
    
    /// <summary>
    /// With list text, an empty cell fails and its trimmed text is compared with each trimmed item.
    /// Without it, the xcz range is scanned with a matcher built from the value.
    /// </summary>
    private static bool MatchesList(DataValidation validation, EvalContext context, ValueBuffer buffer, CellValue2 value)
    {
        string text = validation.xeb();
        if (text != null)
        {
            if (value == null || value.aktx())
            {
                return false;
            }
            // parts stays null when there is no separator, and then the whole untrimmed text is
            // compared.
            string[] parts = null;
            if (text.IndexOf('\0') != -1)
            {
                parts = text.Split(new char[1]);
            }
            else
            {
                if (text.IndexOf(',') != -1)
                {
                    parts = text.Split(new char[]
					{
						','
					});
                }
            }
            string cellText = TrimSpaces(CellEditor.toq(context.akpt, buffer, value));
            // Booleans and errors, whether direct or formula results, compare ignoring case.
            // Everything else uses ordinal, case-sensitive Equals, so the list "Yes,No" rejects
            // the text "yes".
            if (value.akts == ValueKind11.Bool || value.akts == ValueKind11.Error || value.akts == ValueKind11.Formula && (((FormulaCell2)value.aktt).auqk == ValueKind11.Bool || ((FormulaCell2)value.aktt).auqk == ValueKind11.Error))
            {
                if (parts == null)
                {
                    return StringHelpers.EqualsIgnoreCase(text, cellText);
                }
                for (int i = 0; i < parts.Length; i++)
                {
                    if (StringHelpers.EqualsIgnoreCase(TrimSpaces(parts[i]), cellText))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                if (parts == null)
                {
                    return text.Equals(cellText);
                }
                for (int i = 0; i < parts.Length; i++)
                {
                    if (TrimSpaces(parts[i]).Equals(cellText))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        else
        {
            ValueMatcher matcher;
            if (value == null || value.aktx())
            {
                matcher = new ExpressionNode3(11);
            }
            else
            {
                if (value.akuc())
                {
                    matcher = new DoubleLiteralOperand(11, value.akub());
                }
                else
                {
                    matcher = new WildcardFilter2(11, CellEditor.toq(context.akpt, buffer, value), 0, context.akqh.ytn);
                }
            }
            Cell2 source = ControlLookup.CreateFromBytes((EvalContext2)context, validation.xcz, 0, -1);
            if (source == null)
            {
                // A source that cannot be built fails here, while MatchesCriteria passes in that
                // case.
                return false;
            }
            ICursor cursor = new CursorFilter(source.pee(context, CellFlags.Range), new FilterSource(context, matcher, 0, 0, false), context);
            cursor.Reset();
            while (cursor.MoveNext())
            {
                // A match is a cursor value that is BoolValue.ayqx by reference. SetFlag(true) is
                // applied on both exits.
                if (cursor.Current() == BoolValue.ayqx)
                {
                    ((ComponentBase)cursor).SetFlag(true);
                    return true;
                }
            }
            ((ComponentBase)cursor).SetFlag(true);
            return false;
        }
    }
    
    /// <summary>
    /// Strips only ' ' characters. An empty string is returned unchanged, and all spaces become
    /// empty.
    /// </summary>
    private static string TrimSpaces(string text)
    {
        if (text.Length < 1)
        {
            return text;
        }
        if (text[text.Length - 1] == ' ')
        {
            int end = text.Length - 2;
            for (; end > -1 && text[end] == ' '; end--)
            {
            }
            if (end < 0)
            {
                return string.Empty;
            }
            if (text[0] != ' ')
            {
                return text.Substring(0, end + 1);
            }
            // This scan cannot run past the end because a non-space exists at end. For "  ab ",
            // end is 3 and start is 2, giving "ab".
            int start = 1;
            while (text[start] == ' ')
            {
                start++;
            }
            return text.Substring(start, end + 1 - start);
        }
        else
        {
            if (text[0] != ' ')
            {
                return text;
            }
            // The last character is not a space here, so this loop also stops inside the string.
            int start = 1;
            while (text[start] == ' ')
            {
                start++;
            }
            return text.Substring(start);
        }
    }
}
