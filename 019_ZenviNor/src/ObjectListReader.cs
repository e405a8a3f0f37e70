/*
 * Reads one record from a binary stream and replaces the caller's key with it. The record holds a
 * bounding box, width and height counts and a colour-usage value, followed by as many vertex
 * entries as the width. The colour usage decides what comes next: RGB or palette colours bring
 * height-many pairs plus a raw payload, palette indices bring height-many triples, and any other
 * value brings nothing more. The arrays go into a BlockData attached to the record, and the method
 * returns true whenever reading does not throw.
 */
using System.IO;
using System.Collections.Generic;

internal sealed class ObjectListReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, System.IO.Stream stream)
    {
        CacheKey3 record;
        // The reader is not disposed, since disposing a BinaryReader closes the stream, which
        // stays with the caller.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        record = new CacheKey3(key);
        record.SetLayout((GridBox)new QuadIntReader().ReadEntity(reader));
        record.SetWidth(reader.ReadUInt32());
        record.SetHeight(reader.ReadUInt32());
        record.SetPalette((ColorUsage)reader.ReadUInt32());
        BlockData block = new BlockData();
        uint vertexCount = record.GetWidth();
        List<DualIndexKey> vertices = new List<DualIndexKey>();

        for (uint i = 0; i < vertexCount; i++)
        {
            vertices.Add((DualIndexKey)new PlaceableHeaderReader().ReadEntry(reader));
        }

        block.SetVertices(vertices.ToArray());

        if (record.GetPalette() == ColorUsage.RgbColors || record.GetPalette() == ColorUsage.PaletteColors)
        {
            uint edgeCount = record.GetHeight();
            List<IndexPair> edges = new List<IndexPair>();

            for (uint i = 0; i < edgeCount; i++)
            {
                edges.Add((IndexPair)new PairReader().ReadEntry(reader));
            }

            block.SetEdges(edges.ToArray());
            // Widening to long before multiplying stops large counts from wrapping: a count of
            // 1,073,741,824 gives 0 as a uint product but 4,294,967,296 here.
            block.SetPayload(ReadAvailableBytes(reader, (long)edgeCount * 4));
        }
        else if (record.GetPalette() == ColorUsage.PaletteIndices)
        {
            uint faceCount = record.GetHeight();
            List<CompositeKey7> faces = new List<CompositeKey7>();

            for (uint i = 0; i < faceCount; i++)
            {
                faces.Add((CompositeKey7)new TripleUintReader().ReadEntry(reader));
            }

            block.SetFaces(faces.ToArray());
        }

        record.SetTransform(block);
        // Replaces the caller's key with the new record built from it.
        key = record;

        return true;
    }

    /// <summary>
    /// Reads up to count bytes in 81,920-byte chunks and stops early at the end of the stream, so
    /// the result can be shorter than requested. A request for 100,000 bytes arrives as 81,920
    /// bytes and then 18,080.
    /// </summary>
    private static byte[] ReadAvailableBytes(System.IO.BinaryReader reader, long count)
    {
        using (System.IO.MemoryStream buffer = new System.IO.MemoryStream())
        {
            byte[] chunk = new byte[81920];

            while (count > 0)
            {
                int read = reader.Read(chunk, 0, (int)System.Math.Min(chunk.Length, count));

                if (read == 0)
                {
                    break;
                }

                buffer.Write(chunk, 0, read);
                count -= read;
            }

            return buffer.ToArray();
        }
    }
}
