/// <summary>
/// Writes each rectangle as left, top, width and height: one byte each when the list's flag is set,
/// otherwise 16 bits each.
/// </summary>
internal sealed class IndexRecordWriter : ValueSerializer3
{
	internal override void Write2(PacketHeader3 header, System.IO.Stream stream)
	{
		FlaggedItemList itemList = (FlaggedItemList)header;
		System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(stream);
		// The casts truncate without checking, so a left of 300 is written as the byte 44.
		if (itemList.IsFlagSet())
		{
			foreach (IntRectangle item2 in itemList.GetItems())
			{
				binaryWriter.Write((byte)item2.GetLeft());
				binaryWriter.Write((byte)item2.GetTop());
				binaryWriter.Write((byte)item2.GetWidth());
				binaryWriter.Write((byte)item2.GetHeight());
			}
			return;
		}
		foreach (IntRectangle item3 in itemList.GetItems())
		{
			binaryWriter.Write((short)item3.GetLeft());
			binaryWriter.Write((short)item3.GetTop());
			binaryWriter.Write((short)item3.GetWidth());
			binaryWriter.Write((short)item3.GetHeight());
		}
	}
}
