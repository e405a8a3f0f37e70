/*
 * Collects text as UTF-16 little-endian bytes. It starts in a MemoryStream and moves to a temp
 * file once the buffered data has reached 10,000,000 bytes. WriteString and WriteChars encode at
 * most 5000 characters at a time into one shared scratch buffer and pass each chunk to
 * WriteBuffer, which makes the move before writing. Dispose closes the current stream and deletes
 * the temp file if one was created.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class TempFileStreamWriter : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly TempFileAllocator allocator;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string name;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int capacity;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream stream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string tempPath;
    /// <summary>
    /// Holds 5000 characters at two bytes each, so the chunk limit in both write methods must stay
    /// at half this length.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] buffer = new byte[10000];

    public TempFileStreamWriter(TempFileAllocator allocator, string name, int capacity)
    {
        this.allocator = allocator;
        this.name = name;
        this.capacity = capacity;
        this.stream = (Stream) new MemoryStream();
    }

    public int GetCapacity()
    {
        return this.capacity;
    }

    public Stream GetStream()
    {
        return this.stream;
    }

    public void WriteString(string value)
    {
        // Characters are written low byte first, so 'A' (0x0041) becomes 0x41, 0x00. A
        // 12000-character string goes out as chunks of 5000, 5000 and 2000 characters, which are
        // 10000, 10000 and 4000 bytes. An empty string writes nothing.
        int index1 = 0;
        while (true)
        {
            int num1 = value.Length - index1;
            if (num1 != 0)
            {
                if (num1 > 5000)
                    num1 = 5000;
                for (int index2 = 0; index2 < num1; ++index2)
                {
                    int index3 = index2 * 2;
                    char ch = value[index2 + index1];
                    this.buffer[index3] = (byte) ch;
                    this.buffer[index3 + 1] = (byte) ((int) ch >> 8);
                }
                this.WriteBuffer(num1 * 2);
                index1 += num1;
            }
            else
                break;
        }
    }

    public void WriteChars(char[] chars, int offset, int count)
    {
        // Uses the same encoding and chunking as WriteString, reading count characters starting at
        // offset. A count of 0 writes nothing.
        int index1 = 0;
        while (true)
        {
            int num1 = count - index1;
            if (num1 != 0)
            {
                if (num1 > 5000)
                    num1 = 5000;
                for (int index2 = 0; index2 < num1; ++index2)
                {
                    int index3 = index2 * 2;
                    char ch = chars[index2 + index1 + offset];
                    this.buffer[index3] = (byte) ch;
                    this.buffer[index3 + 1] = (byte) ((int) ch >> 8);
                }
                this.WriteBuffer(num1 * 2);
                index1 += num1;
            }
            else
                break;
        }
    }

    public void Dispose()
    {
        if (this.stream != null)
        {
            this.stream.Dispose();
            // Both fields are set to null after release, so a second call does nothing.
            this.stream = (Stream) null;
        }
        if (this.tempPath == null)
            return;
        // The file stream is disposed above before deletion, because an open stream keeps the file
        // in use.
        File.Delete(this.tempPath);
        this.tempPath = (string) null;
    }

    private void WriteBuffer(int count)
    {
        // The move happens at most once, since tempPath stays set afterward. The check runs before
        // each write, so memory can exceed 10,000,000 bytes by less than one 10000-byte chunk
        // before the move.
        if (this.tempPath == null && this.stream.Length >= 10000000L)
        {
            // The cast holds because, while tempPath is null, the stream is still the initial
            // MemoryStream. The using block disposes it once its contents are copied into the
            // file.
            using (MemoryStream memoryStream = (MemoryStream) this.stream)
            {
                this.tempPath = this.allocator.CreateTempPath(this.name);
                this.stream = (Stream) File.Create(this.tempPath);
                memoryStream.WriteTo(this.stream);
            }
        }
        this.stream.Write(this.buffer, 0, count);
    }
}
