/*
 * Filters strings against a target using a score from one of several scorer classes, chosen by an
 * MFp value. FilterBySimilarity calls GetSimilarity once per candidate. GetSimilarity creates a
 * new scorer on every call and returns the result of its RFLiFd method.
 */
using System.Collections.Generic;

internal static class SimilarityExtensions {
    /// <summary>
    /// Returns a new list and leaves candidates unchanged; kept items stay in input order, and an
    /// empty input gives an empty list.
    /// </summary>
    public static List<string> FilterBySimilarity(this List<string> candidates, string target, double threshold, MFp algorithm) {
        List<string> matches = new List<string>();
        foreach (string candidate in candidates) {
            double similarity = candidate.GetSimilarity(target, algorithm);
            // A candidate is kept when its score is at least 1 minus threshold: with threshold
            // 0.25, a score of 0.8 gives 0.2 and is kept, while 0.7 gives 0.3 and is dropped.
            if ((1 - similarity) <= threshold) {
                matches.Add(candidate);
            }
        }

        return matches;
    }

    public static double GetSimilarity(this string source, string target, MFp algorithm) {
        switch (algorithm) {
        case MFp.v:
            return new oFL().RFLiFd(source, target);
        case MFp.d:
            return new JFL().RFLiFd(source, target);
        case MFp.a:
            return new ZFL().RFLiFd(source, target);
        case MFp.c:
            return new dFp().RFLiFd(source, target);
        case MFp.u:
            return new vFp().RFLiFd(source, target);
        case MFp.t:
            return new cFp().RFLiFd(source, target);
        case MFp.r:
            return new tFp().RFLiFd(source, target);
        case MFp.e:
            return new nFp().RFLiFd(source, target);
        case MFp.f:
            return new bFp().RFLiFd(source, target);
        case MFp.q:
            return new mFp().RFLiFd(source, target);
        case MFp.l:
            return new OFp().RFLiFd(source, target);
        case MFp.i:
            return new uFp().RFLiFd(source, target);
        case MFp.F:
            return new gFp().RFLiFd(source, target);
        case MFp.E:
            return new eFp().RFLiFd(source, target);
        case MFp.q_:
            return new YFp().RFLiFd(source, target);
        case MFp.e_:
            return new NFp().RFLiFd(source, target);
        case MFp.b:
            return new GFL().RFLiFd(source, target);
        // Any MFp value not listed above, including a number cast to MFp that names no member,
        // ends up here with BFp.
        default:
            return new BFp().RFLiFd(source, target);
        }
    }
}
