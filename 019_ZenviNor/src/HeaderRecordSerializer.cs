/*
 * Reads and writes a ViewportState3 record: a rectangle, seven Int32 fields, a Zge value, a colour
 * and a scope come first. Four Int32 layout values and a block of route data follow. On reading,
 * the four values and the record offset go into BlockRecord2, which then reads the route. On
 * writing, BlockRecord2 computes the four values from the route and the current offset before the
 * block is written.
 */
using System.IO;

internal sealed class HeaderRecordSerializer : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
	{
		// The offset handed to BlockRecord2 lies 8 bytes before the current stream position; block
		// offsets are measured from that point.
		long position = reader.BaseStream.Position - 8;
		ViewportState3 state = new ViewportState3(record);
		state.SetBounds(RectangleIO.ReadRect(reader));
		state.SetLevel1(reader.ReadInt32());
		state.SetLevel2(reader.ReadInt32());
		state.SetLevel3(reader.ReadInt32());
		state.SetLevel4(reader.ReadInt32());
		state.SetProvider((ColorIndex)reader.ReadInt32());
		state.SetLevel5(reader.ReadInt32());
		state.SetLevel6(reader.ReadInt32());
		state.SetHandler(ZgeIO.ReadZge(reader));
		state.SetLevel7(ColorIo.ReadArgbColor(reader));
		state.SetScope((Brush2)reader.ReadInt32());
		int firstValue = reader.ReadInt32();
		int secondValue = reader.ReadInt32();
		int thirdValue = reader.ReadInt32();
		int fourthValue = reader.ReadInt32();
		// The four values read just before the block describe its layout, and the scope read
		// earlier is passed on as its chunk flags.
		BlockRecord2 block = new BlockRecord2(position, state.GetCount(), firstValue, secondValue, thirdValue, fourthValue, (ChunkFlags)state.GetScope());
		state.SetRoute(block.ReadBlock(reader));
		record = state;
		return true;
	}

	public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
	{
		ViewportState3 state = record as ViewportState3;
		RectangleIO.WriteRect(writer, state.GetBounds());
		writer.Write(state.GetLevel1());
		writer.Write(state.GetLevel2());
		writer.Write(state.GetLevel3());
		writer.Write(state.GetLevel4());
		writer.Write((int)state.GetProvider());
		writer.Write(state.GetLevel5());
		writer.Write(state.GetLevel6());
		ZgeIO.WriteZge(writer, state.GetHandler());
		ColorIo.WriteRgbColor(writer, state.GetLevel7());
		writer.Write((int)state.GetScope());
		// The offset is the current position plus 16 bytes for the four Int32 values written next,
		// plus the same 8 bytes the reader subtracts. For example, a writer at position 100 passes
		// 124.
		BlockRecord2.ComputeLayout(8 + (int)writer.BaseStream.Position + 16, state.GetRoute(), out var firstValue, out var secondValue, out var thirdValue, out var fourthValue);
		writer.Write(firstValue);
		writer.Write(secondValue);
		writer.Write(thirdValue);
		writer.Write(fourthValue);
		BlockRecord2.WriteBlock(writer, state.GetRoute(), firstValue, thirdValue);
	}
}
