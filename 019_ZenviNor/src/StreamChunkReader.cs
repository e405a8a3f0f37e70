/*
 * Specializes ImageDataRecord for records whose source tag must be Mft2, reading the record limit
 * as a big-endian 16-bit value and the data as 16-bit fractions.
 */
using System.Runtime.CompilerServices;

internal sealed class StreamChunkReader : ImageDataRecord
{
	protected override ushort GetRecordLimit(BinaryStreamReader6 reader)
	{
		return reader.ReadBigEndianUInt16();
	}

	protected override float[] __n79bafe6f645ec60b09ddf84a(BinaryStreamReader6 reader, ushort count)
	{
		return reader.ReadUInt16Fractions(count);
	}

	/// <summary>
	/// Any source other than ColorSpaceTag2.Mft2 is rejected with InvalidFormatException.
	/// </summary>
	protected override void Initialize()
	{
		if (source != ColorSpaceTag2.Mft2)
		{
			throw new InvalidFormatException();
		}
	}

	[SpecialName]
	protected override byte GetFormatRevision()
	{
		return 2;
	}

	[SpecialName]
	public override bool CanCacheData()
	{
		return true;
	}
}
