/*
 * Maps a page size to a paper name by comparing it against a fixed table of size pairs. The static
 * constructor fills the table once from resource strings, and GetPaperName reads it. Each lookup
 * is a linear scan over every entry, so its cost grows with the table and its result does not
 * depend on how the Hashtable enumerates. Nothing writes to the table after type initialization,
 * and Hashtable supports concurrent readers without locking.
 */
using System.Collections;
using System.Runtime.CompilerServices;

internal static class PaperSizeLookup
{
    /// <summary>
    /// Hashtable does not keep insertion order, so when several entries lie within the tolerance of
    /// a size, GetPaperName picks the name that sorts first in ordinal order.
    /// </summary>
    private static readonly Hashtable paperSizes;

    /// <summary>
    /// The match radius is 2.0 passed once through UnitConverter3.MillimetersToPoints. GetPaperName
    /// hands it to BinaryUtil.ArePointsClose together with the stored sizes, so the table's numbers
    /// and this value must be in the same unit.
    /// </summary>
    private static readonly double tolerance;

    static PaperSizeLookup()
    {
        // Hashtable.Add throws ArgumentException on a key it already holds or on a null key. Every
        // resource string below must therefore yield a distinct, non-null name, or the type
        // initializer fails and PaperSizeLookup becomes unusable for the rest of the process.
        paperSizes = new Hashtable();
        tolerance = UnitConverter3.MillimetersToPoints(2.0);
        // Each value is a literal float pair compared as stored. In all but one entry the first
        // coordinate does not exceed the second.
        paperSizes.Add(ResourceStrings2.GetString(-922779619), new FloatPoint(841.85f, 1190.55f));
        paperSizes.Add(ResourceStrings2.GetString(-922779155), new FloatPoint(595.25f, 841.85f));
        paperSizes.Add(ResourceStrings2.GetString(-922779139), new FloatPoint(419.5f, 595.25f));
        // This entry and the later (708.66, 1000.63) differ by only 0.01 and 0.03. Whenever the
        // tolerance exceeds that gap, a size near one is near the other too, and the ordinal
        // tie-break decides which name comes back.
        paperSizes.Add(ResourceStrings2.GetString(-922779187), new FloatPoint(708.65f, 1000.6f));
        paperSizes.Add(ResourceStrings2.GetString(-922779171), new FloatPoint(498.85f, 708.65f));
        // This entry and the later (311.81, 623.62) differ by only 0.01 and 0.02, so a size close
        // to one is, for any tolerance above that gap, close to both.
        paperSizes.Add(ResourceStrings2.GetString(-922779211), new FloatPoint(311.8f, 623.6f));
        paperSizes.Add(ResourceStrings2.GetString(-922779250), new FloatPoint(522f, 756f));
        paperSizes.Add(ResourceStrings2.GetString(-922779282), new FloatPoint(576f, 936f));
        paperSizes.Add(ResourceStrings2.GetString(-922779325), new FloatPoint(792f, 1224f));
        paperSizes.Add(ResourceStrings2.GetString(-922779353), new FloatPoint(612f, 1008f));
        paperSizes.Add(ResourceStrings2.GetString(-922779333), new FloatPoint(612f, 792f));
        paperSizes.Add(ResourceStrings2.GetString(-922779362), new FloatPoint(720f, 1008f));
        paperSizes.Add(ResourceStrings2.GetString(-922778894), new FloatPoint(576f, 720f));
        paperSizes.Add(ResourceStrings2.GetString(-922778921), new FloatPoint(396f, 612f));
        paperSizes.Add(ResourceStrings2.GetString(-922778953), new FloatPoint(311.81f, 623.62f));
        paperSizes.Add(ResourceStrings2.GetString(-922778993), new FloatPoint(493.23f, 666.14f));
        paperSizes.Add(ResourceStrings2.GetString(-922778982), new FloatPoint(87.87f, 124.72f));
        paperSizes.Add(ResourceStrings2.GetString(-922779031), new FloatPoint(124.72f, 175.75f));
        paperSizes.Add(ResourceStrings2.GetString(-922779015), new FloatPoint(175.75f, 249.45f));
        paperSizes.Add(ResourceStrings2.GetString(-922779063), new FloatPoint(73.7f, 104.88f));
        paperSizes.Add(ResourceStrings2.GetString(-922779048), new FloatPoint(104.88f, 147.4f));
        paperSizes.Add(ResourceStrings2.GetString(-922779096), new FloatPoint(249.45f, 354.33f));
        paperSizes.Add(ResourceStrings2.GetString(-922779080), new FloatPoint(2004.09f, 2834.65f));
        paperSizes.Add(ResourceStrings2.GetString(-922779128), new FloatPoint(2834.65f, 4008.19f));
        paperSizes.Add(ResourceStrings2.GetString(-922779112), new FloatPoint(1000.63f, 1417.32f));
        paperSizes.Add(ResourceStrings2.GetString(-922778648), new FloatPoint(1417.32f, 2004.09f));
        paperSizes.Add(ResourceStrings2.GetString(-922778632), new FloatPoint(297.64f, 419.53f));
        paperSizes.Add(ResourceStrings2.GetString(-922778680), new FloatPoint(1683.78f, 2383.94f));
        paperSizes.Add(ResourceStrings2.GetString(-922778664), new FloatPoint(2383.94f, 3370.39f));
        paperSizes.Add(ResourceStrings2.GetString(-922778712), new FloatPoint(1190.55f, 1683.78f));
        paperSizes.Add(ResourceStrings2.GetString(-922778696), new FloatPoint(667.56f, 913.61f));
        paperSizes.Add(ResourceStrings2.GetString(-922778733), new FloatPoint(229.61f, 323.15f));
        paperSizes.Add(ResourceStrings2.GetString(-922778781), new FloatPoint(323.15f, 459.21f));
        paperSizes.Add(ResourceStrings2.GetString(-922778765), new FloatPoint(147.4f, 209.76f));
        paperSizes.Add(ResourceStrings2.GetString(-922778813), new FloatPoint(209.76f, 297.64f));
        paperSizes.Add(ResourceStrings2.GetString(-922778797), new FloatPoint(569.76f, 782.36f));
        paperSizes.Add(ResourceStrings2.GetString(-922778834), new FloatPoint(708.66f, 1000.63f));
        paperSizes.Add(ResourceStrings2.GetString(-922778874), new FloatPoint(912.76f, 1261.42f));
        paperSizes.Add(ResourceStrings2.GetString(-922778863), new FloatPoint(323.15f, 649.13f));
        paperSizes.Add(ResourceStrings2.GetString(-922778377), new FloatPoint(907.09f, 1275.59f));
        paperSizes.Add(ResourceStrings2.GetString(-922778427), new FloatPoint(79.37f, 113.39f));
        paperSizes.Add(ResourceStrings2.GetString(-922778412), new FloatPoint(113.39f, 161.57f));
        paperSizes.Add(ResourceStrings2.GetString(-922778460), new FloatPoint(161.57f, 229.61f));
        paperSizes.Add(ResourceStrings2.GetString(-922778444), new FloatPoint(459.21f, 649.13f));
        paperSizes.Add(ResourceStrings2.GetString(-922778492), new FloatPoint(649.13f, 918.43f));
        paperSizes.Add(ResourceStrings2.GetString(-922778476), new FloatPoint(1836.85f, 2599.37f));
        paperSizes.Add(ResourceStrings2.GetString(-922778524), new FloatPoint(2599.37f, 3676.54f));
        paperSizes.Add(ResourceStrings2.GetString(-922778508), new FloatPoint(918.43f, 1298.27f));
        paperSizes.Add(ResourceStrings2.GetString(-922778556), new FloatPoint(1298.27f, 1836.85f));
        paperSizes.Add(ResourceStrings2.GetString(-922778540), new FloatPoint(360f, 828f));
        paperSizes.Add(ResourceStrings2.GetString(-922778563), new FloatPoint(864.57f, 1380.47f));
        paperSizes.Add(ResourceStrings2.GetString(-922778608), new FloatPoint(684f, 864f));
        paperSizes.Add(ResourceStrings2.GetString(-922778114), new FloatPoint(1584f, 2448f));
        paperSizes.Add(ResourceStrings2.GetString(-922778159), new FloatPoint(342f, 792f));
        paperSizes.Add(ResourceStrings2.GetString(-922778182), new FloatPoint(288f, 432f));
        paperSizes.Add(ResourceStrings2.GetString(-922778224), new FloatPoint(288f, 576f));
        paperSizes.Add(ResourceStrings2.GetString(-922778250), new FloatPoint(279f, 504f));
        paperSizes.Add(ResourceStrings2.GetString(-922778288), new FloatPoint(720f, 792f));
        paperSizes.Add(ResourceStrings2.GetString(-922778316), new FloatPoint(261f, 468f));
        paperSizes.Add(ResourceStrings2.GetString(-922778339), new FloatPoint(609.45f, 779.53f));
        paperSizes.Add(ResourceStrings2.GetString(-922777872), new FloatPoint(297f, 684f));
        paperSizes.Add(ResourceStrings2.GetString(-922777895), new FloatPoint(324f, 747f));
        paperSizes.Add(ResourceStrings2.GetString(-922777982), new FloatPoint(1224f, 1584f));
        paperSizes.Add(ResourceStrings2.GetString(-922778011), new FloatPoint(648f, 792f));
        paperSizes.Add(ResourceStrings2.GetString(-922777990), new FloatPoint(720f, 864f));
        paperSizes.Add(ResourceStrings2.GetString(-922778018), new FloatPoint(612f, 864f));
        paperSizes.Add(ResourceStrings2.GetString(-922778110), new FloatPoint(1728f, 2592f));
        paperSizes.Add(ResourceStrings2.GetString(-922777623), new FloatPoint(643.46f, 1009.13f));
        paperSizes.Add(ResourceStrings2.GetString(-922777652), new FloatPoint(648f, 864f));
        paperSizes.Add(ResourceStrings2.GetString(-922777677), new FloatPoint(279f, 639f));
        paperSizes.Add(ResourceStrings2.GetString(-922777699), new FloatPoint(841.68f, 1296f));
        paperSizes.Add(ResourceStrings2.GetString(-922777734), new FloatPoint(612f, 913.68f));
        paperSizes.Add(ResourceStrings2.GetString(-922777767), new FloatPoint(1008f, 1224f));
        // This entry and the later (360, 504.57) differ only by 0.57 in the second coordinate, so
        // any tolerance above that lets one size match both.
        paperSizes.Add(ResourceStrings2.GetString(-922777795), new FloatPoint(360f, 504f));
        paperSizes.Add(ResourceStrings2.GetString(-922777837), new FloatPoint(864f, 1296f));
        paperSizes.Add(ResourceStrings2.GetString(-922773254), new FloatPoint(1296f, 1728f));
        paperSizes.Add(ResourceStrings2.GetString(-922773343), new FloatPoint(612f, 936f));
        paperSizes.Add(ResourceStrings2.GetString(-922773368), new FloatPoint(2592f, 3456f));
        paperSizes.Add(ResourceStrings2.GetString(-922773377), new FloatPoint(2448f, 3168f));
        paperSizes.Add(ResourceStrings2.GetString(-922773422), new FloatPoint(289.13f, 498.9f));
        paperSizes.Add(ResourceStrings2.GetString(-922773461), new FloatPoint(453.54f, 651.97f));
        paperSizes.Add(ResourceStrings2.GetString(-922773500), new FloatPoint(340.16f, 875.91f));
        paperSizes.Add(ResourceStrings2.GetString(-922773475), new FloatPoint(340.16f, 651.97f));
        paperSizes.Add(ResourceStrings2.GetString(-922773002), new FloatPoint(311.81f, 589.61f));
        paperSizes.Add(ResourceStrings2.GetString(-922773041), new FloatPoint(289.13f, 467.72f));
        paperSizes.Add(ResourceStrings2.GetString(-922773032), new FloatPoint(413.86f, 609.45f));
        // This size and the next are identical, so any page of this size matches both, and the
        // name that sorts first in ordinal order comes back.
        paperSizes.Add(ResourceStrings2.GetString(-922773065), new FloatPoint(274.96f, 428.03f));
        paperSizes.Add(ResourceStrings2.GetString(-922773117), new FloatPoint(274.96f, 428.03f));
        paperSizes.Add(ResourceStrings2.GetString(-922773102), new FloatPoint(354.33f, 498.9f));
        paperSizes.Add(ResourceStrings2.GetString(-922773141), new FloatPoint(252.28f, 360f));
        paperSizes.Add(ResourceStrings2.GetString(-922773179), new FloatPoint(277.8f, 419.53f));
        paperSizes.Add(ResourceStrings2.GetString(-922773159), new FloatPoint(283.46f, 419.53f));
        // This is the only entry whose first coordinate exceeds its second. Because GetPaperName
        // compares without swapping, the size (419.53, 566.93) is measured against it unswapped
        // and does not match it.
        paperSizes.Add(ResourceStrings2.GetString(-922773189), new FloatPoint(566.93f, 419.53f));
        paperSizes.Add(ResourceStrings2.GetString(-922772761), new FloatPoint(340.16f, 498.9f));
        paperSizes.Add(ResourceStrings2.GetString(-922772741), new FloatPoint(566.93f, 839.06f));
        paperSizes.Add(ResourceStrings2.GetString(-922772828), new FloatPoint(360f, 504.57f));
        paperSizes.Add(ResourceStrings2.GetString(-922772803), new FloatPoint(297.64f, 666.14f));
        paperSizes.Add(ResourceStrings2.GetString(-922772847), new FloatPoint(680.31f, 941.1f));
        paperSizes.Add(ResourceStrings2.GetString(-922772876), new FloatPoint(255.12f, 581.1f));
        paperSizes.Add(ResourceStrings2.GetString(-922772905), new FloatPoint(612.28f, 785.2f));
        paperSizes.Add(ResourceStrings2.GetString(-922772950), new FloatPoint(340.16f, 666.14f));
        paperSizes.Add(ResourceStrings2.GetString(-922772979), new FloatPoint(277.8f, 538.58f));
        paperSizes.Add(ResourceStrings2.GetString(-922772511), new FloatPoint(90.71f, 127.56f));
        paperSizes.Add(ResourceStrings2.GetString(-922772496), new FloatPoint(181.42f, 257.95f));
        paperSizes.Add(ResourceStrings2.GetString(-922772544), new FloatPoint(127.56f, 181.42f));
        paperSizes.Add(ResourceStrings2.GetString(-922772528), new FloatPoint(1459.84f, 2063.62f));
        paperSizes.Add(ResourceStrings2.GetString(-922772576), new FloatPoint(1031.81f, 1459.84f));
        paperSizes.Add(ResourceStrings2.GetString(-922772560), new FloatPoint(2919.69f, 4127.24f));
        paperSizes.Add(ResourceStrings2.GetString(-922772608), new FloatPoint(2063.62f, 2919.69f));
        paperSizes.Add(ResourceStrings2.GetString(-922772592), new FloatPoint(362.83f, 515.91f));
        paperSizes.Add(ResourceStrings2.GetString(-922772640), new FloatPoint(257.95f, 362.83f));
        paperSizes.Add(ResourceStrings2.GetString(-922772624), new FloatPoint(728.5f, 1031.81f));
        paperSizes.Add(ResourceStrings2.GetString(-922772672), new FloatPoint(515.91f, 728.5f));
        paperSizes.Add(ResourceStrings2.GetString(-922772656), new FloatPoint(155.91f, 257.95f));
        paperSizes.Add(ResourceStrings2.GetString(-922772695), new FloatPoint(595.28f, 935.43f));
        paperSizes.Add(ResourceStrings2.GetString(-922772723), new FloatPoint(153.07f, 243.78f));
        // With equal coordinates, this entry is the one that a size matches the same way in either
        // orientation.
        paperSizes.Add(ResourceStrings2.GetString(-922772712), new FloatPoint(623.62f, 623.62f));
        paperSizes.Add(ResourceStrings2.GetString(-922772284), new FloatPoint(932.6f, 1369.13f));
        paperSizes.Add(ResourceStrings2.GetString(-922772264), new FloatPoint(311.81f, 651.97f));
    }

    /// <summary>
    /// Returns the ordinally smallest name among table entries whose size is within the tolerance
    /// of the given size, or the fallback resource string when none is close. Orientation is not
    /// normalised, so a landscape size matches only entries stored in landscape.
    /// </summary>
    internal static string GetPaperName(FloatPoint size)
    {
        // Stays null until a close entry is seen, which is how the code after the loop tells no
        // match apart from a match.
        string best = null;
        foreach (DictionaryEntry item in paperSizes)
        {
            DictionaryEntry entry = item;
            // Every entry is tested, not only until the first hit, because a later entry within
            // tolerance may carry a name that sorts lower.
            if (!BinaryUtil.ArePointsClose((FloatPoint)entry.Value, size, tolerance))
            {
                continue;
            }

            string name = (string)entry.Key;
            // CompareOrdinal compares UTF-16 code units and ignores culture and case rules, so for
            // example 'B' (66) sorts before 'a' (97).
            if (best == null || string.CompareOrdinal(name, best) < 0)
            {
                best = name;
            }
        }

        if (best != null)
        {
            return best;
        }

        // When no entry lies within tolerance, this fallback string is returned; the method's own
        // code never returns null.
        return ResourceStrings2.GetString(-922772349);
    }
}
