using System;
using System.Collections.Generic;
using System.IO;

internal static class RecordSerializer2
{
    /// <summary>
    /// Converts a collection of resource blocks to a byte array
    /// </summary>
    /// <param name="blocks">Input resource blocks</param>
    /// <returns>Resulting array</returns>
    internal static byte[] SerializeAll(IEnumerable<ResourceBlock> blocks)
    {
        if (blocks == null)
            throw new ArgumentNullException(nameof(blocks));
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            // Blocks are written back to back with no count or separator. An empty sequence gives
            // an empty array.
            foreach (var block in blocks)
            {
                WriteBlock(writer, block);
            }

            return stream.ToArray();
        }
    }

    /// <summary>
    /// Serializes a single resource block
    /// </summary>
    /// <param name="block">Input block</param>
    /// <returns>Byte array</returns>
    internal static byte[] Serialize(ResourceBlock block)
    {
        if (block == null)
            throw new ArgumentNullException(nameof(block));

        ResourceBlock[] blocks = new[] { block };
        return SerializeAll(blocks);
    }

    /// <summary>
    /// Converts a byte array to a list of resource blocks
    /// </summary>
    /// <param name="data">Input byte array</param>
    /// <returns>Output blocks</returns>
    internal static List<ResourceBlock> Deserialize(byte[] data)
    {
        if (data == null)
            throw new ArgumentNullException(nameof(data));
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            return ReadBlocks(reader);
        }
    }

    private static void WriteBlock(BinaryWriter writer, ResourceBlock block)
    {
        BinaryStreamHelpers.WriteSignature(writer);
        // The order signature, id, name, payload must match the order ReadBlock reads in.
        BinaryStreamHelpers.WriteShort(writer, block.GetResourceId());
        BinaryStreamHelpers.WritePrefixedString(writer, block.GetResourceName());
        BinaryStreamHelpers.WriteByteArray(writer, block.GetPayload());
    }

    private static List<ResourceBlock> ReadBlocks(BinaryReader reader)
    {
        List<ResourceBlock> blocks = new List<ResourceBlock>();

        //### While exists elements
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            blocks.Add(ReadBlock(reader));
        }
        
        return blocks;
    }

    private static ResourceBlock ReadBlock(BinaryReader reader)
    {
        BinaryStreamHelpers.ExpectSignature(reader);

        // C# evaluates arguments left to right, which keeps the reads in the written order: id,
        // name, payload.
        return new ResourceBlock(BinaryStreamHelpers.ReadShort(reader), BinaryStreamHelpers.ReadPrefixedString(reader), BinaryStreamHelpers.ReadByteArray(reader));
    }
}
