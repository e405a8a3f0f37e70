/// <summary>
/// Reads a packet record from a stream: an Int32 key and UInt32 flags, then an item array. Which
/// array reader runs depends on whether the node reports itself enabled. The finished node replaces
/// the caller's header.
/// </summary>
internal sealed class ArrayRecordReader : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, System.IO.Stream stream)
    {
        DrawingLayerBase[] items;
        ImageNode node = new ImageNode(header);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        node.SetKey(reader.ReadInt32());
        node.Flags(reader.ReadUInt32());

        if (node.IsEnabled())
        {
            items = RecordArrayReaders.ReadComponentRecordArray(node.Flags(), reader);
        }
        else
        {
            items = RecordArrayReaders.ReadScriptRecordArray(node.Flags(), reader);
        }

        node.Items(items);
        header = node;
        return true;
    }
}
