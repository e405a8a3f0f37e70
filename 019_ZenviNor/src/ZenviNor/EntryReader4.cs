/*
 * Reads a record payload as a 32-bit count followed by that many font entries, and returns them in
 * an array-backed item.
 */
using System.IO;

namespace ZenviNor
{
	internal sealed class EntryReader4 : RecordParserBase
	{
		internal override KindedBase ReadPayload(BinaryReader reader)
		{
			ArrayBackedItem item = new ArrayBackedItem();
			item.SetCount(reader.ReadInt32());
			int count = item.GetCount();
			item.SetItems(RecordArrayReader.ReadFontArray(count, reader));
			return item;
		}
	}
}
