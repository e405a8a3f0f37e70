/// <summary>
/// Parses a chunk into an ExtendedRecord2, reading big-endian numbers and two UTF-16 strings from
/// fixed and computed offsets.
/// </summary>
[Label]
internal sealed class VersionInfoResourceReader : IChunkReader2
{
    public VersionInfoResourceReader() : base()
		{
		}

    public int GetCount()
		{
			return 1057;
		}

		public BinaryRecord ReadChunk(byte[] data)
		{
			// Layout: a uint32 at 0, then a byte at 4 that counts as true only when it is 1. Two
			// strings follow back to back from offset 5, each measured with GetUnicodeStringSize,
			// and a uint32 comes right after them.
			return new ExtendedRecord2
			{
				Revision = BigEndianConverter.ReadBigEndianUInt32(data, 0),
				IsEnabled = (data[4] == 1),
				PrimaryName = PsdStrings.ReadUtf16String(data, 5),
				SecondaryName = PsdStrings.ReadUtf16String(data, 5 + PsdStrings.GetUnicodeStringSize(PsdStrings.ReadUtf16String(data, 5))),
				SequenceNumber = BigEndianConverter.ReadBigEndianUInt32(data, 5 + PsdStrings.GetUnicodeStringSize(PsdStrings.ReadUtf16String(data, 5)) + PsdStrings.GetUnicodeStringSize(PsdStrings.ReadUtf16String(data, 5 + PsdStrings.GetUnicodeStringSize(PsdStrings.ReadUtf16String(data, 5)))))
			};
		}
    }
