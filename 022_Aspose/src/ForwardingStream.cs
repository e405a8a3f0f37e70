/*
 * Wraps a stream and passes every read, write, seek, flush and length call through to it. With no
 * inner stream, the capability flags report false, Length and Position report -1, setting Position
 * does nothing, and Flush, Read, Seek, SetLength and Write throw NotImplementedException. The
 * inner stream is fixed at construction, and Close reaches it only when izj returns true.
 */
using System;
using System.IO;

/// <summary>
/// Forwarding <see cref="System.IO.Stream"/>.
/// </summary>
/// <remarks>
/// Forwards all method calls to a source stream
/// if its provided. Otherwise throws a <see cref="NotImplementedException"/>.
/// </remarks>
internal sealed partial class ForwardingStream : System.IO.Stream
{
    /// <summary>
    /// Inner stream that receives every forwarded call; it may be null, so every member checks it
    /// before use.
    /// </summary>
    private readonly System.IO.Stream sourceStream;

    private bool ownsSource;

    /// <summary>
    /// Stores the stream as given without checking it, so passing null gives the fallback behavior
    /// of each member.
    /// </summary>
    public ForwardingStream(System.IO.Stream stream)
    {
        this.sourceStream = stream;
    }

    public override bool CanRead
    {
        get
        {
            if (sourceStream == null)
                return false;
            return sourceStream.CanRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            if (sourceStream == null)
                return false;
            return sourceStream.CanSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            if (sourceStream == null)
                return false;
            return sourceStream.CanWrite;
        }
    }

    public override long Length
    {
        get
        {
            // -1 marks that there is no inner stream, where the read and write methods throw
            // instead.
            if (sourceStream == null)
                return -1;
            return sourceStream.Length;
        }
    }

    public override long Position
    {
        get
        {
            if (sourceStream == null)
                return -1;
            else
                return sourceStream.Position;
        }
        set
        {
            // With no inner stream the assignment is dropped, so a later get still returns -1.
            if (sourceStream != null)
                sourceStream.Position = value;
        }
    }

    /// <summary>
    /// Closes the <see cref="sourceStream"/>
    /// if <see cref="izj"/> returns true.
    /// </summary>
    public override void Close()
    {
        //Closes the underlying streams
        if (izj())
        {
            // The null check lets Close run on a wrapper built without an inner stream.
            if (sourceStream != null)
                sourceStream.Close();
        }
    }

    public override void Flush()
    {
        if (sourceStream == null)
            throw new NotImplementedException();
        sourceStream.Flush();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        // Throws rather than returning 0, so a missing stream is not mistaken for end of data.
        if (sourceStream == null)
            throw new NotImplementedException();
        return sourceStream.Read(buffer, offset, count);
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        if (sourceStream == null)
            throw new NotImplementedException();
        return sourceStream.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        if (sourceStream == null)
            throw new NotImplementedException();
        sourceStream.SetLength(value);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (sourceStream == null)
            throw new NotImplementedException();
        sourceStream.Write(buffer, offset, count);
    }
}
