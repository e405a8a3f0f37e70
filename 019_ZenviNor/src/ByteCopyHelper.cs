/*
 * Packs bytes from a caller's array into one fixed-size row of an IImageData. The requested span
 * is clipped to the array and to the row size, zero-padded, and installed both as the image's
 * pending encoded row and as its current data.
 */
using System;
using System.Text;
using ZenviNor.FileFormats.CgmCalibrator;

internal sealed class ByteCopyHelper {
    public static int CopyToBuffer(IImageData c, byte[] b, int count, BinaryWriterBase cryptoInfo) {
        return ByteCopyHelper.CopyToBuffer(c, b, 0, count, cryptoInfo);
    }

    public static int CopyToBuffer(IImageData c, byte[] b, int startIndex, int count, BinaryWriterBase cryptoInfo) {
        if (startIndex > b.Length) {
            throw new ArgumentException(ResourceStrings2.GetString(-922788777));
        }
        // Count is clipped first to the bytes left in b and then to the row size. For example,
        // with 10 bytes, startIndex 6, count 8 and row size 3, count becomes 4 and then 3.
        if (startIndex + count > b.Length) {
            count = b.Length - startIndex;
        }
        int rowSize = c.GetRowSize();
        if (count > rowSize) {
            count = rowSize;
        }
        byte[] row = new byte[rowSize];
        ArrayHelpers3.Fill(row, 0, row.Length, (byte)0);
        Array.Copy(b, startIndex, row, 0, count);
        // The pending row gets its own copy, so it does not share the array passed to SetData.
        byte[] rowCopy = new byte[row.Length];
        Array.Copy(row, rowCopy, row.Length);
        c.SetPendingRow(new RowEncoder.EncodedRow(c, rowCopy));
        c.SetData(row);
        c.SetSamples(count);
        // Returns the full row size rather than the bytes copied, so short input still takes a
        // whole zero-padded row.
        return rowSize;
    }
}
