using System.Runtime.InteropServices;

/// <summary>
/// Represents a stream kept in unmanaged memory on the hGlobal heap.
/// </summary>
internal sealed class HGlobalMemoryStream : NativeMemoryStreamBase
{
    /// <summary>
    /// The stream's block size.
    /// </summary>
    private readonly long blockSize;

    /// <summary>
    /// The buffer size.
    /// </summary>
    private long bufferSize;

    /// <summary>
    /// Initializes a new instance of the <see cref="HGlobalMemoryStream" /> class.
    /// </summary>
    public HGlobalMemoryStream()
    {
        this.SetLengthValue(0L);
        this.bufferSize = 0L;
        this.SetPointer(System.IntPtr.Zero);
        // The default block size is the stride of the default bitmap info.
        this.blockSize = NativeBitmapInfo.Default.Stride;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="HGlobalMemoryStream" /> class.
    /// </summary>
    /// <param name="blockSize">Size of the block.</param>
    public HGlobalMemoryStream(long blockSize)
        : this()
    {
        if (blockSize <= 0L)
        {
            // A block size of zero or less is rejected because SetLength divides by it.
            throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109689841), StringTable.DecodeString(2109689852));
        }

        this.blockSize = blockSize;
    }

    /// <summary>
    /// Gets a value indicating whether the current stream supports writing.
    /// </summary>
    public override bool CanWrite
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Release pointer memory.
    /// </summary>
    public void FreeBuffer()
    {
        if (this.GetPointer() != System.IntPtr.Zero)
        {
            // The pointer is cleared after it is freed so that a second call does not free it
            // twice.
            Marshal.FreeHGlobal(this.GetPointer());
            this.SetPointer(System.IntPtr.Zero);
        }

        bufferSize = 0L;
        this.SetLengthValue(0L);
    }

    /// <summary>
    /// Allocates a block of unmanaged memory on the hGlobal heap.
    /// </summary>
    /// <param name="length">The requested number of contiguous bytes of memory.</param>
    public override void SetLength(long length)
    {
        if (length < 0L)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109689649), StringTable.DecodeString(2109699112));
        }

        this.SetLengthValue(length);
        // The buffer grows in whole blocks; for example a length of 10 with a 4-byte block gives a
        // 12-byte buffer.
        var size = (long)System.Math.Ceiling((decimal)length / (decimal)this.blockSize) * this.blockSize;
        if (size == this.bufferSize)
        {
            // The logical length is stored even when the block-rounded size does not change, and
            // then nothing is reallocated.
            return;
        }

        if (size == 0L)
        {
            // A length of zero frees the unmanaged buffer instead of reallocating it to zero
            // bytes.
            this.FreeBuffer();
            return;
        }

        this.bufferSize = size;
        if (this.GetPointer() == System.IntPtr.Zero)
        {
            this.SetPointer(Marshal.AllocHGlobal(new System.IntPtr(size)));
        }
        else
        {
            // ReAllocHGlobal may move the block, so the returned pointer replaces the old one.
            this.SetPointer(Marshal.ReAllocHGlobal(this.GetPointer(), new System.IntPtr(size)));
        }
    }

    /// <summary>
    /// Writes the specified data to this stream.
    /// </summary>
    /// <param name="buffer">The buffer with data to be written to this stream.</param>
    /// <param name="offset">A position in buffer the data should be start reading from.</param>
    /// <param name="count">The number of bytes to be written.</param>
    public override void Write(byte[] buffer, int offset, int count)
    {
        this.ValidateWriteArguments(buffer, offset, count);
        if (count == 0)
        {
            return;
        }

        if (this.Position + count > this.Length)
        {
            // The stream is grown before copying so that the target range lies inside the
            // allocated buffer.
            this.SetLength(this.Position + count);
        }

        Marshal.Copy(buffer, offset, new System.IntPtr(this.GetPointer().ToInt64() + this.Position), count);
        this.Position += count;
    }

    /// <summary>
    /// Releases the unmanaged memory and performs other cleanup operations.
    /// </summary>
    /// <param name="disposing">Indicates of called from Dispose of finalizer.</param>
    protected override void Dispose(bool disposing)
    {
        // The unmanaged buffer is freed on both the dispose path and the finalizer path.
        this.FreeBuffer();
        base.Dispose(disposing);
    }
}
