/*
 * Holds a byte blob under BitConfig.CachedCategories whose first byte is a gil value and whose
 * rest is the formula encoded by AsciiEncoder.awnp. GetPrefix reads byte zero; GetText decodes the
 * remainder.
 */
using System;

internal sealed class PrefixedStringData : BinaryBlobBase
{
	public PrefixedStringData(bool useCachedValue, bool isInMemory, byte[] cachedValue) : base(BitConfig.CachedCategories, useCachedValue, isInMemory, cachedValue)
	{
	}

	public PrefixedStringData(bool useCachedValue, gil worksheetIndex, string formula) : base(BitConfig.CachedCategories, useCachedValue, false, CombineValues(worksheetIndex, formula))
	{
	}

	private static byte[] CombineValues(gil worksheetIndex, string formula)
	{
		byte[] formulaBytes = AsciiEncoder.awnp(formula);
		// One prefix byte plus the encoded formula: a three-byte formula gives four bytes.
		byte[] allBytes = new byte[1 + formulaBytes.Length];
		allBytes[0] = (byte)worksheetIndex;
		Array.Copy(formulaBytes, 0, allBytes, 1, formulaBytes.Length);
		return allBytes;
	}

	public gil GetPrefix()
	{
		return (gil)afko()[0];
	}

	public string GetText()
	{
		byte[] val = afko();
		// A blob holding only the prefix gives an empty string.
		if (val.Length == 1)
		{
			return string.Empty;
		}
		byte[] result = new byte[val.Length - 1];
		Array.Copy(val, 1, result, 0, result.Length);
		return AsciiEncoder.awnp(result);
	}
}
