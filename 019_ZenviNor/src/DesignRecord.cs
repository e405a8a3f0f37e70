/*
 * Reads a fixed binary layout of 44 sections from a BinaryReader in one pass. ReadFrom fills each
 * field in declaration order, mostly by calling a read method on a default value of each section
 * type and keeping the value it returns. It finishes with a single double and a block of 32
 * doubles. Every section reads from the same stream position, so the order of calls is the layout
 * itself: reordering or skipping one call shifts every later field.
 */
using System.IO;

/// <summary>
/// A fixed-layout record made of packed sections.
/// </summary>
internal struct DesignRecord
{
    public PackedHeader2 Section01;
    public BitFieldFlags Section02;
    public PackedFlags34 Section03;
    public PackedFlags10 Section04;
    public PackedFlags25 Section05;
    public PackedBits Section06;
    public PackedCounters Section07;
    public CompactHeader Section08;
    public PackedFlags20 Section09;
    public BitField Section10;
    public PackedNibbles Section11;
    public PackedFlags9 Section12;
    public PackedFlags22 Section13;
    public FieldBits Section14;
    public BitFlags3 Section15;
    public BitfieldHeader Section16;
    public PackedUIntFields Section17;
    public PackedFlags17 Section18;
    public PackedFlags42 Section19;
    public BitPackedHeader Section20;
    public PackedFlags23 Section21;
    public DrawFlags Section22;
    public PackedHeader6 Section23;
    public PackedFlags24 Section24;
    public PackedOptionBits Section25;
    public PackedFlags Section26;
    public PackedFlags32 Section27;
    public PackedFlags4 Section28;
    public PackedBitField Section29;
    public BitPackedPriority Section30;
    public PackedFlags2 Section31;
    public PackedBitFields Section32;
    public BitPackedFlags2 Section33;
    public FlagBits4 Section34;
    public PackedModeBits Section35;
    public FlagBits6 Section36;
    public PackedFlagsField Section37;
    public PackedHeader5 Section38;
    public AttributeBits Section39;
    public double Section40;
    public PackedHeader8 Section41;
    public FlagBits5 Section42;
    public RecordHeader14 Section43;
    /// <summary>
    /// Null until ReadFrom runs, which sets it to exactly 32 entries.
    /// </summary>
    public double[] Section44;

    /// <summary>
    /// Reads every section in order from the specified reader.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>The filled record.</returns>
    public DesignRecord ReadFrom(BinaryReader reader)
    {
        // ReadFrom fills the struct's own fields and then returns this, which is a copy of the
        // filled value. When it is called on a temporary such as default(DesignRecord), only the
        // returned value holds the data, so callers must keep the return value. For the same
        // reason, each section keeps the value its read method returns.
        Section01 = default(PackedHeader2).Read(reader);
        Section02 = default(BitFieldFlags).ReadFrom(reader);
        Section03 = default(PackedFlags34).ReadFrom(reader);
        Section04 = default(PackedFlags10).Read(reader);
        Section05 = default(PackedFlags25).Read(reader);
        Section06 = default(PackedBits).Read(reader);
        Section07 = default(PackedCounters).ReadFrom(reader);
        Section08 = default(CompactHeader).Read(reader);
        Section09 = default(PackedFlags20).ReadFrom(reader);
        Section10 = default(BitField).ReadFrom(reader);
        Section11 = default(PackedNibbles).ReadFrom(reader);
        Section12 = default(PackedFlags9).ReadFrom(reader);
        Section13 = default(PackedFlags22).Read(reader);
        Section14 = default(FieldBits).ReadFrom(reader);
        Section15 = default(BitFlags3).ReadFrom(reader);
        Section16 = default(BitfieldHeader).Read(reader);
        Section17 = default(PackedUIntFields).Read(reader);
        Section18 = default(PackedFlags17).ReadFrom(reader);
        Section19 = default(PackedFlags42).ReadPackedFlags(reader);
        Section20 = default(BitPackedHeader).Read(reader);
        Section21 = default(PackedFlags23).ReadFrom(reader);
        Section22 = default(DrawFlags).Read(reader);
        Section23 = default(PackedHeader6).ReadFrom(reader);
        Section24 = default(PackedFlags24).ReadFlags(reader);
        Section25 = default(PackedOptionBits).ReadFrom(reader);
        Section26 = default(PackedFlags).Read(reader);
        Section27 = default(PackedFlags32).ReadFrom(reader);
        Section28 = default(PackedFlags4).Read(reader);
        Section29 = default(PackedBitField).Read(reader);
        Section30 = default(BitPackedPriority).ReadFrom(reader);
        Section31 = default(PackedFlags2).ReadFrom(reader);
        Section32 = default(PackedBitFields).ReadFrom(reader);
        Section33 = default(BitPackedFlags2).ReadFrom(reader);
        Section34 = default(FlagBits4).Read(reader);
        Section35 = default(PackedModeBits).ReadFrom(reader);
        Section36 = default(FlagBits6).ReadFrom(reader);
        Section37 = default(PackedFlagsField).Read(reader);
        Section38 = default(PackedHeader5).Read(reader);
        Section39 = default(AttributeBits).ReadFrom(reader);
        // Section40 is the only section with no type of its own: one 8-byte little-endian double
        // read directly from the stream.
        Section40 = reader.ReadDouble();
        Section41 = default(PackedHeader8).Read(reader);
        Section42 = default(FlagBits5).Read(reader);
        Section43 = default(RecordHeader14).Read(reader);

        // A new 32-entry array replaces any earlier one, and the loop reads 32 × 8 = 256 bytes. If
        // the stream ends early, BinaryReader throws EndOfStreamException partway through, and the
        // earlier fields stay overwritten.
        Section44 = new double[32];
        for (int i = 0; i < 32; i++)
        {
            Section44[i] = reader.ReadDouble();
        }

        return this;
    }
}
