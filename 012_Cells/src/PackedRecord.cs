/*
 * Reads fields from the byte buffer agjz. Bytes 4-5 and 6-7 hold two big-endian 16-bit lengths,
 * the first run starts at offset 8, and the second run follows it directly. ReadSecondString and
 * ReadBlob read the same second run, as UTF-8 text or as a new byte copy.
 */
using System;
using System.Text;

internal sealed class PackedRecord : ByteEncodingBase
{
    public bool IsFlagged() {
        return this.agjz[0] == 128;
    }

    public string ReadFirstString() {
        int count = ((int)this.agjz[4] << 8) + (int)this.agjz[5];
        return Encoding.UTF8.GetString(this.agjz, 8, count);
    }

    public string ReadSecondString() {
        int num = ((int)this.agjz[4] << 8) + (int)this.agjz[5];
        int num2 = ((int)this.agjz[6] << 8) + (int)this.agjz[7];
        // If the first length is 3, the second run starts at offset 11.
        int num3 = 8 + num;
        return Encoding.UTF8.GetString(this.agjz, num3, num2);
    }

    public byte[] ReadBlob() {
        int num = ((int)this.agjz[4] << 8) + (int)this.agjz[5];
        int num2 = ((int)this.agjz[6] << 8) + (int)this.agjz[7];
        int sourceIndex = 8 + num;
        byte[] array = new byte[num2];
        Array.Copy(this.agjz, sourceIndex, array, 0, num2);
        return array;
    }
}
