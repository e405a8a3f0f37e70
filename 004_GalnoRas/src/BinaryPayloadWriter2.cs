/*
 * Wraps a BinaryWriter to lay out a binary payload. Primitive values pass straight through, while
 * composite values are flattened into fixed field orders: a rectangle as X, Y, Width, Height (16
 * bytes) and a transform as M11, M12, M21, M22, OffsetX, OffsetY (24 bytes).
 */
using System.IO;

using System.Drawing;

internal sealed class BinaryPayloadWriter2 {
    private readonly BinaryWriter writer;

    public BinaryPayloadWriter2(BinaryWriter writer) {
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
    /// <summary>
    /// Writes an int count before the values, so three floats take 4 + 3 × 4 = 16 bytes.
    /// </summary>
    public void WriteFloats(float[] values) {
    Write(values.Length);
    foreach (float value in values) {
        Write(value);
    }
}
    public void Write(byte value) {
    writer.Write(value);
}
    public void WritePoint(PointF point) {
    Write(point.X);
    Write(point.Y);
}
    public void WriteRectangle(RectangleF rectangle) {
    Write(rectangle.X);
    Write(rectangle.Y);
    Write(rectangle.Width);
    Write(rectangle.Height);
}
    public void WriteSignature() {
    writer.Write(3686797314u);
}
    public void WriteTag(ArgbColor3 color) {
    writer.Write(color.ToArgb());
}
    public void WriteTransform(TransformMatrix matrix) {
    Write(matrix.GetM11());
    Write(matrix.GetM12());
    Write(matrix.GetM21());
    Write(matrix.GetM22());
    Write(matrix.GetOffsetX());
    Write(matrix.GetOffsetY());
}
    public void WriteBytes(byte[] buffer) {
    writer.Write(buffer);
}
    public void WriteBytes(byte[] buffer, int index, int count) {
    writer.Write(buffer, index, count);
}
    /// <summary>
    /// Pads the length up to the next multiple of 4 with zero bytes: length 5 gets 3 bytes, and
    /// length 8 gets none.
    /// </summary>
    public void WriteAlignmentPadding(int length) {
    for (int padding = length % 4 == 0 ? 0 : 4 - length % 4, i = 0; i < padding; i++) {
        Write((byte) 0);
    }
}
}
