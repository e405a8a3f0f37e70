/// <summary>
/// Holds a fixed set of integer codes, filled once in the static constructor from inclusive ranges,
/// and answers membership queries through IsKnownCode.
/// </summary>
internal static class KnownCodeRegistry
{
    private static readonly ChangeCounter Codes;

    static KnownCodeRegistry()
    {
        // Inclusive ranges of registered codes.
        int[,] ranges =
        {
            { 768, 769 }, { 771, 771 }, { 775, 775 }, { 777, 777 }, { 790, 793 },
            { 796, 800 }, { 803, 806 }, { 809, 819 }, { 825, 828 }, { 837, 837 },
            { 839, 841 }, { 845, 846 }, { 851, 854 }, { 857, 858 }, { 1425, 1465 },
            { 1467, 1469 }, { 1471, 1471 }, { 1476, 1477 }, { 1479, 1479 }, { 1552, 1562 },
            { 1611, 1631 }, { 1648, 1648 }, { 1750, 1756 }, { 1759, 1768 }, { 1770, 1773 },
            { 2260, 2273 }, { 2275, 2275 }, { 2303, 2303 }, { 7618, 7618 }, { 7626, 7626 },
            { 7679, 7679 }, { 64286, 64286 }, { 64606, 64611 }
        };

        Codes = new ChangeCounter();
        for (int i = 0; i < ranges.GetLength(0); i++)
        {
            // Both bounds are inclusive, so {790, 793} adds 790, 791, 792 and 793, and a
            // single-value pair such as {771, 771} adds one code.
            for (int code = ranges[i, 0]; code <= ranges[i, 1]; code++)
                Codes.evha(code, 0);
        }
    }

    public static bool IsKnownCode(int code)
    {
        return Codes.evhb(code);
    }
}
