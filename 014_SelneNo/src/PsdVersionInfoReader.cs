/*
 * Parses image resource 1057: a big-endian 32-bit version, then a flag byte that is 1 for real
 * merged data. Two Unicode names follow from offset 5, each starting after the byte size of the
 * one before, and a big-endian 32-bit file version comes last.
 */
using System;
using System.Runtime.CompilerServices;

[Tag]
internal sealed class PsdVersionInfoReader : ChannelInfoBase
{
	[SpecialName]
	public int GetResourceId()
	{
		return 1057;
	}

	public PsdResource ReadVersionInfo(byte[] data)
	{
		string readerName = PsdIoHelpers.ReadSwappedUnicodeAt(data, 5);
		string writerName = PsdIoHelpers.ReadSwappedUnicodeAt(data, 5 + PsdIoHelpers.GetUnicodeStringSize(readerName));
		CdrFileHeader obj = new CdrFileHeader
		{
			Version = ByteOrderConverter.ReadUInt32BigEndian(data, 0),
			HasRealMergedData = (data[4] == 1),
			ReaderName = readerName,
			WriterName = writerName,
			FileVersion = ByteOrderConverter.ReadUInt32BigEndian(data, 5 + PsdIoHelpers.GetUnicodeStringSize(readerName) + PsdIoHelpers.GetUnicodeStringSize(writerName))
		};
		return obj;
	}
}
