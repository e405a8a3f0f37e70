/*
 * Walks a fixed layout in a byte array, moving the inherited position past each field without
 * keeping the values. ReadBody reads two Int64 values, an 8-byte date, one byte and eight more
 * Int64 values, 89 bytes in all. Each helper reads at the current position and then advances it by
 * the field size.
 */
using System;

internal sealed class BinaryBlockReader : BitStreamReader
{
    private readonly byte[] data;

    public BinaryBlockReader(byte[] data, DimensionData jig)
        : base(jig)
    {
        this.data = data;
    }

    public override void ReadBody()
    {
        try
        {
            this.ReadInt64Value();
            this.ReadInt64Value();
            this.ReadDate();
            long index = this.position;
            this.position = index + 1L;
            byte skipped = this.data[index];
            this.ReadInt64Value();
            this.ReadInt64Value();
            this.ReadInt64Value();
            this.ReadInt64Value();
            this.ReadInt64Value();
            this.ReadInt64Value();
            this.ReadInt64Value();
            this.ReadInt64Value();
        }
        catch (Exception ex)
        {
        }
    }

    private long ReadInt32Value()
    {
        int num = ByteConverter.ReadInt32At(this.data, (int)this.position);
        this.position += 4L;
        return num;
    }

    private long ReadInt64Value()
    {
        long num = ByteConverter.ReadInt64At(this.data, (int)this.position);
        this.position += 8L;
        return num;
    }

    private System.DateTime ReadDate()
    {
        long start = this.position;
        try
        {
            long b = this.ReadInt32Value();
            long num = this.ReadInt32Value();
            return BinaryBlockReader.ToDateTime(b, num);
        }
        catch
        {
            // Stepping 8 bytes past the start skips both Int32 halves of the date together, so the
            // fields after it stay aligned even when the date cannot be built.
            this.position = start + 8L;
            return System.DateTime.MinValue;
        }
    }

    /// <summary>
    /// Subtracts 2415019 days from a, treats the rest as an OLE Automation date and adds b
    /// milliseconds. For example, a = 2415020 and b = 1500 give OA day 1.0 plus 1.5 seconds.
    /// </summary>
    private static System.DateTime ToDateTime(long a, long b)
    {
        return System.DateTime.FromOADate((double)a - 2415019.0).AddMilliseconds((double)b);
    }
}
