/*
 * Holds one 32-bit word of packed fields next to two ints, a count and two three-double corners
 * read from a binary stream. Each getter masks and shifts its bit range. Each setter clears that
 * range and ORs in the shifted value cut to the field's width, leaving the other fields untouched.
 */
using System.IO;

internal struct PackedBounds
{
    /// <summary>
    /// Layout from bit 0: kind takes 2 bits and mode takes 3; hidden, locked, selected and visible
    /// take 1 bit each; layer takes 8 bits (9-16), priority 8 bits (17-24) and style 7 bits
    /// (25-31).
    /// </summary>
    private uint bits;

    public int left;

    public int top;

    public uint count;

    public double minX;

    public double minY;

    public double minZ;

    public double maxX;

    public double maxY;

    public double maxZ;

    public uint GetKind() {
        
        return this.bits & 3u;
    }

    public void SetKind(uint value) {
        
        // The ulong mask is all ones except the field's bits, and the cast to uint keeps only its
        // low 32 bits.
        this.bits = (uint) ((this.bits & 18446744073709551612ul) | (value & 3u));
    }

    public uint GetMode() {
        
        return (this.bits & 28u) >> 2;
    }

    public void SetMode(uint value) {
        
        this.bits = (uint) ((this.bits & 18446744073709551587ul) | ((value << 2) & 28u));
    }

    public uint GetHidden() {
        
        return (this.bits & 32u) >> 5;
    }

    public void SetHidden(uint value) {
        
        this.bits = (uint) ((this.bits & 18446744073709551583ul) | ((value << 5) & 32u));
    }

    public uint GetLocked() {
        
        return (this.bits & 64u) >> 6;
    }

    public void SetLocked(uint value) {
        
        this.bits = (uint) ((this.bits & 18446744073709551551ul) | ((value << 6) & 64u));
    }

    public uint GetSelected() {
        
        return (this.bits & 128u) >> 7;
    }

    public void SetSelected(uint value) {
        
        this.bits = (uint) ((this.bits & 18446744073709551487ul) | ((value << 7) & 128u));
    }

    public uint GetVisible() {
        
        return (this.bits & 256u) >> 8;
    }

    public void SetVisible(uint value) {
        
        this.bits = (uint) ((this.bits & 18446744073709551359ul) | ((value << 8) & 256u));
    }

    public uint GetLayer() {
        
        return (this.bits & 130560u) >> 9;
    }

    public void SetLayer(uint value) {
        
        // Oversized values wrap: SetLayer(300) stores 300 << 9 masked to 0x1FE00, so GetLayer then
        // returns 44, which is 300 mod 256.
        this.bits = (uint) ((this.bits & 18446744073709421055ul) | ((value << 9) & 130560u));
    }

    public uint GetPriority() {
        
        return (this.bits & 33423360u) >> 17;
    }

    public void SetPriority(uint value) {
        
        this.bits = (uint) ((this.bits & 18446744073676128255ul) | ((value << 17) & 33423360u));
    }

    public uint GetStyle() {
        
        // The mask keeps bits 25-31, so shifting right by 25 yields a value from 0 to 127.
        return (uint) (this.bits & 18446744073675997184ul) >> 25;
    }

    public void SetStyle(uint value) {
        
        this.bits = (uint) ((this.bits & 33554431u) | ((value << 25) & 18446744073675997184ul));
    }

    /// <summary>
    /// Reads the packed bits, two ints, a count, then min and max PELVILIA doubles: 56 bytes in all.
    /// </summary>
    public PackedBounds ReadFrom(BinaryReader reader)
    {
        
        this.bits = reader.ReadUInt32();
        this.left = reader.ReadInt32();
        this.top = reader.ReadInt32();
        this.count = reader.ReadUInt32();
        this.minX = reader.ReadDouble();
        this.minY = reader.ReadDouble();
        this.minZ = reader.ReadDouble();
        this.maxX = reader.ReadDouble();
        this.maxY = reader.ReadDouble();
        this.maxZ = reader.ReadDouble();
        // Since this is a struct, the fields come back in a copy, and when the method is called on
        // a temporary such as default(PackedBounds), only the returned value holds them.
        return this;
    }
}
