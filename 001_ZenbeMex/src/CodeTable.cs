/*
 * Stores a code array and optional extra bytes after validating their sizes once. The getters hand
 * back the same arrays, not copies.
 */
using System;
internal sealed class CodeTable
{
	private readonly int[] codes;

	private readonly byte[] extraBytes;

	public CodeTable(int[] codes, byte[] extraBytes)
	{
		// Codes must have fewer than 32768 entries, so 32767 entries are accepted and 32768 throw.
		if (ArrayHelper.awyg(codes) || codes.Length >= 32768)
		{
			throw new System.ArgumentException(StringTable2.Lookup(-2077849125), StringTable2.Lookup(-2077848471));
		}
		if (extraBytes == null)
		{
			// A null extra array is replaced by ArrayHelper.awxy, while a non-null array longer
			// than 255 bytes throws instead.
			extraBytes = ArrayHelper.awxy;
		}
		else if (extraBytes.Length > 255)
		{
			throw new System.ArgumentException(StringTable2.Lookup(-2077848474), StringTable2.Lookup(-2077848392));
		}
		this.codes = codes;
		this.extraBytes = extraBytes;
	}

	public int[] GetCodes()
	{
		return codes;
	}

	public byte[] GetExtraBytes()
	{
		return extraBytes;
	}
}
