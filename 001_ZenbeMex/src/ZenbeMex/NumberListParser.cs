/*
 * Splits a string of numbers into a float array. ParseNumbers walks the text one character at a
 * time, building a token and ending it at separators, at signs, at a second decimal point, or at
 * an optional per-position width limit. Each finished token goes through TryAddNumber and
 * ParseNumber, which can convert the value with ConvertUtil.PixelToPoint. If any token fails to
 * parse, the whole result is null.
 */
using System.Text;

namespace ZenbeMex
{
    internal static class NumberListParser
    {
        internal static float[] Parse(string text, bool convertPixels)
        {
            return ParseNumbers(text, null, convertPixels);
        }

        internal static float[] ParseArcArguments(string text)
        {
            // A width of 1 at positions 3 and 4 cuts those tokens after one character, so packed
            // digits split. For "5 5 0 1110 10" the result is [5,5,0,1,1,10,10].
            return ParseNumbers(text, new int[] { 0, 0, 0, 1, 1, 0, 0 }, false);
        }

        internal static float[] ParseNumbers(string text, int[] tokenWidths, bool convertPixels)
        {
            // The ff instance gathers the parsed values, and numbers.O() returns them as the final
            // array.
            ff numbers = new ff();
            StringBuilder token = new StringBuilder(text.Length);
            int tokenIndex = 0;
            bool hasDecimalPoint = false;
            bool afterExponent = false;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                bool hasToken = token.Length > 0;
                // A sign only starts a new token when it follows digits and does not come right
                // after e or E. So "1-2" gives 1 and -2, while "1e-5" stays one token.
                bool isSign = (ch == '-' || ch == '+') && hasToken && !afterExponent;
                bool isSecondPoint = ch == '.' && hasDecimalPoint;
                bool isFull = IsTokenFull(tokenWidths, tokenIndex, token.Length);
                // The current token is finished before the character is looked at, so a sign or
                // point that ends one number can still begin the next.
                if (hasToken && (VO.O(ch) || ch == ',' || isSign || isSecondPoint || isFull))
                {
                    // One bad token makes the whole list fail, giving null rather than a partial
                    // array.
                    if (!TryAddNumber(convertPixels, numbers, token))
                        return null;
                    token.Length = 0;
                    tokenIndex++;
                    hasDecimalPoint = false;
                }
                bool isExponent = ch == 'e' || ch == 'E';
                // A '+' can end a token but is never appended, so it does not appear in the next
                // token's text.
                if (VO.R(ch) || ch == '.' || ch == '-' || isExponent)
                {
                    token.Append(ch);
                    if (ch == '.')
                        hasDecimalPoint = true;
                }
                // This is reset on every character, so only the character right after e or E
                // counts as part of the exponent.
                afterExponent = isExponent;
            }
            // The last token has no separator after it, so it is added here.
            if (token.Length > 0 && !TryAddNumber(convertPixels, numbers, token))
                return null;
            return numbers.O();
        }

        private static bool TryAddNumber(bool convertPixels, ff numbers, StringBuilder token)
        {
            float value = ParseNumber(token.ToString(), convertPixels);
            // NaN is the failure signal from Tf.ha, and it is passed up through ParseNumber.
            if (float.IsNaN(value))
                return false;
            numbers.r(value);
            return true;
        }

        private static float ParseNumber(string text, bool convertPixels)
        {
            double value = Tf.ha(text);
            if (double.IsNaN(value))
                return float.NaN;
            if (convertPixels)
                value = ConvertUtil.PixelToPoint(value);
            return (float)value;
        }

        private static bool IsTokenFull(int[] tokenWidths, int tokenIndex, int tokenLength)
        {
            if (tokenWidths == null || tokenWidths.Length == 0 || tokenLength == 0)
                return false;
            // The modulo makes the widths repeat in a cycle. With seven widths, token 10 uses
            // width 3, which is 1.
            int width = tokenWidths[tokenIndex % tokenWidths.Length];
            // A width of zero or less means that position has no length limit.
            return width > 0 && tokenLength >= width;
        }
    }
}
