/*
 * Reads and writes an EMF+ region as a graphics version, an int node count and the nodes
 * themselves, each node going through EmfPlusRegionNodeSerializer; the stored count is one less
 * than the node total.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SelneNo.FileFormats.Emf.EmfPlus.Objects;

/// <summary>
/// Represents emf+ region reader/writer.
/// </summary>
internal static class EmfPlusRegionSerializer
{
    public static EmfPlusRegion ReadRegion(BinaryReader reader, int recordSize)
    {
        var start = reader.BaseStream.Position;
        var emfPlusRegion = new EmfPlusRegion();

        emfPlusRegion.Version = EmfPlusVersionCodec.ReadGraphicsVersion(reader);
        var regionNodeCount = reader.ReadInt32();

        var regionNodes = new List<EmfPlusRegionNode>();

        // A stored 2 reads up to 3 nodes; the check after each node stops early once recordSize
        // bytes past start have been consumed.
        for (var i = 0; i < regionNodeCount + 1; i++)
        {
            regionNodes.Add(EmfPlusRegionNodeSerializer.ReadRegionNode(reader));
            if ((int)(reader.BaseStream.Position - start) >= recordSize) break;
        }

        emfPlusRegion.RegionNode = regionNodes.ToArray();

        return emfPlusRegion;
    }

    public static void WriteRegion(EmfPlusRegion emfPlusRegion, BinaryWriter writer)
    {
        EmfPlusVersionCodec.WriteGraphicsVersion(emfPlusRegion.Version, writer);

        // Writes Length - 1, so 3 nodes store 2, matching the reader's + 1.
        writer.Write(emfPlusRegion.RegionNode.Length - 1);
        foreach (var regionNode in emfPlusRegion.RegionNode)
        {
            EmfPlusRegionNodeSerializer.WriteRegionNode(regionNode, writer);
        }
    }
}
