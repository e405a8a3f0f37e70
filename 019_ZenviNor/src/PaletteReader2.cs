/*
 * Reads a list of rectangles whose count comes from the header's masked value, then replaces the
 * caller's header with the filled list.
 */
using System.IO;

internal sealed class PaletteReader2 : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
	{
		FlaggedItemList list = new FlaggedItemList(header);
		var binaryReader = new BinaryReader(stream);
		int count = (int)list.GetMaskedValue();
		// When the flag is set, each field is one byte, so an item takes 4 bytes; otherwise each
		// field is a little-endian Int16, so an item takes 8 bytes.
		int itemSize = list.IsFlagSet() ? 4 : 8;
		// On seekable streams the size is checked before allocating; for example, 10 unflagged
		// items need 80 remaining bytes.
		if (count < 0 || (stream.CanSeek && (long)count * itemSize > stream.Length - stream.Position))
		{
			throw new EndOfStreamException();
		}
		IntRectangle[] items = new IntRectangle[count];
		if (list.IsFlagSet())
		{
			for (int i = 0; i < items.Length; i++)
			{
				items[i].SetLeft(binaryReader.ReadByte());
				items[i].SetTop(binaryReader.ReadByte());
				items[i].SetWidth(binaryReader.ReadByte());
				items[i].SetHeight(binaryReader.ReadByte());
			}
		}
		else
		{
			for (int j = 0; j < items.Length; j++)
			{
				items[j].SetLeft(binaryReader.ReadInt16());
				items[j].SetTop(binaryReader.ReadInt16());
				items[j].SetWidth(binaryReader.ReadInt16());
				items[j].SetHeight(binaryReader.ReadInt16());
			}
		}
		list.SetItems(items);
		header = list;
		return true;
	}
}
