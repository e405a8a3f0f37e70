/*
 * Reads little-endian integers, arrays, strings, points and rectangles from a stream wrapped in a
 * StreamContainer, and parses a header that may begin with a signature-tagged block. The array
 * readers call EnsureAvailable before allocating, so a count larger than the remaining bytes
 * throws instead of reading. The class also hands out integer ids, reusing released ones smallest
 * first. Reset must run before the first AllocateId or ReleaseId because Reset is what creates the
 * free list. The marker is a value kept only for callers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class BinaryStreamReader2
{
    /// <summary>
    /// Ids given back through ReleaseId and waiting to be reused; this stays null until Reset runs.
    /// </summary>
    private System.Collections.Generic.List<System.Int32> freeIds;
    /// <summary>
    /// Next never-used id, handed out by AllocateId when freeIds is empty; Reset sets it back to
    /// zero.
    /// </summary>
    private System.Int32 nextId;
    private readonly ZenviNor.StreamContainer stream;
    /// <summary>
    /// Kept only for callers through GetMarker and SetMarker; no reading method here reads or
    /// changes it.
    /// </summary>
    private Int64 marker;

    internal BinaryStreamReader2(System.IO.Stream source)
    {
        this.stream = new ZenviNor.StreamContainer(source);
    }

    internal Int64 GetPosition()
    {
        return this.stream.Position;
    }

    internal ZenviNor.StreamContainer GetContainer()
    {
        return this.stream;
    }

    internal System.Int64 GetMarker()
    {
        return this.marker;
    }

    internal void SetMarker(System.Int64 value)
    {
        this.marker = value;
    }

    /// <summary>
    /// Needs a total stream length of at least 9 bytes, otherwise it returns false without reading.
    /// A null header gets a fresh instance that is filled and validated, but the trailing steps
    /// below are skipped for it.
    /// </summary>
    internal System.Boolean ReadHeader(BitmapHeader6 header, System.Boolean strict)
    {
        var created = false;
        if (this.stream.Length < 9L)
        {
            return false;
        }

        if (header == null)
        {
            header = new BitmapHeader6();
            created = true;
        }

        // The first four bytes are compared with a signature value. On a match an 18-byte block
        // follows: a 16-bit handle, a rectangle of four 16-bit edges, a 16-bit units value, a
        // 32-bit value and a 16-bit checksum.
        if (this.ReadUInt32() == 0x9aC6CDD7L /* 2596720087L */)
        {
            header.SetHasMetadata(true);
            header.GetViewport().SetHandle(this.ReadUInt16());
            header.GetViewport().SetBounds(this.ReadRectangle());
            header.GetViewport().SetUnitsPerInch(this.ReadUInt16());
            header.GetViewport().SetReserved(this.ReadInt32());
            header.GetViewport().SetChecksum(this.ReadUInt16());
        }
        else
        {
            // No signature: this steps back so the four bytes just read are parsed again as the
            // start of the fixed fields.
            this.stream.Seek(-4, ZenviNor.SeekOrigin.Current);
        }

        // The fixed fields take 18 bytes in all and are read in this order whether or not the
        // signature block was present.
        header.SetFlags(this.ReadInt16());
        header.SetDepth(this.ReadInt16());
        header.SetResolution(this.ReadInt16());
        header.SetDataSize(this.ReadUInt32());
        header.SetCompression(this.ReadUInt16());
        header.SetOffset(this.ReadUInt32());
        header.SetReserved(this.ReadInt16());

        var valid = header.Validate(strict);

        // Only for a header passed in by the caller: a zero flags value consumes and drops one
        // more 16-bit value. The viewport size then takes the absolute extents of its bounds, so a
        // width of -200 becomes 200.
        if (!created)
        {
            if ((header.GetFlags() == 0))
            {
                this.ReadInt16();
            }

            header.GetViewport().SetSize(new ZenviNor.Size(
                Math.Abs(header.GetViewport().GetBounds().Width),
                Math.Abs(header.GetViewport().GetBounds().Height)
            ));
        }

        return valid;
    }

    internal PositionedRecord ReadMetadata()
    {
        var record = new PositionedRecord();
        record.SetOffset(this.ReadUInt32());
        record.SetBlock((SymbolKind)this.ReadInt16());
        return record;
    }

    internal System.Int32 ReadUInt16()
    {
        var buffer = new System.Byte[2];
        this.stream.Read(buffer, 0, buffer.Length);
        // Little-endian: bytes 0x34, 0x12 give 0x1234, and the mask keeps the result in 0..65535
        // with no sign.
        var value = (buffer[1] << 0x8 | buffer[0]) & 0xffff;
        return value;
    }

    internal System.Int64 ReadUInt32()
    {
        var buffer = new System.Byte[4];
        this.stream.Read(buffer, 0, buffer.Length);
        // Widening to Int64 and masking keeps the value unsigned, so bytes FF FF FF FF give
        // 4294967295 rather than -1.
        var value = 0xffffffffL & (buffer[3] << 0x18 | buffer[2] << 0x10 | buffer[1] << 0x8 | buffer[0]);
        return value;
    }

    internal System.Int16 ReadInt16()
    {
        var buffer = new System.Byte[2];
        this.stream.Read(buffer, 0, buffer.Length);
        // The cast keeps the sign, so bytes FF FF give -1.
        var value = (System.Int16)(buffer[1] << 0x8 | buffer[0]);
        return value;
    }

    internal System.Int16[] ReadInt16Array(System.Int32 count)
    {
        // Rejects a negative count, or one needing more than the remaining bytes, before the
        // buffer is allocated.
        this.EnsureAvailable(count, 0x2);
        var buffer = new System.Byte[count * 0x2];
        this.stream.Read(buffer, 0, buffer.Length);
        var values = new System.Int16[count];
        for (var index = 0; index < count; index++)
        {
            values[index] = (System.Int16)(buffer[index * 0x2 + 1] << 0x8 | buffer[index * 0x2]);
        }

        return values;
    }

    internal System.Int32 ReadInt32()
    {
        var buffer = new System.Byte[4];
        this.stream.Read(buffer, 0, buffer.Length);
        var value = buffer[3] << 0x18 | buffer[2] << 0x10 | buffer[1] << 0x8 | buffer[0];
        return value;
    }

    internal System.Int32[] ReadInt32Array(System.Int32 count)
    {
        this.EnsureAvailable(count, 0x4);
        var buffer = new System.Byte[count * 4];
        this.stream.Read(buffer, 0, buffer.Length);
        var values = new System.Int32[count];
        for (var index = 0; index < count; index++)
        {
            values[index] = buffer[index * 0x4 + 3] << 0x18 | buffer[index * 0x4 + 2] << 0x10 | buffer[index * 0x4 + 1] << 0x8 | buffer[index * 0x4];
        }

        return values;
    }

    internal System.String ReadFixedString(System.Int32 length, out System.Byte padding)
    {
        var paddedLength = length;
        // Odd lengths are padded to an even byte count. For length 5, six bytes are read, the
        // sixth is returned through padding, and only five are decoded.
        if (length % 0x2 > 0)
        {
            paddedLength = length + 1;
        }

        var buffer = new System.Byte[paddedLength];
        this.stream.Read(buffer, 0, paddedLength);
        padding = paddedLength > length ? buffer[length] : (System.Byte)0;
        return EncodingHelper2.GetEncoding(1250).GetString(buffer, 0, length);
    }

    internal System.String ReadNullTerminatedString(System.Int32 maxLength)
    {
        var buffer = new System.Byte[maxLength];
        System.Int32 length;
        // Reads one byte at a time until a zero byte, which is consumed but not decoded. With no
        // zero byte, all maxLength bytes are read and decoded.
        for (length = 0; length < maxLength; length++)
        {
            this.stream.Read(buffer, length, 1);
            if (buffer[length] == 0x0)
            {
                break;
            }
        }

        // Skips one more byte when maxLength is odd, whatever the number of bytes actually read.
        if (buffer.Length % 0x2 != 0)
        {
            this.stream.ReadByte();
        }

        var text = Encoding.UTF8.GetString(buffer, 0, length);
        return text;
    }

    internal System.Int32[] ReadUInt16Array(System.Int64 count)
    {
        this.EnsureAvailable(count, 0x2);
        var values = new System.Int32[count];
        for (var index = 0; index < count; index++)
        {
            values[index] = this.ReadUInt16();
        }

        return values;
    }

    internal ZenviNor.Point ReadPoint()
    {
        // The object initializer sets the read order: the first 16-bit value becomes Y and the
        // second becomes X.
        var point = new ZenviNor.Point
        {
            Y = this.ReadInt16(),
            X = this.ReadInt16()
        };
        return point;
    }

    internal ZenviNor.Point ReadPointInt()
    {
        var point = new ZenviNor.Point(this.ReadUInt16(), this.ReadUInt16());
        return point;
    }

    internal ZenviNor.Point[] ReadPoints(System.Int32 count)
    {
        // Checks four bytes per point up front; ReadInt16Array checks again for the 2 * count
        // coordinates.
        this.EnsureAvailable(count, 0x4);
        var coordinates = this.ReadInt16Array(count * 0x2);
        var points = new ZenviNor.Point[count];
        for (var index = 0; index < count; index++)
        {
            // Coordinates come interleaved as X, Y pairs.
            points[index].X = coordinates[index * 0x2];
            points[index].Y = coordinates[index * 0x2 + 1];
        }

        return points;
    }

    internal ZenviNor.Rectangle ReadRectangle()
    {
        // Values [10, 20, 110, 70] give a rectangle built from 10, 20, width 110 - 10 = 100 and
        // height 70 - 20 = 50.
        var edges = this.ReadInt16Array(0x4);
        return new ZenviNor.Rectangle
            (
                edges[0],
                edges[1],
                edges[2] - edges[0],
                edges[3] - edges[1]
            );
    }

    internal ZenviNor.Rectangle ReadRectangleEdges()
    {
        // Edges are stored in reverse order: [70, 110, 20, 10] gives left 10, top 20, width 110 -
        // 10 = 100 and height 70 - 20 = 50.
        var edges = this.ReadInt16Array(0x4);
        var bottom = edges[0];
        var right = edges[1];
        var top = edges[2];
        var left = edges[3];

        var width = right - left;
        var height = bottom - top;

        return new ZenviNor.Rectangle
            (
                left,
                top,
                width,
                height
            );
    }

    internal System.Byte[] ReadBytes(System.Int32 count)
    {
        var buffer = new System.Byte[count];
        this.stream.Read(buffer, 0, count);
        return buffer;
    }

    internal System.Byte ReadByte()
    {
        var value = this.ReadBytes(0x1)[0];
        return value;
    }

    internal System.Int32 ReadInt24(out System.Byte extra)
    {
        var buffer = this.ReadBytes(0x4);
        extra = buffer[3];
        // Four bytes are read. The first three form the low 24 bits, most significant first, and
        // the top byte is forced to 0xFF, so bytes 12 34 56 xx give 0xFF123456. The fourth byte is
        // returned in extra.
        return unchecked((System.Int32)0xff000000) | buffer[0] << 0x10 | buffer[1] << 0x8 | buffer[2];
    }

    internal System.Int32 ReadInt24()
    {
        var buffer = this.ReadBytes(0x4);
        // Same as the overload above, except that the fourth byte is read and dropped.
        return unchecked((System.Int32)0xff000000) | buffer[0] << 0x10 | buffer[1] << 0x8 | buffer[2];
    }

    internal System.Int32 AllocateId()
    {
        var search = new BinaryStreamReader2.IdSearch();

        search.candidate = -0x1;
        // Picks the smallest free id, so [5, 2, 7] yields 2, which is then removed from the list.
        foreach (var id in this.freeIds)
        {
            if (id < search.candidate || search.candidate == -0x1)
            {
                search.candidate = id;
            }
        }

        this.freeIds.Remove(this.freeIds.Find(search.Matches));
        // With no free id the counter is handed out and then advanced, so a freshly reset
        // allocator returns 0, 1, 2 in turn.
        search.candidate = search.candidate != -0x1 ? search.candidate : this.nextId++;

        return search.candidate;
    }

    internal void ReleaseId(System.Int32 id)
    {
        this.freeIds.Add(id);
    }

    internal void Reset()
    {
        this.freeIds = new System.Collections.Generic.List<System.Int32>();
        this.nextId = 0;
    }

    private void EnsureAvailable(System.Int64 count, System.Int32 elementSize)
    {
        var remaining = this.stream.Length - this.stream.Position;
        // Integer division gives the most elements that fit: 10 remaining bytes with element size
        // 4 allow 2, so a count of 3 throws.
        if (count < 0 || count > remaining / elementSize)
        {
            throw new System.IO.InvalidDataException("Invalid element count.");
        }
    }

    /// <summary>
    /// Holds the chosen id so that List.Find can use Matches as its predicate.
    /// </summary>
    private sealed class IdSearch
    {
        public int candidate;

        internal System.Boolean Matches(System.Int32 id)
        {
            return id == candidate;
        }
    }
}
