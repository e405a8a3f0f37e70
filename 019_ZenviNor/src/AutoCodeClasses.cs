/// <summary>
/// Small binary codecs for a record-based serializer. Each of the two serializers reads a fixed
/// header from a BinaryReader, builds a record around the incoming item and passes it back through
/// the ref parameter, returning true whenever it does not throw. PointFIO moves single-precision
/// points at 8 bytes each and, on seekable streams, rejects counts that run past the end before it
/// allocates. StyledFlagsBase keeps a 4-bit value inside bits 8 to 11 of the inherited flags word.
/// </summary>
internal sealed class ModelDataSerializer : RecordSerializer4 {
    public override bool Read(ref ImageWrapper2 item, System.IO.BinaryReader reader, DecoderTables3 tables)
    {
        StringBlockRecord record = new StringBlockRecord(item);
        record.SetRecordIndex(reader.ReadInt32());
        record.SetDataLength(reader.ReadInt32());
        record.SetPayloadLength(reader.ReadInt32());
        // The two lengths are summed into one byte run, so a data length of 10 and a payload
        // length of 6 mean 16 bytes follow the header.
        int totalLength = record.GetDataLength() + record.GetPayloadLength();
        if (totalLength > 0)
        {
            System.IO.Stream stream = reader.BaseStream;
            // On a seekable stream the run is clamped to the bytes left, so a request for 16 bytes
            // with 12 remaining reads 12 instead of failing.
            if (stream.CanSeek)
            {
                totalLength = (int) System.Math.Min((long) totalLength, System.Math.Max(0L, stream.Length - stream.Position));
            }

            record.SetRawData(reader.ReadBytes(totalLength));
        }

        item = record;
        return true;
    }

    public override void Write(ImageWrapper2 item, System.IO.BinaryWriter writer, ResourceHolder7 resources)
    {
        // Write emits no bytes for this record; it only marks the resources with CodecKind.Raw.
        resources.ImageResource = CodecKind.Raw;
    }
}

internal sealed class ObjectListSerializer : RecordSerializer4 {
    public override bool Read(ref ImageWrapper2 item, System.IO.BinaryReader reader, DecoderTables3 tables)
    {
        ClipRegion2 region = new ClipRegion2(item);
        region.SetBounds(RectangleIO.ReadRect(reader));
        int count = reader.ReadInt32();
        System.IO.Stream stream = reader.BaseStream;
        // Rejects a point count larger than the bytes left before ReadPoints runs; non-seekable
        // streams skip this test.
        if (stream.CanSeek && (long) count > stream.Length - stream.Position)
        {
            throw new System.IO.EndOfStreamException();
        }

        region.SetPoints(PointIO.ReadPoints(count, reader));
        item = region;
        return true;
    }

    public override void Write(ImageWrapper2 item, System.IO.BinaryWriter writer, ResourceHolder7 resources)
    {
        ClipRegion2 region = item as ClipRegion2;
        RectangleIO.WriteRect(writer, region.GetBounds());
        writer.Write(region.GetPoints().Length);
        PointIO.WritePoints(writer, region.GetPoints());
    }
}

internal sealed class PointFIO {
    public static ZenviNor.PointF ReadPointF(System.IO.BinaryReader reader)
    {
        return new ZenviNor.PointF(reader.ReadSingle(), reader.ReadSingle());
    }

    public static void WritePointF(ZenviNor.PointF point, System.IO.BinaryWriter writer)
    {
        writer.Write((float) point.X);
        writer.Write((float) point.Y);
    }

    public static ZenviNor.PointF[] ReadPointFArray(int count, System.IO.BinaryReader reader)
    {
        // Each point is two 4-byte floats, so 100 points need 800 bytes; multiplying as long keeps
        // large counts from wrapping.
        PointFIO.EnsureAvailable((long) count * 8L, reader);
        ZenviNor.PointF[] points = new ZenviNor.PointF[count];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new ZenviNor.PointF(reader.ReadSingle(), reader.ReadSingle());
        }

        return points;
    }

    public static void WritePointFArray(ZenviNor.PointF[] points, System.IO.BinaryWriter writer)
    {
        for (int i = 0; i < points.Length; i++)
        {
            writer.Write((float) points[i].X);
            writer.Write((float) points[i].Y);
        }
    }

    private static void EnsureAvailable(long byteCount, System.IO.BinaryReader reader)
    {
        System.IO.Stream stream = reader.BaseStream;
        // Only a seekable stream can report what is left; on other streams a short read shows up
        // later as an exception from ReadSingle.
        if (stream.CanSeek && byteCount > stream.Length - stream.Position)
        {
            throw new System.IO.EndOfStreamException();
        }
    }

    public static ZenviNor.PointF[] ReadPointFSegment(int start, int end, System.IO.BinaryReader reader)
    {
        if (start > 0)
        {
            // Skips start points from the current position, because shifting left by 3 multiplies
            // by 8 bytes; start 2 and end 5 skip 16 bytes and read 3 points.
            reader.BaseStream.Seek((long) start << 3, System.IO.SeekOrigin.Current);
        }

        PointFIO.EnsureAvailable((long) (end - start) * 8L, reader);
        ZenviNor.PointF[] points = new ZenviNor.PointF[end - start];

        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new ZenviNor.PointF(reader.ReadSingle(), reader.ReadSingle());
        }

        return points;
    }
}

internal abstract class StyledFlagsBase : CadEntityFlags {
    internal byte GetStyleBits()
    {
        // 3840 masks bits 8 to 11, so flags 0x0A30 give (0x0A00 >> 8) = 10.
        return (byte) ((this.GetFlags() & 3840) >> 8);
    }

    internal void SetStyleBits(byte styleBits)
    {
        // Only the low 4 bits are kept and the old field is cleared first, so 0x13 is stored as 3
        // and the other flag bits stay as they were.
        short shiftedBits = (short) ((styleBits & 15) << 8);
        this.SetFlags((short) (this.GetFlags() & ~3840));
        this.SetFlags((short) (this.GetFlags() | shiftedBits));
    }
}
