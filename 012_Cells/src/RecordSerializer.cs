/*
 * Builds a record of type 502 from an ArchiveEntry: the item count, enabled and visible flags,
 * then the name, title and description strings.
 */
using System;

internal sealed class RecordSerializer : RecordBase3
{
	internal RecordSerializer(ArchiveEntry copyInfo)
	{
		RecordType = 502;
		// Size is 10 fixed bytes plus, for each string, 4 bytes and 2 per character; a null string
		// adds only the 4. Example: name "ab" with no title or description gives 26.
		int num = 10 + 4 + ((copyInfo.Name != null) ? (copyInfo.Name.Length * 2) : 0) + 4 + ((copyInfo.GetTitle() != null) ? (copyInfo.GetTitle().Length * 2) : 0);
		num = num + 4 + ((copyInfo.GetDescription() != null) ? (copyInfo.GetDescription().Length * 2) : 0);
		Data = new byte[num];
		int startIndex = 0;
		// Only the first two bytes of the count are written, and each flag takes one byte of a
		// four-byte slot.
		Array.Copy(BitConverter.GetBytes(copyInfo.GetItems().Count), 0, Data, startIndex, 2);
		startIndex += 2;
		Data[startIndex] = (copyInfo.IsEnabled() ? ((byte)1) : ((byte)0));
		startIndex += 4;
		Data[startIndex] = (copyInfo.IsVisible() ? ((byte)1) : ((byte)0));
		startIndex += 4;
		startIndex = BinaryCodec.WriteString(Data, startIndex, copyInfo.Name);
		startIndex = BinaryCodec.WriteString(Data, startIndex, copyInfo.GetTitle());
		BinaryCodec.WriteString(Data, startIndex, copyInfo.GetDescription());
	}
}
