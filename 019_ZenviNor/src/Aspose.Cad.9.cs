/// <summary>
/// Reads a value node: an Int32 depth, then one child record that PathRecordReader parses from the
/// same reader.
/// </summary>
internal sealed class EntryListReader : RecordParserBase
{
    internal override KindedBase ReadPayload(System.IO.BinaryReader reader)
    {
        ValueNode3 node = new ValueNode3();
        node.SetDepth(reader.ReadInt32());
        PathRecordReader pathReader = new PathRecordReader();
        node.SetChild((EntityRecord3)pathReader.ReadPayload(reader));
        return node;
    }
}
