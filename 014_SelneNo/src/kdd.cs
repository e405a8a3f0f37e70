/*
 * Holds small pieces of an imaging library: typed value and key types, pixel helpers that blend
 * ARGB rows over a background colour, rewrite packed bit fields in place and OR shifted bytes into
 * integer blocks, a PSD layer-group loader that renders child layers through a partial-load
 * session, and a pyramid of linked nodes that emits threshold codes bit by bit. Most of these
 * types stand alone and only reach each other through base classes or interfaces defined
 * elsewhere. The stateful ones need a set order of calls. BitStreamPacker's bit position must be
 * reset by OnRowStart before each row. MipPyramid nodes must be built by Create or Resize before
 * PropagateValue and EncodeTree walk them.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// Each Transfer method reads the shared volatile source, converts it to the target type, writes it
/// through the ref argument and writes it back to the volatile sink. The clear helpers wrap
/// Array.Clear.
/// </summary>
internal static class VolatileTransfer
{
    private static volatile int source;

    private static volatile int sink;

    public static void TransferByte(ref byte a)
    {
        // The byte cast keeps only the low 8 bits, so a source of 300 gives 44 both in a and in
        // sink.
        a = (byte)source;
        sink = a;
    }

    public static void TransferInt(ref int a)
    {
        a = source;
        sink = (int)a;
    }

    public static void TransferLong(ref long a)
    {
        // The long receives source widened, and sink gets it cast back to int, so sink ends up
        // equal to source.
        a = source;
        sink = (int)a;
    }

    public static void TransferChar(ref char a)
    {
        a = (char)source;
        sink = a;
    }

    public static void ClearRange(Array a, int b, int c)
    {
        Array.Clear(a, b, c);
    }

    public static void ClearAll(Array a)
    {
        // Clears as many elements as the first dimension's length, counted from flat index 0; for
        // a one-dimensional array that is the whole array.
        ClearRange(a, 0, a.GetLength(0));
    }
}

/// <summary>
/// Pairs an index with a byte tag, but equality, hashing and ToString use only the index, so keys
/// with the same index and different tags compare equal and land in the same hash bucket.
/// </summary>
internal struct SlotKey
{
    private int index;

    private readonly byte tag;

    public SlotKey(int a, byte b)
    {
        SetIndex(a);
        tag = b;
    }

    public readonly int GetIndex()
    {
        return index;
    }

    public void SetIndex(int a)
    {
        index = (int)a;
    }

    public readonly byte GetTag()
    {
        return tag;
    }

    public override bool Equals(object a)
    {
        if (a is SlotKey)
        {
            SlotKey b = (SlotKey)a;
            return this.IsEqualTo(b);
        }
        else
        {
            return false;
        }
    }

    public bool IsEqualTo(SlotKey a)
    {
        return a.GetIndex() == this.GetIndex();
    }

    public static bool operator ==(SlotKey a, SlotKey b)
    {
        return a.IsEqualTo(b);
    }

    public static bool operator !=(SlotKey a, SlotKey b)
    {
        return !(a == b);
    }

    public override int GetHashCode()
    {
        return this.GetIndex().GetHashCode();
    }

    public override string ToString()
    {
        return this.GetIndex().ToString();
    }
}

internal sealed class FloatValue2 : ValueBase
{
    private float value;

    public float GetValue()
    {
        return value;
    }

    public void SetValue(float a)
    {
        value = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetBoxedValue()
    {
        return GetValue();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetBoxedValue(object a)
    {
        // Convert.ToSingle throws for values that cannot be converted, and parses strings with the
        // current culture.
        SetValue(Convert.ToSingle(a));
    }

    /// <summary>
    /// The clone gets its own value and the same key, so setting the clone's value leaves this
    /// instance unchanged.
    /// </summary>
    public override ValueBase Clone()
    {
        FloatValue2 a = new FloatValue2();
        a.SetValue(value);
        a.SetKey(GetKey());
        return a;
    }

    /// <summary>
    /// The key is copied before the type switch, so when an unsupported type code throws, this
    /// instance already carries the source's key but keeps its old value.
    /// </summary>
    public override ValueBase CopyFrom(ValueBase a)
    {
        this.SetKey(a.GetKey());
        switch (a.GetValueType())
        {
            case 12:
                {
                    this.SetValue(((Int32Value)a).GetValue());
                    break;
                }

            case 1:
                {
                    this.SetValue(((ByteValue)a).GetValue());
                    break;
                }

            case 13:
                {
                    this.SetValue(((Int16Value)a).GetValue());
                    break;
                }

            case 17:
                {
                    this.SetValue(((UInt16Value)a).GetValue());
                    break;
                }

            case 16:
                {
                    this.SetValue(((SByteValue)a).GetValue());
                    break;
                }

            case 3:
                {
                    // The double, decimal, Fixed32 and Rational cases narrow with explicit casts
                    // and may round; for example the double 0.1 becomes the nearest float.
                    this.SetValue((float)((DoubleValue)a).GetValue());
                    break;
                }

            case 14:
                {
                    this.SetValue((float)((DecimalValue)a).GetValue());
                    break;
                }

            case 8:
                {
                    this.SetValue((float)((Fixed32Value)a).GetValue());
                    break;
                }

            case 19:
                {
                    // String sources are parsed by Convert.ToSingle with the current culture and
                    // throw a FormatException when the text is not a number.
                    this.SetValue(Convert.ToSingle(((StringValue)a).GetValue()));
                    break;
                }

            case 7:
                {
                    this.SetValue((float)((RationalValue)a).GetValue());
                    break;
                }

            case 22:
                {
                    this.SetValue(((FloatValue2)a).GetValue());
                    break;
                }

            case 26:
                {
                    this.SetValue(((CharValue)a).GetValue());
                    break;
                }

            // These listed codes share the default branch, so they throw exactly like any code not
            // handled above.
            case 2:
            case 4:
            case 5:
            case 6:
            case 9:
            case 10:
            case 11:
            case 15:
            case 18:
            default:
                {
                    throw new ArgumentOutOfRangeException();
                }
        }

        return this;
    }
}

/// <summary>
/// Blends partially transparent pixels in a row buffer over a fixed background colour, in place,
/// then hands the same buffer to the wrapped loader.
/// </summary>
internal class BackgroundBlendLoader : IPartialArgb32PixelLoader, INormalizer
{
    protected readonly int argb;

    protected readonly int alpha;

    protected readonly int blue;

    protected readonly int green;

    protected readonly int red;

    private readonly IPartialArgb32PixelLoader innerLoader;

    /// <summary>
    /// Splits the packed colour into bytes, for example 0x80FF8040 gives alpha 0x80, red 0xFF,
    /// green 0x80 and blue 0x40.
    /// </summary>
    public BackgroundBlendLoader(int a, IPartialArgb32PixelLoader b)
    {
        argb = (int)a;
        alpha = (byte)(a >> 24);
        red = (byte)(a >> 16);
        green = (byte)(a >> 8);
        blue = (byte)a;
        innerLoader = b;
    }

    public IPartialArgb32PixelLoader GetInnerLoader()
    {
        return innerLoader;
    }

    public void Process(Rectangle a, int[] b, Point c, Point g)
    {
        // No blending happens when the colour is 0 or its alpha byte is 0. Otherwise the
        // background alpha only switches blending on; it is never used as a weight.
        if (argb != 0 && alpha != 0)
        {
            {
                int i = 0;
                for (; i < b.Length; i++)
                {
                    int bgraSource = b[i];
                    // Channels are matched by bit position: bits 16–23 of the pixel are mixed with
                    // bits 16–23 of the background (the red field), whatever the local names say.
                    byte alphaSrc = (byte)(bgraSource >> 24);
                    if (alphaSrc != 255)
                    {
                        int blueSrc = (byte)(bgraSource >> 16);
                        int greenSrc = (byte)(bgraSource >> 8);
                        int redSrc = (byte)bgraSource;
                        // A fully transparent pixel takes the background bytes unchanged.
                        if (alphaSrc == 0)
                        {
                            blueSrc = (int)red;
                            greenSrc = (int)green;
                            redSrc = (int)blue;
                        }
                        else
                        {
                            // Integer blend: a source byte of 200 at alpha 128 over a background
                            // byte of 100 gives 200*128/255 = 100 plus 100*127/255 = 49, so 149.
                            blueSrc = (byte)(blueSrc * alphaSrc / 255 + red * (255 - alphaSrc) / 255);
                            greenSrc = (byte)(greenSrc * alphaSrc / 255 + green * (255 - alphaSrc) / 255);
                            redSrc = (byte)(redSrc * alphaSrc / 255 + blue * (255 - alphaSrc) / 255);
                        }

                        // The result is forced fully opaque. Pixels that already had alpha 255
                        // skip this block and stay untouched.
                        b[i] = (int)(-16777216 | (blueSrc << 16) | (greenSrc << 8) | redSrc);
                    }
                }
            }
        }

        // The inner loader is always called, whether or not blending ran, with the same rectangle
        // and points.
        this.GetInnerLoader().Process(a, b, c, g);
    }

    /// <summary>
    /// Returns the inner loader's normalized value when it implements INormalizer, and 0 otherwise.
    /// </summary>
    public long Normalize(long a)
    {
        INormalizer countingWork = default(INormalizer);
        long numParts = 0L;
        countingWork = this.GetInnerLoader() as INormalizer;
        if (countingWork != null)
        {
            numParts += countingWork.Normalize(a);
        }

        return numParts;
    }
}

[TagAttribute]
internal sealed class ScaledLayerHost : ParameterBag
{
    private int depth;

    private ParameterBag host;

    /// <summary>
    /// Creates a fresh SampleSettings host, stores the host's values under a fixed key, sets the
    /// depth to 1 and only then subscribes OnSourceChanged, so setup changes happen before the
    /// handler is attached.
    /// </summary>
    public ScaledLayerHost(Rectangle a)
    {
        this.SetHost(new SampleSettings());
        this.SetValue(StringDecoder.DecodeString(312901458), this.GetHost().GetValues());
        // An empty rectangle leaves the bounding box unset. Otherwise the box starts at 0,0 and
        // uses only the rectangle's width and height, not its position.
        if (!a.IsEmpty)
        {
            this.SetBoundingBox(new List<double>() { 0, 0, a.Width, a.Height });
        }

        this.SetDepth(1);
        this.AttachHostHandler();
    }

    public int GetDepth()
    {
        return depth;
    }

    private void SetDepth(int a)
    {
        depth = a;
    }

    public ParameterBag GetHost()
    {
        return host;
    }

    private void SetHost(ParameterBag a)
    {
        host = a;
    }

    private void AttachHostHandler()
    {
        this.GetHost().AddHandler(new EventHandler(this.OnSourceChanged));
    }
}

internal sealed class PaletteConverterFactory : PaletteImageBase
{
    /// <summary>
    /// The palette argument is ignored, and each call returns a new writer.
    /// </summary>
    protected override IBlockDecoder CreateDecoder(IColorPalette a)
    {
        return new PsdCmykChannelWriter();
    }
}

/// <summary>
/// Holds three two-element short arrays. The setters store the caller's array reference rather than
/// a copy.
/// </summary>
internal sealed class TripleBuffer
{
    private short[] firstBuffer;

    private short[] secondBuffer;

    private short[] thirdBuffer;

    public TripleBuffer()
    {
        short[] mask_red = new short[2];
        this.SetFirstBuffer(mask_red);
        short[] mask_green = new short[2];
        this.SetSecondBuffer(mask_green);
        short[] mask_blue = new short[2];
        this.SetThirdBuffer(mask_blue);
        return;
    }

    public short[] GetFirstBuffer()
    {
        return firstBuffer;
    }

    public void SetFirstBuffer(short[] a)
    {
        firstBuffer = (short[])a;
    }

    public short[] GetSecondBuffer()
    {
        return secondBuffer;
    }

    public void SetSecondBuffer(short[] a)
    {
        secondBuffer = (short[])a;
    }

    public short[] GetThirdBuffer()
    {
        return thirdBuffer;
    }

    public void SetThirdBuffer(short[] a)
    {
        thirdBuffer = (short[])a;
    }
}

/// <summary>
/// Walks packed pixel bytes field by field using the widths in bitCounts and writes each field back
/// at the same bit position as its complement within the field width.
/// </summary>
internal sealed class BitStreamPacker : PackedPixelDecoder
{
    private readonly ushort[] bitCounts;

    private int bitsBuffered;

    private int accumulator;

    private int bitOffset;

    /// <summary>
    /// The base receives the total of all field widths, for example 16 for widths {5, 6, 5}.
    /// </summary>
    public BitStreamPacker(ushort[] a, int b, int c, Rectangle d) : base(SumBits(a), b, c, d)
    {
        bitCounts = (ushort[])a;
    }

    private static int SumBits(ushort[] a)
    {
        int result = 0;
        for (int i = 0; i < a.Length; i++)
        {
            result += (int)a[i];
        }

        return result;
    }

    /// <summary>
    /// Runs one PackSample per pixel. The byte index c advances through the ref argument, and a
    /// grows by the pixel count e.
    /// </summary>
    protected override void CopyPixels(ref int a, byte[] b, int c, int d, int e)
    {
        for (int i = 0; i < e; i++)
        {
            this.PackSample(b, ref c, bitOffset, 1);
        }

        a += (int)e;
    }

    /// <summary>
    /// Each row starts on a byte boundary with an empty accumulator, so bit state never leaks from
    /// one row into the next.
    /// </summary>
    protected override void OnRowStart()
    {
        bitsBuffered = 0;
        accumulator = 0;
        bitOffset = 0;
    }

    /// <summary>
    /// Reads field bits most-significant first, starting at bit d of byte c. Once a field is
    /// complete, it rewrites the field at the byte and bit where that field began, which were saved
    /// in num5 and num4.
    /// </summary>
    private void PackSample(byte[] int16Array, ref int c, int d, int e)
    {
        int num0;
        int num2;
        int num3;
        int num4;
        // The total bits to consume is the sample count times the bits per sample, computed in
        // long and then cast back to int.
        int number = (int)((long)e * (long)GetBitsPerSample());
        while (number > 0)
        {
            num3 = 0;
            while (num3 < bitCounts.Length)
            {
                num0 = bitCounts[num3];
                int num5 = c;
                num4 = d;
                int num6;
                int num7;
                while (bitsBuffered < num0)
                {
                    // Takes no more bits than the field still needs and the current byte still
                    // holds; the mask is that many ones shifted up to bit d.
                    int num1 = Math.Min(num0 - bitsBuffered, 8 - d);
                    num2 = 0;
                    for (num6 = 0; num6 < num1; num6++)
                    {
                        num2 = (num2 << 1) | 1;
                    }

                    num2 <<= d;
                    accumulator <<= num1;
                    accumulator |= (int16Array[c] & num2) >> d;
                    num7 = Math.Min(num1, number);
                    bitsBuffered += num7;
                    number -= num7;
                    d += num7;
                    // On crossing a byte boundary the bit offset wraps to 0 and the byte index
                    // moves on.
                    if (d == 8)
                    {
                        d = 0;
                        c += 1;
                    }
                }

                while (bitsBuffered >= num0)
                {
                    int absX = accumulator;
                    // Complement within the field width: a 4-bit field holding 3 is written back
                    // as 15 - 3 = 12.
                    absX = (1 << num0) - 1 - absX;
                    this.WriteBits(int16Array, num5, num4, num0, absX);
                    num3++;
                    bitsBuffered -= num0;
                    num4 += num0;
                    // The write position moves by the field width and carries whole bytes into
                    // num5, so bit 6 plus a width of 5 becomes byte +1, bit 3.
                    if (num4 > 7)
                    {
                        num5 += num4 / 8;
                        num4 %= 8;
                    }

                    if (num3 == bitCounts.Length)
                    {
                        break;
                    }

                    num0 = bitCounts[num3];
                }
            }
        }

        // The final bit offset is kept so the next pixel in the same row continues mid-byte.
        bitOffset = d;
    }

    /// <summary>
    /// Writes the low d bits of e most-significant first, starting at bit c of byte b. For d=5 and
    /// c=6, bits 4–3 of e go to bits 7–6 of byte b, and bits 2–0 go to bits 2–0 of byte b+1.
    /// </summary>
    private void WriteBits(byte[] int16Array, int b, int c, int d, int e)
    {
        int remainingBits = d;
        while (remainingBits > 0)
        {
            int numBitsToCopy = Math.Min(remainingBits, 8 - c);
            int mask = ((1 << (int)numBitsToCopy) - 1) << c;
            int val = (byte)(e >> (int)remainingBits - (int)numBitsToCopy & ((1 << (int)numBitsToCopy) - 1));
            val <<= c;
            // Clearing the target bits before the OR preserves every bit outside the mask.
            int16Array[b] &= (byte)(mask ^ 0xff);
            int16Array[b] |= (byte)(val & mask);
            remainingBits -= numBitsToCopy;
            c = 0;
            b++;
        }
    }
}

[TagAttribute]
internal sealed class LookupBitDecoder : ArgbToRgb24Converter, IIntBlockWriter
{
    public void WriteIntBlock(int a, int[] b, int c, int d, byte[] e, int f, int g)
    {
        // A shift index outside the table leaves the output untouched.
        if (a >= 0 && a < ArgbToRgb24Converter.argbBuffer.Length)
        {
            int j = ArgbToRgb24Converter.argbBuffer[a];
            for (int i = 0; i < d; ++i)
            {
                int int16 = e[f++];
                // Each source byte is shifted and ORed in, so existing bits survive. With a shift
                // of 8, the byte 0x12 adds 0x1200 to b[c].
                b[c] |= int16 << j;
                ++c;
            }
        }
    }
}

internal sealed class ItemsHolder
{
    private CodecState2[] items;

    public CodecState2[] GetItems()
    {
        return items;
    }

    public void SetItems(CodecState2[] a)
    {
        items = (CodecState2[])a;
    }
}

/// <summary>
/// Only the layer group and raw-data settings are serialized, because members are opted in.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class PsdLayerPixelLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    [JsonProperty]
    private PsdLayerGroup layerGroup;

    [JsonProperty]
    private RawDataSettings rawDataSettings = new RawDataSettings();

    /// <summary>
    /// Used by JSON deserialization, which fills layerGroup; until then layerGroup is null.
    /// </summary>
    [JsonConstructor]
    private protected PsdLayerPixelLoader()
    {
    }

    public PsdLayerPixelLoader(PsdLayerGroup a)
    {
        this.layerGroup = a;
    }

    public bool IsRawDataAvailable
    {
        get
        {
            // Raw data is reported only when a header exists and its colour mode is CMYK.
            if (this.layerGroup.GetHeader() != null)
            {
                return this.layerGroup.GetHeader().GetColorMode() == global::SelneNo.FileFormats.Psd.ColorModes.Cmyk;
            }
            else
            {
                return false;
            }
        }
    }

    public RawDataSettings RawDataSettings
    {
        get
        {
            return rawDataSettings;
        }
    }

    public void LoadPartialArgb32Pixels(Rectangle a, IPartialArgb32PixelLoader b)
    {
        // Shifts the requested area into the layer group's coordinates before rendering.
        a.Location = GetShiftedLocation(a.Location);
        PsdImage psdinternal = (PsdImage)this.layerGroup.Container;
        // Locking on the container's sync root serializes ARGB loads against the same PSD image.
        lock (psdinternal.GetSyncRoot())
        {
            PsdLayer[] layers = this.layerGroup.GetChildLayers2();
            try
            {
                IProgressSource2 progressSource = psdinternal;
                IProgressSource progressEventHandlerInfo = ProgressHandlerWrapper.CreateFromHandler(layers.Length, progressSource.ProgressEventHandler);
                using (LayerRenderer.PartialLoadSession processor = new LayerRenderer.PartialLoadSession(layers, a, this.layerGroup.GetHeader(), b, progressEventHandlerInfo))
                {
                    // The operation must be dispatched on the session before TileProcessor.Process
                    // drives it over the rectangle.
                    processor.DispatchOperation(this.layerGroup.GetRenderOptions(), this.layerGroup.Usage);
                    TileProcessor.Process(a, (IRegionInvalidator)processor, (IProgressSource2)null);
                    return;
                }
            }
            finally
            {
                // Runs even when rendering throws. It disposes every text layer's cache and drops
                // the reference, so no later load reuses a disposed cache.
                int i = 0;
                while (i < layers.Length)
                {
                    PsdLayer layer = layers[i];
                    TextLayer packetReadableLayer = layer as TextLayer;
                    if (packetReadableLayer != null && packetReadableLayer.LayerCache != null)
                    {
                        packetReadableLayer.LayerCache.Dispose();
                        packetReadableLayer.LayerCache = null;
                    }

                    i++;
                }
            }
        }
    }

    /// <summary>
    /// Unlike the ARGB path, this path takes no lock and does no text-cache clean-up. It also
    /// stores the passed settings, so RawDataSettings reports whatever the last call used. Both
    /// colour profiles go to the session.
    /// </summary>
    public void LoadRawData(Rectangle a, RawDataSettings b, IPartialRawDataLoader c)
    {
        a.Location = GetShiftedLocation(a.Location);
        PsdImage psdinternal = (PsdImage)this.layerGroup.Container;
        this.rawDataSettings = b;
        IProgressSource loadRawDataProgressHandler = ProgressHandlerWrapper.CreateFromHandler(this.layerGroup.GetChildLayers2().Length, ((IProgressSource2)psdinternal).ProgressEventHandler);
        using (LayerRenderer.PartialLoadSession processor = new LayerRenderer.PartialLoadSession(this.layerGroup.GetChildLayers2(), a, this.layerGroup.GetHeader(), c, b, psdinternal.GetCmykColorProfile(), psdinternal.GetRgbColorProfile(), loadRawDataProgressHandler))
        {
            processor.DispatchOperation(this.layerGroup.GetRenderOptions(), this.layerGroup.Usage);
            TileProcessor.Process(a, (IRegionInvalidator)processor, (IProgressSource2)null);
        }
    }

    /// <summary>
    /// Negative union-bounds origins count as 0, so bounds at (-10, 20) shift the point (5, 5) to
    /// (5, 25).
    /// </summary>
    private Point GetShiftedLocation(Point a)
    {
        Rectangle layerBounds = this.layerGroup.GetUnionBounds();
        int xOffset = layerBounds.X < 0 ? 0 : layerBounds.X;
        int yOffset = layerBounds.Y < 0 ? 0 : layerBounds.Y;
        return new Point(a.X + xOffset, a.Y + yOffset);
    }
}

/// <summary>
/// A pyramid of node levels, each level half the size of the one below, rounded up. Every node
/// links to its parent one level up, and the chain ends at a single root node.
/// </summary>
internal sealed class MipPyramid
{
    private uint width;

    private uint height;

    private uint nodeCount;

    private LinkedNode2[] nodes;

    private uint memorySize;

    /// <summary>
    /// Puts every node back to offset 999, size 0 and unmarked. A null pyramid is ignored.
    /// </summary>
    public static void ResetNodes(MipPyramid a)
    {
        if (a == null)
        {
            return;
        }

        int i = 0;
        for (; i < a.nodeCount; i++)
        {
            a.nodes[i].SetOffset(999);
            a.nodes[i].SetSize((int)0);
            a.nodes[i].SetMarked((bool)false);
        }
    }

    /// <summary>
    /// Lowers the offset to c along the chain from leaf b toward the root. It stops at the first
    /// node whose offset is already c or less, since every ancestor above it is no higher.
    /// </summary>
    public static void PropagateValue(MipPyramid a, int b, int c)
    {
        for (LinkedNode2 etp = a.nodes[b]; etp != null && etp.GetOffset() > c; etp = etp.GetNextNode())
        {
            etp.SetOffset(c);
        }
    }

    /// <summary>
    /// Visits the chain from the root down to the given leaf. Each node's size starts at least at
    /// its parent's. Zeros are written while the size stays below the node's offset and below
    /// cur_y; a single 1 is written the first time the offset is reached. For one node with offset
    /// 2 and cur_y 3 the output is 0, 0, 1 and the size becomes 2.
    /// </summary>
    public static void EncodeTree(BitWriter3 a, MipPyramid map, int row, int cur_y)
    {
        global::System.Collections.Generic.Stack<LinkedNode2> stack = new global::System.Collections.Generic.Stack<LinkedNode2>();
        int maxrun = 0;
        LinkedNode2 p;
        // Pushes every node except the root, so popping later yields them from just below the root
        // down to the leaf.
        for (p = map.nodes[row]; p.GetNextNode() != null; p = p.GetNextNode())
        {
            stack.Push(p);
        }

        while (true)
        {
            // A node's size never drops below the running maximum inherited from its ancestors.
            if (maxrun <= p.GetSize())
            {
                maxrun = p.GetSize();
            }
            else
            {
                p.SetSize((int)maxrun);
            }

            while (maxrun < cur_y)
            {
                if (maxrun >= p.GetOffset())
                {
                    if (!p.IsMarked())
                    {
                        BitWriter3.WriteBits(a, 1, 1);
                        p.SetMarked((bool)true);
                    }

                    // Once marked, the node emits no further 1, so repeated calls only extend its
                    // run of zeros.
                    break;
                }

                BitWriter3.WriteBits(a, 0, 1);
                maxrun++;
            }

            p.SetSize((int)maxrun);
            if (stack.Count == 0)
            {
                break;
            }

            p = stack.Pop();
        }
    }

    /// <summary>
    /// Level sizes for a 5x3 grid are 15, 3x2=6, 2x1=2 and 1x1=1, so nodeCount is 24 and size is 4.
    /// A zero width or height gives nodeCount 0.
    /// </summary>
    public static MipPyramid Create(uint a, uint b)
    {
        MipPyramid newmap = new MipPyramid();
        newmap.height = b;
        newmap.width = a;
        int size = 0;
        int[] widths = new int[32];
        int[] heights = new int[32];
        widths[0] = (int)a;
        heights[0] = (int)b;
        newmap.nodeCount = 0;
        uint currsize;
        do
        {
            currsize = (uint)(widths[size] * heights[size]);
            widths[size + 1] = (widths[size] + 1) / 2;
            heights[size + 1] = (heights[size] + 1) / 2;
            newmap.nodeCount += currsize;
            size++;
        }
        while (currsize > 1);
        newmap.nodes = new LinkedNode2[newmap.nodeCount];
        for (uint i = 0; i < newmap.nodeCount; i++)
        {
            newmap.nodes[i] = new LinkedNode2();
        }

        // The memory estimate counts 24 bytes per node.
        newmap.memorySize = newmap.nodeCount * 24;
        if (newmap.nodeCount > 0)
        {
            int nodeIndex = 0;
            int parentIndex = (int)(newmap.height * newmap.width);
            int rowStart = parentIndex;
            for (int layer = 0; layer < size - 1; layer++)
            {
                for (int num = 0; num < heights[layer]; num++)
                {
                    int count = widths[layer];
                    // Two neighbouring columns share one parent. An odd last column gets a parent
                    // to itself.
                    while (--count >= 0)
                    {
                        newmap.nodes[nodeIndex].SetNextNode(newmap.nodes[parentIndex]);
                        nodeIndex++;
                        if (--count >= 0)
                        {
                            newmap.nodes[nodeIndex].SetNextNode(newmap.nodes[parentIndex]);
                            nodeIndex++;
                        }

                        parentIndex++;
                    }

                    // After an even row that is not the last, the parent pointer rewinds, so the
                    // next row pairs with the same parent row. After an odd row or the last row it
                    // moves on.
                    if ((num & 1) > 0 || num == heights[layer] - 1)
                    {
                        rowStart = parentIndex;
                    }
                    else
                    {
                        parentIndex = rowStart;
                        rowStart += widths[layer];
                    }
                }
            }

            // The last node filled is the root, which has no parent.
            newmap.nodes[nodeIndex].SetNextNode(null);
        }

        ResetNodes(newmap);
        return newmap;
    }

    /// <summary>
    /// Relinks the nodes for new dimensions with the same level rules as Create. If the dimensions
    /// are unchanged, it only resets node values.
    /// </summary>
    public static MipPyramid Resize(MipPyramid a, uint b, uint c)
    {
        int[] widths = new int[32];
        int[] heights = new int[32];
        int size;
        int y;
        int safeCol;
        int rowStart;
        if (a.width != b || a.height != c)
        {
            a.width = b;
            a.height = c;
            size = 0;
            widths[0] = (int)b;
            heights[0] = (int)c;
            a.nodeCount = 0;
            uint currsize;
            do
            {
                currsize = (uint)(widths[size] * heights[size]);
                widths[size + 1] = (widths[size] + 1) / 2;
                heights[size + 1] = (heights[size] + 1) / 2;
                a.nodeCount += currsize;
                size++;
            }
            while (currsize > 1);
            // An existing array that is large enough is reused, and then memorySize keeps its old
            // value.
            if (a.nodes.Length < a.nodeCount)
            {
                a.nodes = new LinkedNode2[a.nodeCount];
                for (uint i = 0; i < a.nodeCount; i++)
                {
                    a.nodes[i] = new LinkedNode2();
                }

                a.memorySize = a.nodeCount * 24;
            }

            y = 0;
            safeCol = (int)(a.height * a.width);
            rowStart = safeCol;
            int layer = 0;
            while (layer < size - 1)
            {
                int col = 0;
                while (col < heights[layer])
                {
                    int num = widths[layer];
                    while (--num >= 0)
                    {
                        a.nodes[y].SetNextNode(a.nodes[safeCol]);
                        y++;
                        if (--num >= 0)
                        {
                            a.nodes[y].SetNextNode(a.nodes[safeCol]);
                            y++;
                        }

                        safeCol++;
                    }

                    if ((col & 1) > 0 || col == heights[layer] - 1)
                    {
                        rowStart = safeCol;
                    }
                    else
                    {
                        safeCol = rowStart;
                        rowStart += widths[layer];
                    }

                    col++;
                }

                layer++;
            }

            a.nodes[y].SetNextNode(null);
        }

        ResetNodes(a);
        return a;
    }
}

internal sealed class ContextualException : NamedBase
{
    private readonly string context;

    private readonly object value;

    /// <summary>
    /// An empty context or a null value throws before any field is set.
    /// </summary>
    public ContextualException(string a, string b, object c) : base(a)
    {
        if (string.IsNullOrEmpty(b))
        {
            throw new ArgumentException(StringDecoder.DecodeString(312989415));
        }

        if (c == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312989430));
        }

        context = b;
        value = c;
    }

    public override string ToString()
    {
        // Formats the name, the context and the formatted value through a fixed format string.
        string str = StringDecoder.DecodeString(312989325);
        return string.Format(str, GetName(), context, FormatValue(value));
    }
}

[TagAttribute]
internal sealed class CwwFactory : IHasTransformer
{
    /// <summary>
    /// Each call returns a new CmxObject2.
    /// </summary>
    public StyledElement GetTransformer()
    {
        return new CmxObject2();
    }
}

[TagAttribute]
internal sealed class FmuFactory : IHasTransformer
{
    /// <summary>
    /// Each call returns a new SplineWriter.
    /// </summary>
    public StyledElement GetTransformer()
    {
        return new SplineWriter();
    }
}
