/// <summary>
/// Each method only reads the state and returns false at the first differing term, since &amp;&amp;
/// stops there. In every layout Data[0] is 0 and Rows[0][0] equals Quality.
/// </summary>
internal sealed class PatternMatcher2
{
    /// <summary>
    /// Indexes are not bounds-guarded: once the leading terms match, a collection shorter than the
    /// index read throws instead of returning false.
    /// </summary>
    public static bool MatchFirstPattern(CodecState4 request)
    {
        // BitDepth 0 layouts never read Symbols; the other methods read Symbols only after
        // BitDepth 1 has matched.
        return (
                request.BitDepth == 0
                && request.Quality == 2
                && request.Data[0] == 0
                && request.Mask[0]
                && !request.Flags[0]
                && request.Palette[0] == 1
                && request.Rows[0][0] == 2
                && request.Data[1] == 1
                && request.Mask[1]
                && !request.Flags[1]
                && request.Palette[1] == 1
                && request.Rows[1][0] == 1
            );
    }

    public static bool MatchSecondPattern(CodecState4 request)
    {
        // Quality 4 layout: Data runs 0, 2, 1, 2 with Rows[i][0] of 4, 1, 2, 1. Indexes 2 and 3
        // are reached only after Quality has matched, so a state with another Quality returns
        // false before reading them.
        return (
                request.BitDepth == 0
                && request.Quality == 4
                && request.Data[0] == 0
                && request.Mask[0]
                && !request.Flags[0]
                && request.Palette[0] == 1
                && request.Rows[0][0] == 4
                && request.Data[1] == 2
                && request.Mask[1]
                && !request.Flags[1]
                && request.Palette[1] == 1
                && request.Rows[1][0] == 1
                && request.Data[2] == 1
                && !request.Mask[2]
                && request.Palette[2] == 1
                && request.Rows[2][0] == 2
                && request.Data[3] == 2
                && request.Mask[3]
                && !request.Flags[3]
                && request.Palette[3] == 1
                && request.Rows[3][0] == 1
            );
    }

    /// <summary>
    /// A Symbols pair of 255, 0 selects the third to fifth layouts, one each for Quality 1, 2 and
    /// 4.
    /// </summary>
    public static bool MatchThirdPattern(CodecState4 request)
    {
        // Quality 1 layout: only index 0 of the per-component collections is read, and Rows[0][0]
        // is 1.
        return (
                request.BitDepth == 1
                && request.Symbols[0] == 255
                && request.Symbols[1] == 0
                && request.Quality == 1
                && request.Data[0] == 0
                && request.Mask[0]
                && !request.Flags[0]
                && request.Palette[0] == 1
                && request.Rows[0][0] == 1
            );
    }

    public static bool MatchFourthPattern(CodecState4 request)
    {
        // Quality 2 layout: the first component has Rows[0][0] of 2 and Data 0, and the second has
        // Rows[1][0] of 1 and Data 1.
        return (
                request.BitDepth == 1
                && request.Symbols[0] == 255
                && request.Symbols[1] == 0
                && request.Quality == 2
                && request.Data[0] == 0
                && request.Mask[0]
                && !request.Flags[0]
                && request.Palette[0] == 1
                && request.Rows[0][0] == 2
                && request.Data[1] == 1
                && request.Mask[1]
                && !request.Flags[1]
                && request.Palette[1] == 1
                && request.Rows[1][0] == 1
            );
    }

    public static bool MatchFifthPattern(CodecState4 request)
    {
        return (
                request.BitDepth == 1
                && request.Symbols[0] == 255
                && request.Symbols[1] == 0
                && request.Quality == 4
                && request.Data[0] == 0
                && request.Mask[0]
                && !request.Flags[0]
                && request.Palette[0] == 1
                && request.Rows[0][0] == 4
                && request.Data[1] == 2
                && request.Mask[1]
                && !request.Flags[1]
                && request.Palette[1] == 1
                && request.Rows[1][0] == 1
                && request.Data[2] == 1
                && !request.Mask[2]
                && request.Palette[2] == 1
                && request.Rows[2][0] == 2
                && request.Data[3] == 2
                && request.Mask[3]
                && !request.Flags[3]
                && request.Palette[3] == 1
                && request.Rows[3][0] == 1
            );
    }

    /// <summary>
    /// A Symbols pair of 255, 255 selects the sixth to eighth layouts, the same Quality 1, 2, 4
    /// ladder as the third to fifth.
    /// </summary>
    public static bool MatchSixthPattern(CodecState4 request)
    {
        return (
                request.BitDepth == 1
                && request.Symbols[0] == 255
                && request.Symbols[1] == 255
                && request.Quality == 1
                && request.Data[0] == 0
                && request.Mask[0]
                && !request.Flags[0]
                && request.Palette[0] == 1
                && request.Rows[0][0] == 1
            );
    }

    public static bool MatchSeventhPattern(CodecState4 request)
    {
        return (
                request.BitDepth == 1
                && request.Symbols[0] == 255
                && request.Symbols[1] == 255
                && request.Quality == 2
                && request.Data[0] == 0
                && request.Mask[0]
                && !request.Flags[0]
                && request.Palette[0] == 1
                && request.Rows[0][0] == 2
                && request.Data[1] == 1
                && request.Mask[1]
                && !request.Flags[1]
                && request.Palette[1] == 1
                && request.Rows[1][0] == 1
            );
    }

    public static bool MatchEighthPattern(CodecState4 request)
    {
        return (
                request.BitDepth == 1
                && request.Symbols[0] == 255
                && request.Symbols[1] == 255
                && request.Quality == 4
                && request.Data[0] == 0
                && request.Mask[0]
                && !request.Flags[0]
                && request.Palette[0] == 1
                && request.Rows[0][0] == 4
                && request.Data[1] == 2
                && request.Mask[1]
                && !request.Flags[1]
                && request.Palette[1] == 1
                && request.Rows[1][0] == 1
                && request.Data[2] == 1
                && !request.Mask[2]
                && request.Palette[2] == 1
                && request.Rows[2][0] == 2
                && request.Data[3] == 2
                && request.Mask[3]
                && !request.Flags[3]
                && request.Palette[3] == 1
                && request.Rows[3][0] == 1
            );
    }

    public static bool MatchNinthPattern(CodecState4 request)
    {
        return (
                request.BitDepth == 1
                && request.Symbols[0] == 255
                && request.Symbols[1] == 1
                && request.Quality == 1
                && request.Data[0] == 0
                && request.Mask[0]
                && !request.Flags[0]
                && request.Palette[0] == 1
                && request.Rows[0][0] == 1
            );
    }

    public static bool MatchTenthPattern(CodecState4 request)
    {
        return (
                request.BitDepth == 1
                && request.Symbols[0] == 255
                && request.Symbols[1] == 1
                && request.Quality == 2
                && request.Data[0] == 0
                && request.Mask[0]
                && !request.Flags[0]
                && request.Palette[0] == 1
                && request.Rows[0][0] == 2
                && request.Data[1] == 1
                && request.Mask[1]
                && !request.Flags[1]
                && request.Palette[1] == 1
                && request.Rows[1][0] == 1
            );
    }

    public static bool MatchEleventhPattern(CodecState4 request)
    {
        return (
                request.BitDepth == 1
                && request.Symbols[0] == 255
                && request.Symbols[1] == 1
                && request.Quality == 4
                && request.Data[0] == 0
                && request.Mask[0]
                && !request.Flags[0]
                && request.Palette[0] == 1
                && request.Rows[0][0] == 4
                && request.Data[1] == 2
                && request.Mask[1]
                && !request.Flags[1]
                && request.Palette[1] == 1
                && request.Rows[1][0] == 1
                && request.Data[2] == 1
                && !request.Mask[2]
                && request.Palette[2] == 1
                && request.Rows[2][0] == 2
                && request.Data[3] == 2
                && request.Mask[3]
                && !request.Flags[3]
                && request.Palette[3] == 1
                && request.Rows[3][0] == 1
            );
    }

    public static bool MatchTwelfthPattern(CodecState4 request)
    {
        return (
                request.BitDepth == 1
                && request.Symbols[0] == 255
                && request.Symbols[1] == 255
                && request.Symbols[1] == 255
                && request.Quality == 1
                && request.Data[0] == 0
                && request.Mask[0]
                && !request.Flags[0]
                && request.Palette[0] == 1
                && request.Rows[0][0] == 1
            );
    }

    public static bool MatchThirteenthPattern(CodecState4 request)
    {
        return (
                request.BitDepth == 1
                && request.Symbols[0] == 255
                && request.Symbols[1] == 255
                && request.Symbols[1] == 255
                && request.Quality == 2
                && request.Data[0] == 0
                && request.Mask[0]
                && !request.Flags[0]
                && request.Palette[0] == 1
                && request.Rows[0][0] == 2
                && request.Data[1] == 1
                && request.Mask[1]
                && !request.Flags[1]
                && request.Palette[1] == 1
                && request.Rows[1][0] == 1
            );
    }

    public static bool MatchFourteenthPattern(CodecState4 request)
    {
        return (
                request.BitDepth == 1
                && request.Symbols[0] == 255
                && request.Symbols[1] == 255
                && request.Symbols[1] == 255
                && request.Quality == 4
                && request.Data[0] == 0
                && request.Mask[0]
                && !request.Flags[0]
                && request.Palette[0] == 1
                && request.Rows[0][0] == 4
                && request.Data[1] == 2
                && request.Mask[1]
                && !request.Flags[1]
                && request.Palette[1] == 1
                && request.Rows[1][0] == 1
                && request.Data[2] == 1
                && !request.Mask[2]
                && request.Palette[2] == 1
                && request.Rows[2][0] == 2
                && request.Data[3] == 2
                && request.Mask[3]
                && !request.Flags[3]
                && request.Palette[3] == 1
                && request.Rows[3][0] == 1
            );
    }
}
