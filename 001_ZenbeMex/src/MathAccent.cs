/*
 * Keeps a math accent's character, read and written through the base class's eeky and eekw,
 * limited to U+0300–U+036F, U+20D0–U+20EF, U+2190–U+21FF or U+2300–U+23FF.
 */
using System;
using ZenbeMex.Math;

internal sealed class MathAccent : MathObjectHandler
{
    public MathAccent()
    {
    }

    internal static bool IsCombiningMark(char c)
    {
        if ((c < '\u0300' || c > '\u036F') && (c < '\u20D0' || c > '\u20EF'))
        {
            return IsArrowOrTechnicalChar(c);
        }
        return true;
    }

    /// <summary>
    /// Clamps a character outside the allowed ranges to a range edge. Anything below U+0300 becomes
    /// U+0300; the gap up to U+20D0 splits at U+121F between U+036F and U+20D0; above U+20EF,
    /// anything outside the arrow and technical blocks becomes U+20EF. For example, 'A' becomes
    /// U+0300.
    /// </summary>
    private static char NormalizeAccentChar(char c)
    {
        if (c < '\u0300')
        {
            return '\u0300';
        }
        if (c > '\u036F' && c < '\u20D0')
        {
            if (c >= '\u121F')
            {
                return '\u20D0';
            }
            return '\u036F';
        }
        if (c <= '\u20EF' || IsArrowOrTechnicalChar(c))
        {
            return c;
        }
        return '\u20EF';
    }

    private static bool IsArrowOrTechnicalChar(char c)
    {
        if (c >= '\u2190' && c <= '\u21FF')
        {
            return true;
        }
        if (c >= '\u2300')
        {
            return c <= '\u23FF';
        }
        return false;
    }

    internal override ZenbeMex.Math.MathObjectType GetMathObjectType
    {
        get { return ZenbeMex.Math.MathObjectType.Accent; }
    }

    internal char Character()
    {
        return (char)this.eeky(15040);
    }

    internal void SetCharacter(char value)
    {
        char c = NormalizeAccentChar(value);
        this.eekw(15040, c, c != '\u0302');
    }
}
