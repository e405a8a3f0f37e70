/*
 * Parses the stream as a flat sequence of JPEG 2000 boxes and finds, reads, inserts or deletes
 * uuid boxes keyed by GUID. Every lookup calls ReadBoxes again, which rescans from offset 0 and
 * moves the stream position. Callers must therefore not rely on the position after any of these
 * methods. Writes and deletes change box offsets, so earlier ChunkInfo2 results should not be
 * reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Reads and writes the boxes of a JPEG 2000 stream, including UUID boxes.
/// </summary>
internal class Jpeg2000Metadata : ByteOrderedReader
{
    private static readonly System.Text.Encoding Utf8Encoding = System.Text.Encoding.UTF8;

    /// <summary>
    /// Each box header is a 4-byte size and a 4-byte type. A size of 0 means the box runs to the
    /// end of the stream. A size of 1 means a 64-bit size follows, making the header 16 bytes. For
    /// example, a 1000-byte stream whose first box has size 0 yields one box of 1000 bytes.
    /// </summary>
    internal List<ChunkInfo2> ReadBoxes()
    {
        var retValues = new List<ChunkInfo2>();
        ActiveStream.Seek(0, SeekOrigin.Begin);
        while (ActiveStream.Position < ActiveStream.Length)
        {
            long boxOffset = ActiveStream.Position;
            long remaining = ActiveStream.Length - boxOffset;
            if (remaining < 8)
            {
                throw new GalnoRas.Metadata.Exceptions.InvalidFormatException("Incomplete box header");
            }

            long boxSize = GetConverter().ReadUInt32(ActiveStream, 4);
            string boxType = GetConverter().ReadString(ActiveStream, 4);
            long headerSize = 8;

            if (boxSize == 0)
            {
                boxSize = remaining;
            }
            else if (boxSize == 1)
            {
                headerSize = 16;
                if (remaining < headerSize)
                {
                    throw new GalnoRas.Metadata.Exceptions.InvalidFormatException("Incomplete box header");
                }

                boxSize = GetConverter().ReadInt64(ActiveStream, 8);
            }

            // The size must cover at least its own header and fit in what is left. This guarantees
            // the loop advances by at least 8 bytes each pass and ends.
            if (boxSize < headerSize || boxSize > remaining)
            {
                throw new GalnoRas.Metadata.Exceptions.InvalidFormatException("Invalid box size");
            }

            var box = new ChunkInfo2(boxType, boxOffset, boxSize);
            retValues.Add(box);
            ActiveStream.Seek(boxOffset + boxSize, SeekOrigin.Begin);
        }

        return retValues;
    }

    internal byte[] ReadUuidData(Guid guid)
    {
        ChunkInfo2 uuidBox = FindUuidBox(guid);
        if (uuidBox != null)
        {
            // Skips the 16 GUID bytes that FindUuidBox reads at Upper(). Returns null when no box
            // carries the GUID.
            ActiveStream.Seek(uuidBox.Upper() + 16, SeekOrigin.Begin);
            return GetConverter().ReadBytes(ActiveStream, (int)(uuidBox.Lower() - 16));
        }

        return null;
    }

    protected void WriteUuidBox(Guid guid, byte[] data)
    {
        ChunkInfo2 jp2cBox = FindBox("jp2c");
        if (jp2cBox == null)
        {
            throw new GalnoRas.Metadata.Exceptions.InvalidFormatException("No jp2c boxes have been found");
        }
        
        // 4 size bytes, 4 type bytes and 16 GUID bytes make 24. For example, 100 data bytes give a
        // 124-byte box.
        int sizeOfBoxToCreate = 24 + data.Length;
        // The new box is written at the start of the first jp2c box, so it lands in front of that
        // box.
        GetConverter().MoveRangeDefault(ActiveStream, jp2cBox.Start(), jp2cBox.Start() + sizeOfBoxToCreate);
        ActiveStream.Seek(jp2cBox.Start(), SeekOrigin.Begin);
        GetConverter().WriteInt32(ActiveStream, sizeOfBoxToCreate);
        GetConverter().WriteString(ActiveStream, "uuid");
        GetConverter().WriteBytes(ActiveStream, guid.ToByteArray());
        GetConverter().WriteBytes(ActiveStream, data);
    }

    protected ChunkInfo2 FindUuidBox(Guid guid)
    {
        ChunkInfo2 uuidBox = null;
        // Returns the first uuid box whose GUID matches. Boxes that fail the End() > Size() + 16
        // check are passed over without reading a GUID.
        foreach (var box in ReadBoxes())
        {
            if (box.Title() == "uuid")
            {
                uuidBox = box;
                if (uuidBox.End() > uuidBox.Size() + 16)
                {
                    ActiveStream.Seek(uuidBox.Upper(), SeekOrigin.Begin);
                    var tempBytes = GetConverter().ReadBytes(ActiveStream, 16);
                    // new Guid(byte[]) uses the same byte order as Guid.ToByteArray, so a GUID
                    // written by WriteUuidBox compares equal here.
                    var extendedGuid = new Guid(tempBytes);
                    if (guid.Equals(extendedGuid))
                    {
                        return uuidBox;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// When a matching box exists, it is deleted from the stream before true is returned.
    /// </summary>
    protected bool HasUuidBox(Guid guid)
    {
        ChunkInfo2 uuidBox = FindUuidBox(guid);
        if (uuidBox == null)
        {
            return false;
        }

        RemoveBox(uuidBox);

        return true;
    }

    private void RemoveBox(ChunkInfo2 value)
    {
        GetConverter().DeleteRange(ActiveStream, value.Start(), value.End());
    }

    /// <summary>
    /// Returns the first box with an exactly matching type, or null; WriteUuidBox turns a null into
    /// an exception.
    /// </summary>
    private ChunkInfo2 FindBox(string type)
    {
        var boxes = ReadBoxes();
        for (int i = 0; i < boxes.Count; i++)
        {
            if (boxes[i].Title() == type)
            {
                return boxes[i];
            }
        }

        return null;
    }
}
