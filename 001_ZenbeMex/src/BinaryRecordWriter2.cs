/// <summary>
/// Writes fixed-layout binary records through a BinaryWriter, so every number comes out
/// little-endian. Composite values such as points, rectangles and matrices are split into their
/// fields in a fixed order, and a reader must read them back in that same order. Float arrays carry
/// an int count before their elements.
/// </summary>
internal sealed class BinaryRecordWriter2 {
    private readonly System.IO.BinaryWriter writer;
    public BinaryRecordWriter2(System.IO.BinaryWriter writer) {
        this.writer = writer;
    }
    public void Write(int value) {
        writer.Write(value);
    }
    public void Write(uint value) {
        writer.Write(value);
    }
    public void Write(short value) {
        writer.Write(value);
    }
    public void Write(ushort value) {
        writer.Write(value);
    }
    public void Write(float value) {
        writer.Write(value);
    }
    public void Write(float[] values) {
        Write(values.Length);
        foreach (float value in values) {
            Write(value);
        }
    }
    public void Write(byte value) {
        writer.Write(value);
    }
    public void Write(System.Drawing.PointF point) {
        Write(point.X);
        Write(point.Y);
    }
    public void Write(System.Drawing.RectangleF rect) {
        Write(rect.X);
        Write(rect.Y);
        Write(rect.Width);
        Write(rect.Height);
    }
    /// <summary>
    /// Each field is cast to short, so values outside the 16-bit range don't survive a round trip,
    /// unlike the float fields the RectangleF overload writes.
    /// </summary>
    public void Write(System.Drawing.Rectangle rect) {
        Write((short)rect.X);
        Write((short)rect.Y);
        Write((short)rect.Width);
        Write((short)rect.Height);
    }
    public void WriteHeader() {
        writer.Write(3686797314u);
    }
    public void Write(ColorValue color) {
        writer.Write(color.ToArgb());
    }
    public void Write(AffineMatrix matrix) {
        Write(matrix.GetM11());
        Write(matrix.GetM12());
        Write(matrix.GetM21());
        Write(matrix.GetM22());
        Write(matrix.GetOffsetX());
        Write(matrix.GetOffsetY());
    }
    /// <summary>
    /// Raw bytes with no length prefix, unlike the float array overload.
    /// </summary>
    public void Write(byte[] data) {
        writer.Write(data);
    }
    public void Write(byte[] data, int offset, int count) {
        writer.Write(data, offset, count);
    }
    /// <summary>
    /// Writes zero bytes up to the next multiple of four, e.g. length 5 writes 3 bytes and length 8
    /// writes none.
    /// </summary>
    public void WritePadding(int length) {
        int padding = length % 4 == 0 ? 0 : 4 - length % 4;
        for (int i = 0; i < padding; i++) {
            Write((byte)0);
        }
    }
}
