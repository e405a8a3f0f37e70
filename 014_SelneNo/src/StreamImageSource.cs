/*
 * Wraps a stream as a decoder state. Position, seeking, single-byte reads and ASCII name reads go
 * to nextState when one is set and to the stream otherwise. For serialization, ImageData copies
 * the whole stream out. On restore it writes the bytes to a temporary stream, which is then
 * swapped for a recoverable, reference-counted stream.
 */
using System;

using System.IO;

using System.Text;

[Configuration(FormatKind.Serializable)]
internal sealed class StreamImageSource : DecoderStateBase
{
    public Stream BaseStream;

    private long streamLength;

    [DefaultConstructor]
    private protected StreamImageSource()
    {
    }

    public StreamImageSource(Stream stream)
    {
        this.BaseStream = stream;
        // Length is read once here, so Stream.Length throwing NotSupportedException on a
        // non-seekable stream makes construction fail.
        streamLength = BaseStream.Length;
    }
    
    [Serialized]
    private protected byte[] ImageData
    {
        get
        {
            if (this.BaseStream == null)
                return null;
            else
            {
                // The whole stream is copied out for serialization, and the caller's position is
                // put back afterwards. Streams over int.MaxValue bytes do not fit the array.
                byte[] buffer = new byte[this.BaseStream.Length];
                long originalPosition = this.BaseStream.Position;
                this.BaseStream.Position = 0;
                StreamHelpers2.ReadFully(this.BaseStream, buffer, 0, buffer.Length);
                this.BaseStream.Position = originalPosition;
                return buffer;
            }
        }
        set
        {
            if (null != value)
            {
                // After Write, the temporary stream sits at its end. It is then replaced by a
                // recoverable wrapper: an existing one is reused with an extra reference, or one
                // is acquired from the shared cache.
                BaseStream = new TempFileStream();
                BaseStream.Write(value, 0, value.Length);
                if (this.BaseStream != null)
                {
                    RecoverableStream newSource = null;
                    if (RecoverableStream.TryFindRecoverable(this.BaseStream, out newSource))
                        newSource.AddReference();
                    else
                        newSource = ImageStreamCache.GetInstance().Acquire(this.BaseStream);
                    this.BaseStream = newSource;
                    streamLength = this.BaseStream.Length;
                }
            }
        }
    }
    
    public override bool IsComplete()
    {
        return this.BaseStream != null;
    }
    
    public override int Reposition(long offset, long origin)
    {
        var reader = this.nextState;
        if (reader != null)
            return reader.Reposition(offset, origin);
        // The origin value is cast straight to SeekOrigin, so 0, 1 and 2 mean begin, current and
        // end. The new position is truncated to int.
        return (int)BaseStream.Seek(offset, (SeekOrigin)(int)origin);
    }
    
    public override long GetPosition()
    {
        var reader = this.nextState;
        if (reader != null)
            return reader.GetPosition();
        return BaseStream.Position;
    }
    
    public override ulong GetChecksum()
    {
        // The stream length alone serves as the checksum.
        return (ulong)BaseStream.Length;
    }
    
    public override int GetStatus()
    {
        var reader = this.nextState;
        if (reader != null)
            return reader.GetStatus();
        // ReadByte returns the next byte, or -1 at the end of the stream.
        return BaseStream.ReadByte();
    }
    
    public override string ReadName(ref string resultValue, int count, Stream stream)
    {
        if (this.nextState != null)
            return this.nextState.ReadName(ref resultValue, count, stream);
        var encoding = Encoding.ASCII;
        // The buffer is sized by the encoding's maximum byte count (count + 1 for ASCII), but
        // only count bytes are consumed and decoded.
        byte[] buffer = new byte[encoding.GetMaxByteCount(count)];
        BaseStream.Read(buffer, 0, count);
        resultValue = encoding.GetString(buffer, 0, count);
        return resultValue;
    }
    
    public override bool HasMore()
    {
        if (nextState != null)
        {
            return nextState.HasMore();
        }
        else
        {
            // Returns true once the position has reached the length, that is, when nothing is left
            // to read.
            return BaseStream.Position == BaseStream.Length;
        }
    }
}
