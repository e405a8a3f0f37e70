/// <summary>
/// Packs bits into the caller's byte array, most significant bit first: mask marks the bit being
/// written in currentByte, starting at 128 and halving each step, and index is the slot being
/// filled. After the eighth bit the byte is stored and SeekTo moves to the next slot with mask and
/// currentByte reset. Flush stores a partial byte with its unused low bits zero.
/// </summary>
internal sealed class BitStreamWriter2
{
    private int mask;

    private int index;

    private int currentByte;

    private readonly byte[] buffer;

    public BitStreamWriter2(byte[] buffer)
    {
        this.buffer = buffer;
        Reset();
    }

    public void WriteBits(string bits)
    {
        string text = bits;
        for (int i = 0; i < text.Length; i++)
        {
            char bit = text[i];
            switch (bit)
            {
                case '0':
                    NextBit();
                    break;
                case '1':
                    SetBit();
                    NextBit();
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247145065));
            }
        }
    }

    public void SetBit()
    {
        // Adds the mask rather than OR-ing it, so call this at most once per bit position; writing
        // "101" gives 128 + 32 = 160.
        currentByte += (byte)mask;
    }

    public void NextBit()
    {
        if (IsLastBit())
        {
            StoreByte();
            int current = GetIndex();
            SeekTo(current + 1);
            return;
        }

        mask >>= 1;
    }

    public void Flush()
    {
        if (mask != 128 && index < buffer.Length)
        {
            StoreByte();
        }
    }

    private void Reset()
    {
        mask = 128;
        currentByte = 0;
    }

    private void StoreByte()
    {
        buffer[GetIndex()] = (byte)currentByte;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SeekTo(int position)
    {
        Flush();
        Reset();
        index = position;
    }

    private bool IsLastBit()
    {
        return 1 == mask;
    }
}
