using System;
using System.IO;

/// <summary>
/// Represents the stream with content, written to file if size is larger than
/// value of a constructor's parameter or in memory otherwise.
/// </summary>
internal sealed class MemoryOrFileStream : Stream
{
    private readonly long memoryThreshold;
    private readonly string tempPath;

    private Stream stream;
    private bool isDisposed;
    /// <summary>
    /// Data stays here until a write would pass memoryThreshold; after that this field is null and
    /// the temp file takes over.
    /// </summary>
    private MemoryStream memory = new MemoryStream(32768);

    /// <summary>
    /// Initializes a new instance of the <see cref="MemoryOrFileStream"/> class.
    /// </summary>
    /// <param name="memoryThreshold">Defines max bytes count stored in memory.</param>
    /// <param name="tempPath">Temp directory path.</param>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Thrown if <paramref name="memoryThreshold"/> is zero or negative.
    /// </exception>
    public MemoryOrFileStream(int memoryThreshold, string tempPath = null)
    {
        if (memoryThreshold <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(memoryThreshold), "Must be a positive number.");
        }

        this.memoryThreshold = memoryThreshold;
        // The random file name is fixed at construction, but the file is created only when data
        // first spills over.
        this.tempPath = Path.Combine(tempPath ?? Path.GetTempPath(), Path.GetRandomFileName());
    }

    /// <inheritdoc />
    public override bool CanRead => CurrentStream.CanRead;

    /// <inheritdoc />
    public override bool CanSeek => CurrentStream.CanSeek;

    /// <inheritdoc />
    public override bool CanWrite => CurrentStream.CanWrite;

    /// <inheritdoc />
    public override long Length => CurrentStream.Length;

    /// <inheritdoc />
    public override long Position
    {
        get => CurrentStream.Position;
        set => CurrentStream.Position = value;
    }

    /// <summary>
    /// The memory buffer has priority while it exists, so every call goes to exactly one backing
    /// stream.
    /// </summary>
    private Stream CurrentStream => (Stream)memory ?? stream;

    /// <inheritdoc />
    public override void Flush()
    {
        CurrentStream.Flush();
    }

    /// <inheritdoc />
    public override int ReadByte()
    {
        return CurrentStream.ReadByte();
    }

    /// <inheritdoc />
    public override int Read(byte[] buffer, int offset, int count)
    {
        return CurrentStream.Read(buffer, offset, count);
    }

    /// <inheritdoc />
    public override long Seek(long offset, SeekOrigin origin)
    {
        return CurrentStream.Seek(offset, origin);
    }

    /// <inheritdoc />
    public override void SetLength(long value)
    {
        // Growing the length past the threshold moves the data to the file before the new length
        // is applied.
        EnsureDataCanBeWritten(value);
        CurrentStream.SetLength(value);
    }

    /// <inheritdoc />
    public override void Write(byte[] buffer, int offset, int count)
    {
        // The check uses the end position of this write. With a threshold of 100 and position 90,
        // writing 10 bytes stays in memory, while writing 11 moves everything to the file first.
        EnsureDataCanBeWritten(CurrentStream.Position + count);

        CurrentStream.Write(buffer, offset, count);
    }

    /// <summary>
    /// Writes the whole content to the destination stream.
    /// </summary>
    /// <param name="destination">The destination stream.</param>
    public void WriteTo(Stream destination)
    {
        var currentMemory = memory;
        if (currentMemory != null)
        {
            // MemoryStream.WriteTo writes the whole buffer regardless of Position.
            currentMemory.WriteTo(destination);
        }
        else
        {
            Helper.CopyStream(CurrentStream, destination);
        }
    }

    /// <summary>
    /// Stream.CopyTo copies from the current position to the end, unlike WriteTo, which writes the
    /// whole buffer.
    /// </summary>
    public override void CopyTo(Stream destination, int bufferSize)
    {
        CurrentStream.CopyTo(destination, bufferSize);
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        if (isDisposed)
        {
            return;
        }

        // Only the active stream is disposed; the memory buffer was already disposed when the data
        // spilled over, and the temp file is deleted on close.
        CurrentStream.Dispose();

        isDisposed = true;

        base.Dispose(disposing);
    }

    private void EnsureDataCanBeWritten(long length)
    {
        // The switch is one-way: once the file exists, later writes, seeks or shrinking never
        // return the data to memory.
        if (stream != null || length <= memoryThreshold)
        {
            return;
        }

        stream = new FileStream(
            tempPath,
            FileMode.Create,
            FileAccess.ReadWrite,
            FileShare.None,
            4096,
            FileOptions.DeleteOnClose);

        MemoryStream currentMemory = memory;
        long position = currentMemory.Position;

        // The old position is restored on the file so that the pending write continues at the same
        // offset.
        currentMemory.Position = 0;
        currentMemory.WriteTo(stream);
        stream.Position = position;

        currentMemory.Dispose();
        memory = null;
    }
}
