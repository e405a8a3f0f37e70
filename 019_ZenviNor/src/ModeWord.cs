/*
 * Reads a packed 32-bit flag word, an extra 32-bit value and three Record values, in that order,
 * from a binary stream. The accessors split the word into a four-bit level (bits 0–3), a four-bit
 * mode (bits 4–7), a two-bit field (bits 8–9) and the 22 high bits. Each setter cuts its argument
 * to the field width.
 */
using System.IO;

internal struct ModeWord {
    private uint flags;
    public uint Extra;
    public Record FirstChild;
    public Record SecondChild;
    public Record ThirdChild;
    public uint GetLevel() => this.flags & 15u;
    public void SetLevel(uint value) => this.flags = ((this.flags & ~15u) | (value & 15u));
    public uint GetMode() => (this.flags & 240u) >> 4;
    public void SetMode(uint value) => this.flags = ((this.flags & ~240u) | ((value << 4) & 240u));
    public uint GetBits8() => (this.flags & 768u) >> 8;
    /// <summary>
    /// Two bits wide: SetBits8(7) stores 3.
    /// </summary>
    public void SetBits8(uint value) => this.flags = ((this.flags & ~768u) | ((value << 8) & 768u));
    public uint GetHighBits() => (this.flags & ~1023u) >> 10;
    public void SetHighBits(uint value) => this.flags = ((this.flags & 1023u) | ((value << 10) & ~1023u));
    /// <summary>
    /// The order of reads fixes the layout: flag word, Extra, then the three child records.
    /// </summary>
    public ModeWord Read(BinaryReader reader) {
        this.flags = reader.ReadUInt32();
        this.Extra = reader.ReadUInt32();
        this.FirstChild = default(Record).ReadFrom(reader);
        this.SecondChild = default(Record).ReadFrom(reader);
        this.ThirdChild = default(Record).ReadFrom(reader);
        return this;
    }
}
