/// <summary>
/// Parses size-prefixed boxes, each identified by a 32-bit type, from a bit reader; each header is
/// a 32-bit byte size and a 32-bit type, and a 64-bit size follows when the size field is 1. Read
/// parses the header and hands the reader to a subclass chosen by the type switch. Types the switch
/// does not handle go to a factory added through RegisterFactory, or else become a plain Box. Read
/// then checks that no more than the declared size was consumed and skips any unread tail. The
/// constructors only parse or accept the header fields.
/// </summary>
internal class Box
{
    public delegate Box BoxFactory(BitStreamReader reader, ulong size);

    public ulong BoxSize;
    public BoxType BoxType;

    public Box(BitStreamReader reader)
    {
        this.BoxSize = (ulong)(reader.ReadBits(32));
        this.BoxType = (BoxType)(uint)(reader.ReadBits(32));
        // A size field of 1 means the real size follows as a 64-bit value, read as the high and
        // then the low 32-bit half; e.g. halves 0x00000001 and 0x00000010 give 0x100000010.
        if (this.BoxSize == 1)
        {
            this.BoxSize = ((ulong)(reader.ReadBits(32)) << 32) | (ulong)(reader.ReadBits(32));
        }
    }

    public Box(BoxType type, ulong size)
    {
        this.BoxSize = size;
        this.BoxType = type;
    }

    /// <summary>
    /// Parses the header the same way, but throws ArgumentException when the type read differs from
    /// expectedType; by then the reader has already moved past the first 8 header bytes.
    /// </summary>
    public Box(BitStreamReader reader, BoxType expectedType)
    {
        this.BoxSize = (ulong)(reader.ReadBits(32));
        var type = (BoxType)(uint)(reader.ReadBits(32));
        if (type != expectedType)
        {
            throw new System.ArgumentException();
        }

        this.BoxType = type;
        if (this.BoxSize == 1)
        {
            this.BoxSize = ((ulong)(reader.ReadBits(32)) << 32) | (ulong)(reader.ReadBits(32));
        }
    }

    /// <summary>
    /// Fallback factories for types that Read's switch does not handle; RegisterFactory adds to it
    /// under a lock on this dictionary.
    /// </summary>
    private static System.Collections.Generic.Dictionary<BoxType, Box.BoxFactory> factories = new System.Collections.Generic.Dictionary<BoxType, Box.BoxFactory>();

    public string Describe()
    {
        return $"[{this.BoxType}] len {this.BoxSize}";
    }

    public static Box Read(BitStreamReader reader)
    {
        // Captured before the header, so the size check below covers header plus body, as the
        // declared size does.
        var start = reader.BitPosition();
        var size = (ulong)(reader.ReadBits(32));
        var type = (BoxType)(uint)(reader.ReadBits(32));
        if (size == 1)
        {
            size = ((ulong)(reader.ReadBits(32)) << 32) | (ulong)(reader.ReadBits(32));
        }

        Box box;
        switch (type)
        {
            case BoxType.ftyp: box = new FileTypeBox(reader, size); break;
            // Some subclasses also receive start, the bit position of their own header.
            case BoxType.meta: box = new MetaBox(reader, size, start); break;
            case BoxType.pitm: box = new ObjectRecord3(reader, size); break;
            case BoxType.iloc: box = new EntryTable(reader, size); break;
            case BoxType.ipro: box = new RecordList2(reader, size); break;
            case BoxType.iinf: box = new ItemInfoBox(reader, size); break;
            case BoxType.iref: box = new ItemArrayRecord(reader, size, start); break;
            case BoxType.idat: box = new BinaryStreamObject(reader, size, start); break;
            case BoxType.iprp: box = new ItemPropertiesBox(reader, size, start); break;
            case BoxType.dinf: box = new lv(reader, size); break;
            case BoxType.grpl: box = new lrd(reader, size, start); break;
            case BoxType.ispe: box = new PrimaryItemBox(reader, size); break;
            case BoxType.pasp: box = new iyr(reader, size); break;
            case BoxType.colr: box = new cwp(reader, size); break;
            case BoxType.pixi: box = new ByteSequenceEntry(reader, size); break;
            case BoxType.rloc: box = new ResolutionRecord(reader, size); break;
            case BoxType.auxC: box = new NamedDataBlock(reader, size); break;
            case BoxType.clap: box = new kph(reader, size); break;
            case BoxType.irot: box = new AngleRecord(reader, size); break;
            case BoxType.lsel: box = new SizedCode(reader, size); break;
            case BoxType.imir: box = new FlaggedBox(reader, size); break;
            case BoxType.oinf: box = new UnitLabel(reader, size); break;
            case BoxType.udes: box = new StringArrayRecord(reader, size, start); break;
            case BoxType.moov: box = new jfm(reader, size, start); break;
            default:
                // Only types not matched above reach the registered factories, so registering a
                // factory for one of the switch's types changes nothing here.
                if (Box.factories.ContainsKey(type))
                {
                    box = Box.factories[type].Invoke(reader, size);
                }
                else
                {
                    box = new Box(type, size);
                }

                break;
        }

        var end = reader.BitPosition();
        // Sizes are in bytes and positions in bits, hence the factor 8. A parser that read past
        // the declared size throws; a declared size of 0 always ends here, because the header
        // alone is 64 bits.
        if (end - start > (size * 8))
        {
            throw new System.DataMisalignedException();
        }

        if (end - start < (size * 8))
        {
            // Unread trailing bytes are skipped so the reader ends at the next box; e.g. size 20
            // with 12 bytes consumed leaves 64 bits to skip. SkipBits takes an int, so large
            // remainders go in chunks of at most int.MaxValue bits.
            var remaining = (size * 8) - (end - start);
            while (remaining > 0)
            {
                int chunk = remaining > int.MaxValue ? int.MaxValue : (int)remaining;
                reader.SkipBits(chunk);
                remaining -= (ulong)chunk;
            }
        }

        return box;
    }

    /// <summary>
    /// The first factory registered for a type wins; later registrations for the same type are
    /// ignored without error.
    /// </summary>
    public static void RegisterFactory(BoxType type, Box.BoxFactory factory)
    {
        lock (Box.factories)
        {
            if (!Box.factories.ContainsKey(type))
            {
                Box.factories[type] = factory;
            }
        }
    }

    /// <summary>
    /// Builds four characters from the code, most significant byte first; e.g. 0x41424344 gives
    /// "ABCD".
    /// </summary>
    protected static string FourCcToString(uint code)
    {
        string result = string.Empty;
        for (int shift = 24; shift >= 0; shift -= 8)
        {
            uint character = (code >> shift) & 0xFF;
            result += System.Convert.ToChar(character);
        }

        return result;
    }
}
