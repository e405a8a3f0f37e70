/*
 * Holds a 32-bit flag word, two record headers and an int triple, read in that order from a binary
 * stream. The word packs a 4-bit type code in bits 0-3 and a 4-bit subtype in bits 4-7. Bits 8-11
 * are single-bit shared, hidden, locked and visible flags, and bits 12-31 hold 20 extra bits.
 */
using System.IO;

internal struct PackedFlagsRecord
{
    private uint bits;
    public RecordHeader2 FirstLink;
    public RecordHeader2 SecondLink;
    public IntTriple2 Data;

    public uint GetTypeCode()
    {
        ref var local = ref this;
        return local.bits & 15U;
    }

    public void SetTypeCode(uint value)
    {
        // Each setter clears its field with a 64-bit mask cut down to 32 bits and then ORs in the
        // masked value. Oversized input therefore wraps: SetTypeCode(18) stores 2.
        bits = (uint)(bits & 18446744073709551600UL | value & 15U);
    }

    public uint GetSubType()
    {
        ref var local = ref this;
        return (local.bits & 240U) >> 4;
    }

    public void SetSubType(uint value)
    {
        bits = (uint)(bits & 18446744073709551375UL | (value << 4) & 240U);
    }

    public uint GetIsShared()
    {
        ref var local = ref this;
        return (local.bits & 256U) >> 8;
    }

    public void SetIsShared(uint value)
    {
        bits = (uint)(bits & 18446744073709551359UL | (value << 8) & 256U);
    }

    public uint GetIsHidden()
    {
        ref var local = ref this;
        return (local.bits & 512U) >> 9;
    }

    public void SetIsHidden(uint value)
    {
        bits = (uint)(bits & 18446744073709551103UL | (value << 9) & 512U);
    }

    public uint GetIsLocked()
    {
        ref var local = ref this;
        return (local.bits & 1024U) >> 10;
    }

    public void SetIsLocked(uint value)
    {
        bits = (uint)(bits & 18446744073709550591UL | (value << 10) & 1024U);
    }

    public uint GetIsVisible()
    {
        ref var local = ref this;
        return (local.bits & 2048U) >> 11;
    }

    public void SetIsVisible(uint value)
    {
        bits = (uint)(bits & 18446744073709549567UL | (value << 11) & 2048U);
    }

    public uint GetExtraBits()
    {
        ref var local = ref this;
        return (uint)(local.bits & 18446744073709547520UL) >> 12;
    }

    public void SetExtraBits(uint value)
    {
        // Shifting left by 12 drops the value's top 12 bits, so only its low 20 bits are kept.
        bits = (uint)(bits & 4095U | (value << 12) & 18446744073709547520UL);
    }

    /// <summary>
    /// Because this is a struct, the returned value is a copy, and changes made to it do not reach
    /// this instance.
    /// </summary>
    public PackedFlagsRecord ReadFrom(System.IO.BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        var header = default(RecordHeader2);
        FirstLink = header.Read(reader);
        header = default(RecordHeader2);
        SecondLink = header.Read(reader);
        var triple = default(IntTriple2);
        Data = triple.ReadFrom(reader);
        return this;
    }
}
