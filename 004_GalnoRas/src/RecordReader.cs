/// <summary>
/// Reads fill records from two binary reader types and turns them into PriorityItemBase objects: a
/// null fill, a solid colour, a hatch, or an image or monochrome pattern texture. The
/// BinaryDataReader overloads read 32-bit fields and seek by offsets measured from a record start 8
/// bytes behind the current position. The ShapeBinaryReader overloads read 16-bit fields or an
/// explicit size. Unknown fill kinds fall back to solid black, and image records that cannot be
/// treated as two-colour patterns become plain textures.
/// </summary>
internal static class RecordReader
{
    public static PriorityItemBase ReadRecord(BinaryDataReader a)
    {
        // All four fields are read before the switch, so the stream advances by the same amount
        // whatever the kind. The first integer is stored as the record's version.
        PriorityItemBase b; int l = a.ReadInt32(); RecordKind3 s = (RecordKind3)a.ReadUInt32(); ArgbColor3 c = a.ReadColorBytes(); HatchStyleValue x = (HatchStyleValue)a.ReadInt32(); switch (s)
        {
            case RecordKind3.Null:
                b = new NullPolicy();
                break;
            case RecordKind3.Solid:
                b = new DefaultRecord(c);
                break;
            case RecordKind3.Hatched:
                b = new HatchBrushFactory(x, c);
                break;
            default:
                b = new DefaultRecord(ArgbColor3.Black);
                break;
        };
        b.Version(l); return b;
    }

    public static PriorityItemBase ReadPayload(BinaryDataReader a)
    {
        // The caller has already consumed 8 bytes of the record. Taking the current position minus
        // 8 gives the record start, and every offset is measured from there. For example, a call
        // at position 108 gives a start of 100, so an offset of 40 seeks to 140.
        int b = (int)a.BaseStream.Position - 8;

        int version = a.ReadInt32();

        a.ReadInt32();
        int l = a.ReadInt32();
        int s = a.ReadInt32();
        a.ReadInt32();
        int x = a.ReadInt32();

        // The reader jumps to the image data before decoding; the two integers read into s and x
        // are passed to the decoder.
        a.BaseStream.Position = b + l;
        TextureFill2 resource = new TextureFill2(
            ImageDecoder.Decode(a, s, x)
        );
        resource.Version(version);

        return resource;
    }

    public static PriorityItemBase ReadIndexedRecord(BinaryDataReader a)
    {
        int b = (int)a.BaseStream.Position - 8;

        int version = a.ReadInt32();

        a.ReadInt32();
        int headerOffset = a.ReadInt32();
        a.ReadInt32();
        int offset = a.ReadInt32();
        int length = a.ReadInt32();

        a.BaseStream.Position = b + headerOffset;
        BlockHeader format = DibHeader.Read(a);

        // Only 1-bit images become two-colour patterns; any other depth yields a solid white fill
        // instead.
        if (format.GetBitCount() != 1)
        {
            DefaultRecord resource0 = new DefaultRecord(ArgbColor3.White);
            resource0.Version(version);
            return resource0;
        }

        // Index 0 of the bitmap maps to the dark colour and index 1 to the light colour.
        ArgbColor3[] pixels = new ArgbColor3[]
        {
            FormatOptionsConfigurator.DarkColor,
            FormatOptionsConfigurator.LightColor
        };

        a.BaseStream.Position = b + offset;
        FormatOptionsConfigurator resource = new FormatOptionsConfigurator(
            ImageDecoder.Decode(
                (DibHeader)format,
                pixels,
                a,
                length
            )
        );
        resource.Version(version);

        return resource;
    }

    public static PriorityItemBase ReadRecord(ShapeBinaryReader a)
    {
        RecordKind3 s = (RecordKind3)a.ReadInt16();
        ArgbColor3 c = a.ReadByteTuple();
        HatchStyleValue hatch = (HatchStyleValue)a.ReadInt16();

        switch (s)
        {
            case RecordKind3.Null:
                return new NullPolicy();
            case RecordKind3.Solid:
                return new DefaultRecord(c);
            case RecordKind3.Hatched:
                return new HatchBrushFactory(hatch, c);
            default:
                return new DefaultRecord(ArgbColor3.Black);
        };
    }

    public static PriorityItemBase ReadRemainder(ShapeBinaryReader a)
    {
        // Requesting the full stream length makes ReadBytes return everything from the current
        // position to the end.
        byte[] data = a.ReadBytes((int)a.BaseStream.Length);

        TextureFill2 resource = new TextureFill2(
            data
        );

        return resource;
    }

    public static PriorityItemBase ReadSizedRecord(ShapeBinaryReader a, int b)
    {
        short style = a.ReadInt16();
        a.ReadInt16();

        // The size b includes the two 16-bit fields just read. For example, b = 100 leaves 96
        // bytes for header, palette and bits.
        int length = b - 4;

        long position = a.BaseStream.Position;
        BlockHeader format = DibHeader.Read(a);

        // Style 3 with a 1-bit bitmap and an 8-byte palette, meaning two 4-byte entries, is read
        // as a two-colour pattern. With a 40-byte header, 96 - 40 - 8 leaves 48 bytes of pixel
        // data.
        if (style == 3 && format.GetBitCount() == 1 && format.GetPaletteSize() == 8)
        {
            ArgbColor3 first = a.ReadByteTuple();
            ArgbColor3 second = a.ReadByteTuple();
            FormatOptionsConfigurator resource = new FormatOptionsConfigurator(
                ImageDecoder.Decode(
                    (DibHeader)format,
                    GetMonochromePalette(first, second),
                    a,
                    length - format.ComputeSize() - format.GetPaletteSize()
                )
            );

            return resource;
        }

        // Any other case rewinds to the header so the general decoder sees the whole bitmap.
        a.BaseStream.Position = position;
        TextureFill2 resource1 = new TextureFill2(
            ImageDecoder.Decode(a, length)
        );

        return resource1;
    }

    private static ArgbColor3[] GetMonochromePalette(ArgbColor3 a, ArgbColor3 b)
    {
        // If the first palette colour is darker, index 0 stays dark. Otherwise the order is
        // flipped, so pixels keep their relative brightness; equal sums also flip.
        if (CompareAxes(a, b))
        {
            return new ArgbColor3[]
            {
                FormatOptionsConfigurator.DarkColor,
                FormatOptionsConfigurator.LightColor
            };
        }

        return new ArgbColor3[]
        {
            FormatOptionsConfigurator.LightColor,
            FormatOptionsConfigurator.DarkColor
        };
    }

    internal static bool CompareAxes(ArgbColor3 a, ArgbColor3 b)
    {
        int redA = a.Red2();
        int greenA = a.Green2();
        int blueA = a.Blue2();
        int redB = b.Red2();
        int greenB = b.Green2();
        int blueB = b.Blue2();
        // Compares brightness as the plain sum of channels; for example, (10,10,10) sums to 30 and
        // (255,255,255) to 765, giving true.
        bool flag = redA + greenA + blueA < redB + greenB + blueB;

        return flag;
    }
}
