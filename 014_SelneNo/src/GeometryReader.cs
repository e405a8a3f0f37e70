/// <summary>
/// Extends BinaryReader with readers for arrays of integers, floats and points, plus rectangles,
/// colors, matrices and UTF-16 strings. Every array reader first calls EnsureAvailable, so a bad
/// count fails before the array is allocated. Overloads with no parameters read an Int32 count and
/// delegate to the overloads that take a count. Integer coordinates are widened to float.
/// </summary>
internal sealed class GeometryReader : System.IO.BinaryReader {
    internal GeometryReader(System.IO.Stream input) : base(input) {
    }
    /// <summary>
    /// Negative counts throw OverflowException. On seekable streams the byte size is computed as a
    /// long, so count times size cannot overflow, and a size larger than the bytes left throws
    /// EndOfStreamException. Streams that cannot seek skip the size check.
    /// </summary>
    private void EnsureAvailable(int count, int elementSize) {
        if (count < 0) {
            throw new System.OverflowException();
        }
        System.IO.Stream stream = base.BaseStream;
        if (stream.CanSeek && (long)count * elementSize > stream.Length - stream.Position) {
            throw new System.IO.EndOfStreamException();
        }
    }
    internal int[] ReadIntArray() {
        int count = base.ReadInt32();
        return ReadIntArray(count);
    }
    internal int[] ReadIntArray(int count) {
        EnsureAvailable(count, 4);
        int[] result = new int[count];
        for (int i = 0; i < count; i++) {
            result[i] = base.ReadInt32();
        }
        return result;
    }
    /// <summary>
    /// Each Int16 is sign-extended into the int array, so 0xFFFF reads as -1.
    /// </summary>
    internal int[] ReadShortArray(int count) {
        EnsureAvailable(count, 2);
        int[] result = new int[count];
        for (int i = 0; i < count; i++) {
            result[i] = base.ReadInt16();
        }
        return result;
    }
    internal float[] ReadFloatArray() {
        int count = base.ReadInt32();
        return ReadFloatArray(count);
    }
    internal float[] ReadFloatArray(int count) {
        EnsureAvailable(count, 4);
        float[] result = new float[count];
        for (int i = 0; i < count; i++) {
            result[i] = base.ReadSingle();
        }
        return result;
    }
    /// <summary>
    /// The length is in UTF-16 code units. On seekable streams the byte count is clamped to what
    /// remains, so a short stream yields a shorter string instead of failing.
    /// </summary>
    internal string ReadUnicodeString(int length) {
        int byteCount = length * 2;
        System.IO.Stream stream = base.BaseStream;
        if (stream.CanSeek) {
            byteCount = (int)System.Math.Min((long)byteCount, System.Math.Max(0L, stream.Length - stream.Position));
        }
        byte[] bytes = base.ReadBytes(byteCount);
        // Scans whole two-byte units for a 00 00 terminator. For example, bytes 41 00 42 00 00 00
        // 43 00 stop at end 4 and decode to "AB". A trailing odd byte is never included.
        int end = 0;
        for (; end + 1 < bytes.Length; end += 2) {
            if (bytes[end] == 0 && bytes[end + 1] == 0) {
                break;
            }
        }
        return System.Text.Encoding.Unicode.GetString(bytes, 0, end);
    }
    /// <summary>
    /// Coordinates are stored as Int32 and widened to float.
    /// </summary>
    internal System.Drawing.PointF ReadPointF() {
        int x = base.ReadInt32();
        int y = base.ReadInt32();
        return new System.Drawing.PointF(x, y);
    }
    internal System.Drawing.SizeF ReadSizeF() {
        int width = base.ReadInt32();
        int height = base.ReadInt32();
        return new System.Drawing.SizeF(width, height);
    }
    /// <summary>
    /// Fields come in left, top, right, bottom order. For example, 10, 20, 110, 70 gives a 100 by
    /// 50 rectangle at (10, 20).
    /// </summary>
    internal System.Drawing.RectangleF ReadRectangleF() {
        float left = ReadInt32();
        float top = ReadInt32();
        float right = ReadInt32();
        float bottom = ReadInt32();
        return System.Drawing.RectangleF.FromLTRB(left, top, right, bottom);
    }
    /// <summary>
    /// Bytes are stored in red, green, blue order, followed by a fourth padding byte that is read
    /// and discarded.
    /// </summary>
    internal ArgbColor ReadColor() {
        byte red = base.ReadByte();
        byte green = base.ReadByte();
        byte blue = base.ReadByte();
        base.ReadByte();
        return new ArgbColor(red, green, blue);
    }
    internal System.Drawing.PointF[] ReadPointFArray() {
        int count = base.ReadInt32();
        return ReadPointFArray(count);
    }
    /// <summary>
    /// Each point takes eight bytes: two Int32 coordinates.
    /// </summary>
    internal System.Drawing.PointF[] ReadPointFArray(int count) {
        EnsureAvailable(count, 8);
        System.Drawing.PointF[] points = new System.Drawing.PointF[count];
        int i = 0;
        while (i < count) {
            int x = base.ReadInt32();
            int y = base.ReadInt32();
            points[i] = new System.Drawing.PointF(x, y);
            i++;
        }
        return points;
    }
    internal System.Drawing.PointF[] ReadShortPointArray() {
        int count = base.ReadInt32();
        return ReadShortPointArray(count);
    }
    /// <summary>
    /// Each point takes four bytes: two Int16 coordinates.
    /// </summary>
    internal System.Drawing.PointF[] ReadShortPointArray(int count) {
        EnsureAvailable(count, 4);
        System.Drawing.PointF[] points = new System.Drawing.PointF[count];
        int i = 0;
        while (i < count) {
            int x = base.ReadInt16();
            int y = base.ReadInt16();
            points[i] = new System.Drawing.PointF(x, y);
            i++;
        }
        return points;
    }
    /// <summary>
    /// The layout is an Int32 row count, then one Int32 that is read and ignored, then a table of
    /// point counts per row, then each row's points in order. The size check here covers only the
    /// count table; each row is checked as it is read.
    /// </summary>
    internal System.Drawing.PointF[][] ReadPointFJaggedArray() {
        int count = base.ReadInt32();
        base.ReadInt32();
        EnsureAvailable(count, 4);
        System.Drawing.PointF[][] result = new System.Drawing.PointF[count][];
        int[] counts = ReadIntArray(count);
        for (int i = 0; i < count; i++) {
            result[i] = ReadPointFArray(counts[i]);
        }
        return result;
    }
    /// <summary>
    /// Same layout as ReadPointFJaggedArray, but each row holds Int16 point pairs.
    /// </summary>
    internal System.Drawing.PointF[][] ReadShortPointJaggedArray() {
        int count = base.ReadInt32();
        base.ReadInt32();
        EnsureAvailable(count, 4);
        System.Drawing.PointF[][] result = new System.Drawing.PointF[count][];
        int[] counts = ReadIntArray(count);
        for (int i = 0; i < count; i++) {
            result[i] = ReadShortPointArray(counts[i]);
        }
        return result;
    }
    /// <summary>
    /// Six floats in m11, m12, m21, m22, dx, dy order.
    /// </summary>
    internal TransformMatrix ReadMatrix() {
        float m11 = ReadSingle();
        float m12 = ReadSingle();
        float m21 = ReadSingle();
        float m22 = ReadSingle();
        float dx = ReadSingle();
        float dy = ReadSingle();
        return new TransformMatrix(m11, m12, m21, m22, dx, dy);
    }
    /// <summary>
    /// Bytes are cast straight to ByteEnum, so values with no named member pass through as they
    /// are.
    /// </summary>
    internal ByteEnum[] ReadEnumBytes(int count) {
        EnsureAvailable(count, 1);
        ByteEnum[] result = new ByteEnum[count];
        for (int i = 0; i < count; i++) {
            result[i] = (ByteEnum)base.ReadByte();
        }
        return result;
    }
}
