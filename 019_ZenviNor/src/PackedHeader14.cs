using System.IO;

/// <summary>
/// Packs 32 flag bits read from a record, followed by an id and two doubles, in that read order.
/// </summary>
internal struct PackedHeader14 
{
    private uint flags;
    public uint Id;

    public double Lower;

    public double Upper;

    // / <summary>
    // / galroza_nodraw galroza node draw field
    // / </summary>
    public uint GetBits0To3() 
    {
        return flags & 0xf;
    }

    /// <summary>
    /// Each setter clears its own field and then ORs in only the masked low bits of value, so
    /// oversized input is truncated and the other bits are left untouched. For example,
    /// SetBits12To14(9) stores 1.
    /// </summary>
    public void SetBits0To3(uint value) 
    {
        flags &= ~0xfu;
        flags |= (uint)(value & 0xf);
    }

    // / <summary>
    // / cloneable
    // / </summary>
    public uint GetBit4() 
    {
        return (flags & 0x10) >> 4;
    }

    public void SetBit4(uint value) 
    {
        flags &= ~0x10u;
        flags |= (uint)((value << 4) & 0x10);
    }

    // / <summary>
    // / has_atts
    // / </summary>
    public uint GetBit5() 
    {
        return (flags & 0x20) >> 5;
    }

    public void SetBit5(uint value) 
    {
        flags &= ~0x20u;
        flags |= (uint)((value << 5) & 0x20);
    }

    // / <summary>
    // / has_atts2
    // / </summary>
    public uint GetBit6() 
    {
        return (flags & 0x40) >> 6;
    }

    public void SetBit6(uint value) 
    {
        flags &= ~0x40u;
        flags |= (uint)((value << 6) & 0x40);
    }

    // / <summary>
    // / uninteresting_1
    // / </summary>
    public uint GetBit7() 
    {
        return (flags & 0x80) >> 7;
    }

    public void SetBit7(uint value) 
    {
        flags &= ~0x80u;
        flags |= (uint)((value << 7) & 0x80);
    }

    // / <summary>
    // / never_scale
    // / </summary>
    public uint GetBit8() 
    {
        return (flags & 0x100) >> 8;
    }

    public void SetBit8(uint value) 
    {
        flags &= ~0x100u;
        flags |= (uint)((value << 8) & 0x100);
    }

    // / <summary>
    // / never_mirror
    // / </summary>
    public uint GetBit9() 
    {
        return (flags & 0x200) >> 9;
    }

    public void SetBit9(uint value) 
    {
        flags &= ~0x200u;
        flags |= (uint)((value << 9) & 0x200);
    }

    // / <summary>
    // / is_block
    // / </summary>
    public uint GetBit10() 
    {
        return (flags & 0x400) >> 10;
    }

    public void SetBit10(uint value) 
    {
        flags &= ~0x400u;
        flags |= (uint)((value << 10) & 0x400);
    }

    // / <summary>
    // / flag_2
    // / </summary>
    public uint GetBit11() 
    {
        return (flags & 0x800) >> 11;
    }

    public void SetBit11(uint value) 
    {
        flags &= ~0x800u;
        flags |= (uint)((value << 11) & 0x800);
    }

    // / <summary>
    // / LwPolyline_type
    // / </summary>
    public uint GetBits12To14() 
    {
        return (flags & 0x7000) >> 12;
    }

    /// <summary>
    /// This field is three bits wide, so only 0 to 7 survive.
    /// </summary>
    public void SetBits12To14(uint value) 
    {
        flags &= ~0x7000u;
        flags |= (uint)((value << 12) & 0x7000);
    }

    // / <summary>
    // / no_scaling stretch_type 1 = none, 2 = uniform
    // / </summary>
    public uint GetBit15() 
    {
        return (flags & 0x8000) >> 15;
    }

    public void SetBit15(uint value) 
    {
        flags &= ~0x8000u;
        flags |= (uint)((value << 15) & 0x8000);
    }

    // / <summary>
    // / Non-uniform is allowed if no rotation or shear
    // / </summary>
    public uint GetBit16() 
    {
        return (flags & 0x10000) >> 16;
    }

    public void SetBit16(uint value) 
    {
        flags &= ~0x10000u;
        flags |= (uint)((value << 16) & 0x10000);
    }

    // / <summary>
    // / no_rotation
    // / </summary>
    public uint GetBit17() 
    {
        return (flags & 0x20000) >> 17;
    }

    public void SetBit17(uint value) 
    {
        flags &= ~0x20000u;
        flags |= (uint)((value << 17) & 0x20000);
    }

    // / <summary>
    // / uninteresting_2
    // / </summary>
    public uint GetBit18() 
    {
        return (flags & 0x40000) >> 18;
    }

    public void SetBit18(uint value) 
    {
        flags &= ~0x40000u;
        flags |= (uint)((value << 18) & 0x40000);
    }

    // / <summary>
    // / no_4_grips
    // / </summary>
    public uint GetBit19() 
    {
        return (flags & 0x80000) >> 19;
    }

    public void SetBit19(uint value) 
    {
        flags &= ~0x80000u;
        flags |= (uint)((value << 19) & 0x80000);
    }

    // / <summary>
    // / uninteresting_3
    // / </summary>
    public uint GetBits20To22() 
    {
        return (flags & 0x700000) >> 20;
    }

    /// <summary>
    /// This is a three-bit field; values above 7 keep only their low three bits.
    /// </summary>
    public void SetBits20To22(uint value) 
    {
        flags &= ~0x700000u;
        flags |= (uint)((value << 20) & 0x700000);
    }

    // / <summary>
    // / is_xref
    // / </summary>
    public uint GetBit23() 
    {
        return (flags & 0x800000) >> 23;
    }

    public void SetBit23(uint value) 
    {
        flags &= ~0x800000u;
        flags |= (uint)((value << 23) & 0x800000);
    }

    // / <summary>
    // / is dependant bylayer
    // / </summary>
    public uint GetBit24() 
    {
        return (flags & 0x1000000) >> 24;
    }

    public void SetBit24(uint value) 
    {
        flags &= ~0x1000000u;
        flags |= (uint)((value << 24) & 0x1000000);
    }

    // / <summary>
    // / has_attachment doesn't appear on entities
    // / </summary>
    public uint GetBit25() 
    {
        return (flags & 0x2000000) >> 25;
    }

    public void SetBit25(uint value) 
    {
        flags &= ~0x2000000u;
        flags |= (uint)((value << 25) & 0x2000000);
    }

    // / <summary>
    // / is_r13_lwpline_handle
    // / </summary>
    public uint GetBit26() 
    {
        return (flags & 0x4000000) >> 26;
    }

    public void SetBit26(uint value) 
    {
        flags &= ~0x4000000u;
        flags |= (uint)((value << 26) & 0x4000000);
    }

    // / <summary>
    // / devending_visibility
    // / </summary>
    public uint GetBit27() 
    {
        return (flags & 0x8000000) >> 27;
    }

    public void SetBit27(uint value) 
    {
        flags &= ~0x8000000u;
        flags |= (uint)((value << 27) & 0x8000000);
    }

    // / <summary>
    // / flag_1
    // / </summary>
    public uint GetBit28() 
    {
        return (flags & 0x10000000) >> 28;
    }

    public void SetBit28(uint value) 
    {
        flags &= ~0x10000000u;
        flags |= (uint)((value << 28) & 0x10000000);
    }

    // / <summary>
    // / is_xref_resolved
    // / </summary>
    public uint GetBit29() 
    {
        return (flags & 0x20000000) >> 29;
    }

    public void SetBit29(uint value) 
    {
        flags &= ~0x20000000u;
        flags |= (uint)((value << 29) & 0x20000000);
    }

    // / <summary>
    // / is table entry
    // / </summary>
    public uint GetBits30To31() 
    {
        // This is the only two-bit field at the top of the word; it returns 0 to 3.
        return (flags & 0xC0000000u) >> 30;
    }

    // / <summary>
    // / Sets the is_table_entry field value.
    // / </summary>
    // / <param name="value">The value.</param>
    public void SetBits30To31(uint value) 
    {
        // 0x3fffffff keeps bits 0 to 29, and its complement keeps only bits 30 and 31 of the
        // shifted value.
        flags &= 0x3fffffff;
        flags |= (uint)((value << 30) & ~0x3fffffff);
    }

    // / <summary>
    // / Method to read fields of structure from a binary stream.
    // / </summary>
    // / <param name="reader">
    // / The binary reader that points to the DWG stream at the point of unread fields.
    // / </param>
    // / <value>unknownTable structure with all fields read.</value>
    public PackedHeader14 Read(BinaryReader reader) 
    {
        flags = reader.ReadUInt32();
        Id = reader.ReadUInt32();
        Lower = reader.ReadDouble();
        Upper = reader.ReadDouble();
        return this;
    }
}
