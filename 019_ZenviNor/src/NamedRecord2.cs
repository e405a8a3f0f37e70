/*
 * Reads a named entry in this order: a page header, three 32-bit values, a byte-counted UTF-16
 * name, and then records parsed against that page header.
 */
using System.IO;
using System.Text;

internal sealed class NamedRecord2 : RecordBase6
{
    private FlaggedRecord page;

    public uint offset;

    public uint size;

    public uint checksum;

    public ushort nameLength;

    public byte[] nameBytes;

    public string name;

    public ColorTable2[] records;

    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage()
    {
        
        return this.page;
    }

    private void SetPage(FlaggedRecord value)
    {
        
        this.page = value;
    }

    public NamedRecord2 ReadFrom(BinaryReader reader)
    {
        
        this.SetPage(default(FlaggedRecord).ReadFrom(reader));
        this.offset = reader.ReadUInt32();
        this.size = reader.ReadUInt32();
        this.checksum = reader.ReadUInt32();
        this.nameLength = reader.ReadUInt16();
        // The length counts bytes, not characters, so 10 bytes decode to 5 characters, and an odd
        // count leaves one byte that decodes to a replacement character.
        this.nameBytes = reader.ReadBytes(this.nameLength);
        this.name = Encoding.Unicode.GetString(this.nameBytes);
        this.records = RecordReader7.ReadRecords(reader, this.GetPage(), false);
        return this;
    }
}
