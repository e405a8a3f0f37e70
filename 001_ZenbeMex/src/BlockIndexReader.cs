/*
 * Reads block numbers, 2-byte unsigned when CompatHelper.IsWide holds and 4-byte signed otherwise,
 * and maps each entry to a byte offset.
 */
using System.IO;

internal sealed class BlockIndexReader : IndexedList3<Int32Value>
{
	private readonly CompatSettings settings;

	internal BlockIndexReader(CompatSettings compatSettings)
		: base(CompatHelper.IsWide(compatSettings) ? 2 : 4)
	{
		settings = compatSettings;
	}

	internal int GetOffset(int index)
	{
		// An entry holding 3 gives offset 1536.
		return bclw(index).GetValue() * 512;
	}

	protected override IBinarySerializable ReadRecord(BinaryReader reader)
	{
		return new Int32Value(CompatHelper.IsWide(settings) ? reader.ReadUInt16() : reader.ReadInt32());
	}
}
