/// <summary>
/// Reads bytes from a buffer that subclasses install with SetBuffer and replenish in RefillBuffer.
/// Every read advances position and lowers available, and a refill is requested only once available
/// reaches zero. ReadDistance does not touch the buffer: it compares settings.cmyw against an
/// expected counter and decides whether to accept the value, clear it or fetch again.
/// </summary>
internal abstract class BitStreamReader
{
    private byte[] buffer;

    private int available;

    private int position;

    public abstract void ClearBuffer();

    /// <summary>
    /// Expected to install the next chunk through SetBuffer and return false when no data is left;
    /// ReadByte and EnsureAvailable treat false as end of input.
    /// </summary>
    public abstract bool RefillBuffer();

    protected BitStreamReader()
    {
    }

    /// <summary>
    /// length may be smaller than data.Length; only the first length bytes are readable, and
    /// reading restarts at index 0.
    /// </summary>
    protected void SetBuffer(byte[] data, int length)
    {
        available = length;
        buffer = data;
        position = 0;
    }

    /// <summary>
    /// Consumes whole buffers while count exceeds what remains, then steps inside the last one; a
    /// count of zero or less does nothing.
    /// </summary>
    public virtual void Skip(int count)
    {
        if (count > 0)
        {
            while (count > available)
            {
                count -= available;
                RefillBuffer();
            }

            position += count;
            available -= count;
        }
    }

    public virtual bool ReadDistance(ChunkSettings settings, int expected)
    {
        settings.daxn(ErrorCode4.MustResync, new object[2] { settings.cmyw, expected });
        int action;
        while (true)
        {
            if (settings.cmyw < 192)
            {
                action = 2;
            }
            else if (settings.cmyw < 208 || settings.cmyw > 215)
            {
                action = 3;
            }
            else if (settings.cmyw == 208 + (expected + 1 & 7) || settings.cmyw == 208 + (expected + 2 & 7))
            {
                action = 3;
            }
            else if (settings.cmyw == 208 + (expected - 1 & 7) || settings.cmyw == 208 + (expected - 2 & 7))
            {
                action = 2;
            }
            else
            {
                action = 1;
            }

            settings.daxj(4, ErrorCode4.RecoveryAction, new object[2] { settings.cmyw, action });
            switch (action)
            {
                case 3:
                    return true;
                case 1:
                    settings.cmyw = 0;
                    return true;
                case 2:
                    // Action 2 loops back to re-check cmyw only while agyy() returns true; false
                    // breaks out of the switch and the method returns false.
                    if (!settings.cmzc.agyy())
                    {
                        break;
                    }

                    continue;
                default:
                    continue;
            }

            return false;
        }
    }

    public virtual void Finish()
    {
    }

    public virtual bool ReadBigEndianShort(out int value)
    {
        if (!EnsureAvailable())
        {
            value = 0;
            return false;
        }

        available--;
        // The high byte comes first, so bytes 0x12 then 0x34 give 0x1234 (4660). If the second
        // byte can't be obtained, the method returns false and value holds only the shifted high
        // byte.
        value = buffer[position++] << 8;
        if (!EnsureAvailable())
        {
            return false;
        }

        available--;
        value = value + buffer[position++];
        return true;
    }

    public virtual bool ReadByte(out int value)
    {
        if (available == 0 && !RefillBuffer())
        {
            value = 0;
            return false;
        }

        available--;
        value = buffer[position++];
        return true;
    }

    /// <summary>
    /// Copies at most the bytes already buffered, always into destination starting at index 0, and
    /// never refills; the return value is the number copied.
    /// </summary>
    public virtual int ReadBytes(byte[] destination, int count)
    {
        int toRead = count;
        if (toRead > available)
        {
            toRead = available;
        }

        for (int i = 0; i < toRead; i++)
        {
            destination[i] = buffer[position];
            position++;
            available--;
        }

        return toRead;
    }

    public virtual bool EnsureAvailable()
    {
        if (available == 0 && !RefillBuffer())
        {
            return false;
        }

        return true;
    }
}
