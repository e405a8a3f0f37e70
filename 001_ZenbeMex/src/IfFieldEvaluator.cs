/*
 * Evaluates a field's condition expression by comparing a left and a right operand with one of six
 * comparison operators, and returns a BoolResult or an ErrorResult. Evaluate first offers the
 * expression to a comparison evaluator configured in the document's field options. If that
 * evaluator gives an answer, Evaluate uses it. Otherwise ComparisonOperands extracts the operand
 * texts, and EvaluateCore resolves each side as a literal, a bookmark's text or a parsed
 * expression. If either resolved side is text, the sides are compared as strings, and equality
 * tests honour ? and * wildcards. Otherwise both sides are compared as numbers.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed partial class IfFieldEvaluator
{
    private readonly ComparisonOperands operands;
    private readonly FieldContext2 fieldContext;

    private IfFieldEvaluator(Field field, ComparisonOperands operands)
    {
        this.operands = operands;
        fieldContext = new FieldContext2(field);
    }

    internal static FieldValueBase Evaluate(Field field, ConditionExpression expression)
    {
        // The custom evaluator takes precedence. A null result from it falls through to the
        // built-in comparison, and a non-empty error message becomes an ErrorResult.
        IComparisonExpressionEvaluator customEvaluator = field.GetDocument().FieldOptions.ComparisonExpressionEvaluator;
        if (customEvaluator != null)
        {
            ComparisonEvaluationResult result = customEvaluator.Evaluate(field, new ComparisonExpression(expression.Left, expression.Operator, expression.Right));
            if (result != null)
            {
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    return new ErrorResult(result.ErrorMessage);
                }

                return new BoolResult(result.Result);
            }
        }

        IfFieldEvaluator evaluator = new IfFieldEvaluator(field, new ComparisonOperands(expression));
        return evaluator.EvaluateCore();
    }

    private FieldValueBase EvaluateCore()
    {
        // The checks run in a fixed order. A missing left operand is an error. A missing operator
        // alone makes the condition true. After that, an unknown operator is an error, and so is a
        // missing right operand.
        if (operands.GetLeft() == null)
        {
            return new ErrorResult(StringTable.GetString(1247241851));
        }

        if (operands.GetOperator() == null)
        {
            return new BoolResult(true);
        }

        if (!IsComparisonOperator(operands.GetOperator()))
        {
            return new ErrorResult(StringTable.GetString(1247241822));
        }

        if (operands.GetRight() == null)
        {
            return new ErrorResult(StringTable.GetString(1247241768));
        }

        FieldValueBase right = null;
        FieldValueBase left = null;
        ParsedOperand leftOperand, rightOperand;

        // Literal sides are wrapped as text directly. Non-literal sides are first looked up as
        // bookmark names and, if that fails, parsed as expressions.
        if (operands.IsLeftLiteral() && operands.IsRightLiteral())
        {
            left = new CursorWrapper(operands.GetLeft());
            right = new CursorWrapper(operands.GetRight());
        }
        else if (operands.IsLeftLiteral())
        {
            left = new CursorWrapper(operands.GetLeft());
            right = GetBookmarkText(operands.GetRight());
        }
        else if (operands.IsRightLiteral())
        {
            left = GetBookmarkText(operands.GetLeft());
            if (left != null)
            {
                right = new CursorWrapper(operands.GetRight());
            }
            else
            {
                left = ExpressionParser.EvaluateValue(fieldContext, operands.GetLeft(), false);
                right = ExpressionParser.Parse(fieldContext, operands.GetRight());
            }
        }
        else
        {
            leftOperand = ParseOperand(operands.GetLeft());
            rightOperand = ParseOperand(operands.GetRight());
            // Values are taken unless both operands parsed and both are unresolved. In that case
            // left and right stay null, and EnsureValue below turns each into its raw operand
            // text.
            if (leftOperand == null || !leftOperand.IsUnresolved() || rightOperand == null || !rightOperand.IsUnresolved())
            {
                if (leftOperand != null)
                {
                    left = leftOperand.GetValue();
                }

                if (rightOperand != null)
                {
                    right = rightOperand.GetValue();
                }
            }
        }

        // A side that is null, blank or a BoolResult falls back to its raw operand text, so from
        // here on both sides are non-null.
        left = EnsureValue(left, operands.GetLeft());
        right = EnsureValue(right, operands.GetRight());

        // One text side is enough to force a string comparison. The other side then contributes
        // its original operand text, not its number.
        bool leftIsText = left is CursorWrapper;
        bool rightIsText = right is CursorWrapper;
        if (leftIsText | rightIsText)
        {
            string leftText = leftIsText ? left.GetText() : operands.GetLeft();
            string rightText = rightIsText ? right.GetText() : operands.GetRight();
            // Wildcards apply when the right operand is a literal, is empty, or does not start
            // with a digit. For example, a non-literal right text "12*" starts with a digit, so it
            // is compared as plain text.
            bool useWildcards = operands.IsRightLiteral() || string.IsNullOrEmpty(rightText) || !char.IsDigit(rightText[0]);
            return new BoolResult(CompareText(leftText, rightText, useWildcards));
        }

        // Neither side is text here, so their numeric values are compared using the operator.
        return new BoolResult(Compare(left.GetNumber(), right.GetNumber()));
    }

    /// <summary>
    /// Resolves a non-literal operand. A bookmark name is replaced by the bookmark's text before
    /// parsing. If parsing yields nothing, the bookmark text is wrapped as the operand. If there is
    /// neither a parse result nor a bookmark, the result is null.
    /// </summary>
    private ParsedOperand ParseOperand(string text)
    {
        CursorWrapper bookmarkValue = GetBookmarkText(text);
        if (bookmarkValue != null)
        {
            text = bookmarkValue.GetText();
        }

        ParsedOperand operand = ExpressionParser.Parse(fieldContext, text, true);
        if (operand != null)
        {
            return operand;
        }

        if (bookmarkValue != null)
        {
            return new ParsedOperand(bookmarkValue, false);
        }

        return null;
    }

    private static FieldValueBase EnsureValue(FieldValueBase value, string text)
    {
        if (!HasValue(value))
        {
            return new CursorWrapper(text);
        }

        return value;
    }

    /// <summary>
    /// BoolResult counts as no value, so a comparison side never holds a boolean; EnsureValue
    /// substitutes the operand's text instead.
    /// </summary>
    private static bool HasValue(FieldValueBase value)
    {
        if (value == null)
        {
            return false;
        }

        if (value.IsBlankValue())
        {
            return false;
        }

        if (value is BoolResult)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the bookmark's text wrapped as a text value, or null when the field has no bookmark
    /// by that name.
    /// </summary>
    private CursorWrapper GetBookmarkText(string name)
    {
        Bookmark bookmark = FieldRules.GetFieldBookmark(fieldContext.GetField(), name);
        if (bookmark == null)
        {
            return null;
        }

        return new CursorWrapper(bookmark.GetText(true));
    }

    /// <summary>
    /// Wildcard matching is used only with the equality or inequality operator, and only when the
    /// right text contains ? or *. Otherwise the StringHelper.Compare result is tested against zero
    /// with the operator. For example, a result of -1 with &lt; gives true.
    /// </summary>
    private bool CompareText(string left, string right, bool useWildcards)
    {
        useWildcards = useWildcards && (IsEqualOperator() || IsNotEqualOperator());
        bool hasWildcards = right.IndexOf('?') != -1 || right.IndexOf('*') != -1;
        if (!useWildcards || !hasWildcards)
        {
            return Compare((double)StringHelper.Compare(left, right), 0d);
        }

        Regex regex = new Regex(BuildPattern(right, left));
        // A match gives true for equality and false for inequality; a mismatch gives the reverse.
        return regex.IsMatch(left) == IsEqualOperator();
    }

    /// <summary>
    /// Turns the right-hand wildcard text into a regular expression between two fixed string-table
    /// fragments. Each ? becomes '.', the first * becomes one fixed fragment, and every other
    /// character, including any later *, is emitted as a string-table prefix followed by its
    /// numeric char code. Before this, a first * lying strictly inside the pattern is adjusted
    /// against the length of the text being matched.
    /// </summary>
    private static string BuildPattern(string pattern, string text)
    {
        StringBuilder builder = new StringBuilder(StringTable.GetString(1247241724));
        string adjusted = pattern;
        bool stop = false;
        int index = 0;
        bool firstStar = true;
        int length = pattern.Length;
        int starIndex = adjusted.IndexOf('*');

        // Only a first * that is neither the first nor the last character is adjusted. For
        // example, pattern "ab*cd" against text "ab" has a text length equal to starIndex 2, so
        // every * becomes ?, giving "ab?cd".
        if (starIndex > 0 && starIndex < length - 1)
        {
            if (text.Length == starIndex)
            {
                adjusted = adjusted.Replace('*', '?');
            }
            else if (starIndex == length - 2)
            {
                adjusted = adjusted.Remove(length - 1);
            }
            else if (starIndex == text.Length - 1)
            {
                adjusted = adjusted.Remove(starIndex + 1);
            }
            else if (starIndex > 1)
            {
                int count = adjusted.Length - 1 - starIndex;
                if (count > starIndex)
                {
                    count = starIndex;
                }

                adjusted = adjusted.Remove(starIndex + 1, count);
            }
            else
            {
                int tail = Math.Max(0, text.Length - starIndex - 1);
                int count = adjusted.Length - starIndex - 1 - tail;
                if (count <= 0)
                {
                    count = 1;
                }

                adjusted = adjusted.Remove(starIndex + 1, count);
            }
        }

        foreach (char c in adjusted)
        {
            switch (c)
            {
                case '*':
                    if (firstStar)
                    {
                        builder.Append(StringTable.GetString(1247241707));
                        firstStar = false;
                    }
                    else
                    {
                        builder.Append(StringTable.GetString(1247167700));
                        builder.Append(FormatHelper.FormatIntWidthD((int)c));
                    }

                    // stop is measured against the original pattern length, so a * found at that
                    // last index ends the loop.
                    stop = index == length - 1;
                    break;
                case '?':
                    builder.Append('.');
                    break;
                default:
                    builder.Append(StringTable.GetString(1247167700));
                    builder.Append(FormatHelper.FormatIntWidthD((int)c));
                    break;
            }

            index++;
            if (stop)
            {
                break;
            }
        }

        builder.Append(StringTable.GetString(1247241698));
        return builder.ToString();
    }

    /// <summary>
    /// Maps the operator text to the matching numeric test. An operator outside the six recognised
    /// ones throws; EvaluateCore prevents this by checking IsComparisonOperator first.
    /// </summary>
    private bool Compare(double left, double right)
    {
        string op = operands.GetOperator();
        if (op == StringTable.GetString(1247241689))
        {
            return left == right;
        }

        if (op == StringTable.GetString(1247241681))
        {
            return left != right;
        }

        if (op == StringTable.GetString(1247037665))
        {
            return left > right;
        }

        if (op == StringTable.GetString(1247145165))
        {
            return left < right;
        }

        if (op == StringTable.GetString(1247195679))
        {
            return left >= right;
        }

        if (op == StringTable.GetString(1247195670))
        {
            return left <= right;
        }

        throw new ArgumentOutOfRangeException();
    }

    /// <summary>
    /// Lists the same six operator strings that Compare handles. EvaluateCore uses it to reject an
    /// operator before any operand is resolved.
    /// </summary>
    internal static bool IsComparisonOperator(string op)
    {
        return op == StringTable.GetString(1247241689) || op == StringTable.GetString(1247241681)
            || op == StringTable.GetString(1247037665) || op == StringTable.GetString(1247145165)
            || op == StringTable.GetString(1247195679) || op == StringTable.GetString(1247195670);
    }

    private bool IsEqualOperator()
    {
        return operands.GetOperator() == StringTable.GetString(1247241689);
    }

    private bool IsNotEqualOperator()
    {
        return operands.GetOperator() == StringTable.GetString(1247241681);
    }

    private sealed partial class ComparisonOperands
    {
        private readonly string left;
        /// <summary>
        /// The literal flags stay false when the expression has no selection for that side.
        /// </summary>
        private readonly bool isLeftLiteral;
        private readonly string operatorText;
        private readonly string right;
        private readonly bool isRightLiteral;

        /// <summary>
        /// Takes each operand's text from its selection when one exists, and otherwise from the
        /// expression's plain string. The constructor returns early once the right selection's text
        /// and literal flag are set.
        /// </summary>
        internal ComparisonOperands(ConditionExpression expression)
        {
            Selection leftSelection = expression.GetLeftSelection();
            if (leftSelection != null)
            {
                left = leftSelection.GetText(true);
                isLeftLiteral = IsLiteral(expression.Left, expression.GetLeftSelection());
            }
            else
            {
                left = expression.Left;
            }

            operatorText = expression.Operator;

            Selection rightSelection = expression.GetRightSelection();
            if (rightSelection != null)
            {
                right = rightSelection.GetText(true);
                isRightLiteral = IsLiteral(expression.Right, expression.GetRightSelection());
                return;
            }

            right = expression.Right;
        }
    }
}
