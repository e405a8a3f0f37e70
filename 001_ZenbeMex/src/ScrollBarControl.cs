internal sealed partial class ScrollBarControl : RangeControl {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IntPairKey2 defaultSize = IntPairKey2.FromDoubles(13d, 64d);

    internal ScrollBarControl(string name) : base(name, new ControlOptions2()) {
        this.SetExtent(defaultSize);
    }

    internal override void ReadBody(System.IO.BinaryReader reader) {
        // The two 16-bit header words are read and discarded; WriteBody writes 512 into the first
        // and reserves the second.
        reader.ReadUInt16();
        reader.ReadUInt16();
        // The 32-bit mask says which properties follow. Each ReadIfSet reads its property only
        // when its bit is set, with the given byte width, in this fixed order, which WriteBody
        // repeats.
        ScrollBarControl.Flags2 flags = (ScrollBarControl.Flags2)reader.ReadUInt32();
        ControlWriter x = new ControlWriter(reader, Properties);
        x.Mask = (uint)flags;
        x.ReadIfSet(1u, 4, 31000);
        x.ReadIfSet(2u, 4, 31005);
        x.ReadIfSet(4u, 4, 31010);
        x.ReadIfSet(16u, 1, 31045);
        x.ReadIfSet(32u, 4, 31160);
        x.ReadIfSet(64u, 4, 31165);
        x.ReadIfSet(128u, 4, 31170);
        x.ReadIfSet(512u, 4, 31175);
        x.ReadIfSet(1024u, 4, 31180);
        x.ReadIfSet(2048u, 4, 31185);
        x.ReadIfSet(4096u, 4, 31186);
        x.ReadIfSet(8192u, 4, 31190);
        x.ReadIfSet(16384u, 2, 31490);
        x.ReadIfSet(32768u, 4, 31195);
        x.ReadIfSet(65536u, 2, 31070);
        // Bit 8 guards an 8-byte property read after the 4-byte ones; WriteBody aligns to 4 before
        // writing it.
        x.ReadExtra((uint)flags & 8u, 8, 31025);
        if ((flags & ScrollBarControl.Flags2.MouseIcon) != 0) {
            x.ReadExtra(31070);
        }
    }

    internal override uint WriteBody(System.IO.BinaryWriter writer) {
        int start = (int)writer.BaseStream.Position;
        writer.Write((short)512);
        // These seeks reserve the rest of the 8-byte header (2 bytes, then the 4-byte mask), which
        // stays open until the mask is known at WriteHeader.
        writer.Seek(2, System.IO.SeekOrigin.Current);
        writer.Seek(4, System.IO.SeekOrigin.Current);
        ControlReader x = new ControlReader(writer, Properties);
        // Each WriteProperty result sets its bit. For example, if only 31000 and 31045 are
        // written, the mask ends as 1 | 16 = 17.
        uint mask = 0u;
        mask |= (uint)(x.WriteProperty(31000, 4) ? 1 : 0);
        mask |= (uint)(x.WriteProperty(31005, 4) ? 2 : 0);
        mask |= (uint)(x.WriteProperty(31010, 4) ? 4 : 0);
        mask |= (uint)(x.WriteProperty(31045, 1) ? 16 : 0);
        mask |= (uint)(x.WriteProperty(31160, 4) ? 32 : 0);
        mask |= (uint)(x.WriteProperty(31165, 4) ? 64 : 0);
        mask |= (uint)(x.WriteProperty(31170, 4) ? 128 : 0);
        mask |= (uint)(x.WriteProperty(31175, 4) ? 512 : 0);
        mask |= (uint)(x.WriteProperty(31180, 4) ? 1024 : 0);
        mask |= (uint)(x.WriteProperty(31185, 4) ? 2048 : 0);
        mask |= (uint)(x.WriteProperty(31186, 4) ? 4096 : 0);
        mask |= (uint)(x.WriteProperty(31190, 4) ? 8192 : 0);
        mask |= (uint)(x.WriteProperty(31490, 2) ? 16384 : 0);
        // Width here is 4, matching the 4 bytes ReadBody reads for this bit, so a change on either
        // side must keep the pair consistent.
        mask |= (uint)(x.WriteProperty(31195, 4) ? 32768 : 0);
        mask |= (uint)(x.WriteProperty(31070, 2) ? 65536 : 0);
        x.Align(4);
        mask |= (uint)(x.WriteProperty(31025, 8) ? 8 : 0);
        x.Align(4);
        // The header goes in only now that every bit is settled, using the saved start offset.
        x.WriteHeader(start, mask);
        // The picture follows the aligned body and is written only when bit 65536 is set.
        if ((mask & 65536u) != 0u) {
            x.WritePicture(GetMouseIcon());
        }
        // Returns the bytes written since start, with the header, the properties and any picture
        // included.
        return (uint)(writer.BaseStream.Position - start);
    }

    public override ZenbeMex.Drawing.Ole.Forms2OleControlType Type {
        get {
            return ZenbeMex.Drawing.Ole.Forms2OleControlType.ScrollBar;
        }
    }

    internal override ControlType ControlKind {
        get {
            return ControlType.ScrollBar;
        }
    }

    protected override string ClsidVirtual {
        get {
            return StringTable2.Lookup(-2076813666);
        }
    }
}
