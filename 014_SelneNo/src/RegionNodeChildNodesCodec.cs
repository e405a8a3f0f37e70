/*
 * Reads and writes a two-node region pair by handing each child to EmfPlusRegionNodeSerializer,
 * left first, then right. The operation never touches the stream: the reader takes it from the
 * caller, and the writer emits only the two children.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class RegionNodeChildNodesCodec
{
    /// <summary>
    /// Reads the region node child nodes.
    /// </summary>
    /// <param name="operation">The operation.</param>
    /// <param name="reader">The binary reader.</param>
    /// <returns>The child nodes.</returns>
    public static EmfPlusRegionNodeChildNodes ReadRegionNodeChildNodes(EmfPlusRegionNodeChildNodes.NodesOperation operation, BinaryReader reader)
    {
        var nodes = new EmfPlusRegionNodeChildNodes();

        // Left must be read before Right to mirror the write order below.
        nodes.Left = EmfPlusRegionNodeSerializer.ReadRegionNode(reader);
        nodes.Right = EmfPlusRegionNodeSerializer.ReadRegionNode(reader);
        nodes.Operation = operation;

        return nodes;
    }


    public static void WriteRegionNodeChildNodes(EmfPlusRegionNodeChildNodes nodes, BinaryWriter writer)
    {
        EmfPlusRegionNodeSerializer.WriteRegionNode(nodes.Left, writer);
        EmfPlusRegionNodeSerializer.WriteRegionNode(nodes.Right, writer);
    }
}
