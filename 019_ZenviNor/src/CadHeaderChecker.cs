/*
 * Tests byte prefixes against a fixed nine-byte signature and creates empty records. Token reading
 * itself is handed to a StreamTokenParser.
 */
using System.Collections.Generic;

internal sealed class CadHeaderChecker : ExtractorBase
{
	private readonly List<byte> signature = new List<byte> { 0x1B, 0x25, 0x2D, 0x31, 0x32, 0x33, 0x34, 0x35, 0x58 };

	public CadHeaderChecker()
	{
	}

	public override bool TryRead(IHasFlag reader, out DataChunk3 result)
	{
		StreamTokenParser parser = reader as StreamTokenParser;
		if (parser == null)
		{
			result = null;
			return false;
		}

		return parser.ReadToken(this, out result);
	}

	/// <summary>
	/// Returns true while data is still a prefix of the signature, and sets isMatch only when all
	/// nine bytes are present. For example, three matching bytes give true with isMatch false, ten
	/// bytes give false, and an empty array gives true.
	/// </summary>
	internal bool MatchesSignature(byte[] data, out bool isMatch)
	{
		isMatch = false;
		if (data.Length > signature.Count)
		{
			return false;
		}

		for (int i = 0; i < data.Length; i++)
		{
			if (data[i] != signature[i])
			{
				return false;
			}
		}

		isMatch = data.Length == signature.Count;
		return true;
	}

	internal DataChunk3 CreateSection(long length, byte[] id)
	{
		return new EmptyRecord(length, id);
	}
}
