/*
 * Enums for vectorization: the turn policy passed to path finding, and the kind and tag of each
 * traced curve segment, where corners become straight lines.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.Vectorization.Common
{
    /// <summary>
    /// TurnPolicy
    /// </summary>
    [ComVisible(false)]
    public enum TurnPolicy
    {
        Minority = 0,
        Majority,
        Right,
        Black,
        White
    }

    [ComVisible(false)]
    public enum CurveKind
    {
        Line = 00,
        Bezier = 1
    }

    [ComVisible(false)]
    public enum CurveTag
    {
        Corner = 0,
        CurveTo = 1
    }
}
