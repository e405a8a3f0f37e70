/// <summary>
/// Packs bits into a byte array, most significant bit first. SetBit adds the current mask to the
/// byte being built. NextBit shifts the mask, and after the lowest bit it stores the byte and moves
/// to the next index. SeekTo and FlushPending store a partly built byte, but FlushPending skips it
/// while the mask is still 0x80.
/// </summary>
internal sealed class BitPacker2
{
    private int mask;

    private int index;

    private int current;

    private byte[] buffer;

    public BitPacker2(byte[] a)
    {
        this.buffer = a;
        this.Reset();
    }
    
    public void SetBit()
    {
        // Adds rather than ORs, so it should run at most once per bit position.
        this.current += (byte)this.mask;
    }
    
    public void NextBit()
    {
        if (this.IsMaskExhausted())
        {
            this.StoreCurrent();
            int g = this.GetIndex();
            this.SeekTo(g + 1);
        }
        else
        {
            this.mask = this.mask >> 1;
        }
    }

    public void FlushPending()
    {
        if ((this.mask != 0x80) & (this.index < this.buffer.Length))
        {
            this.StoreCurrent();
        }
    }
    
    private void Reset()
    {
        this.mask = 0x80;
        this.current = 0;
    }

    private void StoreCurrent()
    {
        this.buffer[this.GetIndex()] = (byte)this.current;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SeekTo(int a)
    {
        this.FlushPending();
        this.Reset();
        this.index = a;
    }
    
    private bool IsMaskExhausted()
    {
        return this.mask == 1;
    }
}
