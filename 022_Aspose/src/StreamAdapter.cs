/*
 * Wraps another stream and forwards reads, writes, seeks, flushes, length changes and position
 * changes to it. A null inner stream is tolerated by the properties: the capability flags report
 * false, Length and Position report -1, and setting Position does nothing. The operations, by
 * contrast, throw NotImplementedException. Close closes the inner stream only when the close flag
 * has been set. Because the flag starts false, the inner stream stays open by default.
 */
using System.IO;

internal sealed class StreamAdapter : Stream
{
    private readonly Stream stream;
    /// <summary>
    /// Defaults to false; only SetCloseBaseStream changes it.
    /// </summary>
    private bool disposeStream;
    
    public StreamAdapter(Stream stream)
    {
        this.stream = stream;
    }

    public bool GetCloseBaseStream()
    {
        return this.disposeStream;
    }

    public void SetCloseBaseStream(bool aValue)
    {
        this.disposeStream = aValue;
    }

    public override bool CanRead
    {
        get
        {
            if (stream == null)
            {
                return false;
            }

            return stream.CanRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            if (stream == null)
            {
                return false;
            }

            return stream.CanSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            if (stream == null)
            {
                return false;
            }

            return stream.CanWrite;
        }
    }

    public override long Length
    {
        get
        {
            if (stream == null)
            {
                // With no inner stream, -1 stands in for a length that cannot be reported.
                return -1;
            }

            return stream.Length;
        }
    }

    public override long Position
    {
        get
        {
            if (stream == null)
            {
                return -1;
            }

            return stream.Position;
        }
        set
        {
            // With no inner stream, the assignment is silently ignored rather than throwing.
            if (stream != null)
            {
                stream.Position = value;
            }
        }
    }

    /// <summary>
    /// Stream.Dispose calls Close, so disposing the adapter also leaves the inner stream open
    /// unless SetCloseBaseStream(true) was called.
    /// </summary>
    public override void Close()
    {
        if (this.GetCloseBaseStream())
        {
            if (stream != null)
            {
                stream.Close();
            }
        }
    }

    public override void Flush()
    {
        if (stream == null)
        {
            throw new System.NotImplementedException();
        }

        stream.Flush();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (stream == null)
        {
            throw new System.NotImplementedException();
        }

        return stream.Read(buffer, offset, count);
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        if (stream == null)
        {
            throw new System.NotImplementedException();
        }

        return stream.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        if (stream == null)
        {
            throw new System.NotImplementedException();
        }

        stream.SetLength(value);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (stream == null)
        {
            throw new System.NotImplementedException();
        }

        stream.Write(buffer, offset, count);
    }
}
