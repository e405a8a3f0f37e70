/*
 * Char-range transformer that treats every span as normalizable and matches only what
 * TryGetMapping finds.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

internal sealed class TokenReader2 : CharRangeTransformer
{
	internal override bool IsNormalizable(ReadOnlyBuffer<char> span)
	{
		return true;
	}

	protected override bool TryMatchEntry(ReadOnlyBuffer<char> span, out string symbolValue, out int symbolFound)
	{
		if (TryGetMapping(span, out symbolValue))
		{
			symbolFound = 1;
			return true;
		}
		// On a miss, symbolFound is 0 and symbolValue keeps whatever TryGetMapping set.
		symbolFound = 0;
		return false;
	}
}
