/*
 * Writes one region node. The node type goes first as an unsigned 32-bit value, then a body
 * written by the writer that matches that type. The five combining types go through
 * RegionOperationWriter with the matching operation, rectangles through NameWriter and paths
 * through PathWriter.
 */
using System.IO;

internal sealed class ItemWriter : RecordWriterBase2
{
    internal override void WriteNodeData(Record3 data, BinaryWriter wr)
    {
        // The cast throws InvalidCastException unless data is a PointData.
        var node = (PointData)data;
        wr.Write((uint)node.kfn());
        // A type value matching no case writes only the type, with no body.
        switch (node.kfn())
        {
            case RegionNodeDataType.RegionNodeDataTypeAnd:
                new RegionOperationWriter(LayoutEntryData.ajk.And).WriteNodeData(node.d(), wr);
                break;
            case RegionNodeDataType.RegionNodeDataTypeOr:
                new RegionOperationWriter(LayoutEntryData.ajk.Or).WriteNodeData(node.d(), wr);
                break;
            case RegionNodeDataType.RegionNodeDataTypeXor:
                new RegionOperationWriter(LayoutEntryData.ajk.Xor).WriteNodeData(node.d(), wr);
                break;
            case RegionNodeDataType.RegionNodeDataTypeExclude:
                new RegionOperationWriter(LayoutEntryData.ajk.Exclude).WriteNodeData(node.d(), wr);
                break;
            case RegionNodeDataType.RegionNodeDataTypeComplement:
                new RegionOperationWriter(LayoutEntryData.ajk.Complement).WriteNodeData(node.d(), wr);
                break;
            case RegionNodeDataType.RegionNodeDataTypeRect:
                new NameWriter().WriteNodeData(node.d(), wr);
                break;
            case RegionNodeDataType.RegionNodeDataTypePath:
                new PathWriter().WriteNodeData(node.d(), wr);
                break;
            // Empty and infinite nodes carry no body, so only their type value is written.
            case RegionNodeDataType.RegionNodeDataTypeEmpty:
            case RegionNodeDataType.RegionNodeDataTypeInfinite:
                break;
        }
    }
}
