/*
 * Reads a region record in a fixed order: an int list as the handle, a 32-bit id, and then exactly
 * one node that RegionNodeReader parses from the same reader.
 */
using System.IO;

internal sealed class HeaderReader35 : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        RegionRecord region = new RegionRecord();
        region.SetHandle(RecordArrayReaders.ReadIntList(reader));
        region.SetId(reader.ReadUInt32());
        TaggedNode[] nodes = new TaggedNode[] { (TaggedNode)new RegionNodeReader().ReadPayload(reader) };
        region.SetNodes(nodes);
        return region;
    }
}
