/*
 * Reads a record from a BinaryReader in a fixed order: a FlaggedRecord header, a 32-bit unsigned
 * Size, then the Items array, which RecordReader7.ReadRecords reads using that header. Each read
 * starts where the previous one stopped, so the order of the three steps cannot change.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using ZenviNor;
using ZenviNor.Graphics.Fonts.OpenType;
using ZenviNor.Graphics.Fonts.OpenType.OpenTypeLayout;
using ZenviNor.Common.DataStream;

internal sealed class PayloadRecord3 : RecordBase6
{
    private FlaggedRecord _nextLoc;
    public uint Size;
    public ColorTable2[] Items;
    /// <exclude/>
    public FlaggedRecord GetPage() { return _nextLoc; }
    private void SetPage(FlaggedRecord page) { _nextLoc = page; }
    /// <exclude/>
    public PayloadRecord3 ReadFrom(BinaryReader reader)
    {
        SetPage(new FlaggedRecord().ReadFrom(reader));
        Size = reader.ReadUInt32();
        Items = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
