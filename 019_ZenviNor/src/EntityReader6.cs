/// <summary>
/// Reads one fixed-layout record from a binary stream into a new RecordState. The fields come in
/// this order: two 16-bit values, a 32-bit item count, twenty single bytes, then three 32-bit
/// offsets. That is 2+2+4+20+12 = 40 bytes per record, read little-endian as BinaryReader does.
/// Changing the order or width of any field shifts every later one. A stream that ends early makes
/// BinaryReader throw EndOfStreamException, and no partial record is returned.
/// </summary>
internal sealed class EntityReader6 : EntryReaderBase
{
	internal override RecordBase7 ReadEntry(System.IO.BinaryReader reader)
	{
		RecordState recordState = new RecordState();
		recordState.SetCode(reader.ReadInt16());
		recordState.SetLevel(reader.ReadInt16());
		recordState.SetItemCount(reader.ReadInt32());
		recordState.SetByteSlot01(reader.ReadByte());
		recordState.SetByteSlot02(reader.ReadByte());
		recordState.SetByteSlot03(reader.ReadByte());
		recordState.SetByteSlot04(reader.ReadByte());
		recordState.SetByteSlot05(reader.ReadByte());
		recordState.SetByteSlot06(reader.ReadByte());
		recordState.SetByteSlot07(reader.ReadByte());
		recordState.SetByteSlot08(reader.ReadByte());
		recordState.SetByteSlot09(reader.ReadByte());
		recordState.SetByteSlot10(reader.ReadByte());
		recordState.SetByteSlot11(reader.ReadByte());
		recordState.SetByteSlot12(reader.ReadByte());
		recordState.SetByteSlot13(reader.ReadByte());
		recordState.SetByteSlot14(reader.ReadByte());
		recordState.SetByteSlot15(reader.ReadByte());
		recordState.SetByteSlot16(reader.ReadByte());
		recordState.SetByteSlot17(reader.ReadByte());
		recordState.SetByteSlot18(reader.ReadByte());
		recordState.SetByteSlot19(reader.ReadByte());
		recordState.SetByteSlot20(reader.ReadByte());
		recordState.SetOffsetA(reader.ReadInt32());
		recordState.SetOffsetB(reader.ReadInt32());
		recordState.SetOffsetC(reader.ReadInt32());
		return recordState;
	}
}
