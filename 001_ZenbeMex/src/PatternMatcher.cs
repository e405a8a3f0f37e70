/*
 * Checks an operand's argument list. A lone Missing argument yields the default value, and a
 * non-empty list whose kinds are all Number, Text, Logical or Reference is wrapped in
 * BuiltInValues.
 */
using ZenbeMex.Tables;

internal sealed class PatternMatcher : OperandParser
{
    internal PatternMatcher() : base(StringTable2.Lookup(-2076432196), false, BuiltInValues.Default)
    {
    }

    internal override PropertyItem2 MatchWithCount(ArgumentList3 arguments, int start, bool exact, bool strict, out int matched)
    {
        matched = 0;
        return null;
    }

    /// <summary>
    /// Returns null for an empty list or when any argument has another kind; the loop stops at the
    /// first rejected kind.
    /// </summary>
    protected override EvalResult MatchAll(ArgumentList3 arguments, bool strict)
    {
        EvalResult result;
        if (arguments.GetCount() == 1 && arguments[0].IsAnyOf(ValueKind3.Missing))
        {
            result = BuiltInValues.Default;
        }
        else if (arguments.GetCount() >= 1)
        {
            bool allAccepted = true;
            foreach (ValueKind3 kind in arguments)
            {
                if (!IsAcceptedKind(kind))
                {
                    allAccepted = false;
                    break;
                }
            }
            result = (allAccepted ? new BuiltInValues(arguments) : null);
        }
        else
        {
            result = null;
        }
        return result;
    }

    private static bool IsAcceptedKind(ValueKind3 kind)
    {
        return kind.IsAnyOf(new ValueKind3[] { ValueKind3.Number, ValueKind3.Text, ValueKind3.Logical, ValueKind3.Reference });
    }
}
