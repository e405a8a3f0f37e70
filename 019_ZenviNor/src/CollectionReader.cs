/*
 * Reads a ChainedItem from the stream: a 32-bit sort key first, then its child record, which
 * PathRecordReader parses from the bytes that follow.
 */
using System.IO;

internal sealed class CollectionReader : RecordParserBase
{
	internal override KindedBase ReadPayload(BinaryReader reader)
	{
		ChainedItem item = new ChainedItem();
		item.SetSortKey(reader.ReadInt32());
		PathRecordReader pathReader = new PathRecordReader();
		item.SetChild((EntityRecord3)pathReader.ReadPayload(reader));
		return item;
	}
}
