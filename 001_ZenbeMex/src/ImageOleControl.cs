internal sealed partial class ImageOleControl : ZenbeMex.Drawing.Ole.Forms2OleControl {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IntPairKey2 defaultSize = IntPairKey2.FromDoubles(72d, 72d);
    internal ImageOleControl(string name) : base(name, new ControlOptions()) {
        this.SetDefaultSize(defaultSize);
    }
    /// <summary>
    /// Skips two 16-bit words, then reads a 32-bit mask. Each ReadProperty call pairs a mask bit
    /// with a byte size and a property id, in the same order WriteBody uses.
    /// </summary>
    internal override void ReadBody(System.IO.BinaryReader reader) {
        reader.ReadUInt16();
        reader.ReadUInt16();
        ImageOleControl.OleFlags flags = (ImageOleControl.OleFlags)reader.ReadUInt32();
        ControlWriter x = new ControlWriter(reader, PropertyStore);
        x.PropertyMask = (uint)flags;
        x.ReadProperty(8u, 4, 31050);
        x.ReadProperty(16u, 4, 31005);
        x.ReadProperty(32u, 1, 31020);
        x.ReadProperty(64u, 1, 31045);
        x.ReadProperty(128u, 1, 31235);
        x.ReadProperty(256u, 1, 31055);
        x.ReadProperty(1024u, 2, 31060);
        x.ReadProperty(2048u, 1, 31230);
        x.ReadProperty(8192u, 4, 31010);
        x.ReadProperty(16384u, 2, 31070);
        // Auto-size and tiling are carried only as mask bits and have no data bytes of their own.
        PropertyStore.SetValue(31400, (flags & ImageOleControl.OleFlags.AutoSize) != 0);
        PropertyStore.SetValue(31405, (flags & ImageOleControl.OleFlags.PictureTiling) != 0);
        // The size value is read as 8 bytes under the Size bit. Picture and mouse icon data come
        // after all the fixed-size properties.
        x.ReadExtra((uint)(flags & ImageOleControl.OleFlags.Size), 8, 31025);
        if ((flags & ImageOleControl.OleFlags.Picture) != 0) {
            x.ReadExtra(31060);
        }
        if ((flags & ImageOleControl.OleFlags.MouseIcon) != 0) {
            x.ReadExtra(31070);
        }
    }
    internal override uint WriteBody(System.IO.BinaryWriter writer) {
        // The start position is kept so that the byte count returned at the end covers only this
        // body.
        int start = (int)writer.BaseStream.Position;
        writer.Write((short)512);
        // These two and four bytes are skipped rather than written, which leaves room after the
        // leading 512. The mask is known only once every property has been tried, and
        // x.Write(start, mask) then receives both.
        writer.Seek(2, System.IO.SeekOrigin.Current);
        writer.Seek(4, System.IO.SeekOrigin.Current);
        ControlReader x = new ControlReader(writer, PropertyStore);
        uint mask = 0u;
        // Each Write reports whether the property was emitted, and its bit goes into the mask. For
        // example, if only 31050 and 31060 are emitted and auto-size is on, mask = 8 | 1024 | 4 =
        // 1036.
        mask |= (uint)(x.Write(31050, 4) ? 8 : 0);
        mask |= (uint)(x.Write(31005, 4) ? 16 : 0);
        mask |= (uint)(x.Write(31020, 1) ? 32 : 0);
        mask |= (uint)(x.Write(31045, 1) ? 64 : 0);
        mask |= (uint)(x.Write(31235, 1) ? 128 : 0);
        mask |= (uint)(x.Write(31055, 1) ? 256 : 0);
        mask |= (uint)(x.Write(31060, 2) ? 1024 : 0);
        mask |= (uint)(x.Write(31230, 1) ? 2048 : 0);
        mask |= (uint)(x.Write(31010, 4) ? 8192 : 0);
        mask |= (uint)(x.Write(31070, 2) ? 16384 : 0);
        mask |= (uint)(GetAutoSize() ? 4 : 0);
        mask |= (uint)(IsPictureTiling() ? 4096 : 0);
        x.Write(4);
        mask |= (uint)(x.Write(31025, 8) ? 512 : 0);
        x.Write(4);
        x.Write(start, mask);
        // Bits 1024 and 16384 are the same bits set for 31060 and 31070 above, so picture and
        // mouse icon data follow only when those properties were written.
        if ((mask & 1024u) != 0u) {
            x.Write(GetPicture());
        }
        if ((mask & 16384u) != 0u) {
            x.Write(GetMouseIcon());
        }
        return (uint)(writer.BaseStream.Position - start);
    }
    public override ZenbeMex.Drawing.Ole.Forms2OleControlType Type {
        get {
            return ZenbeMex.Drawing.Ole.Forms2OleControlType.Image;
        }
    }
    internal override ControlType GetControlKind() {
        return ControlType.Image;
    }
    protected override string ClsidVirtual {
        get {
            return StringTable2.Lookup(-2076813759);
        }
    }
}
