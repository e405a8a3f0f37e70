/*
 * Reads little-endian integers, fixed-point numbers, lengths, angles and colour records from a
 * stream, and turns palette references into concrete colour values using embedded lookup tables.
 * Callers can mark a segment with SetSegment, after which GetRemainingLength counts down from that
 * segment's start instead of the stream's end. ReadColor picks a record layout by chunk size,
 * reads the model, palette and value fields, and hands them to BuildColor, which resolves palette
 * indices and tints. On dispose the embedded resource cache is cleared, and the stream is disposed
 * only when the three-argument constructor was given true.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr.Const;
using SelneNo.FileFormats.Cdr.Types;
using System;
using System.IO;

/// <summary>
/// Every read method works on the current stream directly, so each read moves its position, and
/// callers that seek through GetStream change what the next read returns.
/// </summary>
internal sealed class CdrBinaryReader : DisposableObject
{
    /// <summary>
    /// Source of all reads; its position is shared with any code that obtained it through
    /// GetStream.
    /// </summary>
    private Stream stream;

    /// <summary>
    /// Start position recorded by SetSegment; GetRemainingInSegment measures consumption from here.
    /// </summary>
    private long oldStreamPosition;

    /// <summary>
    /// When true, ReleaseManagedResources disposes the stream; when false, the stream is left open
    /// for the caller.
    /// </summary>
    private bool showMessage;

    /// <summary>
    /// Passed to ByteBufferHolder.Create, so buffers returned by ReadChunk are allocated through
    /// this tracker.
    /// </summary>
    private MemoryTracker reader;

    /// <summary>
    /// Length of the current segment as set by SetSegment; zero means no segment, and
    /// GetRemainingLength then falls back to the bytes left in the whole stream.
    /// </summary>
    private int bytesCounter;

    /// <summary>Initializes a new instance of the <see cref="CdrBinaryReader" /> class.</summary>
    public CdrBinaryReader(Stream stream, MemoryTracker reader)
    {
        this.stream = stream;
        this.reader = reader;
    }

    /// <summary>
    /// Same as the two-argument constructor, but also chooses whether disposing this reader
    /// disposes the stream.
    /// </summary>
    public CdrBinaryReader(Stream stream, MemoryTracker reader, bool showMessage)
        : this(stream, reader)
    {
        this.showMessage = showMessage;
    }

    private CdrBinaryReader()
    {
    }

    /// <summary>Gets the stream.</summary>
    /// <returns>The stream.</returns>
    public Stream GetStream()
    {
        return stream;
    }

    /// <summary>Gets the length of the current segment.</summary>
    /// <value>The length of the current segment.</value>
    public int SegmentLength
    {
        get
        {
            return bytesCounter;
        }
        private set
        {
            bytesCounter = value;
        }
    }

    /// <summary>
    /// Gets/Sets bytes from stream without stop.
    /// </summary>
    private byte[] RawBytes
    {
        get
        {
            if (stream == null)
            {
                return null;
            }
            byte[] array = new byte[stream.Length];
            long position = stream.Position;
            stream.Position = 0L;
            StreamHelper.ReadFully(stream, array, 0, (int)stream.Length);
            stream.Position = position;
            return array;
        }
        set
        {
            if (value != null)
            {
                // Replaces the stream with a new temporary stream, rewound to zero.
                stream = new TempFileStream();
                stream.Write(value, 0, value.Length);
                stream.Position = 0L;
            }
        }
    }

    /// <summary>Reads the byte.</summary>
    /// <returns><see cref="T:System.Byte" />.</returns>
    public byte ReadByteValue()
    {
        // At end of stream ReadByte returns -1, which the byte cast turns into 255.
        return (byte)stream.ReadByte();
    }

    /// <summary>Reads the int32.</summary>
    /// <returns>Int32 value.</returns>
    public int ReadInt32()
    {
        byte[] array = new byte[4];
        stream.Read(array, 0, array.Length);
        // Bytes are assembled little-endian: the sequence 01 02 03 04 gives 0x04030201. The last
        // byte lands in the sign bit, so a last byte of 0x80 or more yields a negative value.
        return (array[3] << 24) | (array[2] << 16) | (array[1] << 8) | array[0];
    }

    /// <summary>Reads the int16.</summary>
    /// <returns>Int16 value.</returns>
    public short ReadInt16()
    {
        byte[] array = new byte[2];
        stream.Read(array, 0, array.Length);
        // Same little-endian order as ReadInt32; the short cast keeps the sign, so bytes FF FF
        // give -1, and callers such as ReadIntByWidth widen it sign-extended.
        return (short)((array[1] << 8) | array[0]);
    }

    /// <summary>Reads the double.</summary>
    /// <returns>Double value.</returns>
    public double ReadDouble()
    {
        byte[] array = new byte[8];
        stream.Read(array, 0, array.Length);
        return BitConverter.ToDouble(array, 0);
    }

    /// <summary>Reads the specified count.</summary>
    /// <param name="count">The count.</param>
    /// <returns>Bytes array.</returns>
    public byte[] ReadBytes(int count)
    {
        byte[] array = new byte[count];
        stream.Read(array, 0, count);
        return array;
    }

    /// <summary>Reads a chunk of the specified size into a buffer.</summary>
    /// <param name="chunkSize">Bytes count which will be read.</param>
    /// <returns>The buffer holding the chunk.</returns>
    public ByteBufferHolder ReadChunk(int chunkSize)
    {
        // The holder is created through the tracker given to the constructor, then filled with
        // chunkSize bytes starting at the current stream position.
        ByteBufferHolder result = ByteBufferHolder.Create(reader, chunkSize);
        result.Buffer.CopyFrom(stream, 0L, chunkSize, 16384);
        return result;
    }

    /// <summary>Reads the specified count.</summary>
    /// <param name="bytes">The Bytes.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="count">The count.</param>
    /// <returns>Read bytes count.</returns>
    public int ReadInto(byte[] bytes, int offset, int count)
    {
        // Unlike the other read methods, this returns how many bytes the stream actually
        // delivered, which can be fewer than count.
        return stream.Read(bytes, offset, count);
    }

    /// <summary>Reads the int 64.</summary>
    /// <returns>Int 64 value.</returns>
    public long ReadLong()
    {
        byte[] array = new byte[8];
        stream.Read(array, 0, array.Length);
        return BitConverter.ToInt64(array, 0);
    }

    /// <summary>Reads the int 64.</summary>
    /// <returns>Int64 value.</returns>
    public long ReadInt64()
    {
        byte[] array = new byte[8];
        stream.Read(array, 0, array.Length);
        return BitConverter.ToInt64(array, 0);
    }

    /// <summary>Reads the color.</summary>
    /// <returns><see cref="T:SelneNo.FileFormats.Cdr.Types.CdrColor" />.</returns>
    public CdrColor ReadPaletteColor(int color, int second)
    {
        // Only the three palette ids listed here produce a colour; any other id returns new
        // CdrColor(), and ReadColor keeps a result only when its ColorValue is non-zero.
        switch (second)
        {
            case 8716:
            case 9228:
            case 9740:
                {
                    // Three bytes per entry, with color 11 mapping to offset 0: color 12 gives (12
                    // - 11) * 3 = 3. A color below 11 gives a negative index, the array access
                    // throws, and ReadColor's catch absorbs it.
                    int index = (color - 11) * 3;
                    byte[] palette = EmbeddedResources2.EmbeddedBlob93();
                    if (palette.Length > index)
                    {
                        // Entries are stored blue, green, red, and are repacked below as
                        // 0xAARRGGBB with alpha FF.
                        byte blue = palette[index];
                        byte green = palette[index + 1];
                        byte red = palette[index + 2];
                        return new CdrColor
                        {
                            ColorModel = CdrColorModel.Rgb255,
                            ColorValue = (int)(0xFF000000u | (uint)((red << 16) | (green << 8)) | blue)
                        };
                    }
                    break;
                }
        }
        return new CdrColor();
    }

    /// <summary>
    /// Converts current palette value to a color value.
    /// </summary>
    internal static CdrColor BuildColor(int color, CdrColorModel colorMod, CdrPalletes type)
    {
        // The input packs a palette index in its low 16 bits and a signed tint in its high 16
        // bits. For PaletteX19 and Model0x0e the index is looked up in per-palette tables and the
        // result is repacked under a new model; any other model, or a palette not listed for its
        // model, returns the input value and model unchanged.
        int first;
        byte red = 0;
        byte green = 0;
        byte blue = 0;
        byte cyan = 0;
        byte magenta = 0;
        byte yellow = 0;
        // Defaults used when the index is out of range: CMYK palettes then yield only black equal
        // to the tint, and RGB palettes start from 0, 0, 0, so the tint alone sets the result.
        byte black = 100;
        // Example: color 0x00640005 gives index 5 and tint 100 (0x64).
        first = color & 0xFFFF;
        // The arithmetic shift followed by the short cast keeps the high 16 bits as a signed
        // value, so tint fields from 0x8000 upward come out negative.
        short tint = (short)(color >> 16);
        if (colorMod == CdrColorModel.PaletteX19)
        {
            switch (type)
            {
                case CdrPalletes.CorelPalette100:
                    // These palettes use 1-based indices: index 0 fails the check and leaves the
                    // defaults, index n reads element n - 1, and n must fit within every one of
                    // the palette's tables.
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob13().Length && first <= EmbeddedResources2.EmbeddedBlob15().Length && first <= EmbeddedResources2.EmbeddedBlob16().Length && first <= EmbeddedResources2.EmbeddedBlob14().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob13()[first - 1];
                        magenta = EmbeddedResources2.EmbeddedBlob15()[first - 1];
                        yellow = EmbeddedResources2.EmbeddedBlob16()[first - 1];
                        black = EmbeddedResources2.EmbeddedBlob14()[first - 1];
                    }
                    break;
                case CdrPalletes.DicPalette:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob17().Length && first <= EmbeddedResources2.EmbeddedBlob19().Length && first <= EmbeddedResources2.EmbeddedBlob20().Length && first <= EmbeddedResources2.EmbeddedBlob18().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob17()[first - 1];
                        magenta = EmbeddedResources2.EmbeddedBlob19()[first - 1];
                        yellow = EmbeddedResources2.EmbeddedBlob20()[first - 1];
                        black = EmbeddedResources2.EmbeddedBlob18()[first - 1];
                    }
                    break;
                case CdrPalletes.LabPalette:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob23().Length && first <= EmbeddedResources2.EmbeddedBlob21().Length && first <= EmbeddedResources2.EmbeddedBlob22().Length)
                    {
                        // The three table bytes are packed high to low into color, replacing the
                        // input value; if the index is out of range, the input value, tint bits
                        // included, passes through unchanged and only the model becomes LabX12.
                        color = EmbeddedResources2.EmbeddedBlob22()[first - 1];
                        color <<= 8;
                        color |= EmbeddedResources2.EmbeddedBlob21()[first - 1];
                        color <<= 8;
                        color |= EmbeddedResources2.EmbeddedBlob23()[first - 1];
                    }
                    break;
                case CdrPalletes.HksPalette:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob24().Length && first <= EmbeddedResources2.EmbeddedBlob26().Length && first <= EmbeddedResources2.EmbeddedBlob27().Length && first <= EmbeddedResources2.EmbeddedBlob25().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob24()[first - 1];
                        magenta = EmbeddedResources2.EmbeddedBlob26()[first - 1];
                        yellow = EmbeddedResources2.EmbeddedBlob27()[first - 1];
                        black = EmbeddedResources2.EmbeddedBlob25()[first - 1];
                    }
                    break;
                case CdrPalletes.PantonePaletteAdobe:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob28().Length && first <= EmbeddedResources2.EmbeddedBlob30().Length && first <= EmbeddedResources2.EmbeddedBlob31().Length && first <= EmbeddedResources2.EmbeddedBlob29().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob28()[first - 1];
                        magenta = EmbeddedResources2.EmbeddedBlob30()[first - 1];
                        yellow = EmbeddedResources2.EmbeddedBlob31()[first - 1];
                        black = EmbeddedResources2.EmbeddedBlob29()[first - 1];
                    }
                    break;
                case CdrPalletes.HksExPalette:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob32().Length && first <= EmbeddedResources2.EmbeddedBlob34().Length && first <= EmbeddedResources2.EmbeddedBlob35().Length && first <= EmbeddedResources2.EmbeddedBlob33().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob32()[first - 1];
                        magenta = EmbeddedResources2.EmbeddedBlob34()[first - 1];
                        yellow = EmbeddedResources2.EmbeddedBlob35()[first - 1];
                        black = EmbeddedResources2.EmbeddedBlob33()[first - 1];
                    }
                    break;
                case CdrPalletes.SpotGuideFile:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob36().Length && first <= EmbeddedResources2.EmbeddedBlob38().Length && first <= EmbeddedResources2.EmbeddedBlob39().Length && first <= EmbeddedResources2.EmbeddedBlob37().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob36()[first - 1];
                        magenta = EmbeddedResources2.EmbeddedBlob38()[first - 1];
                        yellow = EmbeddedResources2.EmbeddedBlob39()[first - 1];
                        black = EmbeddedResources2.EmbeddedBlob37()[first - 1];
                    }
                    break;
                case CdrPalletes.ToyoPaletteEx:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob40().Length && first <= EmbeddedResources2.EmbeddedBlob42().Length && first <= EmbeddedResources2.EmbeddedBlob43().Length && first <= EmbeddedResources2.EmbeddedBlob41().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob40()[first - 1];
                        magenta = EmbeddedResources2.EmbeddedBlob42()[first - 1];
                        yellow = EmbeddedResources2.EmbeddedBlob43()[first - 1];
                        black = EmbeddedResources2.EmbeddedBlob41()[first - 1];
                    }
                    break;
                case CdrPalletes.ToyoPalette:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob44().Length && first <= EmbeddedResources2.EmbeddedBlob46().Length && first <= EmbeddedResources2.EmbeddedBlob47().Length && first <= EmbeddedResources2.EmbeddedBlob45().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob44()[first - 1];
                        magenta = EmbeddedResources2.EmbeddedBlob46()[first - 1];
                        yellow = EmbeddedResources2.EmbeddedBlob47()[first - 1];
                        black = EmbeddedResources2.EmbeddedBlob45()[first - 1];
                    }
                    break;
                case CdrPalletes.NeoncolorPalette:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob48().Length && first <= EmbeddedResources2.EmbeddedBlob50().Length && first <= EmbeddedResources2.EmbeddedBlob51().Length && first <= EmbeddedResources2.EmbeddedBlob49().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob48()[first - 1];
                        magenta = EmbeddedResources2.EmbeddedBlob50()[first - 1];
                        yellow = EmbeddedResources2.EmbeddedBlob51()[first - 1];
                        black = EmbeddedResources2.EmbeddedBlob49()[first - 1];
                    }
                    break;
                case CdrPalletes.RalPalette:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob52().Length && first <= EmbeddedResources2.EmbeddedBlob54().Length && first <= EmbeddedResources2.EmbeddedBlob55().Length && first <= EmbeddedResources2.EmbeddedBlob53().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob52()[first - 1];
                        magenta = EmbeddedResources2.EmbeddedBlob54()[first - 1];
                        yellow = EmbeddedResources2.EmbeddedBlob55()[first - 1];
                        black = EmbeddedResources2.EmbeddedBlob53()[first - 1];
                    }
                    break;
                case CdrPalletes.VelvetFiber:
                    // These four palettes use 0-based indices: index 0 reads the first element and
                    // an index equal to a table's length is rejected. The 16-bit mask means the
                    // index is never negative.
                    if (first < EmbeddedResources2.EmbeddedBlob56().Length && first < EmbeddedResources2.EmbeddedBlob58().Length && first < EmbeddedResources2.EmbeddedBlob59().Length && first < EmbeddedResources2.EmbeddedBlob57().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob56()[first];
                        magenta = EmbeddedResources2.EmbeddedBlob58()[first];
                        yellow = EmbeddedResources2.EmbeddedBlob59()[first];
                        black = EmbeddedResources2.EmbeddedBlob57()[first];
                    }
                    break;
                case CdrPalletes.SilkMetallicFiber:
                    if (first < EmbeddedResources2.EmbeddedBlob60().Length && first < EmbeddedResources2.EmbeddedBlob62().Length && first < EmbeddedResources2.EmbeddedBlob63().Length && first < EmbeddedResources2.EmbeddedBlob61().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob60()[first];
                        magenta = EmbeddedResources2.EmbeddedBlob62()[first];
                        yellow = EmbeddedResources2.EmbeddedBlob63()[first];
                        black = EmbeddedResources2.EmbeddedBlob61()[first];
                    }
                    break;
                case CdrPalletes.SilkFiber:
                    if (first < EmbeddedResources2.EmbeddedBlob64().Length && first < EmbeddedResources2.EmbeddedBlob66().Length && first < EmbeddedResources2.EmbeddedBlob67().Length && first < EmbeddedResources2.EmbeddedBlob65().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob64()[first];
                        magenta = EmbeddedResources2.EmbeddedBlob66()[first];
                        yellow = EmbeddedResources2.EmbeddedBlob67()[first];
                        black = EmbeddedResources2.EmbeddedBlob65()[first];
                    }
                    break;
                case CdrPalletes.PaperMetallizedColor:
                    if (first < EmbeddedResources2.EmbeddedBlob68().Length && first < EmbeddedResources2.EmbeddedBlob70().Length && first < EmbeddedResources2.EmbeddedBlob71().Length && first < EmbeddedResources2.EmbeddedBlob69().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob68()[first];
                        magenta = EmbeddedResources2.EmbeddedBlob70()[first];
                        yellow = EmbeddedResources2.EmbeddedBlob71()[first];
                        black = EmbeddedResources2.EmbeddedBlob69()[first];
                    }
                    break;
                case CdrPalletes.HdrPpalette:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob74().Length && first <= EmbeddedResources2.EmbeddedBlob73().Length && first <= EmbeddedResources2.EmbeddedBlob72().Length)
                    {
                        // RGB palettes fill red, green and blue from three tables using 1-based
                        // indices, leaving the CMYK defaults unused.
                        red = EmbeddedResources2.EmbeddedBlob74()[first - 1];
                        green = EmbeddedResources2.EmbeddedBlob73()[first - 1];
                        blue = EmbeddedResources2.EmbeddedBlob72()[first - 1];
                    }
                    break;
                case CdrPalletes.Palette9773:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob77().Length && first <= EmbeddedResources2.EmbeddedBlob76().Length && first <= EmbeddedResources2.EmbeddedBlob75().Length)
                    {
                        red = EmbeddedResources2.EmbeddedBlob77()[first - 1];
                        green = EmbeddedResources2.EmbeddedBlob76()[first - 1];
                        blue = EmbeddedResources2.EmbeddedBlob75()[first - 1];
                    }
                    break;
                case CdrPalletes.Palette9780:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob80().Length && first <= EmbeddedResources2.EmbeddedBlob79().Length && first <= EmbeddedResources2.EmbeddedBlob78().Length)
                    {
                        red = EmbeddedResources2.EmbeddedBlob80()[first - 1];
                        green = EmbeddedResources2.EmbeddedBlob79()[first - 1];
                        blue = EmbeddedResources2.EmbeddedBlob78()[first - 1];
                    }
                    break;
                case CdrPalletes.PantoneGoePalette:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob81().Length && first <= EmbeddedResources2.EmbeddedBlob83().Length && first <= EmbeddedResources2.EmbeddedBlob84().Length && first <= EmbeddedResources2.EmbeddedBlob82().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob81()[first - 1];
                        magenta = EmbeddedResources2.EmbeddedBlob83()[first - 1];
                        yellow = EmbeddedResources2.EmbeddedBlob84()[first - 1];
                        black = EmbeddedResources2.EmbeddedBlob82()[first - 1];
                    }
                    break;
                case CdrPalletes.NcsPalette:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob85().Length && first <= EmbeddedResources2.EmbeddedBlob87().Length && first <= EmbeddedResources2.EmbeddedBlob88().Length && first <= EmbeddedResources2.EmbeddedBlob86().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob85()[first - 1];
                        magenta = EmbeddedResources2.EmbeddedBlob87()[first - 1];
                        yellow = EmbeddedResources2.EmbeddedBlob88()[first - 1];
                        black = EmbeddedResources2.EmbeddedBlob86()[first - 1];
                    }
                    break;
                case CdrPalletes.AbsolutePalette:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob89().Length && first <= EmbeddedResources2.EmbeddedBlob91().Length && first <= EmbeddedResources2.EmbeddedBlob92().Length && first <= EmbeddedResources2.EmbeddedBlob90().Length)
                    {
                        cyan = EmbeddedResources2.EmbeddedBlob89()[first - 1];
                        magenta = EmbeddedResources2.EmbeddedBlob91()[first - 1];
                        yellow = EmbeddedResources2.EmbeddedBlob92()[first - 1];
                        black = EmbeddedResources2.EmbeddedBlob90()[first - 1];
                    }
                    break;
            }
            // Second pass turns the looked-up components into the packed value and output model;
            // LabPalette already built its value above and only gets its model set here.
            switch (type)
            {
                case CdrPalletes.CorelPalette100:
                case CdrPalletes.DicPalette:
                case CdrPalletes.HksPalette:
                case CdrPalletes.PantonePaletteAdobe:
                case CdrPalletes.HksExPalette:
                case CdrPalletes.SpotGuideFile:
                case CdrPalletes.ToyoPaletteEx:
                case CdrPalletes.ToyoPalette:
                case CdrPalletes.NeoncolorPalette:
                case CdrPalletes.RalPalette:
                case CdrPalletes.VelvetFiber:
                case CdrPalletes.SilkMetallicFiber:
                case CdrPalletes.SilkFiber:
                case CdrPalletes.PaperMetallizedColor:
                case CdrPalletes.PantoneGoePalette:
                case CdrPalletes.NcsPalette:
                case CdrPalletes.AbsolutePalette:
                    colorMod = CdrColorModel.Cmyk100X02;
                    // Each CMYK component is scaled by the tint as a percentage with integer
                    // division: tint 50 and cyan 80 give 40. The packed layout puts black in the
                    // top byte, then yellow, magenta and cyan in the low byte, and & 0xFF keeps
                    // only the low byte of each, so results above 255 or below 0 wrap.
                    int cyanValue = tint * cyan / 100;
                    int magentaValue = tint * magenta / 100;
                    int yellowValue = tint * yellow / 100;
                    color = (tint * black / 100) & 0xFF;
                    color <<= 8;
                    color |= yellowValue & 0xFF;
                    color <<= 8;
                    color |= magentaValue & 0xFF;
                    color <<= 8;
                    color |= cyanValue & 0xFF;
                    break;
                case CdrPalletes.HdrPpalette:
                case CdrPalletes.Palette9773:
                case CdrPalletes.Palette9780:
                    colorMod = CdrColorModel.Rgb100;
                    // RGB components blend toward 255 as the tint drops: red 0 at tint 50 gives (0
                    // + 255 * 50) / 100 = 127, and at tint 100 the table value is used as is. Red
                    // goes in the high byte and blue in the low byte.
                    int redValue = ((tint * red) + (255 * (100 - tint))) / 100;
                    int greenValue = ((tint * green) + (255 * (100 - tint))) / 100;
                    int blueValue = ((tint * blue) + (255 * (100 - tint))) / 100;
                    color = redValue & 0xFF;
                    color <<= 8;
                    color |= greenValue & 0xFF;
                    color <<= 8;
                    color |= blueValue & 0xFF;
                    break;
                case CdrPalletes.LabPalette:
                    colorMod = CdrColorModel.LabX12;
                    break;
            }
        }
        else if (colorMod == CdrColorModel.Model0x0e)
        {
            // The four palettes here pack their three table bytes high to low into color exactly
            // like LabPalette and all report LabX12; when the index is out of range the input
            // value is kept under that model.
            switch (type)
            {
                case CdrPalletes.PaletteRgbGrayscale:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob3().Length && first <= EmbeddedResources2.EmbeddedBlob1().Length && first <= EmbeddedResources2.EmbeddedBlob2().Length)
                    {
                        color = EmbeddedResources2.EmbeddedBlob2()[first - 1];
                        color <<= 8;
                        color |= EmbeddedResources2.EmbeddedBlob1()[first - 1];
                        color <<= 8;
                        color |= EmbeddedResources2.EmbeddedBlob3()[first - 1];
                    }
                    colorMod = CdrColorModel.LabX12;
                    break;
                case CdrPalletes.PaletteTrumatch:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob6().Length && first <= EmbeddedResources2.EmbeddedBlob4().Length && first <= EmbeddedResources2.EmbeddedBlob5().Length)
                    {
                        color = EmbeddedResources2.EmbeddedBlob5()[first - 1];
                        color <<= 8;
                        color |= EmbeddedResources2.EmbeddedBlob4()[first - 1];
                        color <<= 8;
                        color |= EmbeddedResources2.EmbeddedBlob6()[first - 1];
                    }
                    colorMod = CdrColorModel.LabX12;
                    break;
                case CdrPalletes.PaletteRgbUSWebSafe:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob9().Length && first <= EmbeddedResources2.EmbeddedBlob7().Length && first <= EmbeddedResources2.EmbeddedBlob8().Length)
                    {
                        color = EmbeddedResources2.EmbeddedBlob8()[first - 1];
                        color <<= 8;
                        color |= EmbeddedResources2.EmbeddedBlob7()[first - 1];
                        color <<= 8;
                        color |= EmbeddedResources2.EmbeddedBlob9()[first - 1];
                    }
                    colorMod = CdrColorModel.LabX12;
                    break;
                case CdrPalletes.PaletteRgbX11:
                    if (first > 0 && first <= EmbeddedResources2.EmbeddedBlob12().Length && first <= EmbeddedResources2.EmbeddedBlob10().Length && first <= EmbeddedResources2.EmbeddedBlob11().Length)
                    {
                        color = EmbeddedResources2.EmbeddedBlob11()[first - 1];
                        color <<= 8;
                        color |= EmbeddedResources2.EmbeddedBlob10()[first - 1];
                        color <<= 8;
                        color |= EmbeddedResources2.EmbeddedBlob12()[first - 1];
                    }
                    colorMod = CdrColorModel.LabX12;
                    break;
            }
        }
        return new CdrColor
        {
            ColorModel = colorMod,
            ColorValue = color
        };
    }

    internal int ReadInt24()
    {
        byte[] array = ReadBytes(3);
        // Three bytes little-endian and unsigned: 01 02 03 gives 0x030201, and no sign extension
        // applies.
        return ((array[2] << 16) | (array[1] << 8)) | array[0];
    }

    /// <summary>Reads an integer whose width depends on the chunk size.</summary>
    /// <param name="positionChunkSize">The chunk size.</param>
    /// <returns>Int32 value.</returns>
    internal int ReadIntByWidth(int positionChunkSize)
    {
        // Width 0 is rejected; 16 selects a sign-extended 16-bit read and any other value selects
        // a 32-bit read.
        if (positionChunkSize == 0)
        {
            throw new CdrReadingException();
        }
        if (positionChunkSize != 16)
        {
            return ReadInt32();
        }
        return ReadInt16();
    }

    internal int ReadIntByWidthCompat(int positionChunkSize)
    {
        // Same behaviour as ReadIntByWidth, including the exception on zero.
        return ReadIntByWidth(positionChunkSize);
    }

    internal double ReadFixed16()
    {
        int value = ReadInt32();
        // The high 16 bits are a signed integer part and the low 16 bits a fraction over 65535:
        // 0x00018000 gives 1 + 32768/65535, about 1.5. The long mask keeps the shift unsigned, and
        // the short cast then restores the sign.
        short integerPart = (short)((value & 0xFFFF0000L) >> 16);
        double fraction = (value & 0xFFFF) / 65535.0;
        // The fraction is always added, so 0xFFFF0000 gives -1 and 0xFFFF8000 gives -1 + 0.5 =
        // -0.5.
        return integerPart + fraction;
    }

    internal double ReadLength(int positionChunkSize)
    {
        if (positionChunkSize == 0)
        {
            throw new CdrReadingException();
        }
        // 16-bit values are divided by 1000 and 32-bit values by 254000: a 16-bit 500 gives 0.5
        // and a 32-bit 254000 gives 1.0.
        int value = ((positionChunkSize == 16) ? ReadInt16() : ReadInt32());
        if (positionChunkSize != 16)
        {
            return (double)value / 254000.0;
        }
        return (double)value / 1000.0;
    }

    internal double ReadLengthVersioned(int id, int positionChunkSize)
    {
        // Ids below 1500 use the integer encoding of ReadLength; from 1500 up an 8-byte double is
        // read and divided by 254000 whatever positionChunkSize is.
        if (id < 1500)
        {
            return ReadLength(positionChunkSize);
        }
        return ReadDouble() / 254000.0;
    }

    internal double ReadAngle(int positionChunkSize)
    {
        if (positionChunkSize == 0)
        {
            throw new CdrReadingException();
        }
        // The 16-bit form divides by 1800 and the 32-bit form by 180000000 before multiplying by
        // π, so 900 and 90000000 both give π/2.
        return Math.PI * ((positionChunkSize == 16) ? ((double)ReadInt16() / 1800.0) : ReadInt32() / 180000000.0);
    }

    internal CdrColor ReadColor(int chunkSize)
    {
        // Null stays the palette for records shorter than 500, so BuildColor receives no palette
        // id from those layouts.
        CdrPalletes cdrPalletes = CdrPalletes.Null;
        int value = 0;
        CdrColorModel cdrColorModel;
        // Layout for chunk size 500 and up: a 16-bit model, then either nothing more for
        // PaletteX1E or a 16-bit palette id plus 4 skipped bytes, then a 32-bit value, for 12
        // bytes in the usual case and 6 for PaletteX1E.
        if (chunkSize >= 500)
        {
            cdrColorModel = (CdrColorModel)ReadInt16();
            // From chunk size 1300, a Cmyk100X01 model is read as a palette reference and takes
            // the lookup path in BuildColor.
            if (cdrColorModel == CdrColorModel.Cmyk100X01 && chunkSize >= 1300)
            {
                cdrColorModel = CdrColorModel.PaletteX19;
            }
            // PaletteX1E carries no palette id in the record; it is resolved as an HdrPpalette
            // entry.
            if (cdrColorModel == CdrColorModel.PaletteX1E)
            {
                cdrColorModel = CdrColorModel.PaletteX19;
                cdrPalletes = CdrPalletes.HdrPpalette;
            }
            else
            {
                cdrPalletes = (CdrPalletes)ReadInt16();
                GetStream().Seek(4L, SeekOrigin.Current);
            }
            value = ReadInt32();
            // Palette ids in this range are decoded from the model value through the embedded
            // table. On any failure the code falls through to the usual resolution.
            if ((int)cdrPalletes >= 8716 && (int)cdrPalletes <= 9740)
            {
                // ReadPaletteColor receives the model number, not the 32-bit value, as its colour
                // index; the record has already been consumed, so falling back reads nothing more.
                try
                {
                    CdrColor paletteColor = ReadPaletteColor((int)cdrColorModel, (int)cdrPalletes);
                    if (paletteColor.ColorValue != 0)
                    {
                        return paletteColor;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        else if (chunkSize >= 400)
        {
            // Layout for chunk sizes 400 to 499: a 16-bit model, then four 16-bit components
            // packed low byte first so the fourth lands in the top byte, then 6 skipped bytes, 16
            // bytes in all. Components 10, 20, 30, 40 give 0x281E140A.
            cdrColorModel = (CdrColorModel)ReadInt16();
            short firstComponent = ReadInt16();
            short secondComponent = ReadInt16();
            short thirdComponent = ReadInt16();
            value = ReadInt16() & 0xFF;
            value <<= 8;
            value |= thirdComponent & 0xFF;
            value <<= 8;
            value |= secondComponent & 0xFF;
            value <<= 8;
            value |= firstComponent & 0xFF;
            GetStream().Seek(6L, SeekOrigin.Current);
        }
        else
        {
            // Below 400 the record is a 1-byte model followed by a 32-bit value, 5 bytes in all.
            cdrColorModel = (CdrColorModel)ReadByteValue();
            value = ReadInt32();
        }
        return BuildColor(value, cdrColorModel, cdrPalletes);
    }

    /// <summary>Gets the bytes left.</summary>
    /// <returns>Number of bytes left.</returns>
    internal long GetRemainingLength()
    {
        // Example: a segment set at position 100 with length 50 leaves 20 at position 130 and 0 at
        // position 160 or beyond, because overreads are clamped to zero.
        if (SegmentLength > 0)
        {
            return GetRemainingInSegment(oldStreamPosition, SegmentLength);
        }
        return GetStream().Length - GetStream().Position;
    }

    /// <summary>
    /// Gets number of bytes left in the segment.
    /// </summary>
    /// <param name="oldPosition">Position at which the segment starts.</param>
    /// <param name="chunkSize">All bytes count which should be read.</param>
    /// <returns>Bytes left count.</returns>
    internal long GetRemainingInSegment(long oldPosition, int chunkSize)
    {
        long consumed = GetStream().Position - oldPosition;
        if (consumed > chunkSize)
        {
            return 0L;
        }
        return chunkSize - consumed;
    }

    /// <summary>
    /// Starts a new segment at the current position of the data stream.
    /// </summary>
    /// <param name="chunkSize">The chunk size.</param>
    internal void SetSegment(int chunkSize)
    {
        // The length is clamped to the bytes left in the stream: at position 980 of 1000, a chunk
        // of 50 becomes 20. A segment set at the very end gets length 0, which GetRemainingLength
        // treats as no segment, still giving 0.
        SegmentLength = Math.Min(chunkSize, (int)(stream.Length - stream.Position));
        oldStreamPosition = stream.Position;
    }

    /// <summary>
    /// Checks whether the data stream reached its end or not.
    /// </summary>
    /// <returns>Returns true if data stream reached its end and false vice versa</returns>
    internal bool IsAtEnd()
    {
        // Reports the end once at most one byte remains, so a stream with a single unread byte
        // already counts as finished.
        return GetStream().Position >= GetStream().Length - 1;
    }

    /// <summary>Finds the bytes.</summary>
    /// <param name="bytes">The Bytes.</param>
    /// <param name="endPosition">The end position.</param>
    /// <returns>The position of the bytes found, or -1.</returns>
    internal long FindSequence(byte[] bytes, long endPosition)
    {
        Stream source = GetStream();
        int length = bytes.Length;
        while (source.Position < endPosition)
        {
            byte[] array = ReadBytes(length);
            bool matches = true;
            for (int i = 0; i < length; i++)
            {
                if (bytes[i] != array[i])
                {
                    matches = false;
                    break;
                }
            }
            if (matches)
            {
                // On a match the position is moved back to the first matched byte and that
                // position is returned; -1 means no match was found before endPosition.
                source.Seek(-length, SeekOrigin.Current);
                return source.Position;
            }
        }
        return -1L;
    }

    /// <inheritdoc />
    protected override void ReleaseManagedResources()
    {
        if (showMessage)
        {
            stream.Dispose();
        }
        // Runs on every dispose, whatever showMessage is, and clears the cache behind the static
        // EmbeddedResources2 accessors used by BuildColor and ReadPaletteColor.
        EmbeddedResources2.ClearResourceCache();
    }
}
