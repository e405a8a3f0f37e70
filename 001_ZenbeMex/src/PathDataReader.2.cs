/// <summary>
/// Decodes path geometry from a binary stream. ReadGeometry reads a header with a point count and
/// packed flags, and chooses the fill mode. It then picks one of three point encodings (compressed
/// deltas, float points or 16-bit integer points), reads one type byte per point, realigns to 4
/// bytes and builds a PathData. ReadCompoundPath reads a counted point list into one open figure.
/// Each array reader first calls EnsureAvailable with a lower bound on bytes per item.
/// </summary>
internal sealed class PathDataReader {
    private readonly BinaryInput input;
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly FieldStateReader stateReader;
    public PathDataReader(FieldStateReader reader) : this((BinaryInput)reader.GetInput(), reader) {
    }
    public PathDataReader(BinaryInput reader, FieldStateReader state) {
        input = reader;
        stateReader = state;
    }
    public PathData ReadGeometry() {
        // The first Int32 is read and discarded.
        input.ReadInt32();
        int count = input.ReadInt32();
        // A count of 0, 1 or below returns an empty path without reading the flags.
        if (count <= 1) {
            return new PathData();
        }
        PackedFlags flags = new PackedFlags();
        flags.ReadFrom(input);
        // Bit 2 selects Winding, otherwise Alternate.
        System.Drawing.Drawing2D.FillMode fillMode = flags.TestBit(2) ? System.Drawing.Drawing2D.FillMode.Winding : System.Drawing.Drawing2D.FillMode.Alternate;
        // When bit 3 is set, a warning is recorded and an empty path is returned; the points are
        // not read.
        if (flags.IsBit3Set()) {
            WarnUnsupported();
            return new PathData();
        }
        // An Int16 is skipped between the flags and the points.
        input.ReadInt16();
        // Bit 4 (delta encoding) takes precedence over bit 1 (integer points).
        System.Drawing.PointF[] points = this.ReadPoints(count, flags.IsBit4Set(), flags.IsBit1Set());
        byte[] types = this.ReadSegmentTypes(count);
        if (input.BaseStream.Position % 4L != 0L) {
            // Pads to the next 4-byte boundary; for example position 37 advances to 40.
            input.BaseStream.Position += 4L - input.BaseStream.Position % 4L;
        }
        PathData path = PathBuilder2.BuildPath(points, types);
        path.SetFillMode(fillMode);
        return path;
    }

    public PathData ReadCompoundPath() {
        int count = input.ReadInt32();
        // A negative count, or one larger than the remaining bytes, throws EndOfStreamException.
        this.EnsureAvailable(count, 1);
        PointList2 points = new PointList2(count);
        int i;
        for (i = 0; i < count; i++) {
            points.Add(input.ReadPoint());
        }
        PathData path = new PathData();
        PathFigure figure = PathFigure.FromPoints(points, false, true);
        path.GetFigures().Add(figure);
        return path;
    }

    public System.Drawing.PointF[] ReadPoints(int count, bool relative, bool integral) {
        if (relative) {
            return ReadDeltaPoints(count);
        }
        if (!integral) {
            return ReadPointArray(count);
        }
        return ReadIntPointArray(count);
    }
    internal static int ReadCompressedInt(BinaryInput reader) {
        int first = reader.ReadByte();
        int value;
        // High bit clear: a two-byte value (first << 8) + second, and values above 16383 map to
        // 16383 - value. For example 0x40 then 0x05 gives 16389, which becomes -6.
        if ((first & 128) == 0) {
            value = reader.ReadByte() + (first << 8);
            if (value > 16383) {
                value = 16383 - value;
            }
            return value;
        }
        // High bit set: one byte whose low 7 bits above 63 map to 63 - small. For example 0xC1
        // gives 65, which becomes -2.
        int small = first & 127;
        if (small > 63) {
            small = 63 - small;
        }
        return small;
    }
    private void EnsureAvailable(int count, int minBytesPerItem) {
        System.IO.Stream stream = input.BaseStream;
        // The product is computed in long so a large count cannot overflow the check.
        if (count < 0 || (long)count * minBytesPerItem > stream.Length - stream.Position) {
            throw new System.IO.EndOfStreamException();
        }
    }
    private byte[] ReadSegmentTypes(int count) {
        this.EnsureAvailable(count, 1);
        byte[] types = new byte[count];
        for (int i = 0; i < count; i++) {
            types[i] = input.ReadByte();
        }
        return types;
    }
    public System.Drawing.PointF[] ReadPointArray(int count) {
        this.EnsureAvailable(count, 1);
        System.Drawing.PointF[] points = new System.Drawing.PointF[count];
        for (int i = 0; i < count; i++) {
            points[i] = input.ReadPoint();
        }
        return points;
    }
    public System.Drawing.PointF[] ReadIntPointArray(int count) {
        this.EnsureAvailable(count, 4);
        System.Drawing.PointF[] points = new System.Drawing.PointF[count];
        for (int i = 0; i < count; i++) {
            short px = input.ReadInt16();
            short py = input.ReadInt16();
            // Integer coordinates are widened to float without scaling.
            points[i] = new System.Drawing.PointF((float)px, (float)py);
        }
        return points;
    }

    private System.Drawing.PointF[] ReadDeltaPoints(int count) {
        this.EnsureAvailable(count, 2);
        System.Drawing.PointF[] points = new System.Drawing.PointF[count];
        System.Drawing.PointF current = System.Drawing.PointF.Empty;
        for (int i = 0; i < count; i++) {
            System.Drawing.SizeF delta = ReadDelta();
            // Points are running sums from the origin; deltas (5,0) then (-2,3) give (5,0) then
            // (3,3).
            current += delta;
            points[i] = current;
        }
        return points;
    }
    private System.Drawing.SizeF ReadDelta() {
        int dx = ReadCompressedInt(input);
        int dy = ReadCompressedInt(input);
        return new System.Drawing.SizeF((float)dx, (float)dy);
    }
    private void WarnUnsupported() {
        stateReader.AddWarning(StringTable2.Lookup(-2076961675));
    }
}
