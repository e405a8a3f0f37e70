/*
 * List level numbered in uppercase Roman numerals followed by ')', using ListFormatDefaults.bjnf.
 */
using ZenbeMex;

internal sealed class UpperRomanParenListLevel : NumberFormatBase2
{
	internal UpperRomanParenListLevel() : base(ListFormatDefaults.bjnf, ')', NumberStyle.UppercaseRoman)
	{
	}
}
