/*
 * Reads bytes from a stream through a byte queue that supports pushing data back, and decodes
 * integers, floats and strings from them. Every typed reader goes through ReadByteArray, which
 * serves the queue first and tops it up through ReadFromStream. ReadFromStream reads raw bytes
 * while the count is zero. Otherwise it routes reads through a decompressor that it creates on
 * first use, choosing the type by the count value. position tracks the logical offset and
 * bufferPosition the offset of the queue's front, and both methods that change the queue leave the
 * two equal.
 */
using ZenviNor.CadExceptions;
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class BufferedStreamReader : DecompressionOwner, IStreamReader2
{
    private DwfHandlerBase decompressor;
    private System.IO.Stream stream;
    private int position;
    private int bufferPosition;
    /// <summary>
    /// Selects the read mode in ReadFromStream: zero reads the stream directly, dwfStreamCount
    /// picks DwfStreamReader, and any other value picks WhipDecompressor. A short read resets it to
    /// zero.
    /// </summary>
    private int count;
    private readonly int dwfStreamCount = 17;
    /// <summary>
    /// Holds bytes already read or pushed back, front first; ReadByteArray consumes these before
    /// touching the stream.
    /// </summary>
    private Queue<byte> buffer = new Queue<byte>();

    internal BufferedStreamReader(System.IO.Stream stream)
    {
        this.stream = stream;
        this.SetCount(0);
        this.position = 0;
    }

    public int GetCount()
    {
        return this.count;
    }

    public void SetCount(int value)
    {
        this.count = value;
    }

    public void Clear()
    {
        this.SetCount(0);
        // If decompressor is null when ReadBlock returns, ReadFromStream rereads the block
        // straight from the stream. With a zero count, a null decompressor also means the next
        // read skips the closing-marker check.
        this.decompressor = null;
    }

    public void WriteByteArray(byte[] data)
    {
        if (data == null)
        {
            return;
        }

        if (data.Length == 0)
        {
            return;
        }

        // Pushes data back in front of the queued bytes so the next read returns it first. For
        // example, a queue of [c] and data [a, b] becomes [a, b, c], and position drops by 2.
        var existing = this.buffer.ToArray();
        byte[] combined = new byte[data.Length + existing.Length];
        System.Array.Copy(data, 0, combined, 0, data.Length);
        System.Array.Copy(existing, 0, combined, data.Length, existing.Length);
        this.buffer = new Queue<byte>(combined);
        this.position -= data.Length;
        this.bufferPosition = this.position;
    }

    public byte[] ReadByteArray(int length)
    {
        if (length < 0)
        {
            throw new ImageLoadException("Invalid data length.");
        }

        int requested;
        int remaining = length;
        int i;
        int skip = 0;
        // If the logical position lies past the queue's front, queued bytes up to that point are
        // discarded. Any gap beyond the queue becomes skip, which ReadFromStream reads and throws
        // away.
        if (this.position != this.bufferPosition)
        {
            if (this.buffer.Count > 0)
            {
                if (this.position - this.bufferPosition <= this.buffer.Count)
                {
                    for (i = 0; i < this.position - this.bufferPosition; i++)
                    {
                        this.buffer.Dequeue();
                    }

                    this.bufferPosition = this.position;
                }
                else
                {
                    this.bufferPosition += this.buffer.Count;
                    this.buffer.Clear();
                }
            }

            if (this.position != this.bufferPosition)
            {
                skip = this.position - this.bufferPosition;
            }
        }

        requested = remaining;
        // Only the shortfall is fetched: with 2 bytes queued and a length of 5, ReadFromStream is
        // asked for 3.
        if (remaining > this.buffer.Count)
        {
            foreach (var item in this.ReadFromStream(skip, remaining - this.buffer.Count))
            {
                this.buffer.Enqueue(item);
            }
        }

        {
            // At end of data this returns fewer than length bytes, possibly none, rather than
            // throwing.
            int available = Math.Min(requested, this.buffer.Count);
            List<byte> result = new List<byte>();
            for (i = 0; i < available; i++)
            {
                result.Add(this.buffer.Dequeue());
            }

            this.position += available;
            this.bufferPosition = this.position;
            return result.ToArray();
        }
    }

    public string BytesToText(byte[] delimiters)
    {
        StringBuilder text = new StringBuilder();
        bool readUntilPar = false;
        while (!readUntilPar)
        {
            // Reads one byte at a time so nothing past the delimiter is consumed. The delimiter
            // itself is appended and ends the loop, as does end of data.
            byte[] chunk = this.ReadByteArray(1);
            if (chunk.Length == 0)
            {
                readUntilPar = true;
            }
            else
            {
                foreach (byte current in chunk)
                {
                    foreach (byte delimiter in delimiters)
                    {
                        if (delimiter == current)
                        {
                            readUntilPar = true;
                            break;
                        }
                    }

                    text.Append(System.Convert.ToChar(current));
                    if (readUntilPar)
                    {
                        break;
                    }
                }
            }
        }
        return text.ToString();
    }

    public int ReadInt32()
    {
        // A short read leaves fewer than 4 bytes, which makes BitConverter throw; the same holds
        // for the other fixed-size readers.
        return System.BitConverter.ToInt32(this.ReadByteArray(4), 0);
    }

    public ushort ReadUInt16()
    {
        return System.BitConverter.ToUInt16(this.ReadByteArray(2), 0);
    }

    public short ReadInt16()
    {
        return System.BitConverter.ToInt16(this.ReadByteArray(2), 0);
    }

    public float ReadSingle()
    {
        return System.BitConverter.ToSingle(this.ReadByteArray(4), 0);
    }

    public float[] ReadSingleArray(int length)
    {
        // Converts a float count to bytes, so 3 floats become 12 bytes. The result is checked so
        // that a truncated block fails here rather than in BitConverter.
        int byteLength = ScaleLength(length, 4);
        byte[] data = this.ReadByteArray(byteLength);
        if (data.Length < byteLength)
        {
            throw new ImageLoadException("Data block ended prematurely");
        }

        float[] values = new float[length];
        for (int index = 0; index < length; index++)
        {
            values[index] = System.BitConverter.ToSingle(data, index * 4);
        }

        return values;
    }

    public string ReadTextAt(int length)
    {
        return System.Text.Encoding.ASCII.GetString(this.ReadByteArray(length));
    }

    public string ReadFixedString(int length)
    {
        // length counts UTF-16 code units of two bytes each. Unlike ReadSingleArray, a short read
        // yields a shorter string instead of failing.
        return System.Text.Encoding.Unicode.GetString(this.ReadByteArray(ScaleLength(length, 2)));
    }

    public string ReadPaddedString(int length)
    {
        return System.Text.Encoding.UTF32.GetString(this.ReadByteArray(ScaleLength(length, 4)));
    }

    private static int ScaleLength(int length, int size)
    {
        // Rejects negative lengths and products that would overflow int, before multiplying.
        if (length < 0 || length > int.MaxValue / size)
        {
            throw new ImageLoadException("Invalid data length.");
        }

        return length * size;
    }

    private byte[] ReadFromStream(int skip, int length)
    {
        int bytesRead;
        // The skipped prefix is read together with the requested bytes, so their sum must fit in
        // an int.
        if (skip < 0 || length > int.MaxValue - skip)
        {
            throw new ImageLoadException("Invalid data length.");
        }

        length += skip;
        byte[] data = new byte[length];
        if (this.GetCount() != 0)
        {
            // The decompressor is created and started once, then reused across calls until it is
            // dropped.
            if (this.decompressor == null)
            {
                if (this.GetCount() == this.dwfStreamCount)
                {
                    this.decompressor = new DwfStreamReader(this.stream, this);
                }
                else
                {
                    this.decompressor = new WhipDecompressor(this.stream, this);
                }

                this.decompressor.Start();
            }

            this.decompressor.ReadBlock(length, out bytesRead, data);
            if (this.decompressor == null)
            {
                bytesRead = this.stream.Read(data, 0, data.Length);
            }
        }
        else
        {
            // Leaving decompressed mode with an active decompressor requires the next raw byte to
            // be '}', which is consumed before normal reading resumes.
            if (this.decompressor != null)
            {
                byte[] marker = new byte[1];
                bytesRead = this.stream.Read(marker, 0, marker.Length);
                if (bytesRead != 1)
                {
                    throw new ImageLoadException("Encrypted block ended prematurely");
                }

                if (System.Convert.ToChar(marker[0]) != '}')
                {
                    throw new ImageLoadException("Malformed XOR Cipher.");
                }

                this.decompressor = null;
            }

            bytesRead = this.stream.Read(data, 0, data.Length);
        }

        // On a short read the mode returns to raw and the array shrinks to what arrived, but never
        // below skip, so the trim below stays valid. If fewer than skip bytes arrived, the result
        // is an empty array.
        if (bytesRead != length)
        {
            this.SetCount(0);
            System.Array.Resize(ref data, Math.Max(bytesRead, skip));
        }

        // Discards the skipped prefix so the caller gets only the bytes it asked for.
        if (skip != 0)
        {
            var trimmed = new byte[data.Length - skip];
            System.Array.Copy(data, skip, trimmed, 0, trimmed.Length);
            data = trimmed;
        }

        return data;
    }
}
