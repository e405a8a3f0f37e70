/*
 * Holds several unrelated helpers that other code uses. ScaleValue turns a two-part number into a
 * four-byte packed-digit form and into a float factor, and caches the encoding until either part
 * changes. Sha1Hasher computes a SHA-1 digest in one call and then resets itself for reuse.
 * LookupDecoder and PaletteAlpha turn 16-bit palette indices and alpha tables into colors.
 * StackLayout stacks text lines with fixed spacing. StreamSerializer reads and writes JSON through
 * serializer settings built once and shared by every call, while the dispatcher classes pass their
 * arguments to an embedded resource host under fixed keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.Rendering;

#region" HEADER"

/// <summary>
/// Stores a whole part and a fraction part as ushorts. It converts them to a float factor, to text,
/// or to four bytes that pack one digit per nibble.
/// </summary>
internal sealed class ScaleValue : ICloneable
{
    private ushort _denominator;
    private ushort _numerator;
    /// <summary>
    /// Cached encoded form. Null means it must be rebuilt from the two parts on the next
    /// GetEncodedBytes call.
    /// </summary>
    private byte[] _binaryData;

    #region ' Constructors '

    public ScaleValue()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ScaleValue" /> class.
    /// </summary>
    /// <param name="numerator">The numerator.</param>
    /// <param name="denominator">The denominator.</param>
    public ScaleValue(ushort numerator, ushort denominator)
    {
        this._numerator = numerator;
        this._denominator = denominator;
    }

    #endregion

    public ushort GetPrimaryPart()
    {
        return this._numerator;
    }

    public void SetPrimaryPart(ushort value)
    {
        this._numerator = value;
        // Drops the cached bytes so the next GetEncodedBytes call re-encodes using the new value.
        this._binaryData = null;
    }

    public ushort GetSecondaryPart()
    {
        return this._denominator;
    }

    public void SetSecondaryPart(ushort value)
    {
        this._denominator = value;
        // Drops the cached bytes for the same reason as SetPrimaryPart.
        this._binaryData = null;
    }

    /// <summary>
    /// Encodes lazily and then returns the cached array itself, not a copy, so a caller that
    /// changes it changes this instance's cache.
    /// </summary>
    public byte[] GetEncodedBytes()
    {
        if (this._binaryData == null)
        {
            ToBinaryInternal();
        }
        return this._binaryData;
    }

    /// <summary>
    /// Needs at least four bytes and keeps a reference to the caller's array. Each part is read as
    /// a big-endian 16-bit integer, so bytes 0x12,0x34 give a numerator of 4660.
    /// </summary>
    internal void LoadEncodedBytes(byte[] binaryData)
    {
        this._binaryData = binaryData;
        this._numerator = (ushort)((this._binaryData[0] << 8) + this._binaryData[1]);
        this._denominator = (ushort)((this._binaryData[2] << 8) + this._binaryData[3]);
    }

    public override string ToString()
    {
        // A zero denominator has no fraction digits, so only a fixed suffix follows the numerator.
        if (this._denominator == 0)
        {
            return this._numerator.ToString(StringTable.DecodeString(2109493925)) + StringTable.DecodeString(2109595297);
        }
        // Trailing zeros are trimmed from the fraction text only, so a denominator of 500 is shown
        // as its text without the zeros.
        return this._numerator.ToString(StringTable.DecodeString(2109493925)) + StringTable.DecodeString(2109499737) + this._denominator.ToString(StringTable.DecodeString(2109493925)).TrimEnd('0');
    }

    /// <summary>
    /// Returns the whole part plus the fraction digits read as a decimal fraction. For example,
    /// numerator 1 with denominator 25 gives 1 + 0.25 = 1.25, and any zero denominator gives just
    /// the whole part.
    /// </summary>
    internal float GetScaleFactor()
    {
        switch (this._numerator)
        {
            case 0:
                switch (this._denominator)
                {
                    case 0:
                        return 0;
                    // A denominator of 20480 is mapped straight to .5 before the general decimal
                    // path is tried; the same mapping applies when the numerator is 2.
                    case 20480:
                        return 0.5f;
                    default:
                        return GetFloatDecimalPart(this._denominator);
                }

            case 1:
                if (this._denominator == 0)
                {
                    return 1;
                }
                return (1 + GetFloatDecimalPart(this._denominator));

            case 2:
                switch (this._denominator)
                {
                    case 0:
                        return 2;
                    case 20480:
                        return 2.5f;
                    default:
                        return (2 + GetFloatDecimalPart(this._denominator));
                }

            case 3:
                if (this._denominator == 0)
                {
                    return 3;
                }
                return (3 + GetFloatDecimalPart(this._denominator));

            // Numerators above 3 are turned into text and parsed back with Convert.ToUInt16 before
            // the fraction is added.
            default:
                if (this._denominator == 0)
                {
                    return Convert.ToUInt16(this._numerator.ToString(StringTable.DecodeString(2109493925)));
                }
                return Convert.ToUInt16(this._numerator.ToString(StringTable.DecodeString(2109493925))) + GetFloatDecimalPart(this._denominator);
        }
    }

    public object Clone()
    {
        ScaleValue scaleValue = new ScaleValue(this._numerator, this._denominator);
        // Copies the cached bytes into a new array so the clone and the original never share the
        // buffer.
        if (this._binaryData != null)
        {
            scaleValue._binaryData = new byte[this._binaryData.Length];
            Array.Copy(this._binaryData, scaleValue._binaryData, this._binaryData.Length);
        }
        return scaleValue;
    }

    /// <summary>
    /// Builds eight digit characters: the numerator is left-padded with zeros and the denominator
    /// right-padded, so "12" and "5" become "0012" and "5000". Each pair then becomes one byte,
    /// giving 0x00,0x12,0x50,0x00. Each part's text must be at most four characters so that the
    /// eight characters fill exactly four bytes.
    /// </summary>
    private void ToBinaryInternal()
    {
        this._binaryData = new byte[4];
        var strNum = this._numerator.ToString(StringTable.DecodeString(2109493925));
        if (strNum.Length < 4)
        {
            var count = 4 - strNum.Length;
            var sNull = string.Empty.PadLeft(count, '0');
            strNum = sNull + strNum;
        }
        var strDen = this._denominator.ToString(StringTable.DecodeString(2109493925));
        AlignToValidStringForToBinaryMethod(ref strDen);
        String sfull = strNum + strDen;
        int j = 0;
        byte tempByte = 0;
        for (int i = 0; i < sfull.Length; i++)
        {
            // Subtracts the code of '0', so every character is expected to be a digit from 0 to 9.
            sbyte digit = (sbyte)(sfull[i] - (sbyte)48);
            // Even positions hold the high nibble until the next odd position completes the byte.
            if (i % 2 == 0)
            {
                tempByte = (byte)digit;
            }
            else
            {
                byte nibble = (byte)digit;
                int wholeByte = (tempByte << 4) | nibble;
                this._binaryData[j] = (byte)wholeByte;
                j++;
            }
        }
    }

    /// <summary>
    /// Pads on the right, so the fraction keeps its leading digits: "5" becomes "5000".
    /// </summary>
    private void AlignToValidStringForToBinaryMethod(ref string str)
    {
        if (str.Length < 4)
        {
            var count = 4 - str.Length;
            var sNull = string.Empty.PadLeft(count, '0');
            str = str + sNull;
        }
    }

    /// <summary>
    /// Divides the value by ten raised to the length of its text. For example, "25" becomes 25 /
    /// 100 = 0.25 and "5" becomes 0.5.
    /// </summary>
    private float GetFloatDecimalPart(ushort uintVal)
    {
        var sUint = uintVal.ToString(StringTable.DecodeString(2109493925));
        var divider = Math.Pow(10, sUint.Length);
        return  (float)(Convert.ToUInt16(sUint) / divider);
    }
}
#endregion

/// <summary>
/// Passes arrays to the embedded resource host under fixed keys and ignores whatever the host
/// returns.
/// </summary>
internal sealed class CallDispatcher
{
    public CallDispatcher()
    {
    }

    public static void DispatchIntArray(int[] values)
    {
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "fN)!O;c6Ij", new object[] { values });
    }

    public static void DispatchByteArray(byte[] values)
    {
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "dT0@I;c6Ik", new object[] { values });
    }
}

/// <summary>
/// Plain holder for a directory's position, size, capacity, channel count, dimensions and entry
/// arrays. The setters keep the array references they are given, so callers share those arrays.
/// </summary>
internal sealed class ImageDirectory
{
    private long position;
    private long size;
    private long capacity;
    private int channelCount;
    private FrameHeader[] entries;
    private int width;
    private int height;
    private ImageHeaderInfo2[] blocks;

    public ImageDirectory()
    {
    }

    public long GetPosition()
    {
        return this.position;
    }

    public void SetPosition(long value)
    {
        this.position = value;
    }

    public long GetSize()
    {
        return this.size;
    }

    public void SetSize(long value)
    {
        this.size = value;
    }

    public long GetCapacity()
    {
        return this.capacity;
    }

    public void SetCapacity(long value)
    {
        this.capacity = value;
    }

    public int GetChannelCount()
    {
        return this.channelCount;
    }

    public void SetChannelCount(int value)
    {
        this.channelCount = value;
    }

    public FrameHeader[] GetEntries()
    {
        return this.entries;
    }

    public void SetEntries(FrameHeader[] value)
    {
        this.entries = value;
    }

    public int GetWidth()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }

    public ImageHeaderInfo2[] GetBlocks()
    {
        return this.blocks;
    }

    public void SetBlocks(ImageHeaderInfo2[] value)
    {
        this.blocks = value;
    }
}

/// <summary>
/// Record whose data area holds a sequence of 16-bit values that are read into memory on demand.
/// </summary>
internal sealed class ShortArrayRecord : RecordBase
{
    private ushort[] values;
    private LayerListBlock owner;

    internal ShortArrayRecord(long start, long length, LayerListBlock owner)
        : base(start, length)
    {
        this.owner = owner;
    }

    /// <summary>
    /// Works only after Serialize has filled the values. Before that the array is null.
    /// </summary>
    public int GetValueCount()
    {
        return this.values.Length;
    }

    public ushort[] GetValues()
    {
        return this.values;
    }

    /// <summary>
    /// Despite its name this reads: it moves the reader to the record's data offset and collects
    /// every 16-bit value it gets.
    /// </summary>
    internal override void Serialize(BigEndianReader2 reader)
    {
        reader.SetPosition(DataOffset);
        this.values = RecordBase.ReadUInt16Values(reader).ToArray();
    }
}

/// <summary>
/// Turns runs of 16-bit palette indices into colors. It writes either 32-bit ints or 64-bit longs
/// with 16 bits per channel.
/// </summary>
internal class LookupDecoder : PackedBitReader
{
    private readonly int[][] _sourcePalette;
    private readonly bool _isLittleEndian;
    /// <summary>
    /// When true, results are written as long values with each channel widened to 16 bits, and the
    /// result object must be a long[].
    /// </summary>
    private readonly bool _isCompressed4BppImage;

    public LookupDecoder(
        int width, 
        int tileWidth,
        int tileHeight,
        int[][] sourcePalette,
        Rectangle tile,
        TiffByteOrder byteOrder,
        bool isCompressedPalette)
        : base(width, tileWidth, tileHeight, tile)
    {
        _sourcePalette = sourcePalette;
        _isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
        _isCompressed4BppImage = isCompressedPalette;
    }

    /// <summary>
    /// Decode source colors to output palette
    /// </summary>
    protected override void EmitRun(
        object result,
        ref int outputcount, 
        IList<byte> source, 
        int startSourceIndex,
        int startDataIndex, 
        int count)
    {
        var sourcePal = _sourcePalette;
        var reverse_palette = this._isLittleEndian;
        if (this._isCompressed4BppImage)
        {
            long[] longOutput = (long[])result;
            for (int i = 0; i < count; i++)
            {
                ushort index;
                if (reverse_palette)
                {
                    index = (ushort)(source[startSourceIndex] | (source[startSourceIndex + 1] << 8));
                }
                else
                {
                    index = (ushort)((source[startSourceIndex] << 8) | source[startSourceIndex + 1]);
                }

                var sourceColor = sourcePal[index];

                // Splits the entry's first int into four bytes, from the highest to the lowest, in
                // the order r, g, b, a.
                var r0 = (sourceColor[0] >> 24) & 0xFF;
                var g0 = (sourceColor[0] >> 16) & 0xFF;
                var b0 = (sourceColor[0] >> 8) & 0xFF;
                var a0 = (sourceColor[0]) & 0xFF;

                // Repeats each byte to widen it to 16 bits, so 0xAB becomes 0xABAB and 0xFF stays
                // full scale at 0xFFFF.
                long r = (r0 << 8) | r0;
                long g = (g0 << 8) | g0;
                long b = (b0 << 8) | b0;
                long a = (a0 << 8) | a0;

                longOutput[outputcount++] = (r << 48) | (g << 32) | (b << 16) | a;
                startSourceIndex += 2;
            }
        }
        else
        {
            int[] intResult = (int[])result;
            for (int i = 0; i < count; i++)
            {

                ushort index;
                if (reverse_palette)
                {
                    index = (ushort)(source[startSourceIndex] | (source[startSourceIndex + 1] << 8));
                }
                else
                {
                    index = (ushort)((source[startSourceIndex] << 8) | source[startSourceIndex + 1]);
                }

                var sourceColor = sourcePal[index];
                // The 32-bit path copies the palette entry's first int unchanged.
                intResult[outputcount++] = sourceColor[0];
                startSourceIndex += 2;
            }
        }
    }
}

internal static class PaletteAlpha
{
    /// <summary>
    /// Sets the alpha channel of each palette entry from the table.
    /// </summary>
    public static IColorPalette ApplyAlpha(IColorPalette palette, byte[] table)
    {
        var entries = palette.Argb32Entries;
        // Only as many entries as both arrays share are changed. Entries beyond the table's length
        // keep their alpha.
        for (var i = 0; i < Math.Min(table.Length, entries.Length); i++)
        {
            // Puts the table byte in the top eight bits and keeps the RGB bits, so entry
            // 0xFF112233 with table value 0x80 becomes 0x80112233.
            entries[i] = table[i] << 24 | (entries[i] & 0xFFFFFF);
        }
        return new ColorPalette(entries);
    }
}

/// <summary>
/// Represents a block of text in a document. A block can hold multiple lines of text.
/// </summary>
internal sealed class StackLayout : LayoutBlock
{
    /// <summary>
    /// Vertical gap added between consecutive lines.
    /// </summary>
    protected float spacing;
    public StackLayout(float maxWidth, ColorModel align, float spacing, PageLayoutBuilder owner) 
        : base(maxWidth, align, owner) 
    {
        this.spacing = spacing;
    }

    /// <summary>
    /// Adds the text nodes created for the specified text.
    /// </summary>
    /// <param name="label">The text to add.</param>
    public void AddMatching(string label)
    {
        // The active view of the factory splits the label into text nodes, and each node is added
        // in order.
        TextGlyphsNode[] nodes = nodeFactory.GetActiveView().CreateTextNodes(label, this);
        foreach (TextGlyphsNode node in nodes)
        {
            ((NodeCollectionBase)this).Add(node);
        }
    }

    /// <summary>
    /// Gets the height of the block, including padding.
    /// </summary>
    /// <returns>The height of the block.</returns>
    public override float GetHeight()
    {
        // The value returned by Clear() is used as the line count here. A result of zero or less
        // gives height 0. Otherwise one spacing is added for each gap, so three lines with spacing
        // 2 add 4.
        if (((NodeCollectionBase)this).Clear() <= 0)
        {
            return 0;
        }
        return base.GetHeight() + (((NodeCollectionBase)this).Clear() - 1)*spacing;
    }

    public override LayoutElement Add(LayoutElement line)
    {
        var size = base.Add(line);
        // Moves the added element down by its children's height after the base class has placed
        // it.
        size.MoveToY(size.Children().Height);
        return size;
    }

    /// <summary>
    /// Creates a copy of the block.
    /// </summary>
    /// <returns>A copy of the block.</returns>
    public override LayoutBlock CloneBlock()
    {
        // The copy gets the same width, spacing and factory, and then the same anchor and owner
        // context.
        var block = new StackLayout(width, ((LayoutElement)this).Children(), spacing, nodeFactory);
        block.SetAnchor(((LayoutElement)this).Children());
        block.AttachOwnerContext(GetOwnerContext());
        return block;
    }

    protected override float GetChildHeight(LayoutElement line)
    {
        // Counts spacing for every line when heights are summed, unlike GetHeight, which adds it
        // only between lines.
        return line.Children().Height + spacing;
    }

    public void ApplyAlignment(RgbColor color)
    {
        foreach (TextGlyphsNode node in this)
        {
            node.Style(color);
        }
    }

    public override GarmenixNode[] Children()
    {
        // A text color that is set and not the default is applied to every node each time the
        // children are requested, so changes to the context's color show up on the next call.
        if (GetOwnerContext() != null && GetOwnerContext().GetTextColor() != RgbColor.Default)
        {
            foreach (TextGlyphsNode node in this)
            {
                node.Style(GetOwnerContext().GetTextColor());
            }
        }
        return base.Children();
    }
}

internal sealed class RasterDispatcher
{
    /// <summary>
    /// Static dictionary shared by every instance, keyed by image, with a lock object beside it.
    /// </summary>
    private static readonly Dictionary<RasterImage, PendingEntry> settingsCache =
        new Dictionary<RasterImage, PendingEntry>();

    private static readonly object settingsCacheLock = new object();
    private static RasterDispatcher instance = new RasterDispatcher();

    public RasterDispatcher()
    {
    }

    public static RasterDispatcher GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Passes this dispatcher, the image and the size to the host under a fixed key.
    /// </summary>
    public void DispatchRasterInt(RasterImage image, int streamSize)
    {
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "2-3dW;c6KA", new object[] { this, image, streamSize });
    }

    public void DispatchRasterRegion(RasterImage rasterImage, Rectangle area, IPartialArgb32PixelLoader loader)
    {
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "$Wg>-;c6KD", new object[] { this, rasterImage, area, loader });
    }

    #region Cache sources 

    /// <summary>
    /// Wraps another pixel loader together with its image. Process passes itself and the pixel data
    /// to the host, where the wrapped loader and image are reachable.
    /// </summary>
    internal sealed class PixelLoaderProxy : IPartialArgb32PixelLoader
    {
        private readonly IPartialArgb32PixelLoader wrappedRenderArgb32PixelsLoader;

        private readonly RasterImage rasterImage;

        public PixelLoaderProxy(RasterImage image, IPartialArgb32PixelLoader loader)
        {
            this.wrappedRenderArgb32PixelsLoader = loader;
            this.rasterImage = image;
        }

        public void Process(Rectangle area, int[] argb32pixels, Point pixelsDataPoint, Point pixelStep)
        {
            EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "lW7(c;c6KI", new object[] { this, area, argb32pixels, pixelsDataPoint, pixelStep });
        }
    }

    /// <summary>
    /// Holds a start and an end value together.
    /// </summary>
    internal struct PendingEntry
    {
        public int start;
        public int end;
    }

    #endregion
}

/// <summary>
/// Computes SHA-1 digests. Input is gathered into 64-byte blocks, each full block is mixed into
/// five state words, and the tail is padded with the message bit length.
/// </summary>
internal sealed class Sha1Hasher
{
    private uint[] state;
    /// <summary>
    /// Number of bytes already mixed in as whole blocks; final padding uses it to work out the
    /// message length.
    /// </summary>
    private ulong processedLength;
    private byte[] buffer;
    /// <summary>
    /// Number of bytes waiting in the buffer for a full 64-byte block.
    /// </summary>
    private int bufferLength;
    private uint[] schedule;
    private byte[] hashValue;

    internal Sha1Hasher()
    {
        this.state = new uint[5];
        this.buffer = new byte[64];
        this.schedule = new uint[80];
        Initialize();
    }

    /// <summary>
    /// Hashes the whole array in one pass and then resets, so the same instance can hash the next
    /// array from a clean state. Each call returns a new 20-byte array.
    /// </summary>
    internal byte[] ComputeHash(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109602095));
        }
        HashCore(data, 0, data.Length);
        this.hashValue = HashFinal();
        Initialize();
        return this.hashValue;
    }

    private void HashCore(byte[] data, int offset, int count)
    {
        // Tops up a partly filled buffer first. If the new data still cannot fill it, the data is
        // only appended.
        if (this.bufferLength != 0)
        {
            if (count < 64 - this.bufferLength)
            {
                Buffer.BlockCopy(data, offset, this.buffer, this.bufferLength, count);
                this.bufferLength += count;
                return;
            }
            int fill = 64 - this.bufferLength;
            Buffer.BlockCopy(data, offset, this.buffer, this.bufferLength, fill);
            ProcessBlock(this.buffer, 0);
            this.bufferLength = 0;
            offset += fill;
            count -= fill;
        }

        // Processes whole blocks straight from the input and buffers the rest. For example, 150
        // bytes give two blocks, and 22 bytes are buffered.
        int wholeBlocksLength = count - count % 64;
        for (int index = 0; index < wholeBlocksLength; index += 64)
        {
            ProcessBlock(data, offset + index);
        }

        if (count % 64 != 0)
        {
            Buffer.BlockCopy(data, wholeBlocksLength + offset, this.buffer, 0, count % 64);
            this.bufferLength = count % 64;
        }
    }

    private byte[] HashFinal()
    {
        byte[] result = new byte[20];
        // Padding mixes the buffered tail in before the state is read out.
        PadAndProcess(this.buffer, 0, this.bufferLength);
        for (int word = 0; word < 5; word++)
        {
            for (int part = 0; part < 4; part++)
            {
                // Writes each state word most significant byte first, giving the big-endian digest
                // layout.
                result[word * 4 + part] = (byte)(this.state[word] >> (8 * (3 - part)));
            }
        }
        return result;
    }

    private void Initialize()
    {
        // Loads the standard SHA-1 starting words and empties the buffer. It must run before each
        // new message.
        this.processedLength = 0;
        this.bufferLength = 0;
        this.state[0] = 0x67452301u;
        this.state[1] = 0xEFCDAB89u;
        this.state[2] = 0x98BADCFEu;
        this.state[3] = 0x10325476u;
        this.state[4] = 0xC3D2E1F0u;
    }

    /// <summary>
    /// Works for shifts from 1 to 31, which is all this class uses.
    /// </summary>
    private static uint RotateLeft(uint value, int bits)
    {
        return (value << bits) | (value >> (32 - bits));
    }

    private void ProcessBlock(byte[] data, int offset)
    {
        this.processedLength += 64;

        for (int i = 0; i < 16; i++)
        {
            int start = offset + 4 * i;
            // Reads sixteen big-endian 32-bit words from the block.
            this.schedule[i] = (uint)data[start] << 24 | (uint)data[start + 1] << 16 | (uint)data[start + 2] << 8 | data[start + 3];
        }

        for (int i = 16; i < 80; i++)
        {
            // Expands the sixteen words to eighty by XORing earlier words and rotating the result
            // by one bit.
            this.schedule[i] = RotateLeft(this.schedule[i - 3] ^ this.schedule[i - 8] ^ this.schedule[i - 14] ^ this.schedule[i - 16], 1);
        }

        uint a = this.state[0];
        uint b = this.state[1];
        uint c = this.state[2];
        uint d = this.state[3];
        uint e = this.state[4];

        for (int i = 0; i < 80; i++)
        {
            uint mixed;
            uint constant;
            // Every twenty rounds the mixing function and constant change: select, parity,
            // majority, then parity again.
            if (i < 20)
            {
                mixed = ((c ^ d) & b) ^ d;
                constant = 0x5A827999u;
            }
            else if (i < 40)
            {
                mixed = b ^ c ^ d;
                constant = 0x6ED9EBA1u;
            }
            else if (i < 60)
            {
                mixed = (b & c) | (b & d) | (c & d);
                constant = 0x8F1BBCDCu;
            }
            else
            {
                mixed = b ^ c ^ d;
                constant = 0xCA62C1D6u;
            }

            uint next = RotateLeft(a, 5) + mixed + e + constant + this.schedule[i];
            e = d;
            d = c;
            c = RotateLeft(b, 30);
            b = a;
            a = next;
        }

        // Adds the round result to the running state, which carries it into the next block.
        this.state[0] += a;
        this.state[1] += b;
        this.state[2] += c;
        this.state[3] += d;
        this.state[4] += e;
    }

    /// <summary>
    /// Appends 0x80, then zeros, then the bit length, so the total comes to one or two 64-byte
    /// blocks.
    /// </summary>
    private void PadAndProcess(byte[] data, int offset, int count)
    {
        ulong totalLength = this.processedLength + (ulong)count;
        // Pads until the length is 56 mod 64, which leaves 8 bytes for the length. A tail of 22
        // bytes out of 150 gets 34 bytes of padding and fills one block. A tail of 60 gets 60 and
        // fills two blocks.
        int padding = 56 - (int)(totalLength & 63);
        // A tail that ends exactly at 56 gives zero padding, and the 0x80 byte needs at least one
        // byte, so a whole extra block is used.
        if (padding < 1)
        {
            padding += 64;
        }

        byte[] block = new byte[count + padding + 8];
        for (int i = 0; i < count; i++)
        {
            block[i] = data[i + offset];
        }
        block[count] = 0x80;
        for (int i = count + 1; i < count + padding; i++)
        {
            block[i] = 0;
        }

        // Shifting by three turns the byte count into a bit count.
        WriteBitLength(totalLength << 3, block, count + padding);
        ProcessBlock(block, 0);
        if (count + padding + 8 == 128)
        {
            ProcessBlock(block, 64);
        }
    }

    /// <summary>
    /// Writes the 64-bit length most significant byte first into eight bytes starting at index.
    /// </summary>
    internal void WriteBitLength(ulong bitLength, byte[] block, int index)
    {
        block[index++] = (byte)(bitLength >> 56);
        block[index++] = (byte)(bitLength >> 48);
        block[index++] = (byte)(bitLength >> 40);
        block[index++] = (byte)(bitLength >> 32);
        block[index++] = (byte)(bitLength >> 24);
        block[index++] = (byte)(bitLength >> 16);
        block[index++] = (byte)(bitLength >> 8);
        block[index] = (byte)bitLength;
    }
}

internal sealed class DefaultConverter : ITagListProvider
{
    public DefaultConverter()
    {
    }
}

internal sealed class StreamSerializer
{
    /// <summary>
    /// Built once by the static constructor and shared by every serializer this class creates.
    /// </summary>
    private static readonly TypeRegistry2 settings;

    public StreamSerializer()
    {
    }

    static StreamSerializer()
    {
        TypeRegistry2 registry = new TypeRegistry2();
        registry.Configure(LayoutKind.All);
        registry.Configure(ContainerKind.Objects);
        registry.Configure(CollectionKind.Ignore);
        settings = registry;
    }

    /// <summary>
    /// Remembers the stream position before writing and passes it to OnWritten. That call comes
    /// after the writer chain is disposed, so all output has been flushed through the adapter by
    /// then.
    /// </summary>
    public static void WriteObject(object value, Stream stream)
    {
        long position = stream.Position;
        using (StreamAdapter adapter = new StreamAdapter(stream))
        using (StreamWriter writer = new StreamWriter(adapter))
        using (JsonTextWriter2 jsonWriter = new JsonTextWriter2(writer))
        {
            JsonSerializer serializer = CreateSerializer();
            serializer.Serialize(jsonWriter, value);
        }
        OnWritten(value, stream, position);
    }

    public static void WriteObject<T>(object value, Stream stream)
    {
        long position = stream.Position;
        using (StreamAdapter adapter = new StreamAdapter(stream))
        using (StreamWriter writer = new StreamWriter(adapter))
        using (JsonTextWriter2 jsonWriter = new JsonTextWriter2(writer))
        {
            JsonSerializer serializer = CreateSerializer();
            // Serializes using T as the declared type instead of the value's runtime type.
            serializer.Serialize(jsonWriter, value, typeof(T));
        }
        OnWritten(value, stream, position);
    }

    /// <summary>
    /// Deserializes the stream's JSON into the requested type using the shared settings.
    /// </summary>
    public static object ReadObjectAs(Stream stream, Type type)
    {
        OnReading(stream);
        using (StreamAdapter adapter = new StreamAdapter(stream))
        using (StreamReader reader = new StreamReader(adapter))
        using (JsonReader jsonReader = new TextReaderAdapter(reader))
        {
            JsonSerializer serializer = CreateSerializer();
            return serializer.Deserialize(jsonReader, type);
        }
    }

    public static object ReadObject(Stream stream)
    {
        OnReading(stream);
        using (StreamAdapter adapter = new StreamAdapter(stream))
        using (StreamReader reader = new StreamReader(adapter))
        using (JsonReader jsonReader = new TextReaderAdapter(reader))
        {
            JsonSerializer serializer = CreateSerializer();
            return serializer.Deserialize(jsonReader);
        }
    }

    /// <summary>
    /// Creates a new serializer on every call and applies the shared settings to it. Each read or
    /// write gets its own serializer instance.
    /// </summary>
    private static JsonSerializer CreateSerializer()
    {
        JsonSerializer serializer = new JsonSerializer();
        serializer.Apply(settings.GetLayoutKind());
        serializer.Apply(settings.GetContainerKind());
        serializer.Apply(settings.GetCollectionKind());
        serializer.TypeResolver = settings.GetTypeResolver();
        return serializer;
    }

    private static void OnWritten(object value, Stream stream, long position)
    {
    }

    private static void OnReading(Stream stream)
    {
    }
}

internal sealed class PlaceholderSlot2
{
    public PlaceholderSlot2()
    {
    }
}
