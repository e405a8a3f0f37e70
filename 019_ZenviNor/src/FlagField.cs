/// <summary>
/// Splits a 32-bit word into bit 0, bit 1 and bits 2 to 31; setters keep the other bits. For
/// example, 0b1110 gives 0, 1 and 3. Read loads the whole word and returns a copy.
/// </summary>
internal struct FlagField
{
    private uint value;
    
    public uint GetBit0()
    {
        return value & 0x01;
    }
    
    public void SetBit0(uint a)
    {
        value = (uint)((value & 0xfffffffffffffffe) | a & 0x01);
    }
    
    public uint GetBit1()
    {
        return (value & 0x02) >> 1;
    }
    
    public void SetBit1(uint a)
    {
        value = (uint)((value & 0xfffffffffffffffd) | (a << 1) & 0x02);
    }
    
    public uint GetBits2To31()
    {
        return (uint)(value & 0xfffffffffffffffc) >> 2;
    }
    
    public void SetBits2To31(uint a)
    {
        value = (uint)((value & 0x00000003) | (a << 2) & 0xfffffffffffffffc);
    }
    
    public FlagField Read(System.IO.BinaryReader a)
    {
        value = a.ReadUInt32();
        return this;
    }
}
