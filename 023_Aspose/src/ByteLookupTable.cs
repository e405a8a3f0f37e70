/// <summary>
/// Maps an index to a byte in one of two layouts, picked by the format byte. Format 0 reads data
/// directly. Format 3 reads ranges that follow two leading bytes, each stored as a value byte and a
/// big-endian 16-bit exclusive end, with each range starting where the previous one ended. The last
/// range found is cached in the public run fields. Any other format returns 0.
/// </summary>
internal sealed class ByteLookupTable
{
    private byte[] data;

    private byte format;

    public uint RunStart;

    public uint RunLength;

    public byte RunValue;

    public byte[] GetData()
    {
        return this.data;
    }

    public void SetData(byte[] value)
    {
        this.data = value;
    }

    public byte GetFormat()
    {
        return this.format;
    }

    public void SetFormat(byte value)
    {
        this.format = value;
    }

    public byte Lookup(int index)
    {
        byte result = 0;
        int position = 0;
        switch (this.format)
        {
            case 0:
                result = this.data[index];
                break;
            case 3:
                // One unsigned compare covers both bounds, since an index below RunStart wraps to
                // a huge value. RunLength starts at 0, so the first call always scans.
                if ((uint)(index - (int)this.RunStart) < this.RunLength)
                {
                    result = this.RunValue;
                }
                else
                {
                    int length = this.data.Length;
                    byte value = 0;
                    uint first = 0u;
                    uint next = 0u;
                    position += 2;
                    // For data {a, b, 5, 0, 10, 7, 0, 20} and index 12, the first range [0,10)
                    // misses and [10,20) matches. The call returns 7 and caches the run 10, 10, 7.
                    do
                    {
                        // Only a negative index reaches this break, because first always holds the
                        // previous end and the index was at least that end.
                        if (index < (int)first)
                        {
                            break;
                        }
                        value = this.data[position];
                        position++;
                        next = (uint)(this.data[position] << 8 | this.data[position + 1]);
                        position += 2;
                        if (index < (int)next)
                        {
                            result = value;
                            this.RunStart = first;
                            this.RunLength = next - first;
                            this.RunValue = value;
                            break;
                        }
                        first = next;
                    }
                    while (position < length);
                }
                break;
        }
        return result;
    }
}
