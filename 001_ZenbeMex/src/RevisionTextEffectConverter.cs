/*
 * Maps between the internal RevisionEffectCode and the public layout RevisionTextEffect, matching
 * members by name. The two methods are inverses over the nine listed members. Any other value,
 * such as an undefined integer cast to either enum, throws ArgumentOutOfRangeException. A member
 * added to either enum needs a case in both methods to keep the round trip working.
 */
using System;

/// <summary>
/// Contains RevisionTextEffect conversions.
/// </summary>
internal static class RevisionTextEffectConverter
{
    /// <summary>
    /// Each case returns the same-named public member, so None maps to None and Hidden maps to
    /// Hidden.
    /// </summary>
    internal static ZenbeMex.Layout.RevisionTextEffect ToEffect(RevisionEffectCode revisionTextEffect)
    {
        switch (revisionTextEffect)
        {
            case RevisionEffectCode.None:
                return ZenbeMex.Layout.RevisionTextEffect.None;
            case RevisionEffectCode.Color:
                return ZenbeMex.Layout.RevisionTextEffect.Color;
            case RevisionEffectCode.Bold:
                return ZenbeMex.Layout.RevisionTextEffect.Bold;
            case RevisionEffectCode.Italic:
                return ZenbeMex.Layout.RevisionTextEffect.Italic;
            case RevisionEffectCode.Underline:
                return ZenbeMex.Layout.RevisionTextEffect.Underline;
            case RevisionEffectCode.DoubleUnderline:
                return ZenbeMex.Layout.RevisionTextEffect.DoubleUnderline;
            case RevisionEffectCode.StrikeThrough:
                return ZenbeMex.Layout.RevisionTextEffect.StrikeThrough;
            case RevisionEffectCode.DoubleStrikeThrough:
                return ZenbeMex.Layout.RevisionTextEffect.DoubleStrikeThrough;
            case RevisionEffectCode.Hidden:
                return ZenbeMex.Layout.RevisionTextEffect.Hidden;
            // An unlisted code throws rather than falling back to None. The string passed becomes
            // the exception's parameter name, because the single-string constructor takes
            // paramName.
            default:
                throw new ArgumentOutOfRangeException(StringTable.Get(1246943433));
        }
    }

    /// <summary>
    /// Reverse of ToEffect, case for case.
    /// </summary>
    internal static RevisionEffectCode ToCode(ZenbeMex.Layout.RevisionTextEffect revisionTextEffect)
    {
        switch (revisionTextEffect)
        {
            case ZenbeMex.Layout.RevisionTextEffect.None:
                return RevisionEffectCode.None;
            case ZenbeMex.Layout.RevisionTextEffect.Color:
                return RevisionEffectCode.Color;
            case ZenbeMex.Layout.RevisionTextEffect.Bold:
                return RevisionEffectCode.Bold;
            case ZenbeMex.Layout.RevisionTextEffect.Italic:
                return RevisionEffectCode.Italic;
            case ZenbeMex.Layout.RevisionTextEffect.Underline:
                return RevisionEffectCode.Underline;
            case ZenbeMex.Layout.RevisionTextEffect.DoubleUnderline:
                return RevisionEffectCode.DoubleUnderline;
            case ZenbeMex.Layout.RevisionTextEffect.StrikeThrough:
                return RevisionEffectCode.StrikeThrough;
            case ZenbeMex.Layout.RevisionTextEffect.DoubleStrikeThrough:
                return RevisionEffectCode.DoubleStrikeThrough;
            case ZenbeMex.Layout.RevisionTextEffect.Hidden:
                return RevisionEffectCode.Hidden;
            // Same behavior as in ToEffect, but with its own string table entry for the parameter
            // name.
            default:
                throw new ArgumentOutOfRangeException(StringTable.Get(1246943430));
        }
    }
}
