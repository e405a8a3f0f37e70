/*
 * Scores one character from each string as 1.0 when they match and -2.0 otherwise. EFLiFv and
 * EFLiFc report those two values, and EFLiFt returns a string from YFP.O.
 */
using System.Runtime.CompilerServices;

internal sealed class XFp : qFL
{
	public XFp()
	{
	}

	public override double EFLiFd(string first, int firstIndex, string second, int secondIndex)
	{
		// Null strings and out-of-range indexes score -2.0, like a mismatch; for example, index 3
		// in "abc" gives -2.0.
		if (first == null || second == null)
		{
			return -2.0;
		}
		if (first.Length <= firstIndex || firstIndex < 0)
		{
			return -2.0;
		}
		if (second.Length <= secondIndex || secondIndex < 0)
		{
			return -2.0;
		}
		if (first[firstIndex] == second[secondIndex])
		{
			return 1.0;
		}
		return -2.0;
	}

	[SpecialName]
	public override double EFLiFv()
	{
		return 1.0;
	}

	[SpecialName]
	public override double EFLiFc()
	{
		return -2.0;
	}

	[SpecialName]
	public override string EFLiFt()
	{
		return YFP.O(-744946553);
	}
}
