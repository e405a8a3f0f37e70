/*
 * Draws a series of points onto a graphics context from a compact character string. Render walks
 * the characters using the static cursor position. It shares that cursor with ReadNumber, which
 * advances it while decoding a number. Single characters switch the number encoding, pick a line
 * cap index, hide or un-antialias the next point, or set a power-of-two scale. Any character above
 * '>' starts an x,y pair. Antialiasing and the line cap are saved at the start and restored at the
 * end. Because position is static, every call shares one cursor.
 */
using System;

internal sealed class PathParser
{
    private static int position;

    public static void Render(IGraphicsContext context, string data)
    {
        // A value of 6 selects the else branch of ReadNumber, where a digit multiplies the factor
        // by 64. A '7' switches to 5, where a digit multiplies it by 32, for the rest of the
        // string.
        int encoding = 6;
        float scale = 1f;
        bool wasAntialiased = context.GetIsAntialiased();
        // The line cap is cloned so that the SetCurrentIndex calls during parsing do not alter the
        // snapshot restored at the end.
        SampledCurve savedLineCap = (SampledCurve)context.GetLineCap().Clone();
        context.SetIsAntialiased(true);
        context.SetIsVisible(true);
        char[] tokens = data.ToCharArray();
        for (position = 0; position < tokens.Length; position++)
        {
            char token = tokens[position];
            switch (token)
            {
            case '7':
                encoding = 5;
                continue;
            case ':':
            {
                // The cursor steps past ':' before ReadNumber starts. The decoded value is
                // 1-based, so 1 selects index 0, and a decoded value of 0 or less throws.
                position++;
                int index = (int)ReadNumber(tokens, encoding, 1f) - 1;
                if (index < 0)
                {
                    throw new SystemException(ResourceStrings2.GetString(-922788323));
                }
                context.GetLineCap().SetCurrentIndex(index);
                continue;
            }
            case '<':
                context.SetIsVisible(false);
                continue;
            case '>':
            {
                position++;
                int shift = (int)ReadNumber(tokens, encoding, 1f);
                // A decoded shift of n gives a scale of 1/2^n; for example, 3 gives 0.125, which
                // applies to all later coordinates.
                scale = 1f / (float)(1 << shift);
                continue;
            }
            case '=':
                context.SetIsAntialiased(false);
                continue;
            }
            // ReadNumber stops on the terminating character of x without moving past it. The
            // increment here skips that character, and the loop's own increment skips y's
            // terminator.
            if (token > '>')
            {
                float x = ReadNumber(tokens, encoding, scale);
                position++;
                float y = ReadNumber(tokens, encoding, scale);
                context.AddPolyline(new float[2] { x, y });
                // Visibility and antialiasing are reset after each point, so '<' and '=' affect
                // only the next point added.
                context.SetIsVisible(true);
                context.SetIsAntialiased(true);
            }
        }
        context.SetIsAntialiased(wasAntialiased);
        context.SetLineCap(savedLineCap);
    }

    /// <summary>
    /// Decodes one number, least significant digit first. Characters from '?' up to the terminator
    /// range are continuation digits worth c-63; each adds its digit times the factor, then the
    /// factor grows by 32 or 64. A character in the terminator range adds its digit and ends the
    /// number, and characters below '?' are skipped. The first digit's low bit is the sign (odd
    /// means negative) and is cleared. The factor starts at half of baseGrade, which offsets the
    /// sign bit. In mode 5 with baseGrade 1, 'e' (6) gives 3 and 'f' (7) gives -3.
    /// </summary>
    private static float ReadNumber(char[] tokensValue, int typeFlag, float baseGrade)
    {
        int sign = 0;
        float value;
        float factor;
        if (typeFlag == 5)
        {
            value = 0f;
            factor = baseGrade * 0.5f;
            for (; position < tokensValue.Length; position++)
            {
                char c = tokensValue[position];
                // The terminator test comes first because its range also satisfies c >= '?'. In
                // mode 5 the continuation digits are therefore only '?' through '^'.
                if (c >= '_' && c < '\u007f')
                {
                    if (sign == 0)
                    {
                        sign = (((c - 95) & 1) == 1) ? (-1) : 1;
                        value += (float)((c - 95) & -2) * factor;
                    }
                    else
                    {
                        value += (float)(c - 95) * factor;
                    }
                    break;
                }
                if (c >= '?')
                {
                    if (sign == 0)
                    {
                        sign = (((c - 63) & 1) == 1) ? (-1) : 1;
                        value += (float)((c - 63) & -2) * factor;
                    }
                    else
                    {
                        value += (float)(c - 63) * factor;
                    }
                    factor = (float)((double)factor * 32.0);
                }
            }
        }
        else
        {
            value = 0f;
            factor = baseGrade * 0.5f;
            for (; position < tokensValue.Length; position++)
            {
                char c = tokensValue[position];
                if (c >= '\u00bf' && c < '\u00ff')
                {
                    if (sign == 0)
                    {
                        sign = (((c - 191) & 1) == 1) ? (-1) : 1;
                        value += (float)((c - 191) & -2) * factor;
                    }
                    else
                    {
                        value += (float)(c - 191) * factor;
                    }
                    break;
                }
                if (c >= '?')
                {
                    if (sign == 0)
                    {
                        sign = (((c - 63) & 1) == 1) ? (-1) : 1;
                        value += (float)((c - 63) & -2) * factor;
                    }
                    else
                    {
                        value += (float)(c - 63) * factor;
                    }
                    factor = (float)((double)factor * 64.0);
                }
            }
        }
        // If no digit was found, sign stays 0 and the result is 0.
        return value * (float)sign;
    }
}
