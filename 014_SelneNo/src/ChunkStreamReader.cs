/*
 * Reads little-endian values, lengths, angles and colour records from a wrapped stream, optionally
 * bounded by a current chunk. BeginChunk records a start position and a clamped length, and the
 * parameterless GetRemainingBytes uses them until the next BeginChunk; with no chunk it counts to
 * the end of the stream. ReadColor picks one of three record layouts from a size definition and,
 * for a narrow id range, tries the embedded palette through ReadPaletteColor. Otherwise it hands
 * the raw value to ResolveColor, which maps palette indexes onto component values taken from
 * embedded tables. The stream, its ownership flag, the buffer pool and the chunk bounds are the
 * state every read shares, and they are what JSON serialization captures.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Cdr.Const;
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;

/// <summary>
/// OptIn writes only the members marked JsonProperty: chunkStart, disposeStream, memMgr,
/// ChunkLength, and the stream contents through SerializableStream. The fields baseStream and
/// chunkLength are reached only through those properties.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class ChunkStreamReader : DisposableObject
{
    /// <summary>
    /// Absolute stream position where the current chunk began; only BeginChunk sets it, and the
    /// parameterless GetRemainingBytes reads it.
    /// </summary>
    [JsonProperty]
    private long chunkStart;
    /// <summary>
    /// When true, disposal also closes baseStream; the two-argument constructor leaves it false, so
    /// the caller keeps ownership of the stream.
    /// </summary>
    [JsonProperty]
    private bool disposeStream;
    /// <summary>
    /// Every read method works directly on this stream at its current position, so the order of
    /// calls decides which bytes each method sees.
    /// </summary>
    private System.IO.Stream baseStream;
    /// <summary>
    /// Buffer pool that ReadBuffer hands to ImageBufferHolder.ayli.
    /// </summary>
    [JsonProperty]
    private BufferPool2 memMgr;
    /// <summary>
    /// Zero means no chunk is active, and GetRemainingBytes then measures to the end of the stream.
    /// </summary>
    private int chunkLength;

    public ChunkStreamReader(System.IO.Stream stream, BufferPool2 memMgr)
    {
        baseStream = stream;
        this.memMgr = memMgr;
    }

    public ChunkStreamReader(System.IO.Stream stream, BufferPool2 memMgr, bool disposeStream)
        : this(stream, memMgr)
    {
        this.disposeStream = disposeStream;
    }

    public System.IO.Stream GetStream()
    {
        return baseStream;
    }

    /// <summary>
    /// Gets or sets the length of the chunk.
    /// </summary>
    /// <value>The length of the chunk.</value>
    [JsonProperty]
    public int ChunkLength
    {
        get { return chunkLength; }
        // Only BeginChunk assigns this, and the value it stores is already clamped to the bytes
        // left in the stream.
        private set { chunkLength = value; }
    }

    /// <summary>
    /// Carries the stream through JSON as a byte array, since the stream object itself is not
    /// serialized.
    /// </summary>
    [JsonProperty]
    private protected byte[] SerializableStream
    {
        get
        {
            if (baseStream == null)
            {
                return null;
            }
            // The whole stream is copied, so it must be seekable and report its Length, and that
            // length must fit in an int for the cast.
            byte[] array = new byte[baseStream.Length];
            // The current position is saved and restored around the copy, so serializing in the
            // middle of a read leaves the next read where it was.
            long position = baseStream.Position;
            baseStream.Position = 0L;
            StreamHelpers2.ReadFully(baseStream, array, 0, (int)baseStream.Length);
            baseStream.Position = position;
            return array;
        }
        set
        {
            // A null array leaves baseStream untouched; otherwise the reader switches to a new
            // TempFileStream that holds the bytes.
            if (value != null)
            {
                baseStream = new TempFileStream();
                baseStream.Write(value, 0, value.Length);
                // Rewound so that reading starts at the first restored byte rather than at the end
                // where the writes left the position.
                baseStream.Position = 0L;
            }
        }
    }

    public byte ReadByteValue()
    {
        // At the end of the stream ReadByte returns -1, and this cast turns it into 255.
        return (byte)baseStream.ReadByte();
    }

    public int ReadInt32()
    {
        var array = new byte[4];
        // The count that Read returns is not checked; any bytes it does not fill stay zero in the
        // new array.
        baseStream.Read(array, 0, array.Length);
        // Assembled in little-endian order by hand. Example: bytes 01 02 03 04 give 0x04030201.
        return (array[3] << 24) | (array[2] << 16) | (array[1] << 8) | array[0];
    }

    public short ReadInt16()
    {
        var array = new byte[2];
        baseStream.Read(array, 0, array.Length);
        // The short cast makes values with the high bit set negative: bytes FF FF give -1, and
        // widening to int, as ReadSizedInt does, keeps -1.
        return (short)((array[1] << 8) | array[0]);
    }

    public double ReadDouble()
    {
        var array = new byte[8];
        baseStream.Read(array, 0, array.Length);
        // BitConverter decodes in the machine's byte order, while ReadInt32 and ReadInt16 fix
        // little-endian order themselves.
        return BitConverter.ToDouble(array, 0);
    }

    public byte[] ReadBytes(int count)
    {
        var array = new byte[count];
        // As with the fixed-width reads, a short read leaves the tail of the array zero, and the
        // stream advances only by what Read delivered.
        baseStream.Read(array, 0, count);
        return array;
    }

    public ImageBufferHolder ReadBuffer(int length)
    {
        // The holder comes from memMgr and is sized to length; the next call fills it from the
        // stream's current position and passes 16384 as its last argument.
        var holder = ImageBufferHolder.ayli(memMgr, length);
        holder.Buffer.ReadFromStream(baseStream, 0L, length, 16384);
        return holder;
    }

    public int ReadIntoArray(byte[] buffer, int offset, int count)
    {
        // Unlike the other reads, this returns Read's own count, so the caller learns how many
        // bytes actually arrived.
        return baseStream.Read(buffer, offset, count);
    }

    public long ReadInt64()
    {
        var array = new byte[8];
        baseStream.Read(array, 0, array.Length);
        return BitConverter.ToInt64(array, 0);
    }

    /// <summary>
    /// Reads and decodes exactly as ReadInt64 does.
    /// </summary>
    public long ReadLongValue()
    {
        var array = new byte[8];
        baseStream.Read(array, 0, array.Length);
        return BitConverter.ToInt64(array, 0);
    }

    /// <summary>
    /// Looks up an opaque RGB triple in an embedded palette for the three listed colorModelId
    /// values. Any other id, or an offset at or past the palette length, returns default(CdrColor),
    /// and ReadColor tests that against null to detect a miss. ReadColor passes its colour model as
    /// unitId and its palette id as colorModelId.
    /// </summary>
    public CdrColor ReadPaletteColor(int unitId, int colorModelId)
    {
        switch (colorModelId)
        {
            case 8716:
            case 9228:
            case 9740:
                {
                    // Entries are three bytes each and are numbered from 11. Example: unitId 12
                    // gives offset 3, so bytes 3, 4 and 5 are read.
                    int num = (unitId - 11) * 3;
                    byte[] palette = ResourceCache.LoadEmbeddedResource093();
                    if (palette.Length > num)
                    {
                        byte b = palette[num];
                        byte b2 = palette[num + 1];
                        byte b3 = palette[num + 2];
                        // The first palette byte goes to the low byte and the third to bits 16-23,
                        // with alpha forced to 0xFF. Example: bytes 10 20 30 give 0xFF302010.
                        return new CdrColor
                        {
                            ColorModel = CdrColorModel.Rgb255,
                            ColorValue = (int)(0xFF000000u | (uint)(b3 << 16) | (uint)(b2 << 8) | b)
                        };
                    }

                    break;
                }
        }

        return default(CdrColor);
    }

    /// <summary>
    /// Expands a palette reference into component values. For PaletteX19 and Model0x0e, the low 16
    /// bits of colorValue select an entry; for the PaletteX19 CMYK and RGB kinds, the high bits act
    /// as a percentage scale. Any other model, or a kind that neither switch lists, comes back with
    /// its model and value unchanged.
    /// </summary>
    internal static CdrColor ResolveColor(int colorValue, CdrColorModel colorModel, PaletteKind colorId)
    {
        // b, b2, b3 and b5 collect the four CMYK table components, and b4, b3 and b2 collect the
        // three RGB ones; a lookup that fails its bounds check leaves these starting values in
        // place.
        byte b = 0;
        byte b2 = 0;
        byte b3 = 0;
        byte b4 = 0;
        // Starts at 100, not 0, so a failed CMYK lookup still yields a fourth component equal to
        // the scale itself after the percentage step.
        byte b5 = 100;
        // Example: 0x00640005 gives entry 5 and scale 100 (0x64).
        int num = colorValue & 0xFFFF;
        // This is an arithmetic shift, so a colorValue with the top bit set gives a negative
        // scale.
        int num2 = colorValue >> 16;
        if (colorModel == CdrColorModel.PaletteX19)
        {
            switch (colorId)
            {
                case PaletteKind.PaletteCmyk3:
                    {
                        // Entries here are numbered from 1. num must lie between 1 and the length
                        // of every table read, entry num sits at index num - 1, and entry 0 leaves
                        // the defaults.
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource013().Length && num <= ResourceCache.LoadEmbeddedResource015().Length && num <= ResourceCache.LoadEmbeddedResource016().Length && num <= ResourceCache.LoadEmbeddedResource014().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource013()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource015()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource016()[num - 1];
                            b5 = ResourceCache.LoadEmbeddedResource014()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk8:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource017().Length && num <= ResourceCache.LoadEmbeddedResource019().Length && num <= ResourceCache.LoadEmbeddedResource020().Length && num <= ResourceCache.LoadEmbeddedResource018().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource017()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource019()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource020()[num - 1];
                            b5 = ResourceCache.LoadEmbeddedResource018()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteLab9:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource023().Length && num <= ResourceCache.LoadEmbeddedResource021().Length && num <= ResourceCache.LoadEmbeddedResource022().Length)
                        {
                            // Packs three table values into 24 bits, the first into bits 16-23 and
                            // the last into bits 0-7, and replaces colorValue entirely. A failed
                            // bounds check keeps the raw value, yet the model still changes to
                            // LabX12 further down.
                            colorValue = ResourceCache.LoadEmbeddedResource022()[num - 1];
                            colorValue <<= 8;
                            colorValue |= ResourceCache.LoadEmbeddedResource021()[num - 1];
                            colorValue <<= 8;
                            colorValue |= ResourceCache.LoadEmbeddedResource023()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk10:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource024().Length && num <= ResourceCache.LoadEmbeddedResource026().Length && num <= ResourceCache.LoadEmbeddedResource027().Length && num <= ResourceCache.LoadEmbeddedResource025().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource024()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource026()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource027()[num - 1];
                            b5 = ResourceCache.LoadEmbeddedResource025()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk11:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource028().Length && num <= ResourceCache.LoadEmbeddedResource030().Length && num <= ResourceCache.LoadEmbeddedResource031().Length && num <= ResourceCache.LoadEmbeddedResource029().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource028()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource030()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource031()[num - 1];
                            b5 = ResourceCache.LoadEmbeddedResource029()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk17:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource032().Length && num <= ResourceCache.LoadEmbeddedResource034().Length && num <= ResourceCache.LoadEmbeddedResource035().Length && num <= ResourceCache.LoadEmbeddedResource033().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource032()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource034()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource035()[num - 1];
                            b5 = ResourceCache.LoadEmbeddedResource033()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk18:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource036().Length && num <= ResourceCache.LoadEmbeddedResource038().Length && num <= ResourceCache.LoadEmbeddedResource039().Length && num <= ResourceCache.LoadEmbeddedResource037().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource036()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource038()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource039()[num - 1];
                            b5 = ResourceCache.LoadEmbeddedResource037()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk20:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource040().Length && num <= ResourceCache.LoadEmbeddedResource042().Length && num <= ResourceCache.LoadEmbeddedResource043().Length && num <= ResourceCache.LoadEmbeddedResource041().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource040()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource042()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource043()[num - 1];
                            b5 = ResourceCache.LoadEmbeddedResource041()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk21:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource044().Length && num <= ResourceCache.LoadEmbeddedResource046().Length && num <= ResourceCache.LoadEmbeddedResource047().Length && num <= ResourceCache.LoadEmbeddedResource045().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource044()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource046()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource047()[num - 1];
                            b5 = ResourceCache.LoadEmbeddedResource045()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk22:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource048().Length && num <= ResourceCache.LoadEmbeddedResource050().Length && num <= ResourceCache.LoadEmbeddedResource051().Length && num <= ResourceCache.LoadEmbeddedResource049().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource048()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource050()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource051()[num - 1];
                            b5 = ResourceCache.LoadEmbeddedResource049()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk23:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource052().Length && num <= ResourceCache.LoadEmbeddedResource054().Length && num <= ResourceCache.LoadEmbeddedResource055().Length && num <= ResourceCache.LoadEmbeddedResource053().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource052()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource054()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource055()[num - 1];
                            b5 = ResourceCache.LoadEmbeddedResource053()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk26:
                    {
                        // From PaletteCmyk26 through PaletteCmyk29, entries are numbered from 0.
                        // num 0 is valid and indexes the tables directly, while num equal to a
                        // table's length is rejected.
                        if (num >= 0 && num < ResourceCache.LoadEmbeddedResource056().Length && num < ResourceCache.LoadEmbeddedResource058().Length && num < ResourceCache.LoadEmbeddedResource059().Length && num < ResourceCache.LoadEmbeddedResource057().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource056()[num];
                            b2 = ResourceCache.LoadEmbeddedResource058()[num];
                            b3 = ResourceCache.LoadEmbeddedResource059()[num];
                            b5 = ResourceCache.LoadEmbeddedResource057()[num];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk27:
                    {
                        if (num >= 0 && num < ResourceCache.LoadEmbeddedResource060().Length && num < ResourceCache.LoadEmbeddedResource062().Length && num < ResourceCache.LoadEmbeddedResource063().Length && num < ResourceCache.LoadEmbeddedResource061().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource060()[num];
                            b2 = ResourceCache.LoadEmbeddedResource062()[num];
                            b3 = ResourceCache.LoadEmbeddedResource063()[num];
                            b5 = ResourceCache.LoadEmbeddedResource061()[num];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk28:
                    {
                        if (num >= 0 && num < ResourceCache.LoadEmbeddedResource064().Length && num < ResourceCache.LoadEmbeddedResource066().Length && num < ResourceCache.LoadEmbeddedResource067().Length && num < ResourceCache.LoadEmbeddedResource065().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource064()[num];
                            b2 = ResourceCache.LoadEmbeddedResource066()[num];
                            b3 = ResourceCache.LoadEmbeddedResource067()[num];
                            b5 = ResourceCache.LoadEmbeddedResource065()[num];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk29:
                    {
                        if (num >= 0 && num < ResourceCache.LoadEmbeddedResource068().Length && num < ResourceCache.LoadEmbeddedResource070().Length && num < ResourceCache.LoadEmbeddedResource071().Length && num < ResourceCache.LoadEmbeddedResource069().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource068()[num];
                            b2 = ResourceCache.LoadEmbeddedResource070()[num];
                            b3 = ResourceCache.LoadEmbeddedResource071()[num];
                            b5 = ResourceCache.LoadEmbeddedResource069()[num];
                        }

                        break;
                    }
                case PaletteKind.PaletteRgb30:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource074().Length && num <= ResourceCache.LoadEmbeddedResource073().Length && num <= ResourceCache.LoadEmbeddedResource072().Length)
                        {
                            // The RGB kinds fill b4, b3 and b2 instead; below, b4 ends up in bits
                            // 16-23 and b2 in bits 0-7.
                            b4 = ResourceCache.LoadEmbeddedResource074()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource073()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource072()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteRgb31:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource077().Length && num <= ResourceCache.LoadEmbeddedResource076().Length && num <= ResourceCache.LoadEmbeddedResource075().Length)
                        {
                            b4 = ResourceCache.LoadEmbeddedResource077()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource076()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource075()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteRgb32:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource080().Length && num <= ResourceCache.LoadEmbeddedResource079().Length && num <= ResourceCache.LoadEmbeddedResource078().Length)
                        {
                            b4 = ResourceCache.LoadEmbeddedResource080()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource079()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource078()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk35:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource081().Length && num <= ResourceCache.LoadEmbeddedResource083().Length && num <= ResourceCache.LoadEmbeddedResource084().Length && num <= ResourceCache.LoadEmbeddedResource082().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource081()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource083()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource084()[num - 1];
                            b5 = ResourceCache.LoadEmbeddedResource082()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk36:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource085().Length && num <= ResourceCache.LoadEmbeddedResource087().Length && num <= ResourceCache.LoadEmbeddedResource088().Length && num <= ResourceCache.LoadEmbeddedResource086().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource085()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource087()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource088()[num - 1];
                            b5 = ResourceCache.LoadEmbeddedResource086()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.PaletteCmyk37:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource089().Length && num <= ResourceCache.LoadEmbeddedResource091().Length && num <= ResourceCache.LoadEmbeddedResource092().Length && num <= ResourceCache.LoadEmbeddedResource090().Length)
                        {
                            b = ResourceCache.LoadEmbeddedResource089()[num - 1];
                            b2 = ResourceCache.LoadEmbeddedResource091()[num - 1];
                            b3 = ResourceCache.LoadEmbeddedResource092()[num - 1];
                            b5 = ResourceCache.LoadEmbeddedResource090()[num - 1];
                        }

                        break;
                    }
            }

            // This second pass converts whatever the first pass found into the output model, so it
            // runs even when the lookup failed and only the defaults are present.
            switch (colorId)
            {
                case PaletteKind.PaletteCmyk3:
                case PaletteKind.PaletteCmyk8:
                case PaletteKind.PaletteCmyk10:
                case PaletteKind.PaletteCmyk11:
                case PaletteKind.PaletteCmyk17:
                case PaletteKind.PaletteCmyk18:
                case PaletteKind.PaletteCmyk20:
                case PaletteKind.PaletteCmyk21:
                case PaletteKind.PaletteCmyk22:
                case PaletteKind.PaletteCmyk23:
                case PaletteKind.PaletteCmyk26:
                case PaletteKind.PaletteCmyk27:
                case PaletteKind.PaletteCmyk28:
                case PaletteKind.PaletteCmyk29:
                case PaletteKind.PaletteCmyk35:
                case PaletteKind.PaletteCmyk36:
                case PaletteKind.PaletteCmyk37:
                    {
                        colorModel = CdrColorModel.Cmyk100X02;
                        // Each component is scaled by num2 percent using integer division.
                        // Example: scale 50 and component 80 give 40, and scale 100 keeps the
                        // table value.
                        int value = num2 * b / 100;
                        int value2 = num2 * b2 / 100;
                        int value3 = num2 * b3 / 100;
                        int value4 = num2 * b5 / 100;
                        // b5 goes to the top byte and b to the low byte. Each value keeps only its
                        // low 8 bits, so a product above 255 wraps.
                        colorValue = (value4 & 0xFF) << 24;
                        colorValue |= (value3 & 0xFF) << 16;
                        colorValue |= (value2 & 0xFF) << 8;
                        colorValue |= value & 0xFF;
                        break;
                    }
                case PaletteKind.PaletteRgb30:
                case PaletteKind.PaletteRgb31:
                case PaletteKind.PaletteRgb32:
                    {
                        colorModel = CdrColorModel.Rgb100;
                        // Each channel is blended toward 255 as the scale falls: (scale*c +
                        // 255*(100-scale))/100. Example: scale 60 and c 100 give (6000 +
                        // 10200)/100 = 162, and scale 0 gives 255 whatever the table holds.
                        int num3 = num2 * b4 + byte.MaxValue * (100 - num2);
                        int num4 = num2 * b3 + byte.MaxValue * (100 - num2);
                        int num5 = num2 * b2 + byte.MaxValue * (100 - num2);
                        int value5 = num3 / 100;
                        int value6 = num4 / 100;
                        int value7 = num5 / 100;
                        colorValue = (value5 & 0xFF) << 16;
                        colorValue |= (value6 & 0xFF) << 8;
                        colorValue |= value7 & 0xFF;
                        break;
                    }
                case PaletteKind.PaletteLab9:
                    // The Lab entries were already packed in the first pass, so only the model
                    // changes here.
                    colorModel = CdrColorModel.LabX12;
                    break;
            }
        }
        else if (colorModel == CdrColorModel.Model0x0e)
        {
            switch (colorId)
            {
                case PaletteKind.Yiq:
                    {
                        // Uses the same 1-based, three-table packing as PaletteLab9: the table
                        // read first lands in bits 16-23, and a miss keeps the raw colorValue.
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource003().Length && num <= ResourceCache.LoadEmbeddedResource001().Length && num <= ResourceCache.LoadEmbeddedResource002().Length)
                        {
                            colorValue = ResourceCache.LoadEmbeddedResource002()[num - 1];
                            colorValue <<= 8;
                            colorValue |= ResourceCache.LoadEmbeddedResource001()[num - 1];
                            colorValue <<= 8;
                            colorValue |= ResourceCache.LoadEmbeddedResource003()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.Hsb:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource006().Length && num <= ResourceCache.LoadEmbeddedResource004().Length && num <= ResourceCache.LoadEmbeddedResource005().Length)
                        {
                            colorValue = ResourceCache.LoadEmbeddedResource005()[num - 1];
                            colorValue <<= 8;
                            colorValue |= ResourceCache.LoadEmbeddedResource004()[num - 1];
                            colorValue <<= 8;
                            colorValue |= ResourceCache.LoadEmbeddedResource006()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.Hls:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource009().Length && num <= ResourceCache.LoadEmbeddedResource007().Length && num <= ResourceCache.LoadEmbeddedResource008().Length)
                        {
                            colorValue = ResourceCache.LoadEmbeddedResource008()[num - 1];
                            colorValue <<= 8;
                            colorValue |= ResourceCache.LoadEmbeddedResource007()[num - 1];
                            colorValue <<= 8;
                            colorValue |= ResourceCache.LoadEmbeddedResource009()[num - 1];
                        }

                        break;
                    }
                case PaletteKind.Lhs:
                    {
                        if (num > 0 && num <= ResourceCache.LoadEmbeddedResource012().Length && num <= ResourceCache.LoadEmbeddedResource010().Length && num <= ResourceCache.LoadEmbeddedResource011().Length)
                        {
                            colorValue = ResourceCache.LoadEmbeddedResource011()[num - 1];
                            colorValue <<= 8;
                            colorValue |= ResourceCache.LoadEmbeddedResource010()[num - 1];
                            colorValue <<= 8;
                            colorValue |= ResourceCache.LoadEmbeddedResource012()[num - 1];
                        }

                        break;
                    }
            }

            // All four kinds are labelled LabX12, whether or not their lookup succeeded.
            switch (colorId)
            {
                case PaletteKind.Yiq:
                case PaletteKind.Hsb:
                case PaletteKind.Hls:
                case PaletteKind.Lhs:
                    colorModel = CdrColorModel.LabX12;
                    break;
            }
        }

        return new CdrColor
        {
            ColorModel = colorModel,
            ColorValue = colorValue
        };
    }

    /// <summary>
    /// Three little-endian bytes read as an unsigned value: bytes FF FF FF give 16777215, never a
    /// negative number.
    /// </summary>
    internal int ReadInt24()
    {
        var array = ReadBytes(3);
        return (array[2] << 16) | (array[1] << 8) | array[0];
    }

    /// <summary>
    /// A width of 0 is rejected as corrupt and 16 reads a signed 16-bit value; every other width, 8
    /// and 24 included, reads 32 bits.
    /// </summary>
    internal int ReadSizedInt(int bitsPerEntry)
    {
        switch (bitsPerEntry)
        {
            case 0:
                throw new CorruptDataException();
            case 16:
                return ReadInt16();
            default:
                return ReadInt32();
        }
    }

    /// <summary>
    /// Delegates to ReadSizedInt, with the same width rules and exception.
    /// </summary>
    internal int ReadSizedValue(int bitsPerEntry)
    {
        return ReadSizedInt(bitsPerEntry);
    }

    internal double ReadFixedFraction()
    {
        // Reads 16.16 fixed point: the high half is a signed whole part and the low half is a
        // fraction over 65535. Example: 0x00028000 gives 2 + 32768/65535, about 2.500008.
        int num = ReadInt32();
        // The cast to short keeps the sign of the whole part, so 0xFFFF0000 gives -1 with a zero
        // fraction.
        var b = (short)((num & 0xFFFF0000u) >> 16);
        return b + (num & 0xFFFF) / 65535.0;
    }

    internal double ReadScaledLength(int bitsPerEntry)
    {
        if (bitsPerEntry == 0)
        {
            throw new CorruptDataException();
        }

        // 16-bit fields are divided by 1000 and all other non-zero widths by 254000. Example: a
        // 32-bit 254000 gives 1.0, and a 16-bit 500 gives 0.5.
        int num = ((bitsPerEntry != 16) ? ReadInt32() : ReadInt16());
        return (bitsPerEntry == 16) ? ((double)num / 1000.0) : ((double)num / 254000.0);
    }

    internal double ReadLength(int sizeDefinition, int bitsPerEntry)
    {
        // Below a size definition of 1500 the length is a scaled integer. From 1500 on it is an
        // 8-byte double, also divided by 254000, and bitsPerEntry is ignored.
        if (sizeDefinition < 1500)
        {
            return ReadScaledLength(bitsPerEntry);
        }

        return ReadDouble() / 254000.0;
    }

    internal double ReadAngle(int bitsPerEntry)
    {
        if (bitsPerEntry == 0)
        {
            throw new CorruptDataException();
        }

        double num = Math.PI;
        // Converts to radians: 16-bit fields count 1800 per pi and 32-bit fields count 1.8E+08 per
        // pi. Example: a 16-bit 900 gives pi/2, and so does a 32-bit 90,000,000.
        double value = (bitsPerEntry != 16) ? ReadInt32() / 1.8E+08 : ReadInt16() / 1800.0;
        return num * value;
    }

    /// <summary>
    /// The record layout depends on sizeDefinition. From 500 up it holds a model, an optional
    /// palette id and a 32-bit value. From 400 to 499 it holds a model and four 16-bit components,
    /// and below 400 a one-byte model and a 32-bit value. Each path leaves the stream just past its
    /// record before ResolveColor runs.
    /// </summary>
    internal CdrColor ReadColor(int sizeDefinition)
    {
        // Only the path for 500 and above assigns a palette id; the other layouts keep this
        // default.
        var colorId = default(PaletteKind);
        int colorValue;
        CdrColorModel cdrColorModel;
        if (sizeDefinition >= 500)
        {
            cdrColorModel = (CdrColorModel)ReadInt16();
            // From size definition 1300 on, Cmyk100X01 is read as PaletteX19, so ResolveColor
            // treats the value as a palette reference.
            if (cdrColorModel == CdrColorModel.Cmyk100X01 && sizeDefinition >= 1300)
            {
                cdrColorModel = CdrColorModel.PaletteX19;
            }

            // PaletteX1E has no id field. It maps straight to PaletteX19 with PaletteRgb30, and
            // nothing is read or skipped before the value.
            if (cdrColorModel == CdrColorModel.PaletteX1E)
            {
                cdrColorModel = CdrColorModel.PaletteX19;
                colorId = PaletteKind.PaletteRgb30;
            }
            else
            {
                colorId = (PaletteKind)ReadInt16();
                // Skips the 4 bytes that follow the id; they are not read.
                GetStream().Seek(4L, System.IO.SeekOrigin.Current);
            }

            colorValue = ReadInt32();
            // The range is inclusive, but ReadPaletteColor recognises only 8716, 9228 and 9740;
            // ids in between return a miss and fall through.
            if ((int)colorId >= 8716 && (int)colorId <= 9740)
            {
                // Ids in this range are tried against the embedded palette first. On success
                // the result is returned at once; a failed lookup or any exception falls through
                // to the generic resolution below.
                try
                {
                    CdrColor paletteColor = ReadPaletteColor((int)cdrColorModel, (int)colorId);
                    if (paletteColor != null)
                    {
                        return paletteColor;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        else if (sizeDefinition >= 400)
        {
            cdrColorModel = (CdrColorModel)ReadInt16();
            short num = ReadInt16();
            short num2 = ReadInt16();
            short num3 = ReadInt16();
            // Only the low byte of each component is kept: the fourth read goes to bits 24-31 and
            // the first to bits 0-7. Example: components 1, 2, 3, 4 give 0x04030201.
            colorValue = (ReadInt16() & 0xFF) << 24;
            colorValue |= (num3 & 0xFF) << 16;
            colorValue |= (num2 & 0xFF) << 8;
            colorValue |= num & 0xFF;
            // Skips the remaining 6 bytes of this record layout.
            GetStream().Seek(6L, System.IO.SeekOrigin.Current);
        }
        else
        {
            cdrColorModel = (CdrColorModel)ReadByteValue();
            colorValue = ReadInt32();
        }

        return ResolveColor(colorValue, cdrColorModel, colorId);
    }

    /// <summary>
    /// Counts the bytes left in the active chunk, or in the stream when ChunkLength is 0. A chunk
    /// that BeginChunk clamped to 0 therefore also counts to the end of the stream.
    /// </summary>
    internal long GetRemainingBytes()
    {
        if (ChunkLength > 0)
        {
            return GetRemainingBytes(chunkStart, ChunkLength);
        }

        return GetStream().Length - GetStream().Position;
    }

    internal long GetRemainingBytes(long startPosition, int length)
    {
        // Example: start 100, length 50 and position 130 give 20; position 160 lies past the chunk
        // and gives 0, never a negative count.
        long num = GetStream().Position - startPosition;
        if (num > length)
        {
            return 0L;
        }

        return length - num;
    }

    internal void BeginChunk(int chunkLength)
    {
        // The length is clamped to the bytes actually left, so a length of 1000 with 300 bytes
        // remaining records 300. Call this before reading the chunk's data, because the start is
        // taken from the current position.
        ChunkLength = Math.Min(chunkLength, (int)(baseStream.Length - baseStream.Position));
        chunkStart = baseStream.Position;
    }

    internal bool IsAtEnd()
    {
        // Compares against Length - 1, so a 10-byte stream reports its end at position 9, with one
        // byte still unread.
        return GetStream().Position >= GetStream().Length - 1;
    }

    /// <summary>
    /// Scans forward in steps of pattern.Length, not byte by byte, so it finds only matches that
    /// start a whole number of pattern lengths from the current position. On a match it seeks back
    /// to the match start and returns that position. Otherwise it returns -1 once endPosition is
    /// reached, leaving the stream where the scan stopped.
    /// </summary>
    internal long FindSequence(byte[] pattern, long endPosition)
    {
        System.IO.Stream stream = GetStream();
        // An empty pattern matches at once and returns the current position, provided that
        // position is below endPosition.
        int count = pattern.Length;
        while (stream.Position < endPosition)
        {
            var array = ReadBytes(count);
            bool flag = true;
            for (int i = 0; i < count; i++)
            {
                if (pattern[i] != array[i])
                {
                    flag = false;
                    break;
                }
            }

            if (flag)
            {
                stream.Seek(-count, System.IO.SeekOrigin.Current);
                return stream.Position;
            }
        }

        return -1L;
    }

    /// <summary>
    /// Closes the stream only when the reader owns it, but clears ResourceCache on every disposal
    /// regardless of ownership.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (disposeStream)
        {
            baseStream.Dispose();
        }

        ResourceCache.ClearCache();
    }
}
