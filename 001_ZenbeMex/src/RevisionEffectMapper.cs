/*
 * Two switches translate between the nfz codes 0 through 8 and the RevisionTextEffect members,
 * each the inverse of the other. The order is None, Color, Bold, Italic, Underline,
 * DoubleUnderline, StrikeThrough, DoubleStrikeThrough and Hidden. Any value outside that set
 * raises ArgumentOutOfRangeException in either direction.
 */
using System;
using ZenbeMex.Layout;

/// <summary>Custom conversion class for RevisionTextEffect property.</summary>
internal static class RevisionEffectMapper
{
	internal static RevisionTextEffect ToRevisionEffect(nfz d)
	{
		switch (d)
		{
		case (nfz)0:
			return RevisionTextEffect.None;
		case (nfz)1:
			return RevisionTextEffect.Color;
		case (nfz)2:
			return RevisionTextEffect.Bold;
		case (nfz)3:
			return RevisionTextEffect.Italic;
		case (nfz)4:
			return RevisionTextEffect.Underline;
		case (nfz)5:
			return RevisionTextEffect.DoubleUnderline;
		case (nfz)6:
			return RevisionTextEffect.StrikeThrough;
		case (nfz)7:
			return RevisionTextEffect.DoubleStrikeThrough;
		case (nfz)8:
			return RevisionTextEffect.Hidden;
		default:
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076981530));
		}
	}

	/// <summary>
	/// A member added to RevisionTextEffect needs a case in both switches; otherwise it throws here
	/// and cannot be converted back either.
	/// </summary>
	internal static nfz ToRevisionEffectCode(RevisionTextEffect d)
	{
		switch (d)
		{
		case RevisionTextEffect.None:
			return (nfz)0;
		case RevisionTextEffect.Color:
			return (nfz)1;
		case RevisionTextEffect.Bold:
			return (nfz)2;
		case RevisionTextEffect.Italic:
			return (nfz)3;
		case RevisionTextEffect.Underline:
			return (nfz)4;
		case RevisionTextEffect.DoubleUnderline:
			return (nfz)5;
		case RevisionTextEffect.StrikeThrough:
			return (nfz)6;
		case RevisionTextEffect.DoubleStrikeThrough:
			return (nfz)7;
		case RevisionTextEffect.Hidden:
			return (nfz)8;
		default:
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076968685));
		}
	}
}
