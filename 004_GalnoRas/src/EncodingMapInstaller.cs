/// <summary>
/// Adds codes to an EntryIndex. Each new target code takes the origin X of the entry already stored
/// at a computed source code, and a missing source is skipped. The primary and secondary sets each
/// apply four joining-form arrays and the shared dictionary at their own base; the tertiary set
/// applies one plain array.
/// </summary>
internal static class EncodingMapInstaller
{
    private static readonly int[] primaryIsolated;
    private static readonly int[] primaryInitial;
    private static readonly int[] primaryMedial;
    private static readonly int[] primaryFinal;
    private static readonly int[] secondaryIsolated;
    private static readonly int[] secondaryInitial;
    private static readonly int[] secondaryMedial;
    private static readonly int[] secondaryFinal;
    private static readonly int[] tertiaryCodes;
    private static readonly IntDictionary sharedRange;
    public static void ApplyPrimaryMaps(EntryIndex dst)
    {
        Map(dst, 61696, primaryIsolated, JoiningForm.Isolated);
        Map(dst, 61696, primaryInitial, JoiningForm.Initial);
        Map(dst, 61696, primaryMedial, JoiningForm.Medial);
        Map(dst, 61696, primaryFinal, JoiningForm.Final);
        Map(dst, 61696, sharedRange);
    }
    public static void ApplySecondaryMaps(EntryIndex dst)
    {
        Map(dst, 61952, secondaryIsolated, JoiningForm.Isolated);
        Map(dst, 61952, secondaryInitial, JoiningForm.Initial);
        Map(dst, 61952, secondaryMedial, JoiningForm.Medial);
        Map(dst, 61952, secondaryFinal, JoiningForm.Final);
        Map(dst, 61952, sharedRange);
    }
    public static void ApplyTertiaryMap(EntryIndex dst)
    {
        Map(dst, 61472, tertiaryCodes);
    }
    /// <summary>
    /// Each key plus baseCode is the source, and each value is the target.
    /// </summary>
    private static void Map(EntryIndex dst, int baseCode, IntDictionary range)
    {
        IntDictionary.Enumerator2 it = range.GetSnapshot();
        while (it.MoveNext())
        {
            int code = it.GetValue();
            int cpool = it.GetKey() + baseCode;
            Map(dst, cpool, code);
        }
    }
    /// <summary>
    /// Position n gives the source baseCode + n, and the element gives the target. With base 61472,
    /// element 3 holding 900 links 900 to the entry at 61475.
    /// </summary>
    private static void Map(EntryIndex dst, int baseCode, int[] codePoints)
    {
        for (int n = 0; n < codePoints.Length; n++)
        {
            int cpool = n + baseCode;
            int code = codePoints[n];
            if (code != 0)
            {
                Map(dst, cpool, code);
            }
        }
    }
    /// <summary>
    /// Here the roles swap: position n gives the target 1568 + n, and the element gives the source
    /// baseCode + element. For example, n = 2 holding 5 at base 61696 gives target 1570 from source
    /// 61701. Zero elements are skipped.
    /// </summary>
    private static void Map(EntryIndex dst, int baseCode, int[] decoPoints, JoiningForm decoType)
    {
        for (int n = 0; n < decoPoints.Length; n++)
        {
            int dcode = n + 1568;
            int cpool = baseCode + decoPoints[n];
            if (decoPoints[n] != 0)
            {
                Map(dst, cpool, dcode, decoType);
            }
        }
    }
    /// <summary>
    /// Only the isolated pass links the plain code. Each pass links the converted code only when it
    /// differs, so a non-isolated form that converts to itself adds nothing.
    /// </summary>
    private static void Map(EntryIndex dst, int baseCode, int decoCode, JoiningForm decoType)
    {
        if (decoType == JoiningForm.Isolated)
        {
            Map(dst, baseCode, decoCode);
        }
        int composed = ArabicJoining.ToPresentationForm((char)decoCode, decoType);
        if (composed != decoCode)
        {
            Map(dst, baseCode, composed);
        }
    }
    private static void Map(EntryIndex dst, int from, int to)
    {
        LayoutMetrics src = dst.FindItem(from);
        if (src == null)
        {
            return;
        }
        dst.Link(to, src.GetOriginX());
    }
}
