/*
 * Packs five unsigned fields into one 16-bit value: bits 0–7, bits 8–9, bit 10, bits 11–12 and
 * bits 13–15. Each getter masks its bits and shifts them down. Each setter clears its bits and
 * inserts the new value, shifted and masked. Read loads the whole word from a BinaryReader.
 */
using System.IO;

internal struct PackedBitFields2
{
    private ushort fBits;

    public ushort GetBits0To7()
    {
        ref PackedBitFields2 reference = ref this;
        return (ushort)(reference.fBits & 255);
    }

    public void SetBits0To7(ushort value)
    {
        // The mask -256 clears bits 0–7 and keeps the rest. Extra input bits are dropped, so
        // SetBits0To7(0x1FF) stores 0xFF.
        this.fBits = (ushort)(this.fBits & -256 | (value & 255));
    }

    public ushort GetBits8To9()
    {
        ref PackedBitFields2 reference = ref this;
        return (ushort)((ushort)(reference.fBits & 768) >> 8);
    }

    public void SetBits8To9(ushort value)
    {
        // With fBits 0 and value 3, 3 << 8 = 768 passes the mask and GetBits8To9 returns 3. A
        // value of 5 gives 1280 & 768 = 256, so only 1 is stored.
        this.fBits = (ushort)(this.fBits & -769 | (value << 8 & 768));
    }

    public ushort GetBit10()
    {
        ref PackedBitFields2 reference = ref this;
        return (ushort)((ushort)(reference.fBits & 1024) >> 10);
    }

    public void SetBit10(ushort value)
    {
        this.fBits = (ushort)(this.fBits & -1025 | (value << 10 & 1024));
    }

    public ushort GetBits11To12()
    {
        ref PackedBitFields2 reference = ref this;
        return (ushort)((ushort)(reference.fBits & 6144) >> 11);
    }

    public void SetBits11To12(ushort value)
    {
        this.fBits = (ushort)(this.fBits & -6145 | (value << 11 & 6144));
    }

    public ushort GetBits13To15()
    {
        ref PackedBitFields2 reference = ref this;
        return (ushort)((ushort)(reference.fBits & 57344) >> 13);
    }

    public void SetBits13To15(ushort value)
    {
        this.fBits = (ushort)(this.fBits & -57345 | (value << 13 & 57344));
    }

    public PackedBitFields2 Read(BinaryReader r)
    {
        fBits = r.ReadUInt16();
        // Because this is a struct, the returned value is a copy; setters called on it do not
        // change this instance.
        return this;
    }
}
