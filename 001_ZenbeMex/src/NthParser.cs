/*
 * Turns a token list into a ModularProgression by rebuilding the tokens as lowercase text and
 * reading that text as a step and an offset. ParseExpression joins signs, identifiers, numbers,
 * dimensions and whitespace into one string, trims the outer spaces, checks two fixed keywords and
 * then splits on the first 'n'. ParseCoefficient reads each side and reports failure as
 * int.MinValue. ParseExpression turns that failure into null, as it does for any unsupported
 * token.
 */
using System.Collections.Generic;
using System.Text;

internal static class NthParser
{
    /// <summary>
    /// Example: the tokens for "-2n+ 3" build that text, giving step -2 from "-2" and offset 3 from
    /// "+ 3".
    /// </summary>
    internal static ModularProgression ParseExpression(IList<ContextBase3> tokens)
    {
        if (tokens == null || tokens.Count == 0)
        {
            return null;
        }

        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < tokens.Count; i++)
        {
            ContextBase3 token = tokens[i];
            if (token.IsChar('+') || token.IsChar('-'))
            {
                char sign = ((CharToken)token).GetChar();
                builder.Append(sign);
            }
            else
            {
                switch (token.GetKind())
                {
                    case ContextHolder4.Identifier:
                        builder.Append(((LabeledWrapper)token).GetLabel());
                        break;
                    case ContextHolder4.Number:
                    case ContextHolder4.Dimension:
                        DistanceBase number = (DistanceBase)token;
                        if (!number.GetFilled())
                        {
                            return null;
                        }
                        // A '+' is written only for a stroked, positive number; zero and negative
                        // numbers get none here.
                        if (number.GetStroked() && number.GetSize() > 0d)
                        {
                            builder.Append('+');
                        }
                        builder.Append(FormatHelper.FormatDoubleInvariant(number.GetSize()));
                        // A dimension's label follows its number directly, so size 2 with label n
                        // adds "2n".
                        if (token.GetKind() == ContextHolder4.Dimension)
                        {
                            builder.Append(((LabelledDistanceBase)number).GetLabel());
                        }
                        break;
                    // Each whitespace token becomes one space; inner spaces survive, and a text of
                    // only spaces trims to empty and returns null.
                    case ContextHolder4.Whitespace:
                        builder.Append(' ');
                        break;
                    default:
                        return null;
                }
            }
        }

        int leading = 0;
        for (int i = 0; i < builder.Length; i++)
        {
            if (builder[i] != ' ')
            {
                break;
            }
            leading++;
        }
        if (leading > 0)
        {
            builder.Remove(0, leading);
        }

        int trailing = 0;
        for (int i = builder.Length - 1; i >= 0; i--)
        {
            if (builder[i] != ' ')
            {
                break;
            }
            trailing++;
        }
        if (trailing > 0)
        {
            builder.Remove(builder.Length - trailing, trailing);
        }

        // ASCII lowercasing lets an uppercase N split the text and lets the keyword comparisons
        // ignore case.
        string text = StringHelper.ToLowerAsciiString(builder.ToString());
        if (text.Length == 0)
        {
            return null;
        }
        // Two fixed string-table keywords map straight to step 2 with offset 0 and step 2 with
        // offset 1.
        if (text == StringTable.GetString(1247614612))
        {
            return new ModularProgression(2, 0);
        }
        if (text == StringTable.GetString(1247614593))
        {
            return new ModularProgression(2, 1);
        }

        // A missing step means 1 and a missing offset means 0, so "n+2" gives step 1 and offset 2.
        int nIndex = text.IndexOf('n');
        if (nIndex >= 0)
        {
            string stepText = text.Substring(0, nIndex);
            string offsetText = text.Substring(nIndex + 1);
            // The step accepts a bare sign but no spaces, so "-n" gives -1; the offset accepts
            // spaces around its sign but not a bare sign.
            int step = stepText.Length > 0 ? ParseCoefficient(stepText, false, true) : 1;
            if (step == int.MinValue)
            {
                return null;
            }
            int offset = offsetText.Length > 0 ? ParseCoefficient(offsetText, true, false) : 0;
            if (offset == int.MinValue)
            {
                return null;
            }
            return new ModularProgression(step, offset);
        }

        // Text without 'n' is read as a plain integer and kept as the offset, with step 0.
        int value = ParseCoefficient(text, false, false);
        if (value == int.MinValue)
        {
            return null;
        }
        return new ModularProgression(0, value);
    }

    /// <summary>
    /// Fails with int.MinValue when nothing follows the optional spaces, when a sign stands alone
    /// without allowSignOnly, when StringHelper.IsAllQuotes rejects the rest, or when
    /// FormatHelper.ParseIntOrMin gives a negative value.
    /// </summary>
    private static int ParseCoefficient(string text, bool allowSpaces, bool allowSignOnly)
    {
        int index = 0;
        if (allowSpaces)
        {
            for (; index < text.Length && text[index] == ' '; index++)
            {
            }
        }
        if (index >= text.Length)
        {
            return int.MinValue;
        }

        int sign = 1;
        if (text[index] == '+')
        {
            index++;
        }
        else if (text[index] == '-')
        {
            sign = -1;
            index++;
        }

        if (allowSpaces)
        {
            for (; index < text.Length && text[index] == ' '; index++)
            {
            }
        }
        if (index >= text.Length)
        {
            if (allowSignOnly)
            {
                return sign;
            }
            return int.MinValue;
        }

        string digits = text.Substring(index);
        if (StringHelper.IsAllQuotes(digits))
        {
            int number = FormatHelper.ParseIntOrMin(digits);
            if (number >= 0)
            {
                return sign * number;
            }
        }
        return int.MinValue;
    }
}
