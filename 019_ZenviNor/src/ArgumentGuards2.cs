/*
 * Null-argument guards that test their arguments left to right and throw ArgumentNullException at
 * the first null one, so when several are null only the earliest is reported. Each guard names the
 * failing argument with string literals fixed in its body, not taken from the caller. A caller
 * gets a meaningful parameter name only by choosing the guard whose literals match its own
 * parameters.
 */
using System;

internal static class ArgumentGuards2
{
    /// <summary>
    /// Any null argument is reported as comparison1, whatever the caller's parameter is called.
    /// </summary>
    internal static void EnsureNotNull(object o)
    {
        if (o == null)
            throw new ArgumentNullException(@"comparison1");
    }

    /// <summary>
    /// Passing two nulls yields comparison1, since the first throw ends the method before the
    /// second check runs.
    /// </summary>
    internal static void EnsureTwoNotNull(object o, object o2)
    {
        if (o == null)
            throw new ArgumentNullException(@"comparison1");
        if (o2 == null)
            throw new ArgumentNullException(@"comparison2");
    }

    /// <summary>
    /// Reports annotationRect, indicatorBlkId or paperWidth for a null first, second or third
    /// argument respectively.
    /// </summary>
    internal static void EnsureThreeNotNull(object o, object o2, object o3)
    {
        if (o == null)
            throw new ArgumentNullException(@"annotationRect");
        if (o2 == null)
            throw new ArgumentNullException(@"indicatorBlkId");
        if (o3 == null)
            throw new ArgumentNullException(@"paperWidth");
    }

    internal static void EnsureSecondNotNull(object o, object o2)
    {
        if (o == null)
            throw new ArgumentNullException(@"leaderLineStr");
        if (o2 == null)
            throw new ArgumentNullException(@"strokeStyle");
    }

    internal static void EnsureFirstNotNull(object o, object o2)
    {
        if (o == null)
            throw new ArgumentNullException(@"padding");
        if (o2 == null)
            throw new ArgumentNullException(@"boundingBox");
    }

    /// <summary>
    /// Same two checks and literals as EnsureFirstNotNull, so either can be used where padding and
    /// boundingBox are the names wanted.
    /// </summary>
    internal static void EnsureBothNotNullChecked(object o, object o2)
    {
        if (o == null)
            throw new ArgumentNullException(@"padding");
        if (o2 == null)
            throw new ArgumentNullException(@"boundingBox");
    }

    /// <summary>
    /// Reports layerColor then blockRef; EnsureNotNullPairAlt differs only in naming its second
    /// argument entities.
    /// </summary>
    internal static void EnsureNotNullPair(object o, object o2)
    {
        if (o == null)
            throw new ArgumentNullException(@"layerColor");
        if (o2 == null)
            throw new ArgumentNullException(@"blockRef");
    }

    internal static void EnsureNotNullPairAlt(object o, object o2)
    {
        if (o == null)
            throw new ArgumentNullException(@"layerColor");
        if (o2 == null)
            throw new ArgumentNullException(@"entities");
    }

    internal static void EnsureNotNullTriple(object o, object o2, object o3)
    {
        if (o == null)
            throw new ArgumentNullException(@"textStyle");
        if (o2 == null)
            throw new ArgumentNullException(@"record");
        if (o3 == null)
            throw new ArgumentNullException(@"version");
    }

    /// <summary>
    /// Identical to EnsureNotNullTriple except that a null third argument is reported as
    /// isCAD2016AndGreater instead of version.
    /// </summary>
    internal static void EnsureNotNullTripleAlt(object o, object o2, object o3)
    {
        if (o == null)
            throw new ArgumentNullException(@"textStyle");
        if (o2 == null)
            throw new ArgumentNullException(@"record");
        if (o3 == null)
            throw new ArgumentNullException(@"isCAD2016AndGreater");
    }

    /// <summary>
    /// Order matters to the message: with comparer and indexComparer both null, only comparer is
    /// reported.
    /// </summary>
    internal static void EnsureNotNullTripleSecond(object o, object o2, object o3)
    {
        if (o == null)
            throw new ArgumentNullException(@"comparison");
        if (o2 == null)
            throw new ArgumentNullException(@"comparer");
        if (o3 == null)
            throw new ArgumentNullException(@"indexComparer");
    }

    internal static void EnsureNotNullTripleThird(object o, object o2, object o3)
    {
        if (o == null)
            throw new ArgumentNullException(@"connectivity");
        if (o2 == null)
            throw new ArgumentNullException(@"indexing");
        if (o3 == null)
            throw new ArgumentNullException(@"styles");
    }

    /// <summary>
    /// Checks five arguments; the first three literals match EnsureFourArgumentsNotNull, which
    /// differs only in its last literal.
    /// </summary>
    internal static void EnsureFiveArgumentsNotNull(object o, object o2, object o3, object o4, object o5)
    {
        if (o == null)
            throw new ArgumentNullException(@"newValue");
        if (o2 == null)
            throw new ArgumentNullException(@"oldValue");
        if (o3 == null)
            throw new ArgumentNullException(@"value");
        if (o4 == null)
            throw new ArgumentNullException(@"canRenderDataTypeFunc");
        if (o5 == null)
            throw new ArgumentNullException(@"scaleFunc");
    }

    internal static void EnsureFourArgumentsNotNull(object o, object o2, object o3, object o4)
    {
        if (o == null)
            throw new ArgumentNullException(@"newValue");
        if (o2 == null)
            throw new ArgumentNullException(@"oldValue");
        if (o3 == null)
            throw new ArgumentNullException(@"value");
        if (o4 == null)
            throw new ArgumentNullException(@"setParamsFunc");
    }
}
