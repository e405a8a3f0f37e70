/// <summary>
/// A writable stream backed by unmanaged memory from Marshal.AllocHGlobal, grown in whole chunks of
/// chunkSize bytes. SetLength rounds the requested length up to a multiple of chunkSize and
/// allocates, reallocates or frees the block only when that capacity changes. Write extends the
/// length before copying, so the block always covers the bytes being written. Release and Dispose
/// free the block and reset length and capacity to zero.
/// </summary>
internal sealed class NativeBufferStream : StreamBase
{
    // Increment length in 64 KB chunks.
    private readonly long chunkSize;
    private long allocatedLength; // Currently allocated capacity.

    public NativeBufferStream()
    {
        flgo(0L); // Length: 0 bytes
        allocatedLength = 0;
        flgm(System.IntPtr.Zero);
        // 64 KB chunks
        chunkSize = 64 * 1024;
    }
    /// <summary>
    /// The parameterless constructor runs first, so the 64 KB default is set and then replaced;
    /// zero or negative sizes throw before the replacement.
    /// </summary>
    public NativeBufferStream(long chunkSize) : this()
    {
        if (chunkSize <= 0L)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923755925), ResourceStrings2.GetString(-923755920));
        }
        this.chunkSize = chunkSize;
    }
    public override bool CanWrite
    {
        get
        {
            return true;
        }
    }
    /// <summary>
    /// Frees the block if there is one and zeroes capacity and the flgo value; a second call finds
    /// a zero pointer and skips the free.
    /// </summary>
    public void Release()
    {
        if (this.mjFwbejF1FJHkhzuWAWc7o5() != System.IntPtr.Zero)
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(this.mjFwbejF1FJHkhzuWAWc7o5());
            this.flgm(System.IntPtr.Zero);
        }
        this.allocatedLength = 0;
        this.flgo(0L);
    }
    public override void SetLength(long value)
    {
        if (value < 0L)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923755989), ResourceStrings2.GetString(-923760671));
        }
        // The new length goes to flgo before any allocation happens.
        this.flgo(value);
        // Rounds up to whole chunks, using decimal so the division is not truncated: with
        // 65536-byte chunks, 100000 becomes 131072 and 0 stays 0.
        long capacity = (long)System.Math.Ceiling((decimal)value / (decimal)this.chunkSize) * this.chunkSize;
        // Length changes that keep the same chunk count leave the block untouched.
        if (capacity == this.allocatedLength)
        {
            return;
        }
        if (capacity == 0L)
        {
            this.Release();
            return;
        }
        this.allocatedLength = capacity;
        // The first allocation uses AllocHGlobal; later size changes use ReAllocHGlobal on the
        // existing pointer.
        if (this.mjFwbejF1FJHkhzuWAWc7o5() == System.IntPtr.Zero)
        {
            this.flgm(System.Runtime.InteropServices.Marshal.AllocHGlobal(new System.IntPtr(capacity)));
            return;
        }
        this.flgm(System.Runtime.InteropServices.Marshal.ReAllocHGlobal(this.mjFwbejF1FJHkhzuWAWc7o5(), new System.IntPtr(capacity)));
    }
    public override void Write(byte[] buffer, int offset, int count)
    {
        this.flgp(buffer, offset, count);
        if (count == 0)
        {
            return;
        }
        // Growing first makes the block cover Position + count before the copy.
        if (this.Position + count > this.Length)
        {
            this.SetLength(this.Position + count);
        }
        // Bytes land at the block's base address plus Position.
        System.Runtime.InteropServices.Marshal.Copy(buffer, offset, new System.IntPtr((long)this.mjFwbejF1FJHkhzuWAWc7o5() + this.Position), count);
        this.Position += count;
    }
    protected override void Dispose(bool disposing)
    {
        // Unmanaged memory is released whatever the value of disposing.
        this.Release();
        base.Dispose(disposing);
    }
}
