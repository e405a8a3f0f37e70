/*
 * Math accent node that keeps its single character under one property key. SetCharacter clamps any
 * input into the ranges IsCombiningMark accepts before storing it, so a stored character always
 * passes that test.
 */
using ZenbeMex.Math;

internal sealed class AccentObject : MathNode
{
    public AccentObject()
    {
    }

    internal static bool IsCombiningMark(char d)
    {
        return (768 <= d && d <= 879) || (8400 <= d && d <= 8431) || IsArrowOrTechnicalSymbol(d);
    }

    /// <summary>
    /// Input below U+0300 becomes U+0300. Values between U+036F and U+20D0 go to U+036F if below
    /// U+121F and to U+20D0 otherwise. Values past U+20EF become U+20EF unless they fall in the
    /// arrow or technical blocks: for example U+2100 gives U+20EF, while U+2192 is kept.
    /// </summary>
    private static char ClampToAccentRange(char d)
    {
        if (d < '̀')
        {
            return '̀';
        }
        if (d > 'ͯ' && d < '⃐')
        {
            if (d >= '\u121F')
            {
                return '⃐';
            }
            return 'ͯ';
        }
        else
        {
            if (d <= '⃯' || IsArrowOrTechnicalSymbol(d))
            {
                return d;
            }
            return '⃯';
        }
    }

    private static bool IsArrowOrTechnicalSymbol(char c)
    {
        return ('←' <= c && c <= '⇿') || ('\u2300' <= c && c <= '⏿');
    }

    internal override MathObjectType GetObjectType()
    {
        return MathObjectType.Accent;
    }

    internal char GetCharacter()
    {
        return (char)this.bvuh(15040);
    }

    internal void SetCharacter(char d)
    {
        char c = ClampToAccentRange(d);
        this.bvuf(15040, c, c != 770);
    }
}
