/// <summary>
/// A static table from integer codes to integers, filled once by the static constructor and read by
/// GetCodePage, which reports 0 for any code whose edml lookup gives int.MinValue.
/// </summary>
internal static class CharsetMap
{
    private static readonly CharMap2 codePages;

    static CharsetMap()
    {
        codePages = new CharMap2();
        AddRange(32, 126, 31);
        AddRange(161, 175, 65);
        AddRange(177, 180, 66);
        AddRange(182, 189, 67);
        AddRange(191, 191, 68);
        AddRange(193, 200, 69);
        AddRange(202, 203, 70);
        AddRange(205, 208, 71);
        codePages[225] = 138;
        codePages[227] = 139;
        AddRange(232, 235, 92);
        codePages[241] = 144;
        codePages[245] = 145;
        AddRange(248, 251, 102);
    }

    public static int GetCodePage(int d)
    {
        int num = codePages.edml(d);
        if (num != int.MinValue)
        {
            return num;
        }
        return 0;
    }

    private static void AddRange(int d, int e, int x)
    {
        // Both bounds are inclusive, so AddRange(32, 126, 31), for example, maps 65 to 34.
        for (int i = d; i <= e; i++)
        {
            codePages[i] = i - x;
        }
    }
}
