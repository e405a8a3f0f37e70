/*
 * Reads one typed entry from a big-endian stream. Probe reads 8 bytes and matches a fixed
 * signature and the subclass's GetEntryKind, and it does not rewind. Open skips those 8 bytes and
 * reads the entry's header fields into the StyledEntity from CreateEntry. It then fills the
 * entry's items, label and display name through ReadEntries and pads the stream to a 4-byte
 * boundary.
 */
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal abstract class EntryReaderBase2 : IStreamProbe
{
	internal abstract int GetEntryKind();

	internal abstract StyledEntity CreateEntry();

	public bool Probe(StreamContainer stm, int length)
	{
		bool result = false;
		byte[] buffer = new byte[8];
		if (stm.Read(buffer) == 8)
		{
			int signature = BigEndianConverter.ReadInt32BigEndian(buffer, 0);
			int kind = BigEndianConverter.ReadInt32BigEndian(buffer, 4);
			result = signature == 943868237 && GetEntryKind() == kind;
		}
		return result;
	}

	public ChunkDescriptor Open(StreamContainer stm, int length)
	{
		stm.Seek(8L, SeekOrigin.Current);
		byte[] buf = PsdStreamHelper.ReadExactBytes(stm, 4L);
		// This 4-byte value is read to advance the stream, and its result is discarded.
		BigEndianConverter.ReadUInt32BigEndian(buf, 0);
		// The padding at the end is measured from here.
		long position = stm.Position;
		StyledEntity entry = CreateEntry();
		buf = PsdStreamHelper.ReadExactBytes(stm, 8L);
		// The first 4 bytes must decode to the expected tag, and the next 4 hold the channel
		// count.
		ImageOptionsBase3.RequireEqual(PsdStreamHelper.DecodeBytes(buf, 0, 4), ResourceStrings2.GetString(-923790272), ResourceStrings2.GetString(-923780959));
		entry.SetChannelCount(BigEndianConverter.ReadInt32BigEndian(buf, 4));
		ImageOptionsBase3.RequireEqual(entry.GetKind(), 4, ResourceStrings2.GetString(-923781017));
		buf = PsdStreamHelper.ReadExactBytes(stm, 4L);
		entry.SetBitDepth(BigEndianConverter.ReadInt32BigEndian(buf, 0));
		// Only a bit depth of 16 is accepted.
		ImageOptionsBase3.RequireEqual(entry.GetBitDepth(), 16, ResourceStrings2.GetString(-923781038));
		ContainerSegment[] value = ReadEntries(stm, out var className, out var address);
		entry.SetItems(value);
		entry.SetLabel(className);
		entry.SetDisplayName(address);
		long num = stm.Position - position;
		// Example: if 37 bytes were consumed since the header value, 37 % 4 is 1, so 3 more bytes
		// are skipped.
		if (num % 4 != 0)
		{
			long offset = 4 - num % 4;
			stm.Seek(offset, SeekOrigin.Current);
		}
		return entry;
	}

	internal static ContainerSegment[] ReadEntries(StreamContainer stm, out string name, out CadName address)
	{
		// The layout is a name string, a length-prefixed key, a 4-byte item count, and then the
		// items.
		name = PsdStreamHelper.ReadSwappedUnicodeStream(stm);
		address = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stm));
		byte[] buffer = PsdStreamHelper.ReadExactBytes(stm, 4L);
		List<ContainerSegment> list = new List<ContainerSegment>();
		int count = BigEndianConverter.ReadInt32BigEndian(buffer, 0);
		// A zero or negative count reads no items and returns an empty array.
		for (int i = 0; i < count; i++)
		{
			ContainerSegment segment = ImageHandlerRegistry4.LoadImage(stm.Stream);
			// If the registry loads nothing, the item is read as a key followed by a 4-byte
			// integer.
			if (segment == null)
			{
				CadName address2 = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stm));
				int num2 = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stm, 4L), 0);
				segment = new IntegerPayloadRecord(address2, num2);
			}
			list.Add(segment);
		}
		return list.ToArray();
	}
}
