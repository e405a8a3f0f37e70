/*
 * Evaluates one comparison operator against a pair of filter nodes whose values carry JSON token
 * types. MatchValues switches on OwnerContext. When both nodes are OperandValue2 it applies regex,
 * loose or strict equality, ordering through CompareTo, or existence; when either is not, only
 * NotEqual and Exists succeed. Loose equality turns some typed values into text to compare with a
 * string, while strict equality requires matching types, integer against float excepted.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using SelneNo;

[DataTag(0), ByteValue(1)]
internal sealed partial class ValueComparisonFilter : PairComparerBase
{
    public ValueComparisonFilter(FilterOperator filterOperator, object value, [DataTag(2)] object tag)
        : base(filterOperator)
    {
        operandValue = value;
        operandTag = tag;
    }

    private bool MatchValues(Node left, Node right, [DataTag(2)] FlagHolder2 flags)
    {
        if (left is OperandValue2 && right is OperandValue2)
        {
            switch (OwnerContext)
            {
                case FilterOperator.RegexMatch:
                    if (MatchesRegex((OperandValue2) left, (OperandValue2) right, flags))
                    {
                        return true;
                    }
                    break;
                case FilterOperator.Equal:
                    if (IsEqualValue((OperandValue2) left, (OperandValue2) right))
                    {
                        return true;
                    }
                    break;
                case FilterOperator.StrictEqual:
                    if (IsSameValue((OperandValue2) left, (OperandValue2) right))
                    {
                        return true;
                    }
                    break;
                case FilterOperator.NotEqual:
                    if (!IsEqualValue((OperandValue2) left, (OperandValue2) right))
                    {
                        return true;
                    }
                    break;
                case FilterOperator.StrictNotEqual:
                    if (!IsSameValue((OperandValue2) left, (OperandValue2) right))
                    {
                        return true;
                    }
                    break;
                case FilterOperator.GreaterThan:
                    if (((OperandValue2) left).CompareTo((OperandValue2) right) > 0)
                    {
                        return true;
                    }
                    break;
                case FilterOperator.GreaterThanOrEqual:
                    if (((OperandValue2) left).CompareTo((OperandValue2) right) >= 0)
                    {
                        return true;
                    }
                    break;
                case FilterOperator.LessThan:
                    if (((OperandValue2) left).CompareTo((OperandValue2) right) < 0)
                    {
                        return true;
                    }
                    break;
                case FilterOperator.LessThanOrEqual:
                    if (((OperandValue2) left).CompareTo((OperandValue2) right) <= 0)
                    {
                        return true;
                    }
                    break;
                case FilterOperator.Exists:
                    // Exists succeeds whenever both sides are values, whatever they hold.
                    return true;
            }
        }
        else
        {
            switch (OwnerContext)
            {
                // With a non-value on either side, NotEqual counts as a mismatch and succeeds,
                // Exists succeeds too, and every other operator fails.
                case FilterOperator.NotEqual:
                case FilterOperator.Exists:
                    return true;
            }
        }
        return false;
    }

    static bool MatchesRegex(OperandValue2 input, OperandValue2 patternValue, [DataTag(2)] FlagHolder2 flags)
    {
        // A non-string input or pattern gives false instead of an exception.
        if (input.Type != JsonTokenType.String || patternValue.Type != JsonTokenType.String)
        {
            return false;
        }
        // The first character is skipped, the text up to the last '/' is the pattern and the rest
        // are options, so "/ab+c/i" gives pattern ab+c with option i. Without a '/' after the
        // first character, Substring gets a negative length and throws.
        var patternText = (string) patternValue.RawValue;
        var lastSlash = patternText.LastIndexOf('/');
        var pattern = patternText.Substring(1, lastSlash - 1);
        var optionsText = patternText.Substring(lastSlash + 1);
        return Regex.IsMatch((string) input.RawValue, pattern, ObjectHelpers.ParseRegexOptions(optionsText));
    }

    internal static bool IsEqualValue(OperandValue2 value, OperandValue2 other)
    {
        if (value.Equals(other))
        {
            return true;
        }
        // Integer and float compare numerically, so 2 equals 2.0 even though their types differ.
        if ((value.Type == JsonTokenType.Integer && other.Type == JsonTokenType.Float) || (value.Type == JsonTokenType.Float && other.Type == JsonTokenType.Integer))
        {
            return OperandValue2.CompareValues(value.Type, value.RawValue, other.RawValue) == 0;
        }
        // Only the right-hand value may be a string here; a string on the left and a date on the
        // right is not converted and matches only if Equals already said so.
        if (other.Type != JsonTokenType.String)
        {
            return false;
        }
        var otherText = (string) other.RawValue;
        string valueText;
        switch (value.Type)
        {
            case JsonTokenType.Date:
                using (var writer = StringHelper.CreateInvariantWriter(64))
                {
                    // Dates are written in ISO form with the invariant culture, so the string must
                    // match that exact text.
                    DateTimeUtils.WriteDateTimeString(writer, (DateTime) value.RawValue, DateFormatStyle.Iso, null, CultureInfo.InvariantCulture);
                    valueText = writer.ToString();
                }
                break;
            case JsonTokenType.Bytes:
                valueText = Convert.ToBase64String((byte[]) value.RawValue);
                break;
            case JsonTokenType.Guid:
            case JsonTokenType.TimeSpan:
                // Guid and TimeSpan use their default ToString; the ordinal comparison below makes
                // case and formatting significant.
                valueText = value.RawValue.ToString();
                break;
            case JsonTokenType.Uri:
                valueText = ((Uri) value.RawValue).OriginalString;
                break;
            default:
                return false;
        }
        return string.Equals(valueText, otherText, StringComparison.Ordinal);
    }

    internal static bool IsSameValue(OperandValue2 value, OperandValue2 other)
    {
        // The numeric cross-type case comes before the type test, so 2 and 2.0 still count as the
        // same value.
        if ((value.Type == JsonTokenType.Integer && other.Type == JsonTokenType.Float) || (value.Type == JsonTokenType.Float && other.Type == JsonTokenType.Integer))
        {
            return OperandValue2.CompareValues(value.Type, value.RawValue, other.RawValue) == 0;
        }
        // Any other type difference fails outright, so a date and its string form are never the
        // same value.
        if (value.Type != other.Type)
        {
            return false;
        }
        return value.Equals(other);
    }
}
