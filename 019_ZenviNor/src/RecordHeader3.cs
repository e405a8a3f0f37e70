/*
 * Fixed-layout binary header read field by field from a BinaryReader: two Int32 values, a packed
 * UInt32 of bit fields, a raw UInt32 of options, sixty nested sections each parsed by its own
 * type, forty doubles and a trailing array of six more. The accessor pairs read and write slices
 * of the private packed word. ReadFrom consumes the stream strictly in declaration order, so
 * inserting, removing or reordering any read shifts every later field. A stream that ends early
 * makes BinaryReader throw EndOfStreamException partway through.
 */
using System.IO;

internal struct RecordHeader3
{
    public int Id;
    public int Version;
    /// <summary>
    /// Packed bit fields: bits 0-3 Priority, 4-7 Category, 8-11 Variant, 12 IsCompressed, 13
    /// IsEncrypted, 14 IsSigned, 15 IsTagged, 16-31 Reserved. For 0x0000A5F3 the getters return 3,
    /// 15 and 5, then 0, 1, 0 and 1, and Reserved returns 0.
    /// </summary>
    private uint bits;
    /// <summary>
    /// Read as a raw word; no accessors split it.
    /// </summary>
    public uint Options;
    /// <summary>
    /// Each section is read in turn by its own Read or ReadFrom, and the value returned is assigned
    /// to the field.
    /// </summary>
    public Record Section01;
    public PackedHeader24 Section02;
    public PackedFlags44 Section03;
    public FlagBits2 Section04;
    public PackedHeader3 Section05;
    public PackedBlock6 Section06;
    public PackedBlock7 Section07;
    public PackedHeader10 Section08;
    public RecordHeader5 Section09;
    public PackedFlags3 Section10;
    public PackedFlags21 Section11;
    public PackedBlock12 Section12;
    public PackedOptions3 Section13;
    public PackedHeader13 Section14;
    public FlagRecord4 Section15;
    public Flags Section16;
    public PackedFlagsRecord Section17;
    public MaterialFlags Section18;
    public PackedFlags19 Section19;
    public WordFields Section20;
    public PackedHeader21 Section21;
    public BitPackedHeader2 Section22;
    public PackedHeader Section23;
    public BitPackedFlags Section24;
    public RecordHeader13 Section25;
    public BitPackedHeader3 Section26;
    public ObjectHeader4 Section27;
    public ObjectHeader3 Section28;
    public EntryHeader Section29;
    public PackedHeader22 Section30;
    public PackedFlags27 Section31;
    public ResourceRef Section32;
    public PackedHeader7 Section33;
    public RecordHeader6 Section34;
    public FlagWord Section35;
    public ControlFlags Section36;
    public PackedHeader18 Section37;
    public ModeWord Section38;
    public BitFlagsRecord Section39;
    public RecordHeader16 Section40;
    public PackedHeader12 Section41;
    public PackedBlock42 Section42;
    public PackedHeader23 Section43;
    public PackedHeader11 Section44;
    public PackedFlags40 Section45;
    public PackedRecord Section46;
    public PackedHeader20 Section47;
    public FlagsHeader Section48;
    public PackedBounds Section49;
    public PackedFlags43 Section50;
    public PackedFlags14 Section51;
    public BitFieldHeader Section52;
    public PackedFlags18 Section53;
    public PackedFlags28 Section54;
    public PackedBlock55 Section55;
    public StatusFlags3 Section56;
    public ValuePair8 Section57;
    public BoundsPair Section58;
    public EntityFlags2 Section59;
    public BinaryRecord15 Section60;
    /// <summary>
    /// Forty doubles follow the sections, and Scalars then holds six more, for 46 doubles or 368
    /// bytes in all.
    /// </summary>
    public double Scalar01;
    public double Scalar02;
    public double Scalar03;
    public double Scalar04;
    public double Scalar05;
    public double Scalar06;
    public double Scalar07;
    public double Scalar08;
    public double Scalar09;
    public double Scalar10;
    public double Scalar11;
    public double Scalar12;
    public double Scalar13;
    public double Scalar14;
    public double Scalar15;
    public double Scalar16;
    public double Scalar17;
    public double Scalar18;
    public double Scalar19;
    public double Scalar20;
    public double Scalar21;
    public double Scalar22;
    public double Scalar23;
    public double Scalar24;
    public double Scalar25;
    public double Scalar26;
    public double Scalar27;
    public double Scalar28;
    public double Scalar29;
    public double Scalar30;
    public double Scalar31;
    public double Scalar32;
    public double Scalar33;
    public double Scalar34;
    public double Scalar35;
    public double Scalar36;
    public double Scalar37;
    public double Scalar38;
    public double Scalar39;
    public double Scalar40;
    /// <summary>
    /// Null in a default instance until ReadFrom runs, which allocates exactly six elements.
    /// </summary>
    public double[] Scalars;

    /// <summary>
    /// Low four bits, giving values 0 to 15.
    /// </summary>
    public uint Priority()
    {
        return bits & 0xFu;
    }

    /// <summary>
    /// Bits of value above the low four are dropped: Priority(0x13) stores 3 and leaves all other
    /// bits untouched.
    /// </summary>
    public void Priority(uint value)
    {
        bits = (bits & 0xFFFFFFF0u) | (value & 0xFu);
    }

    public uint Category()
    {
        return (bits & 0xF0u) >> 4;
    }

    /// <summary>
    /// Value is shifted into bits 4-7 and masked, so Category(0x1F) stores 15 and the overflow bit
    /// is lost.
    /// </summary>
    public void Category(uint value)
    {
        bits = (bits & 0xFFFFFF0Fu) | ((value << 4) & 0xF0u);
    }

    public uint Variant()
    {
        return (bits & 0xF00u) >> 8;
    }

    /// <summary>
    /// Same scheme for bits 8-11: Variant(16) shifts to 0x1000, which the mask clears, so 0 is
    /// stored.
    /// </summary>
    public void Variant(uint value)
    {
        bits = (bits & 0xFFFFF0FFu) | ((value << 8) & 0xF00u);
    }

    /// <summary>
    /// Returns 0 or 1.
    /// </summary>
    public uint IsCompressed()
    {
        return (bits & 0x1000u) >> 12;
    }

    /// <summary>
    /// Only the lowest bit of value counts: IsCompressed(1) sets bit 12, while IsCompressed(2)
    /// shifts to bit 13, is masked away and clears bit 12.
    /// </summary>
    public void IsCompressed(uint value)
    {
        bits = (bits & 0xFFFFEFFFu) | ((value << 12) & 0x1000u);
    }

    public uint IsEncrypted()
    {
        return (bits & 0x2000u) >> 13;
    }

    /// <summary>
    /// Same one-bit rule for bit 13; for example, IsEncrypted(3) sets the bit because its low bit
    /// is 1.
    /// </summary>
    public void IsEncrypted(uint value)
    {
        bits = (bits & 0xFFFFDFFFu) | ((value << 13) & 0x2000u);
    }

    public uint IsSigned()
    {
        return (bits & 0x4000u) >> 14;
    }

    /// <summary>
    /// Bit 14: any odd value sets it and any even value clears it.
    /// </summary>
    public void IsSigned(uint value)
    {
        bits = (bits & 0xFFFFBFFFu) | ((value << 14) & 0x4000u);
    }

    public uint IsTagged()
    {
        return (bits & 0x8000u) >> 15;
    }

    /// <summary>
    /// Bit 15, the top bit of the low half-word: odd values set it and even values clear it.
    /// </summary>
    public void IsTagged(uint value)
    {
        bits = (bits & 0xFFFF7FFFu) | ((value << 15) & 0x8000u);
    }

    /// <summary>
    /// Upper 16 bits shifted down, giving values 0 to 65535.
    /// </summary>
    public uint Reserved()
    {
        return (bits & 0xFFFF0000u) >> 16;
    }

    /// <summary>
    /// Bits of value above 16 are shifted out of the 32-bit word: Reserved(0x12345) stores 0x2345
    /// and keeps bits 0-15.
    /// </summary>
    public void Reserved(uint value)
    {
        bits = (bits & 0xFFFFu) | ((value << 16) & 0xFFFF0000u);
    }

    /// <summary>
    /// Fills the struct instance it is called on and returns a copy of it, so a call such as new
    /// RecordHeader3().ReadFrom(reader) must keep the returned value.
    /// </summary>
    public RecordHeader3 ReadFrom(BinaryReader reader)
    {
        // BinaryReader reads these little-endian, 16 bytes in all before the first section.
        Id = reader.ReadInt32();
        Version = reader.ReadInt32();
        // The whole packed word is loaded at once; the accessors above split it later.
        bits = reader.ReadUInt32();
        Options = reader.ReadUInt32();
        // Sections are read back to back, each type's own reader deciding how many bytes it takes,
        // so this order must match the stream exactly.
        Section01 = new Record().ReadFrom(reader);
        Section02 = new PackedHeader24().ReadFrom(reader);
        Section03 = new PackedFlags44().ReadFrom(reader);
        Section04 = new FlagBits2().Read(reader);
        Section05 = new PackedHeader3().ReadFrom(reader);
        Section06 = new PackedBlock6().Read(reader);
        Section07 = new PackedBlock7().Read(reader);
        Section08 = new PackedHeader10().ReadFrom(reader);
        Section09 = new RecordHeader5().ReadFrom(reader);
        Section10 = new PackedFlags3().Read(reader);
        Section11 = new PackedFlags21().ReadFrom(reader);
        Section12 = new PackedBlock12().Read(reader);
        Section13 = new PackedOptions3().Read(reader);
        Section14 = new PackedHeader13().ReadFrom(reader);
        Section15 = new FlagRecord4().ReadFrom(reader);
        Section16 = new Flags().Read(reader);
        Section17 = new PackedFlagsRecord().ReadFrom(reader);
        Section18 = new MaterialFlags().Read(reader);
        Section19 = new PackedFlags19().ReadFrom(reader);
        Section20 = new WordFields().ReadWords(reader);
        Section21 = new PackedHeader21().ReadFrom(reader);
        Section22 = new BitPackedHeader2().ReadFrom(reader);
        Section23 = new PackedHeader().ReadFrom(reader);
        Section24 = new BitPackedFlags().Read(reader);
        Section25 = new RecordHeader13().Read(reader);
        Section26 = new BitPackedHeader3().Read(reader);
        Section27 = new ObjectHeader4().ReadFrom(reader);
        Section28 = new ObjectHeader3().Read(reader);
        Section29 = new EntryHeader().ReadFrom(reader);
        Section30 = new PackedHeader22().ReadFrom(reader);
        Section31 = new PackedFlags27().Read(reader);
        Section32 = new ResourceRef().ReadFrom(reader);
        Section33 = new PackedHeader7().Read(reader);
        Section34 = new RecordHeader6().ReadFrom(reader);
        Section35 = new FlagWord().Read(reader);
        Section36 = new ControlFlags().Read(reader);
        Section37 = new PackedHeader18().Read(reader);
        Section38 = new ModeWord().Read(reader);
        Section39 = new BitFlagsRecord().Read(reader);
        Section40 = new RecordHeader16().ReadFrom(reader);
        Section41 = new PackedHeader12().Read(reader);
        Section42 = new PackedBlock42().Read(reader);
        Section43 = new PackedHeader23().Read(reader);
        Section44 = new PackedHeader11().ReadFrom(reader);
        Section45 = new PackedFlags40().ReadFrom(reader);
        Section46 = new PackedRecord().Read(reader);
        Section47 = new PackedHeader20().Read(reader);
        Section48 = new FlagsHeader().ReadFrom(reader);
        Section49 = new PackedBounds().ReadFrom(reader);
        Section50 = new PackedFlags43().ReadFrom(reader);
        Section51 = new PackedFlags14().Read(reader);
        Section52 = new BitFieldHeader().Read(reader);
        Section53 = new PackedFlags18().Read(reader);
        Section54 = new PackedFlags28().ReadFrom(reader);
        Section55 = new PackedBlock55().Read(reader);
        Section56 = new StatusFlags3().Read(reader);
        Section57 = new ValuePair8().ReadFrom(reader);
        Section58 = new BoundsPair().ReadFrom(reader);
        Section59 = new EntityFlags2().ReadFrom(reader);
        Section60 = new BinaryRecord15().Read(reader);
        // Scalars are raw 8-byte IEEE doubles read in field order.
        Scalar01 = reader.ReadDouble();
        Scalar02 = reader.ReadDouble();
        Scalar03 = reader.ReadDouble();
        Scalar04 = reader.ReadDouble();
        Scalar05 = reader.ReadDouble();
        Scalar06 = reader.ReadDouble();
        Scalar07 = reader.ReadDouble();
        Scalar08 = reader.ReadDouble();
        Scalar09 = reader.ReadDouble();
        Scalar10 = reader.ReadDouble();
        Scalar11 = reader.ReadDouble();
        Scalar12 = reader.ReadDouble();
        Scalar13 = reader.ReadDouble();
        Scalar14 = reader.ReadDouble();
        Scalar15 = reader.ReadDouble();
        Scalar16 = reader.ReadDouble();
        Scalar17 = reader.ReadDouble();
        Scalar18 = reader.ReadDouble();
        Scalar19 = reader.ReadDouble();
        Scalar20 = reader.ReadDouble();
        Scalar21 = reader.ReadDouble();
        Scalar22 = reader.ReadDouble();
        Scalar23 = reader.ReadDouble();
        Scalar24 = reader.ReadDouble();
        Scalar25 = reader.ReadDouble();
        Scalar26 = reader.ReadDouble();
        Scalar27 = reader.ReadDouble();
        Scalar28 = reader.ReadDouble();
        Scalar29 = reader.ReadDouble();
        Scalar30 = reader.ReadDouble();
        Scalar31 = reader.ReadDouble();
        Scalar32 = reader.ReadDouble();
        Scalar33 = reader.ReadDouble();
        Scalar34 = reader.ReadDouble();
        Scalar35 = reader.ReadDouble();
        Scalar36 = reader.ReadDouble();
        Scalar37 = reader.ReadDouble();
        Scalar38 = reader.ReadDouble();
        Scalar39 = reader.ReadDouble();
        Scalar40 = reader.ReadDouble();
        // A new six-element array is allocated on each call, replacing any earlier one.
        Scalars = new double[6];
        for (var i = 0; i < 6; i++)
        {
            Scalars[i] = reader.ReadDouble();
        }

        return this;
    }
}
