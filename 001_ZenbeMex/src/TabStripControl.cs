/*
 * Reads and writes a tab strip control's property stream: a header, a 32-bit mask whose bits say
 * which properties follow, the property values, string lists, a trailing block, then one kind per
 * tab. Read copies values into the febw property set and tabItems; Write tests the same bits in
 * the same order and builds the mask from what it emitted, so both sides must change together.
 */
using ZenbeMex.Drawing.Ole;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

internal sealed partial class TabStripControl : Forms2OleControl
{
    /// <summary>
    /// Tabs in stream order; Read extends the list to the stored count, and Write emits one kind
    /// per entry.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IList<ControlItem> tabItems = new List<ControlItem>();
    /// <summary>
    /// Default size of 144 by 108, applied in the constructor.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntPairKey2 defaultSize = IntPairKey2.FromDoubles(144, 108);
    internal TabStripControl(string name) : base(name, null)
    {
        febz(defaultSize);
        febw[31330] = 0;
    }
    internal override void Read(BinaryReader reader)
    {
        // Skips two 16-bit header values; Write emits 512 and a two-byte gap in this place.
        reader.ReadUInt16();
        reader.ReadUInt16();
        TabStripFlags IChar;
        int index;
        IChar = (TabStripFlags)(int)reader.ReadUInt32();
        // Each following call pairs a mask bit with a byte width and, for copies, a property key;
        // their order is the stream layout and must match Write.
        ControlWriter oleControlReader = new ControlWriter(reader, febw);
        oleControlReader.Flags = (uint)IChar;
        oleControlReader.CopyFlaggedUInt(1, 4, 31330);
        oleControlReader.CopyFlaggedUInt(2, 4, 31005);
        oleControlReader.CopyFlaggedUInt(4, 4, 31000);
        // The value under bit 32 is kept as the size of the first string list read further on;
        // bits 32768, 131072, 2097152 and 8388608 do the same for the other four lists.
        uint length = oleControlReader.ReadFlaggedUInt(32, 4);
        oleControlReader.CopyFlaggedUInt(64, 1, 31045);
        oleControlReader.CopyFlaggedUInt(256, 4, 31335);
        oleControlReader.CopyFlaggedUInt(512, 4, 31340);
        oleControlReader.CopyFlaggedUInt(2048, 4, 31345);
        oleControlReader.CopyFlaggedUInt(4096, 4, 31350);
        uint length2 = oleControlReader.ReadFlaggedUInt(32768, 4);
        uint num6 = oleControlReader.ReadFlaggedUInt(131072, 4);
        oleControlReader.CopyFlaggedUInt(262144, 4, 31010);
        oleControlReader.CopyFlaggedUInt(1048576, 4, 31355);
        uint num7 = oleControlReader.ReadFlaggedUInt(2097152, 4);
        oleControlReader.CopyFlaggedUInt(4194304, 4, 31360);
        uint num8 = oleControlReader.ReadFlaggedUInt(8388608, 4);
        oleControlReader.CopyFlaggedUInt(16777216, 2, 31070);
        // Property 31450 follows the Bit10 flag, and 31460 is set true on each read.
        febw.bvuf(31450, (IChar & TabStripFlags.Bit10) != 0);
        febw.bvuf(31460, true);
        oleControlReader.CopyFlaggedBytes(16, 8, 31025);
        // String lists come after all fixed-size values, in the same bit order as their sizes.
        IList<string> items = oleControlReader.ReadStringList(32, length);
        IList<string> items2 = oleControlReader.ReadStringList(32768, length2);
        IList<string> items3 = oleControlReader.ReadStringList(131072, num6);
        IList<string> items4 = oleControlReader.ReadStringList(2097152, num7);
        IList<string> items5 = oleControlReader.ReadStringList(8388608, num8);
        blen(items, items2, items3, items4, items5);
        if ((IChar & TabStripFlags.Bit24) != 0)
        {
            oleControlReader.ReadBlobProperty(31070);
        }
        OleStreamFinalizer.ekmu(reader, febw);
        // The tab count comes from property 31360, which Write sets to tabItems.Count; for a count
        // of 3 with one existing tab, two empty-named items are added before their kinds are set.
        uint num9 = (uint)febw.bvuh(31360);
        for (index = 0; index < num9; index++)
        {
            if (index >= tabItems.Count)
            {
                tabItems.Add(new ControlItem(string.Empty));
            }
            tabItems[index].SetFlags((TabKind)(int)oleControlReader.ReadFlaggedUInt(4194304, 4));
        }
    }
    internal override uint Write(BinaryWriter writer)
    {
        ControlReader oleControlWriter;
        int num5;
        int position;
        // Start offset, passed with the final mask and used to compute the returned length.
        position = (int)writer.BaseStream.Position;
        febw.bvuf(31360, tabItems.Count);
        // Writes 512, then leaves a two-byte and a four-byte gap; the mask, known only after each
        // property has been tried, is given to auob with position near the end.
        writer.Write((short)512);
        writer.Seek(2, SeekOrigin.Current);
        writer.Seek(4, SeekOrigin.Current);
        oleControlWriter = new ControlReader(writer, febw);
        // Bits 16 and 524288 start set; each later bit is added only when the matching auob call
        // returns true.
        num5 = 16 | 524288;
        num5 |= (oleControlWriter.auob(31330, 4) ? 1 : 0);
        num5 |= (oleControlWriter.auob(31005, 4) ? 2 : 0);
        num5 |= (oleControlWriter.auob(31000, 4) ? 4 : 0);
        uint num6;
        // Each string list is converted ahead of time so its size can be written in the slot where
        // Read takes it; the size is written only when it is nonzero.
        byte[][] collection = ControlReader.auob(blep(), out num6);
        if (num6 > 0u)
        {
            oleControlWriter.auob(num6);
        }
        num5 |= (oleControlWriter.auob(31045, 1) ? 64 : 0);
        num5 |= (oleControlWriter.auob(31335, 4) ? 256 : 0);
        num5 |= (oleControlWriter.auob(31340, 4) ? 512 : 0);
        num5 |= (oleControlWriter.auob(31345, 4) ? 2048 : 0);
        num5 |= (oleControlWriter.auob(31350, 4) ? 4096 : 0);
        byte[][] collection2 = ControlReader.auob(bleq(), out num6);
        if (num6 > 0u)
        {
            oleControlWriter.auob(num6);
        }
        byte[][] collection3 = ControlReader.auob(bler(), out num6);
        if (num6 > 0u)
        {
            oleControlWriter.auob(num6);
        }
        num5 |= (oleControlWriter.auob(31010, 4) ? 262144 : 0);
        num5 |= (oleControlWriter.auob(31355, 4) ? 1048576 : 0);
        byte[][] collection4 = ControlReader.auob(bles(), out num6);
        if (num6 > 0u)
        {
            oleControlWriter.auob(num6);
        }
        num5 |= (oleControlWriter.auob(31360, 4) ? 4194304 : 0);
        byte[][] collection5 = ControlReader.auob(blet(), out num6);
        if (num6 > 0u)
        {
            oleControlWriter.auob(num6);
        }
        num5 |= (oleControlWriter.auob(31070, 2) ? 16777216 : 0);
        num5 |= (!febw.bvug(31450) ? 1024 : 0);
        oleControlWriter.auob(4);
        num5 |= (oleControlWriter.auob(31025, 8) ? 16 : 0);
        num5 |= (oleControlWriter.auob(collection) ? 32 : 0);
        num5 |= (oleControlWriter.auob(collection2) ? 32768 : 0);
        num5 |= (oleControlWriter.auob(collection3) ? 131072 : 0);
        num5 |= (oleControlWriter.auob(collection4) ? 2097152 : 0);
        num5 |= (oleControlWriter.auob(collection5) ? 8388608 : 0);
        oleControlWriter.auob(4);
        // Passes the start position and the finished mask after the lists and the trailing
        // four-byte write.
        oleControlWriter.auob((int)position, (uint)num5);
        if ((num5 & 16777216) != 0)
        {
            oleControlWriter.auob(feck());
        }
        OleStreamFinalizer.ekmu(writer, febw);
        foreach (ControlItem item in tabItems)
        {
            oleControlWriter.auob((uint)(int)item.GetFlags());
        }
        // Returns the number of bytes written, measured from the start offset.
        return (uint)(writer.BaseStream.Position - position);
    }
    public override Forms2OleControlType Type
    {
        get
        {
            return Forms2OleControlType.TabStrip;
        }
    }
    internal override ControlType GetControlKind()
    {
        return ControlType.TabStrip;
    }
    protected override string ClsidVirtual
    {
        get
        {
            return StringTable2.Lookup(-2076813653);
        }
    }
}
