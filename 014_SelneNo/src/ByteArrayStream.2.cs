/*
 * Serves a byte array to a decoder as a seekable, read-only stream. The read position and the
 * logical length live in serialized fields. Reads return one byte or one line at a time, and seeks
 * are clamped into the range 0 to length. When the inherited nextState is set, Reposition,
 * GetPosition, GetStatus, ReadName and HasMore forward the call to it and ignore this array.
 */
using System.IO;
using System.Text;

[Configuration(FormatKind.Fields)]
internal sealed class ByteArrayStream : DecoderStateBase
{
    [Serialized]
    private byte[] data;

    [Serialized]
    private ulong position;

    /// <summary>
    /// Reads and seeks stop at this value rather than at data.Length. The constructor takes it
    /// separately, so only a prefix of the array can be exposed.
    /// </summary>
    [Serialized]
    private ulong length;

    [DefaultConstructor]
    private protected ByteArrayStream()
    {
    }

    public ByteArrayStream(byte[] data, ulong length)
    {
        SetData(data);
        SetLength(length);
        SetPosition(0ul);
    }

    public byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        data = value;
    }

    public ulong GetPosition2()
    {
        return position;
    }

    public void SetPosition(ulong value)
    {
        position = value;
    }

    public ulong GetLength()
    {
        return length;
    }

    public void SetLength(ulong value)
    {
        length = value;
    }

    /// <summary>
    /// True only when an array is attached and it is non-empty. The length field plays no part in
    /// this check.
    /// </summary>
    public override bool IsComplete()
    {
        return data != null && data.Length != 0;
    }

    public override int Reposition(long offset, long origin)
    {
        if (nextState != null)
            return nextState.Reposition(offset, origin);

        // The origin codes 0, 1 and 2 seek from the start, from the current position and from the
        // end. Any other code leaves the position unchanged. The method returns 0 whatever the
        // outcome.
        switch (origin)
        {
            case 0:
                if (offset < 0L)
                    position = 0ul;
                else if ((ulong)offset > length)
                    position = length;
                else
                    position = (ulong)offset;
                break;
            case 1:
                if (offset < 0L)
                {
                    // For a negative offset, adding the offset cast to ulong wraps around and so
                    // subtracts. With position 10 and offset -3, -1 - (-3) = 2, which is below 10,
                    // so the position becomes 7. With offset -10 or lower, the test is true and
                    // the position becomes 0.
                    if ((ulong)(-1L - offset) >= position)
                        position = 0ul;
                    else
                        position += (ulong)offset;
                }
                else if (offset > 0L)
                {
                    // For example, with length 100, position 90 and offset 20, the sum 110 is
                    // clamped to 100.
                    if ((ulong)(offset + (long)position) > length)
                        position = length;
                    else
                        position += (ulong)offset;
                }
                break;
            case 2:
                // With length 100 and offset -1, -1 - (-1) = 0 is below 100, so the position
                // becomes 100 + (ulong)(-1) = 99.
                if (offset > 0L)
                    position = length;
                else if ((ulong)(-1L - offset) >= length)
                    position = 0ul;
                else
                    position = length + (ulong)offset;
                break;
        }
        return 0;
    }

    public override long GetPosition()
    {
        if (nextState != null)
            return nextState.GetPosition();
        return (long)position;
    }

    public override ulong GetChecksum()
    {
        return length;
    }

    public override int GetStatus()
    {
        if (nextState != null)
            return nextState.GetStatus();
        // Returns the next byte as 0 to 255 and advances the position by one. At or past length it
        // returns -1.
        if (position >= length)
            return -1;
        return data[position++];
    }

    public override string ReadName(ref string line, int maxLength, Stream stream)
    {
        if (nextState != null)
            return nextState.ReadName(ref line, maxLength, stream);

        // Copies bytes as chars up to and including the first byte 10, and stops at length if no
        // such byte appears. count counts only the bytes before that terminator.
        ulong index = position;
        int count = 0;
        StringBuilder builder = new StringBuilder();
        while (index < length)
        {
            builder.Append((char)data[index]);
            if (data[index] == 10)
                break;
            index++;
            count++;
        }
        // Moves the position past the terminator so that the next call starts on the following
        // line.
        if (index < length)
            index++;
        // A '\0' is appended only when fewer than maxLength bytes preceded the terminator. For
        // example, "ab\n" with maxLength 5 yields "ab\n\0".
        if (count < maxLength)
            builder.Append('\0');
        position = index;
        line = builder.ToString();
        return line;
    }

    public override bool HasMore()
    {
        if (nextState != null)
            return nextState.HasMore();
        return position >= length;
    }
}
