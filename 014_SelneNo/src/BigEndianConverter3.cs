/*
 * Reads big-endian numbers from byte arrays and moves bytes through a buffered stream state. The
 * ReadBigEndian methods copy bytes into a scratch array in reverse order and convert them with
 * BitConverter, which gives the big-endian value on a little-endian host. ReadIntoBuffer serves a
 * request first from bytes still held in the BufferedStreamState, then refills through
 * ReadRemaining. Along the way it keeps the position, remaining count and total-read counters in
 * step. Reaching the end of the stream sets a state flag, and a read that copies nothing returns
 * EndOfStream.
 */
using System;

internal sealed class BigEndianConverter3
{
    /// <summary>
    /// Returned when a read reaches end of stream with nothing copied. It is also the value
    /// compared against ulq's result to detect the end.
    /// </summary>
    private const uint EndOfStream = 4294967294u;

    //methods
    public BigEndianConverter3()
    {
    }

    /// <summary>
    /// Reads size bytes (at most 4, or the convArray write throws) from offset, and data[offset]
    /// becomes the most significant byte. Example: size 2 over 0x12 0x34 fills convArray[1]=0x12
    /// and convArray[0]=0x34, giving 0x1234. The result is stored in value and also returned.
    /// </summary>
    public static uint ReadBigEndianUInt32(byte[] data, uint offset, ref uint value, uint size)
    {
        byte[] convArray = new byte[4];

        while(size-- != 0)
            convArray[size] = data[offset++];

        value = BitConverter.ToUInt32(convArray, 0);
        return value;
    }

    /// <summary>
    /// Same reversal over a fixed 4 bytes, read as an IEEE single.
    /// </summary>
    public static float ReadBigEndianSingle(byte[] data, uint offset, ref float value)
    {
        int size = 4;
        byte[] convArray = new byte[size];

        while (size-- != 0)
            convArray[size] =  data[offset++];

        value = BitConverter.ToSingle(convArray, 0);
        return value;
    }

    /// <summary>
    /// Same reversal over 8 bytes, read as a double.
    /// </summary>
    public static double ReadBigEndianDouble(byte[] data, uint offset, ref double value)
    {
        int size = 8;
        byte[] convArray = new byte[size];

        while(size-- != 0)
            convArray[size] = data[offset++];

        value = BitConverter.ToDouble(convArray, 0);
        return value;
    }

    /// <summary>
    /// Throws ArgumentNullException for a null image state or stream state; otherwise returns true.
    /// </summary>
    public static bool ValidateArgs(ImageState data, BufferedStreamState streamInfo)
    {
        if ( data == null)
            throw new ArgumentNullException(StringTable.GetString(1522706630)); 

        if ( streamInfo == null)
            throw new ArgumentNullException(StringTable.GetString(1522706635)); 

        return true;
    }

    /// <summary>
    /// Returns stream length minus bytes read. A negative read total, or a total past the length,
    /// throws. A zero stream length returns 0.
    /// </summary>
    public static long GetRemainingLength(BufferedStreamState cio)
    {
        if (cio.GetTotalRead() < 0)
            throw new SelneNo.FileFormats.Jpeg2000.Jpeg2000CustomException(StringTable.GetString(1522706620));
        if (cio.GetStreamLength() < (ulong)cio.GetTotalRead())
            throw new SelneNo.FileFormats.Jpeg2000.Jpeg2000CustomException(StringTable.GetString(1522706564));
        if (cio.GetStreamLength() <= 0)
            return 0;

        return (long)cio.GetStreamLength() - cio.GetTotalRead();
    }

    /// <summary>
    /// Copies size bytes into b starting at index c, and c moves forward past everything copied.
    /// Returns the count delivered, or EndOfStream only when the stream ended with nothing copied.
    /// </summary>
    public static uint ReadIntoBuffer(BufferedStreamState cio, byte[] b, ref uint c, uint size)
    {
        uint ret = 0;
        uint numbytes;

        // first read data from buffer, and at times from stream
        if (cio.GetBufferRemaining() >= size) {
            Array.Copy(cio.GetScratchBuffer(), (int)cio.GetPosition(), b, (int)c, (int)size);
            cio.SetPosition(cio.GetPosition() + size);
            cio.SetBufferRemaining(cio.GetBufferRemaining() - size);
            ret += size;
            cio.SetTotalRead(cio.GetTotalRead() + size);

            return ret;
        }

        // the stream has already reached its end, so only the buffer contents are returned
        if ( (cio.GetState() & mls.EOS) == mls.EOS)  {
            ret += cio.GetBufferRemaining();
            Array.Copy(cio.GetScratchBuffer(), (int)cio.GetPosition(), b, (int)c, (int)cio.GetBufferRemaining());
            cio.SetPosition(cio.GetPosition() + cio.GetBufferRemaining());
            cio.SetTotalRead(cio.GetTotalRead() + cio.GetBufferRemaining());
            cio.SetBufferRemaining(0);
            // An empty result is reported as EndOfStream so callers can tell it apart from a short
            // read.
            return ret > 0 ? ret : EndOfStream;
        }

        // read the buffer contents out and empty the buffer
        if (cio.GetBufferRemaining() > 0) {
            ret += cio.GetBufferRemaining();
            Array.Copy(cio.GetScratchBuffer(), (int)cio.GetPosition(), b, (int)c, (int)cio.GetBufferRemaining());
            // The scratch view returns to the raw buffer at its mark, and c and size move past the
            // copied bytes so the refill continues the same request.
            cio.SetScratchBuffer(cio.GetRawBuffer());
            cio.SetPosition((ulong)cio.GetMarkPosition());
            c += cio.GetBufferRemaining();
            size -= cio.GetBufferRemaining();
            cio.SetTotalRead(cio.GetTotalRead() + cio.GetBufferRemaining());
            cio.SetBufferRemaining(0);
        } else {
            cio.SetScratchBuffer(cio.GetRawBuffer());
            cio.SetPosition((ulong)cio.GetMarkPosition());
        }

        // ReadRemaining signals completion by returning true with numbytes set; otherwise it is
        // called again.
        do
        {
        } while (!ReadRemaining(cio, b, ref c, ref size, ref ret, out numbytes));

        return numbytes;
    }

    /// <summary>
    /// Refills from the stream until the request is met or the stream ends. A request smaller than
    /// GetStatus() reads a full GetStatus()-sized block into a new raw buffer and keeps the surplus
    /// buffered. A larger request asks ulq for exactly the missing size and copies it straight out,
    /// leaving nothing buffered.
    /// </summary>
    private static bool ReadRemaining(BufferedStreamState cio, byte[] b, ref uint c, ref uint size, ref uint ret, out uint numbytes)
    {
        numbytes = 0;
        byte[] buffer;
        do
        {
            // here we know that there's MORE data to read than the internal buffer contains
            if (size < cio.GetStatus())
            {
                // here we know buffer length is large enough to 
                // hold the rest
                cio.SetBufferRemaining((uint)cio.ulq(out buffer, cio.GetStatus()));
                cio.SetRawBuffer(buffer);
                cio.SetScratchBuffer(buffer);
                cio.SetMarkPosition(0);
                cio.SetPosition(0);

                // End of stream sets the EOS flag and ends the request with whatever was already
                // copied.
                if (cio.GetBufferRemaining() == EndOfStream)
                {
                    cio.SetBufferRemaining(0);
                    cio.SetState(cio.GetState() | mls.EOS);

                    numbytes = ret > 0 ? ret : EndOfStream;

                    return true;
                }

                // The block is shorter than what is still needed: copy all of it, advance c, and
                // loop to read again.
                if (cio.GetBufferRemaining() < size)
                {
                    ret += cio.GetBufferRemaining();
                    Array.Copy(cio.GetScratchBuffer(), (int)cio.GetPosition(), b, (int)c, (int)cio.GetBufferRemaining());
                    cio.SetScratchBuffer(cio.GetRawBuffer());
                    cio.SetPosition((ulong)cio.GetMarkPosition());
                    c += cio.GetBufferRemaining();
                    size -= cio.GetBufferRemaining();
                    cio.SetTotalRead(cio.GetTotalRead() + cio.GetBufferRemaining());
                    cio.SetBufferRemaining(0);
                }
                else
                {
                    // The block holds enough: copy only size bytes and leave the rest buffered for
                    // the next call.
                    ret += size;
                    Array.Copy(cio.GetScratchBuffer(), (int)cio.GetPosition(), b, (int)c, (int)size);
                    cio.SetPosition(cio.GetPosition() + size);
                    cio.SetBufferRemaining(cio.GetBufferRemaining() - size);
                    cio.SetTotalRead(cio.GetTotalRead() + size);

                    numbytes = ret;
                    return true;
                }
            }
            else
            {
                // though requested bytes are in stream, the stream
                // only provides partial buffer, so you will repeat
                // reading, until the byte requirement is fulfilled
                cio.SetBufferRemaining((uint)cio.ulq(out buffer, size));

                if (cio.GetBufferRemaining() == EndOfStream)
                {
                    cio.SetBufferRemaining(0);
                    cio.SetState(cio.GetState() | mls.EOS);
                    numbytes = ret > 0 ? ret : EndOfStream;
                    return true;
                }

                // Bytes are copied from the freshly read buffer, not from the scratch buffer.
                Array.Copy(buffer, 0, b, (int)c, (int)cio.GetBufferRemaining());

                if (cio.GetBufferRemaining() < size)
                {
                    ret += cio.GetBufferRemaining();
                    cio.SetScratchBuffer(cio.GetRawBuffer());
                    cio.SetPosition((ulong)cio.GetMarkPosition());
                    c += cio.GetBufferRemaining();
                    size -= cio.GetBufferRemaining();
                    cio.SetTotalRead(cio.GetTotalRead() + cio.GetBufferRemaining());
                    cio.SetBufferRemaining(0);
                }
                else
                {
                    // Here the read covered the rest of the request; it is counted in full and the
                    // buffer is left empty.
                    ret += cio.GetBufferRemaining();
                    cio.SetTotalRead(cio.GetTotalRead() + cio.GetBufferRemaining());
                    cio.SetScratchBuffer(cio.GetRawBuffer());
                    cio.SetPosition((ulong)cio.GetMarkPosition());
                    cio.SetBufferRemaining(0);

                    numbytes = ret;
                    return true;
                }
            }
        } while (size != 0);
        return false;
    }
}
