/*
 * Compares stream bytes after mapping the control codes 0, 5, 27 and 59 to 3. Matching is
 * delegated to ByteMatchingReader.TryMatchPrefixed, and results are wrapped as SingleByteValue.
 */
using System.Collections.Generic;

internal sealed class PltControlCodeFilter : ExtractorBase
{
	private readonly byte defaultCode = 3;

	private readonly List<byte> controlCodes = new List<byte>
	{
		0, 5, 27, 59
	};

	public override bool __n30739c64ffaf20fea1bebacd(IHasFlag source, out DataChunk3 chunk)
	{
		ByteMatchingReader reader = source as ByteMatchingReader;
		if (reader == null)
		{
			chunk = null;
			return false;
		}
		return reader.TryMatchPrefixed(this, out chunk);
	}

	internal bool IsDifferentCode(byte code, byte candidate)
	{
		// Only the candidate is mapped. IsDifferentCode(3, 27) is false, while IsDifferentCode(27,
		// 27) is true.
		return (controlCodes.Contains(candidate) ? defaultCode : candidate) != code;
	}

	internal DataChunk3 CreateRecord(long position, byte[] bytes)
	{
		return new SingleByteValue(position, bytes);
	}
}
