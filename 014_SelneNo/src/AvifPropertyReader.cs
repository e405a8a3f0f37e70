using SelneNo.FileFormats.Avif;

/// <summary>
/// Reads property fields from the bit stream. The order and widths of the reads must match the
/// stream layout exactly, since nothing is skipped or resynchronised.
/// </summary>
internal sealed class AvifPropertyReader : TileDecodingContext
{
    private readonly ImageProperties properties;

    public AvifPropertyReader(RenderState state, BitStreamReader3 byteReader, AvifImage parrent, BitStreamReader reader, CodecContext decoderParameters)
        : base(byteReader, reader, parrent, decoderParameters)
    {
        this.properties = new ImageProperties(state);
    }

    public ImageProperties ParseProperties()
    {
        // The checked cast throws OverflowException above int range. A type not listed below
        // leaves every payload field unset.
        this.properties.bjyi = (bhx)checked((int)BitReader.ReadVarUInt());

        switch (this.properties.bjyi)
        {
            case bhx.Color:
                this.properties.bjyf = ReadColorProperty();
                break;

            case bhx.Point:
                this.properties.bjyd = ReadPoint();
                break;

            case bhx.ChannelTable:
                this.properties.bjye = ReadChannelTable();
                break;

            case bhx.Pair:
                this.properties.bjyg = ReadPair();
                break;

            case bhx.Header:
                this.properties.bjyh = ReadHeaderProperty();
                break;
        }

        return this.properties;
    }

    protected byte[] ReadExtensionData()
    {
        return null;
    }

    private ColorProperty ReadColorProperty()
    {
        ColorProperty box = new ColorProperty();

        box.ayiz = (byte)BitReader.ReadBits(8);

        // 255 acts as an escape: only then is a second byte read.
        if (box.ayiz == 255)
        {
            box.ayja = (byte)BitReader.ReadBits(8);
        }

        // Always null, since ReadExtensionData reads nothing.
        box.ayjb = ReadExtensionData();

        return box;
    }

    private Point16 ReadPoint()
    {
        Point16 box = new Point16();
        // The checked casts throw OverflowException for 16-bit values above 32767, so for example
        // 0xFFFF is rejected rather than becoming -1.
        box.axpe = checked((short)BitReader.ReadBits(16));
        box.Y = checked((short)BitReader.ReadBits(16));

        return box;
    }

    private ChannelTable ReadChannelTable()
    {
        ChannelTable box = new ChannelTable();
        box.Weights = new short[3];
        box.Offsets = new short[3];

        for (int i = 0; i < 3; i++)
        {
            box.Weights[i] = checked((short)BitReader.ReadBits(16));
            box.Offsets[i] = checked((short)BitReader.ReadBits(16));
        }

        box.MinValue = checked((short)BitReader.ReadBits(16));
        box.byea = checked((short)BitReader.ReadBits(16));
        // Values above int.MaxValue throw rather than wrap.
        box.Rows = checked((int)BitReader.ReadBits(32));
        box.Columns = checked((int)BitReader.ReadBits(32));

        return box;
    }

    private PairHolder ReadPair()
    {
        PairHolder box = new PairHolder();

        box.Primary = (fdz)BitReader.ReadBits(8);
        if (box.Primary == fdz.Codec)
        {
            box.Secondary = ReadCodecState();
        }

        return box;
    }

    private CodecState4 ReadCodecState()
    {
        CodecState4 box = new CodecState4();

        // These five fields fill one byte (2+1+1+1+3 bits). BitDepth is 0 to 3, so each table
        // below has 1 to 4 entries.
        box.BitDepth = (byte)BitReader.ReadBits(2);
        box.HasAlpha = BitReader.ReadBits(1) != 0;
        box.IsInterlaced = BitReader.ReadBits(1) != 0;
        box.UseTransparency = BitReader.ReadBits(1) != 0;
        box.Mode = (byte)BitReader.ReadBits(3);

        if (box.HasAlpha)
        {
            box.Lengths = new ushort[box.BitDepth + 1];
            box.Codes = new ushort[box.BitDepth + 1];
            for (int i = 0; i <= box.BitDepth; i++)
            {
                box.Lengths[i] = (ushort)BitReader.ReadBits(16);
                box.Codes[i] = (ushort)BitReader.ReadBits(16);
            }
        }

        if (box.IsInterlaced)
        {
            box.Symbols = new byte[box.BitDepth + 1];
            for (int i = 0; i <= box.BitDepth; i++)
            {
                box.Symbols[i] = (byte)BitReader.ReadBits(8);
            }
        }

        if (box.UseTransparency)
        {
            // There are up to 255 entries. Each one is 8 bits of fields, followed by Palette[i]
            // bytes, where Palette[i] is 0 to 7.
            box.Quality = (byte)BitReader.ReadBits(8);
            box.Data = new byte[box.Quality];
            box.Mask = new bool[box.Quality];
            box.Flags = new bool[box.Quality];
            box.Palette = new byte[box.Quality];
            box.Rows = new byte[box.Quality][];
            for (int i = 0; i < box.Quality; i++)
            {
                box.Data[i] = (byte)BitReader.ReadBits(3);
                box.Mask[i] = BitReader.ReadBits(1) != 0;
                box.Flags[i] = BitReader.ReadBits(1) != 0;
                box.Palette[i] = (byte)BitReader.ReadBits(3);
                box.Rows[i] = new byte[box.Palette[i]];
                for (int j = 0; j < box.Palette[i]; j++)
                {
                    box.Rows[i][j] = (byte)BitReader.ReadBits(8);
                }
            }
        }

        return box;
    }

    private HeaderProperty ReadHeaderProperty()
    {
        HeaderProperty box = new HeaderProperty();

        // The fixed header is 17 bits: 5+1+1+1+9.
        box.ckme = (bjf)BitReader.ReadBits(5);

        box.ckmg = BitReader.ReadBits(1) != 0;

        box.ckmf = BitReader.ReadBits(1) != 0;

        box.ckmd = BitReader.ReadBits(1) != 0;

        box.ckml = (short)BitReader.ReadBits(9);

        // When ckmg is set, all three fields are read unconditionally. Otherwise each one is gated
        // by its own flag bit, and each flag is read only if the previous one was set.
        if (box.ckmg)
        {
            box.ckmn = (byte)BitReader.ReadBits(6);
            box.ckmk = (byte)BitReader.ReadBits(6);
            box.ckmi = (byte)BitReader.ReadBits(5);
        }
        else
        {
            box.ckmm = (BitReader.ReadBits(1) != 0);
            if (box.ckmm)
            {
                box.ckmn = (byte)BitReader.ReadBits(6);
                box.ckmj = (BitReader.ReadBits(1) != 0);
                if (box.ckmj)
                {
                    box.ckmk = (byte)BitReader.ReadBits(6);
                    box.ckmh = (BitReader.ReadBits(1) != 0);
                    if (box.ckmh)
                    {
                        box.ckmi = (byte)BitReader.ReadBits(5);
                    }
                }
            }
        }

        // ckmo is the bit width of ckmp, from 0 to 31. At 0, ckmp is not read and keeps its
        // default.
        box.ckmo = (byte)BitReader.ReadBits(5);
        if (box.ckmo > 0)
        {
            box.ckmp = checked((int)BitReader.ReadBits(box.ckmo));
        }

        return box;
    }
}
