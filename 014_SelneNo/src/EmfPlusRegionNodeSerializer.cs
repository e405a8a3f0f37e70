/// <summary>
/// Reads and writes an EMF+ region node as a 32-bit type tag followed by data chosen by that tag.
/// Path nodes go through RegionNodePathCodec and rectangle nodes through RectangleFSerializer2,
/// wrapped in EmfPlusRectF. And, Or, Xor, Exclude and Complement nodes go through
/// RegionNodeChildNodesCodec, which is given the matching operation when reading. Empty, Infinite
/// and any unlisted tag carry no data: reading leaves RegionNodeData null, and writing emits the
/// tag alone. Writing casts RegionNodeData with as to the type the tag implies, so the tag and the
/// data object must agree.
/// </summary>
internal static class EmfPlusRegionNodeSerializer {
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNode ReadRegionNode(System.IO.BinaryReader reader) {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNode node = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNode();
        node.Type = (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType)(reader.ReadInt32());
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStructureObjectType data = null;
        switch ((node.Type)) {
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypePath):
        data = RegionNodePathCodec.ReadRegionNodePath(reader);
        break;
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeRect):
        data = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRectF() {Rect = RectangleFSerializer2.ReadRectangleF(reader)};
        break;
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeAnd):
        data = RegionNodeChildNodesCodec.ReadRegionNodeChildNodes(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodeChildNodes.NodesOperation.And,reader);
        break;
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeOr):
        data = RegionNodeChildNodesCodec.ReadRegionNodeChildNodes(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodeChildNodes.NodesOperation.Or,reader);
        break;
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeXor):
        data = RegionNodeChildNodesCodec.ReadRegionNodeChildNodes(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodeChildNodes.NodesOperation.Xor,reader);
        break;
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeExclude):
        data = RegionNodeChildNodesCodec.ReadRegionNodeChildNodes(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodeChildNodes.NodesOperation.Exclude,reader);
        break;
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeComplement):
        data = RegionNodeChildNodesCodec.ReadRegionNodeChildNodes(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodeChildNodes.NodesOperation.Complement,reader);
        break;
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeEmpty):
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeInfinite):
        default:
        break;
        }
        node.RegionNodeData = data;
        return node;
    }
    public static void WriteRegionNode(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNode node, System.IO.BinaryWriter writer) {
        writer.Write(((int)(node.Type)));
        switch ((node.Type)) {
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypePath):
        RegionNodePathCodec.WriteRegionNodePath((node.RegionNodeData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodePath),writer);
        break;
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeRect):
        RectangleFSerializer2.WriteRectangleF((node.RegionNodeData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRectF).Rect,writer);
        break;
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeAnd):
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeOr):
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeXor):
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeExclude):
        case (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeComplement):
        RegionNodeChildNodesCodec.WriteRegionNodeChildNodes((node.RegionNodeData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodeChildNodes),writer);
        break;
        default:
        break;
        }
    }
}
