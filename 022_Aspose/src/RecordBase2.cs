/*
 * Base for records read at a given offset of a big-endian reader. Read takes the kind, a format
 * word, an address list and an optional value in that order, then hands the addresses to the
 * subclass's ReadBody.
 */
using System.Collections.Generic;

internal abstract class RecordBase2
{
	protected uint offset;

	protected ushort Kind;

	protected PixelFormat2 Format;

	protected ushort optionalValue;

	protected List<ChannelTypeBase> items = new List<ChannelTypeBase>();

	/// <summary>
	///     Parses the directory from the reader.
	/// </summary>
	/// <param name="dirOffset">Directory offset</param>
	/// <param name="dirBytes">Directory bytes</param>
	internal void Read(long dirOffset, BigEndianReader2 dirBytes)
	{
		// The offset is cast to uint, so values beyond the uint range are truncated.
		offset = (uint)dirOffset;
		dirBytes.SetPosition(offset);
		Kind = dirBytes.ReadUInt16Raw();
		Format = new PixelFormat2(dirBytes.ReadUInt16Raw());
		List<ushort> list = RecordBase.ReadAddresses(dirBytes);
		// ushort.MaxValue marks that the format carries no optional value.
		optionalValue = (Format.HasOptionalValue() ? dirBytes.ReadUInt16Raw() : ushort.MaxValue);
		ReadBody(list, dirBytes);
	}

	internal abstract void ReadBody(List<ushort> addrs, BigEndianReader2 dirBytes);

	public uint GetOffset()
	{
		return offset;
	}

	public ushort GetKind()
	{
		return Kind;
	}

	public PixelFormat2 GetFormat()
	{
		return Format;
	}

	public ushort GetOptionalValue()
	{
		return optionalValue;
	}

	public List<ChannelTypeBase> GetItems()
	{
		return items;
	}

	internal static T ReadItem<T>(T ifd, BigEndianReader2 dirBytes) where T : ChannelTypeBase
	{
		// An item with a count of zero is rejected before any bytes are loaded.
		if (ifd.GetCount() == 0)
		{
			throw new DecodeException(StringTable.DecodeString(2109591321));
		}
		ifd.Load(dirBytes);
		return ifd;
	}
}
