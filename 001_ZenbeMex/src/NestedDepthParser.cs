/*
 * Scores text from the scanner whose pattern match holds a deeper run of '>' characters than the
 * previous match. The last depth is kept across calls, so successive inputs are compared in order,
 * and a reset reported by the scanner restarts the comparison.
 */
using ZenbeMex.Lists;
using System.Text.RegularExpressions;

internal sealed class NestedDepthParser : ScoreRule
{
    private int lastDepth;

    private readonly Regex pattern = new Regex(StringTable.cgza(1247791151), RegexOptions.Compiled);

    public NestedDepthParser()
    {
    }

    /// <summary>
    /// Counts the run of consecutive '&gt;' that begins at the first '&gt;' in text, or returns -1
    /// when there is none. For "a&gt;&gt;b&gt;" it returns 2, since the later '&gt;' is not
    /// contiguous.
    /// </summary>
    internal static int CountClosingBrackets(string text)
    {
        int i = text.IndexOf('>');
        if (i == -1)
        {
            return -1;
        }
        int num = 0;
        for (; i + num < text.Length && text[i + num] == '>'; num++)
        {
        }
        return num;
    }

    protected override bool CanApply(ByteScanner scanner)
    {
        if (scanner.efde())
        {
            // -1 lies below any real count, so after a reset any match holding at least one '>'
            // counts as deeper.
            this.lastDepth = -1;
        }
        Match match = this.pattern.Match(scanner.efdd());
        if (match.Success)
        {
            int previousDepth = this.lastDepth;
            // lastDepth is updated on every match, deeper or not, so a shallower match lowers the
            // baseline for the next one. For example, depths 2, 1, 2 score on the first and third.
            this.lastDepth = NestedDepthParser.CountClosingBrackets(match.Value);
            if (this.lastDepth > previousDepth)
            {
                int score = base.GetScore();
                base.SetScore(score + 1);
                return true;
            }
        }
        return false;
    }

    protected override ScoreMultiplier GetFactor()
    {
        return ScoreMultiplier.mc_none;
    }

    protected override Effect GetEffect()
    {
        return Effect.mn_Lvl7;
    }
}
