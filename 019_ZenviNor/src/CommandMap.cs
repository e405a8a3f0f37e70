/*
 * Maps a few single byte codes to CommandKind2 values and builds TargetedChunk records from raw
 * bytes. The constructor fills the table once. ContainsCode tests a byte, and CreateRecord picks
 * the kind from the first data byte. The override passes ConcreteToken inputs back to the token's
 * flhf method along with this map.
 */
using System.Collections.Generic;

internal sealed class CommandMap : ExtractorBase
{
	private readonly Dictionary<byte, CommandKind2> codes = new Dictionary<byte, CommandKind2>();

	public CommandMap()
	{
		codes.Add(37, CommandKind2.Percent);
		codes.Add(38, CommandKind2.Ampersand);
		codes.Add(42, CommandKind2.Asterisk);
	}

	public override bool __n30739c64ffaf20fea1bebacd(IHasFlag flag, out DataChunk3 chunk)
	{
		// Any input that is not a ConcreteToken returns false with a null chunk.
		ConcreteToken token = (object)flag as ConcreteToken;
		if (token != null)
		{
			if (token.flhf(this, out chunk))
			{
				return true;
			}
			return false;
		}
		chunk = null;
		return false;
	}

	internal bool ContainsCode(byte code)
	{
		foreach (KeyValuePair<byte, CommandKind2> item in codes)
		{
			if (item.Key == code)
			{
				return true;
			}
		}
		return false;
	}

	internal DataChunk3 CreateRecord(long position, byte[] data)
	{
		CommandKind2 kind = default(CommandKind2);
		// Empty data, or a first byte missing from the table, leaves kind at its default value.
		if (data.Length != 0)
		{
			foreach (KeyValuePair<byte, CommandKind2> item in codes)
			{
				if (item.Key == data[0])
				{
					kind = item.Value;
					break;
				}
			}
		}
		return new TargetedChunk(position, data, kind);
	}
}
