/*
 * Reads one indexed-image record from a binary stream: a composite identifier of an int32, two
 * int16 values and an int64, then an int32 byte count and that many payload bytes. The
 * identifier's string form selects which reader parses the payload into metadata. The finished
 * record then replaces the caller's entity.
 */
using System.IO;

internal sealed class RecordReader19 : HeaderCodec
{
	public override bool Read(ref CadEntityFlags entity, BinaryReader reader, DecoderTables3 tables)
	{
		IndexedImageData data = new IndexedImageData(entity);
		data.SetIdentifier(new CellAddress(reader.ReadInt32(), reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt64()));
		data.SetFlags(reader.ReadInt32());
		// The flags value doubles as the payload length, and ReadBytes returns fewer bytes if the
		// stream ends early.
		data.SetData(reader.ReadBytes(data.GetFlags()));
		gpr metadata;
		// Parsing runs on a separate reader over the payload bytes, so it cannot move the outer
		// reader's position.
		using (BinaryReader dataReader = new BinaryReader(new MemoryStream(data.GetData())))
		{
			string text = data.GetIdentifier().ToString();
			if (text == ResourceStrings2.GetString(-923686411))
			{
				metadata = MatrixReader3.ReadMatrix(dataReader);
			}
			else if (text == ResourceStrings2.GetString(-923686623))
			{
				metadata = FloatPointReader.ReadPoint(dataReader);
			}
			else if (text == ResourceStrings2.GetString(-923686727))
			{
				metadata = IntPairReader.ReadIntPair(dataReader);
			}
			else if (text == ResourceStrings2.GetString(-923686817))
			{
				metadata = LayoutSerializer.ReadLayout(dataReader);
			}
			else if (text == ResourceStrings2.GetString(-923686440))
			{
				metadata = SizeInfoCodec.ReadSizeInfo(dataReader);
			}
			else if (text == ResourceStrings2.GetString(-923686530))
			{
				metadata = BinaryRecordSerializer3.ReadHeader(dataReader);
			}
			else if (text == ResourceStrings2.GetString(-923686804))
			{
				metadata = IntTripleReader.ReadIntTriple(dataReader);
			}
			else if (text == ResourceStrings2.GetString(-923686698))
			{
				metadata = SingleFlagIo.ReadSingleFlag(dataReader);
			}
			else if (text == ResourceStrings2.GetString(-923686910))
			{
				metadata = KeyTableReader.ReadKeyTable(dataReader);
			}
			else if (text == ResourceStrings2.GetString(-923686636))
			{
				metadata = ShapeIo.ReadShape(dataReader);
			}
			else if (text == ResourceStrings2.GetString(-923686517))
			{
				metadata = NxdParser.ReadNxd(dataReader);
			}
			else
			{
				// An unrecognized identifier throws with its text appended to the message, and
				// entity is left unchanged.
				throw new BlockFormatException(ResourceStrings2.GetString(-923686378) + data.GetIdentifier().ToString());
			}
		}
		// The cast requires every branch's result to derive from ByteBufferBase.
		data.SetMetadata((ByteBufferBase)metadata);
		entity = data;
		return true;
	}
}
