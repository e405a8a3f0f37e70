using System.IO;

// / <summary>
// / Primitive type with the parameters to every objects.
// / </summary>
internal struct BitFlags32 
{
    private uint flags;
    // / <summary>
    // / Gets the is image flag.
    // / </summary>
    public uint GetBit0() 
    {
        return flags & 0x1u;
    }

    // / <summary>
    // / Sets the is_image flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [is image].</param>
    public void SetBit0(uint value) 
    {
        flags &= ~0x1u;
        flags |= value & 0x1u;
    }

    // / <summary>
    // / Gets the is externally referenced flag.
    // / </summary>
    public uint GetBit1() 
    {
        return (flags & 0x2u) >> 1;
    }

    // / <summary>
    // / Sets the is_externally_referenced flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [is externally referenced].</param>
    public void SetBit1(uint value) 
    {
        flags &= ~0x2u;
        flags |= (value << 1) & 0x2u;
    }

    // / <summary>
    // / Gets the no_planclip flag.
    // / </summary>
    public uint GetBit2() 
    {
        return (flags & 0x4u) >> 2;
    }

    // / <summary>
    // / Sets the no_planclip flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [no_planclip].</param>
    public void SetBit2(uint value) 
    {
        flags &= ~0x4u;
        flags |= (value << 2) & 0x4u;
    }

    // / <summary>
    // / Gets the front_clip flag.
    // / </summary>
    public uint GetBit3() 
    {
        return (flags & 0x8u) >> 3;
    }

    // / <summary>
    // / Sets the front_clip flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [front_clip].</param>
    public void SetBit3(uint value) 
    {
        flags &= ~0x8u;
        flags |= (value << 3) & 0x8u;
    }

    // / <summary>
    // / Gets the back_clip flag.
    // / </summary>
    public uint GetBit4() 
    {
        return (flags & 0x10u) >> 4;
    }

    // / <summary>
    // / Sets the back_clip flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [back_clip].</param>
    public void SetBit4(uint value) 
    {
        flags &= ~0x10u;
        flags |= (value << 4) & 0x10u;
    }

    // / <summary>
    // / Gets the front_in_at flag.
    // / </summary>
    public uint GetBit5() 
    {
        return (flags & 0x20u) >> 5;
    }

    // / <summary>
    // / Sets the front_in_at flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [front_in_at].</param>
    public void SetBit5(uint value) 
    {
        flags &= ~0x20u;
        flags |= (value << 5) & 0x20u;
    }

    // / <summary>
    // / Gets the back_in_at flag.
    // / </summary>
    public uint GetBit6() 
    {
        return (flags & 0x40u) >> 6;
    }

    // / <summary>
    // / Sets the back_in_at flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [back_in_at].</param>
    public void SetBit6(uint value) 
    {
        flags &= ~0x40u;
        flags |= (value << 6) & 0x40u;
    }

    // / <summary>
    // / Gets the show_edit flag.
    // / </summary>
    public uint GetBit7() 
    {
        return (flags & 0x80u) >> 7;
    }

    // / <summary>
    // / Sets the show_edit flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [show_edit].</param>
    public void SetBit7(uint value) 
    {
        flags &= ~0x80u;
        flags |= (value << 7) & 0x80u;
    }

    // / <summary>
    // / Gets the u_csvalid flag.
    // / </summary>
    public uint GetBit8() 
    {
        return (flags & 0x100u) >> 8;
    }

    // / <summary>
    // / Sets the u_csvalid flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [u_csvalid].</param>
    public void SetBit8(uint value) 
    {
        flags &= ~0x100u;
        flags |= (value << 8) & 0x100u;
    }

    // / <summary>
    // / Gets the ucsicon_origin flag.
    // / </summary>
    public uint GetBit9() 
    {
        return (flags & 0x200u) >> 9;
    }

    // / <summary>
    // / Sets the ucsicon_origin flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [ucsicon_origin].</param>
    public void SetBit9(uint value) 
    {
        flags &= ~0x200u;
        flags |= (value << 9) & 0x200u;
    }

    // / <summary>
    // / Gets the ucsicon_visible flag.
    // / </summary>
    public uint GetBits10To12() 
    {
        return (flags & 0x1c00u) >> 10;
    }

    // / <summary>
    // / Sets the ucsicon_visible flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [ucsicon_visible].</param>
    public void SetBits10To12(uint value) 
    {
        flags &= ~0x1c00u;
        flags |= (value << 10) & 0x1c00u;
    }

    // / <summary>
    // / Gets the fast_zoom flag.
    // / </summary>
    public uint GetBit13() 
    {
        return (flags & 0x2000u) >> 13;
    }

    // / <summary>
    // / Sets the fast_zoom flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [fast_zoom].</param>
    public void SetBit13(uint value) 
    {
        flags &= ~0x2000u;
        flags |= (value << 13) & 0x2000u;
    }

    // / <summary>
    // / Gets the set_grid flag.
    // / </summary>
    public uint GetBit14() 
    {
        return (flags & 0x4000u) >> 14;
    }

    // / <summary>
    // / Sets the set_grid flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [set_grid].</param>
    public void SetBit14(uint value) 
    {
        flags &= ~0x4000u;
        flags |= (value << 14) & 0x4000u;
    }

    // / <summary>
    // / Gets the off_gridsnap flag.
    // / </summary>
    public uint GetBit15() 
    {
        return (flags & 0x8000u) >> 15;
    }

    // / <summary>
    // / Sets the off_gridsnap flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [off_gridsnap].</param>
    public void SetBit15(uint value) 
    {
        flags &= ~0x8000u;
        flags |= (value << 15) & 0x8000u;
    }

    // / <summary>
    // / Gets the off_ucs_snap flag.
    // / </summary>
    public uint GetBit16() 
    {
        return (flags & 0x10000u) >> 16;
    }

    // / <summary>
    // / Sets the off_ucs_snap flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [off_ucs_snap].</param>
    public void SetBit16(uint value) 
    {
        flags &= ~0x10000u;
        flags |= (value << 16) & 0x10000u;
    }

    // / <summary>
    // / Gets the turn_off_autozoom flag.
    // / </summary>
    public uint GetBit17() 
    {
        return (flags & 0x20000u) >> 17;
    }

    // / <summary>
    // / Sets the turn_off_autozoom flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [turn_off_autozoom].</param>
    public void SetBit17(uint value) 
    {
        flags &= ~0x20000u;
        flags |= (value << 17) & 0x20000u;
    }

    // / <summary>
    // / Gets the gridmode flag.
    // / </summary>
    public uint GetBits18To23() 
    {
        return (flags & 0xfc0000u) >> 18;
    }

    // / <summary>
    // / Sets the gridmode flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [gridmode].</param>
    public void SetBits18To23(uint value) 
    {
        flags &= ~0xfc0000u;
        flags |= (value << 18) & 0xfc0000u;
    }

    // / <summary>
    // / Gets the defining_xref flag.
    // / </summary>
    public uint GetBit24() 
    {
        return (flags & 0x1000000u) >> 24;
    }

    // / <summary>
    // / Sets the defining_xref flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [defining_xref].</param>
    public void SetBit24(uint value) 
    {
        flags &= ~0x1000000u;
        flags |= (value << 24) & 0x1000000u;
    }

    // / <summary>
    // / Gets the dependant_xref flag.
    // / </summary>
    public uint GetBit25() 
    {
        return (flags & 0x2000000u) >> 25;
    }

    // / <summary>
    // / Sets the dependant_xref flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [dependant_xref].</param>
    public void SetBit25(uint value) 
    {
        flags &= ~0x2000000u;
        flags |= (value << 25) & 0x2000000u;
    }

    // / <summary>
    // / Gets the is_resolved flag.
    // / </summary>
    public uint GetBit26() 
    {
        return (flags & 0x4000000u) >> 26;
    }

    // / <summary>
    // / Sets the is_resolved flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [is_resolved].</param>
    public void SetBit26(uint value) 
    {
        flags &= ~0x4000000u;
        flags |= (value << 26) & 0x4000000u;
    }

    // / <summary>
    // / Gets the clipped flag.
    // / </summary>
    public uint GetBit27() 
    {
        return (flags & 0x8000000u) >> 27;
    }

    // / <summary>
    // / Sets the clipped flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [clipped].</param>
    public void SetBit27(uint value) 
    {
        flags &= ~0x8000000u;
        flags |= (value << 27) & 0x8000000u;
    }

    // / <summary>
    // / Gets the clip_frame flag.
    // / </summary>
    public uint GetBit28() 
    {
        return (flags & 0x10000000u) >> 28;
    }

    // / <summary>
    // / Sets the clip_frame flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [clip_frame].</param>
    public void SetBit28(uint value) 
    {
        flags &= ~0x10000000u;
        flags |= (value << 28) & 0x10000000u;
    }

    // / <summary>
    // / Gets the xedit flag.
    // / </summary>
    public uint GetBit29() 
    {
        return (flags & 0x20000000u) >> 29;
    }

    // / <summary>
    // / Sets the xedit flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [xedit].</param>
    public void SetBit29(uint value) 
    {
        flags &= ~0x20000000u;
        flags |= (value << 29) & 0x20000000u;
    }

    // / <summary>
    // / Gets the is_locked flag.
    // / </summary>
    public uint GetBit30() 
    {
        return (flags & 0x40000000u) >> 30;
    }

    // / <summary>
    // / Sets the is_locked flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [is_locked].</param>
    public void SetBit30(uint value) 
    {
        flags &= ~0x40000000u;
        flags |= (value << 30) & 0x40000000u;
    }

    // / <summary>
    // / Gets the hide_attdef flag.
    // / </summary>
    public uint GetBit31() 
    {
        return (flags & 0x80000000u) >> 31;
    }

    // / <summary>
    // / Sets the hide_attdef flag.
    // / </summary>
    // / <param name="value">if set to <c>true</c> [hide_attdef].</param>
    public void SetBit31(uint value) 
    {
        flags &= ~0x80000000u;
        flags |= (value << 31) & 0x80000000u;
    }

    // / <summary>
    // / Method to read fields of structure from a binary stream.
    // / </summary>
    // / <param name="reader">
    // / The binary reader that points to the DWG stream at the point of unread fields.
    // / </param>
    // / <value>commonPrimitive structure with all fields read.</value>
    public BitFlags32 Read(BinaryReader reader) 
    {
        flags = reader.ReadUInt32();
        return this;
    }
}
