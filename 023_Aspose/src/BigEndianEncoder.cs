/*
 * Copies arrays of numeric primitives into a byte array for BinaryPayloadWriter, with
 * ComponentBits reporting ByteOrder.BigEndian. Each CopyToBuffer overload passes every element to
 * ByteConverter.d with an offset equal to its index times the element width.
 */
using System.Collections.Generic;

internal class BigEndianEncoder : BinaryPayloadWriter
{
    public BigEndianEncoder(ByteBuffer buffer) : base(buffer) { }

    protected internal override ByteOrder ComponentBits() {
        return ByteOrder.BigEndian;
    }

    /// <summary>
    /// The cast to IList&lt;byte&gt; makes the compiler pick the d overload that takes a list,
    /// while the other overloads pass the byte[] directly.
    /// </summary>
    protected override void CopyToBuffer(int[] values, byte[] buffer) {
        // Element i starts at byte i * 4, so three values go to offsets 0, 4 and 8.
        for (int i = 0; i != (values).Length; i++) {
            ByteConverter.d((values)[i], (IList<byte>)buffer, i * 4);
        }
    }

    protected override void CopyToBuffer(uint[] values, byte[] buffer) {
        for (int i = 0; i != (values).Length; i++) {
            ByteConverter.d((values)[i], buffer, i * 4);
        }
    }

    /// <summary>
    /// Offsets step by 2 for 16-bit values, so index 5 starts at byte 10.
    /// </summary>
    protected override void CopyToBuffer(short[] values, byte[] buffer) {
        for (int i = 0; i != (values).Length; i++) {
            ByteConverter.d((values)[i], buffer, i * 2);
        }
    }

    protected override void CopyToBuffer(ushort[] values, byte[] buffer) {
        for (int i = 0; i != (values).Length; i++) {
            ByteConverter.d((values)[i], buffer, i * 2);
        }
    }

    protected override void CopyToBuffer(float[] values, byte[] buffer) {
        for (int i = 0; i != (values).Length; i++) {
            ByteConverter.d((values)[i], buffer, i * 4);
        }
    }

    /// <summary>
    /// Offsets step by 8 for double, long and ulong, so index 2 starts at byte 16.
    /// </summary>
    protected override void CopyToBuffer(double[] values, byte[] buffer) {
        for (int i = 0; i != (values).Length; i++) {
            ByteConverter.d((values)[i], buffer, i * 8);
        }
    }

    protected override void CopyToBuffer(long[] values, byte[] buffer) {
        for (int i = 0; i != (values).Length; i++) {
            ByteConverter.d((values)[i], buffer, i * 8);
        }
    }

    protected override void CopyToBuffer(ulong[] values, byte[] buffer) {
        for (int i = 0; i != (values).Length; i++) {
            ByteConverter.d((values)[i], buffer, i * 8);
        }
    }
}
