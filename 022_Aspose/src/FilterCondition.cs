/*
 * Evaluates a filter comparison between two operands according to the operator held by the base
 * class. Evaluate works only when both operands are TypedValue instances. It dispatches to regex
 * matching, loose literal equality, exact equality or ordering through CompareTo. MatchesLiteral
 * accepts a string on its right side as the text form of a date, byte array, Guid, TimeSpan or
 * Uri. MatchesExact does no such conversion.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// Compares two operands of a filter expression.
/// </summary>
internal sealed class FilterCondition : ComparerBase
{
    public readonly object leftOperand;
    public readonly object rightOperand;

    public FilterCondition(FilterOperator filterOperator, object left, object right)
        : base(filterOperator)
    {
        this.leftOperand = left;
        this.rightOperand = right;
    }

    private bool Evaluate(EnumerationItem left, EnumerationItem right, FlagHolder flags)
    {
        TypedValue leftValue = left as TypedValue;
        if (leftValue != null)
        {
            TypedValue rightValue = right as TypedValue;
            if (rightValue != null)
            {
                // Operators 2 and 12 are the negations of 1 and 11, operator 3 matches
                // unconditionally, and any operator not listed yields false.
                switch (achq)
                {
                    case (FilterOperator)10:
                        return MatchesRegex(leftValue, rightValue, flags);
                    case (FilterOperator)1:
                        return MatchesLiteral(leftValue, rightValue);
                    case (FilterOperator)11:
                        return MatchesExact(leftValue, rightValue);
                    case (FilterOperator)2:
                        return !MatchesLiteral(leftValue, rightValue);
                    case (FilterOperator)12:
                        return !MatchesExact(leftValue, rightValue);
                    case (FilterOperator)6:
                        return leftValue.CompareTo(rightValue) > 0;
                    case (FilterOperator)7:
                        return leftValue.CompareTo(rightValue) >= 0;
                    case (FilterOperator)4:
                        return leftValue.CompareTo(rightValue) < 0;
                    case (FilterOperator)5:
                        return leftValue.CompareTo(rightValue) <= 0;
                    case (FilterOperator)3:
                        return true;
                    default:
                        return false;
                }
            }
        }

        // If either operand is not a TypedValue, only operators 2 and 3 report a match.
        FilterOperator current = achq;
        return current == (FilterOperator)2 || current == (FilterOperator)3;
    }

    private static bool MatchesRegex(TypedValue input, TypedValue pattern, FlagHolder flags)
    {
        // Both input and pattern must be strings, or there is no match.
        if (input.Type != ValueKind4.String || pattern.Type != ValueKind4.String)
        {
            return false;
        }

        string text = (string)pattern.aspr();
        // The pattern is written as /expression/options: "/ab+/i" gives the expression "ab+" and
        // the options "i". A pattern without a closing '/' after index 0 makes Substring throw.
        int separator = text.LastIndexOf('/');
        string expression = text.Substring(1, separator - 1);
        string options = text.Substring(separator + 1);
        return Regex.IsMatch((string)input.aspr(), expression, ValueHelpers.ParseRegexOptions(options));
    }

    internal static bool MatchesLiteral(TypedValue condition, TypedValue factor)
    {
        if (condition.Equals(factor))
        {
            return true;
        }

        // A mix of integer and float is compared numerically through TypedValue.zps, using the
        // left operand's type.
        if ((condition.Type == ValueKind4.Integer && factor.Type == ValueKind4.Float) || (condition.Type == ValueKind4.Float && factor.Type == ValueKind4.Integer))
        {
            return TypedValue.zps(condition.Type, condition.aspr(), factor.aspr()) == 0;
        }

        // Only a string on the right can be matched against the left operand's text form, so the
        // check is one-sided.
        if (factor.Type != ValueKind4.String)
        {
            return false;
        }

        string text = (string)factor.aspr();
        string left;
        switch (condition.Type)
        {
            case ValueKind4.Date:
            {
                using (StringWriter stringWriter = KeyComparisons.pyr(64))
                {
                    // Dates are formatted with the invariant culture and the default style, so the
                    // result does not depend on the current culture.
                    DateFormatter.qjk(stringWriter, (DateTime)condition.aspr(), default(DateFormatStyle), (string)null, CultureInfo.InvariantCulture);
                    left = stringWriter.ToString();
                }

                break;
            }
            case ValueKind4.Bytes:
                // Bytes are compared as Base64 text.
                left = Convert.ToBase64String((byte[])condition.aspr());
                break;

            case ValueKind4.Guid:
            case ValueKind4.TimeSpan:
                left = condition.aspr().ToString();
                break;
            case ValueKind4.Uri:
                left = ((Uri)condition.aspr()).OriginalString;
                break;
            default:
                return false;
        }

        // The comparison is ordinal, so case and culture are not folded.
        return string.Equals(left, text, StringComparison.Ordinal);
    }

    internal static bool MatchesExact(TypedValue a, TypedValue b)
    {
        // Integer and float still compare by value here. Every other pair must share a type before
        // Equals is tried.
        if ((a.Type == ValueKind4.Integer && b.Type == ValueKind4.Float) || (a.Type == ValueKind4.Float && b.Type == ValueKind4.Integer))
        {
            return TypedValue.zps(a.Type, a.aspr(), b.aspr()) == 0;
        }

        if (a.Type != b.Type)
        {
            return false;
        }

        return a.Equals(b);
    }
}
