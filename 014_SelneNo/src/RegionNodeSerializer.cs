/*
 * Reads and writes an EMF+ region node as a 32-bit type code followed by data chosen by that type.
 * The five combining types carry child nodes, Rect carries a RectangleF and Path carries a path.
 * Empty and Infinite carry nothing. WriteRegionNode follows the read order, so a node read and
 * written again keeps the same layout for these types.
 */
using System;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class RegionNodeSerializer {
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNode ReadRegionNode(System.IO.BinaryReader reader) {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNode node = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNode();
        node.Type = (EmfPlusRegionNodeDataType)reader.ReadInt32();
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStructureObjectType data = null;
        // Each combining type reads child nodes tagged with the matching operation. Unlisted
        // types, Empty and Infinite leave RegionNodeData null.
        switch (node.Type) {
        case EmfPlusRegionNodeDataType.RegionNodeDataTypeAnd:
            data = RegionNodeChildNodesCodec.ReadChildNodes(EmfPlusRegionNodeChildNodes.NodesOperation.And, reader);
            break;
        case EmfPlusRegionNodeDataType.RegionNodeDataTypeOr:
            data = RegionNodeChildNodesCodec.ReadChildNodes(EmfPlusRegionNodeChildNodes.NodesOperation.Or, reader);
            break;
        case EmfPlusRegionNodeDataType.RegionNodeDataTypeXor:
            data = RegionNodeChildNodesCodec.ReadChildNodes(EmfPlusRegionNodeChildNodes.NodesOperation.Xor, reader);
            break;
        case EmfPlusRegionNodeDataType.RegionNodeDataTypeExclude:
            data = RegionNodeChildNodesCodec.ReadChildNodes(EmfPlusRegionNodeChildNodes.NodesOperation.Exclude, reader);
            break;
        case EmfPlusRegionNodeDataType.RegionNodeDataTypeComplement:
            data = RegionNodeChildNodesCodec.ReadChildNodes(EmfPlusRegionNodeChildNodes.NodesOperation.Complement, reader);
            break;
        case
            EmfPlusRegionNodeDataType.RegionNodeDataTypeRect:
            {
                data = new EmfPlusRectF {Rect = RectangleFIo.ReadRectangleF(reader)};
                break;
            }
        case EmfPlusRegionNodeDataType.RegionNodeDataTypePath: {
            data = RegionNodePathSerializer.ReadRegionNodePath(reader);
            break;
        }
        case EmfPlusRegionNodeDataType.RegionNodeDataTypeEmpty:
            break;
        case EmfPlusRegionNodeDataType.RegionNodeDataTypeInfinite:
            break;
        }
        node.RegionNodeData = data;
        return node;
    }
    public static void WriteRegionNode(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNode node, System.IO.BinaryWriter writer) {
        writer.Write((int)node.Type);
        // For the combining types only the child nodes are written, because the type code already
        // encodes the operation. Empty, Infinite and unlisted types write the type code alone.
        switch (node.Type) {
        case EmfPlusRegionNodeDataType.RegionNodeDataTypeAnd:
        case EmfPlusRegionNodeDataType.RegionNodeDataTypeOr:
        case EmfPlusRegionNodeDataType.RegionNodeDataTypeXor:
        case EmfPlusRegionNodeDataType.RegionNodeDataTypeExclude:
        case EmfPlusRegionNodeDataType.RegionNodeDataTypeComplement:
            // The node's data must hold the object type that the read side creates for this type
            // code.
            RegionNodeChildNodesCodec.WriteChildNodes(node.RegionNodeData as EmfPlusRegionNodeChildNodes, writer);
            break;
        case EmfPlusRegionNodeDataType.RegionNodeDataTypeRect:
            RectangleFIo.WriteRectangleF((node.RegionNodeData as EmfPlusRectF).Rect, writer);
            break;
        case EmfPlusRegionNodeDataType.RegionNodeDataTypePath:
            RegionNodePathSerializer.WriteRegionNodePath(node.RegionNodeData as EmfPlusRegionNodePath, writer);
            break;
        }
    }
}
