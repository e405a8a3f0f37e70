/*
 * Converts three mmu values to and from resource strings, throwing ArgumentException on any other
 * value or text.
 */
using System;

internal sealed class ModeNameConverter6 : EnumConverterBase<mmu>
{
	public override string Encode(mmu v)
	{
		return v switch
		{
			mmu.WorldInterpolation => ResourceStrings2.GetString(-923524349), 
			mmu.CoSegmentation => ResourceStrings2.GetString(-923524299), 
			mmu.PbrSpecularGlossiness => ResourceStrings2.GetString(-923524314), 
			_ => throw new ArgumentException(ResourceStrings2.GetString(-923334613)), 
		};
	}

	public override bool TryParse(string s, out mmu rv)
	{
		// Lowercasing first makes the match case-insensitive on the input side; a null s throws
		// NullReferenceException here.
		string text = s.ToLower();
		if (text == ResourceStrings2.GetString(-923524349))
		{
			rv = mmu.WorldInterpolation;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923524299))
		{
			rv = mmu.CoSegmentation;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923524314))
		{
			rv = mmu.PbrSpecularGlossiness;
			return true;
		}
		// No match throws rather than returning false, so callers must catch instead of checking
		// the result.
		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}
}
