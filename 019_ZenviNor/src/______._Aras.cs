/*
 * Reads a fixed-layout header record: the FlaggedRecord page header, eighteen unsigned 32-bit
 * slots, four more unsigned 32-bit values, then the ColorTable2 items RecordReader7 reads using
 * that header. The order of reads defines the binary layout.
 */
using System.IO;

internal sealed class HeaderTable2 : RecordBase6
{
    private FlaggedRecord page;

    public uint[] Slots;

    public uint ValueOne;

    public uint ValueTwo;

    public uint ValueThree;

    public uint ValueFour;

    public ColorTable2[] Items;

    public FlaggedRecord GetPage()
    {
        return this.page;
    }

    void SetPage(FlaggedRecord value)
    {
        this.page = value;
    }

    public HeaderTable2 Read(BinaryReader data)
    {
        var header = default(FlaggedRecord).ReadFrom(data);
        SetPage(header);
        this.Slots = new uint[18];
        for (int i = 0; i < 18; i++)
        {
            this.Slots[i] = data.ReadUInt32();
        }
        this.ValueOne = data.ReadUInt32();
        this.ValueTwo = data.ReadUInt32();
        this.ValueThree = data.ReadUInt32();
        this.ValueFour = data.ReadUInt32();
        this.Items = RecordReader7.ReadRecords(data, GetPage(), false);
        return this;
    }
}
