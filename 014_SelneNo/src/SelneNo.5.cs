/*
 * Helpers for an image and graphics pipeline. A piecewise curve splits its domain among
 * sub-functions and joins their samples. Serializable blocks are written as length, payload and
 * checksum, with a big-endian byte converter alongside. TGA pixel and color-map bytes are turned
 * into Color values or packed ARGB ints through a shared factory. Brush descriptors are written as
 * nested named records. The types share no state; each works on the objects passed to it.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Tga;

/// <summary>
/// Samples a piecewise function. The domain is split at partBounds, each part samples its own
/// sub-interval, and the positions and values of all parts are joined into tempBuffer and crbu.
/// </summary>
internal sealed class CompositeCurve : FloatBufferProcessor {
    private readonly FloatBufferProcessor[] parts;
    private readonly float[] partBounds;
    /// <summary>
    /// Holds two numbers per part, at 2i and 2i+1. Process copies a part's samples only when its
    /// pair is (0,1) or (1,0).
    /// </summary>
    private readonly float[] partEncode;
    internal CompositeCurve(float[] domain, float[] range, FloatBufferProcessor[] functions, float[] bounds, float[] encode)
        : base(domain, range) {
        parts = functions;
        partBounds = bounds;
        partEncode = encode;
    }
    public override void Process(int count, float[] range) {
        throw new System.NotImplementedException();
    }
    public override void Process(int count) {
        // Results are cached. Once tempBuffer and crbu are both set, later calls return at once,
        // even if count differs.
        if (tempBuffer != null && crbu != null) {
            return;
        }
        FloatBufferProcessor[] functions = parts;
        // With a single part, neither bounds nor encode pairs are read, and its samples are copied
        // unchanged.
        if (functions.Length == 1) {
            FloatBufferProcessor y = functions[0];
            y.Process(count);
            tempBuffer = y.crbv(false).ToArray();
            crbu = y.GetValues().ToArray();
            return;
        }
        float[] array = partBounds;
        // n parts need exactly n-1 inner bounds, for example bounds {0.3, 0.7} for three parts.
        // Null or any other length throws.
        if (array == null || array.Length != functions.Length - 1) {
            throw new System.ArgumentException(StringDecoder.DecodeString(312942605));
        }
        List<float> list = new List<float>();
        List<float> list2 = new List<float>();
        // Example with inputBuffer {0,1} and bounds {0.5}: part 0 is sampled on [0,0.5] and part 1
        // on [0.5,1]. The shared bound can appear as both the last position of one part and the
        // first of the next, and both are kept.
        for (int i = 0; i < functions.Length; i++) {
            float num = partEncode[i * 2];
            float num2 = partEncode[i * 2 + 1];
            float num3 = ((i == 0) ? inputBuffer[0] : array[i - 1]);
            float x = ((i == array.Length) ? inputBuffer[1] : array[i]);
            FloatBufferProcessor function = functions[i];
            // The sub-interval is passed as the range. Positions then come from crbv(false) and
            // values from GetValues, with count values per position: value j of position s sits at
            // s*count+j.
            function.Process(count, new float[2] { num3, x });
            List<float> list3 = function.crbv(false);
            List<float> list4 = function.GetValues();
            int num5 = 0;
            // Encode pair (0,1) appends the positions and their value groups in their own order.
            if (num == 0f && num2 == 1f) {
                for (; num5 < list3.Count; num5++) {
                    float item = list3[num5];
                    list.Add(item);
                    for (int j = 0; j < count; j++) {
                        list2.Add(list4[num5 * count + j]);
                    }
                }
            }
            else if (num == 1f && num2 == 0f) {
                // Encode pair (1,0) appends the positions in order but the value groups from last
                // to first, so with three positions the first group appended belongs to position
                // 2. Any other pair appends nothing for this part.
                for (; num5 < list3.Count; num5++) {
                    float item2 = list3[num5];
                    list.Add(item2);
                }
                // num5 equals list3.Count here, so num6 starts at the last position.
                int num6 = num5 - 1;
                while (num6 > -1) {
                    for (int k = 0; k < count; k++) {
                        list2.Add(list4[num6 * count + k]);
                    }
                    num6--;
                }
            }
            // The test is on the part's upper end, not on the sample. When that end is exactly 1,
            // the last collected position is rounded to a whole number, so 0.9999999 becomes 1.
            if (x == 1f) {
                int index = list.Count - 1;
                list[index] = (float)System.Math.Round(list[index]);
            }
        }
        // Filling both caches makes later calls return early.
        tempBuffer = list.ToArray();
        crbu = list2.ToArray();
    }
}

/// <summary>
/// Writes a subclass payload in three parts: a length, the payload bytes, then a CRC of the
/// payload.
/// </summary>
internal abstract class SerializableBlock : ICloneable {
    protected abstract byte[] GetPayload();
    public object Clone() {
        // MemberwiseClone is shallow, so array fields are shared between the clone and the
        // original.
        return MemberwiseClone();
    }
    public void WriteTo(PngStream stream) {
        byte[] array = GetPayload();
        int num = Crc32Calculator.ComputeCrc32(array, array.Length);
        // The length excludes the first 4 payload bytes (the tag in PrefixedBlock), but the CRC
        // covers them. A 10-byte payload is written with length 6.
        long num2 = array.Length - 4;
        stream.WriteUInt32((uint)num2);
        stream.Write(array, 0, array.Length);
        stream.WriteUInt32((uint)num);
    }
}

/// <summary>
/// Converts between big-endian bytes and host integers, reversing on little-endian hosts so the
/// result is the same on either kind of host.
/// </summary>
internal static class EndianBitConverter {
    /// <summary>
    /// Copies the 4 bytes first, so the source array is never reversed in place. Bytes 00 00 01 02
    /// give 258, and fewer than 4 bytes after off makes Array.Copy throw.
    /// </summary>
    internal static int ReadInt32BigEndian(byte[] b, int off) {
        byte[] array = new byte[4];
        System.Array.Copy(b, off, array, 0, 4);
        if (System.BitConverter.IsLittleEndian) {
            System.Array.Reverse(array);
        }
        return System.BitConverter.ToInt32(array, 0);
    }
    internal static short ReadInt16BigEndian(byte[] b, int off) {
        byte[] array = new byte[2];
        System.Array.Copy(b, off, array, 0, 2);
        if (System.BitConverter.IsLittleEndian) {
            System.Array.Reverse(array);
        }
        return System.BitConverter.ToInt16(array, 0);
    }
    /// <summary>
    /// 258 becomes the bytes 00 00 01 02.
    /// </summary>
    internal static byte[] GetBigEndianBytes(int x) {
        byte[] bytes = System.BitConverter.GetBytes(x);
        if (System.BitConverter.IsLittleEndian) {
            System.Array.Reverse(bytes);
        }
        return bytes;
    }
    /// <summary>
    /// Same approach with 2 bytes: -2 becomes FF FE.
    /// </summary>
    internal static byte[] GetBigEndianBytes(short x) {
        byte[] bytes = System.BitConverter.GetBytes(x);
        if (System.BitConverter.IsLittleEndian) {
            System.Array.Reverse(bytes);
        }
        return bytes;
    }
}

/// <summary>
/// Converts TGA color-map and pixel bytes into pixel values through a generic factory, so the same
/// loops can yield Color values or packed ARGB ints.
/// </summary>
internal sealed class TgaPixelReader {
    /// <summary>
    /// The three shapes are separate ARGB components, opaque RGB, and one packed 32-bit value.
    /// </summary>
    private interface IPixelFactory<out T> {
        T CreatePixel(int p0, int p1, int p2, int p3, bool p4);
        T CreatePixel(int p0, int p1, int p2);
        T CreatePixel(int p0, bool p1);
    }

    private sealed class ColorPixelFactory : IPixelFactory<Color> {
        public Color CreatePixel(int alpha, int red, int green, int blue, bool topOrigin = false) {
            return Color.FromArgb(alpha, red, green, blue);
        }
        public Color CreatePixel(int red, int green, int blue) {
            return Color.FromArgb(red, green, blue);
        }
        public Color CreatePixel(int argb, bool topOrigin = false) {
            Color color = Color.FromArgb(argb);
            return color;
        }
    }

    /// <summary>
    /// Builds each value through ColorPixelFactory and ToArgb; an already packed value is returned
    /// unchanged.
    /// </summary>
    private sealed class ArgbPixelFactory : IPixelFactory<int> {
        private readonly ColorPixelFactory colorFactory = new ColorPixelFactory();
        public int CreatePixel(int alpha, int red, int green, int blue, bool topOrigin = false) {
            return colorFactory.CreatePixel(alpha, red, green, blue, topOrigin).ToArgb();
        }
        public int CreatePixel(int red, int green, int blue) {
            return colorFactory.CreatePixel(red, green, blue).ToArgb();
        }
        public int CreatePixel(int argb, bool topOrigin = false) {
            return argb;
        }
    }

    /// <summary>
    /// Returns the palette. A non-null buffer is filled in place; otherwise a new array is
    /// allocated.
    /// </summary>
    private static T[] ReadColorMap<T>(TgaImage image, IPixelFactory<T> factory, T[] buffer) {
        int grayLevels = 256;
        T[] array = buffer;
        // For 8-bit grayscale, entry i is (i,i,i) and any color map is ignored. A passed buffer is
        // filled over its whole length.
        if (image.cvoq() == BitsPerPixel2.Bpp8 && image.IsGrayScale) {
            array = ((array != null) ? array : new T[grayLevels]);
            for (int i = 0; i < array.Length; i++) {
                array[i] = factory.CreatePixel(i, i, i);
            }
            return array;
        }
        if (image.HasColorMap) {
            ColorMapType colorMapType = image.cvoo();
            // Only plain or RLE color-mapped types read a map. Other images get the buffer back as
            // passed, which may be null.
            if (colorMapType == ColorMapType.RleColorMapped || colorMapType == ColorMapType.ColorMapped) {
                array = ((array != null) ? array : new T[(int)image.cvos().abpc().brio()]);
                ColorMapDepth depth = image.cvos().abpc().brim();
                switch (depth) {
                    case ColorMapDepth.Bits15:
                    case ColorMapDepth.Bits16: {
                        // Reading colormap (16-bit BGRA format)
                        byte[] mapData = image.cvou().aavj();
                        // Entries copied are the smallest of buffer length, declared count and
                        // whole entries present in the map data. Example: buffer 256, declared
                        // 300, 400 bytes gives 200. Later entries keep their earlier contents.
                        long count = System.Math.Min(System.Math.Min(array.Length, (int)image.cvos().abpc().brio()), mapData.Length / 2);
                        for (int i = 0; i < count; i++) {
                            ushort value = System.BitConverter.ToUInt16(mapData, i * 2);
                            // Bit 15 sets alpha only when HasAlpha; otherwise the entry is opaque.
                            // Red is bits 10-14, green 5-9 and blue 0-4, and each is scaled and
                            // truncated, so 16 becomes 16*8.225806 = 131.6, stored as 131.
                            int alphaBit = ((!image.HasAlpha) ? 1 : ((value & 0x8000) >> 15));
                            int alpha = alphaBit * 255;
                            int red = (int)(((value & 0x7C00) >> 10) * 8.225806f);
                            int green = (int)(((value & 0x3E0) >> 5) * 8.225806f);
                            int blue = (int)((value & 0x1F) * 8.225806f);
                            array[i] = factory.CreatePixel(alpha, red, green, blue, false);
                        }
                        break;
                    }
                    case ColorMapDepth.Bits24: {
                        // Reading colormap (24-bit BGR format)
                        byte[] mapData = image.cvou().aavj();
                        long count = System.Math.Min(System.Math.Min(array.Length, (int)image.cvos().abpc().brio()), mapData.Length / 3);
                        for (int i = 0; i < count; i++) {
                            int offset = i * 3;
                            // Entries are stored in blue, green, red order.
                            int red = mapData[offset + 2];
                            int green = mapData[offset + 1];
                            int blue = mapData[offset];
                            array[i] = factory.CreatePixel(red, green, blue);
                        }
                        break;
                    }
                    case ColorMapDepth.Bits32: {
                        // Reading colormap (32-bit BGRA format)
                        byte[] mapData = image.cvou().aavj();
                        long count = System.Math.Min(System.Math.Min(array.Length, (int)image.cvos().abpc().brio()), mapData.Length / 4);
                        for (int i = 0; i < count; i++) {
                            // ToInt32 reads in host order. On a little-endian host, bytes B,G,R,A
                            // put alpha in the high byte, which matches the packed overload.
                            int argb = System.BitConverter.ToInt32(mapData, i * 4);
                            array[i] = factory.CreatePixel(argb, false);
                        }
                        break;
                    }
                    default: {
                        // Any other depth returns null and drops a passed buffer.
                        array = null;
                        break;
                    }
                }
            }
        }
        return array;
    }

    /// <summary>
    /// Copies a rectangle's bytes row by row. Source rows are taken to be exactly Width pixels long
    /// with no padding.
    /// </summary>
    private static byte[] ReadRawBytes(TgaImage image, Rectangle area, int bytesPerPixel) {
        // A bytesPerPixel below 1 is rejected before anything is allocated.
        if (bytesPerPixel < 1) {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312876281));
        }
        byte[] array = new byte[area.Width * area.Height * bytesPerPixel];
        int left = area.X;
        int index = 0;
        for (int row = 0; row < area.Height; row++) {
            // Example: image width 10 and area X=2, Y=3 give a first row starting at pixel 32,
            // which is byte 32*bytesPerPixel.
            int rowStart = left + image.Width * (row + area.Y);
            int rowEnd = rowStart + area.Width;
            for (int pixel = rowStart; pixel < rowEnd; pixel++) {
                if (bytesPerPixel > 1) {
                    int offset = pixel * bytesPerPixel;
                    for (int k = 0; k < bytesPerPixel; k++) {
                        // The source array from cvou().aavl() is indexed by byte offset. An area
                        // reaching past it throws IndexOutOfRangeException.
                        byte value = image.cvou().aavl()[offset + k];
                        array[index++] = value;
                    }
                }
                else {
                    byte value = image.cvou().aavl()[pixel];
                    array[index++] = value;
                }
            }
        }
        return array;
    }

    /// <summary>
    /// Walks rows the same way as ReadRawBytes and converts each pixel by bit depth. The result is
    /// the area in row-major order, with no row flipping.
    /// </summary>
    private static T[] ReadPixels<T>(TgaImage image, Rectangle area, IPixelFactory<T> factory) {
        T[] array = new T[area.Width * area.Height];
        int left = area.X;
        int index = 0;
        // Depths not listed below leave every element at its default value.
        BitsPerPixel2 bitsPerPixel = image.cvos().abpi().yao();
        switch (bitsPerPixel) {
            case BitsPerPixel2.Bpp8: {
                for (int row = 0; row < area.Height; row++) {
                    int rowStart = left + image.Width * (row + area.Y);
                    int rowEnd = rowStart + area.Width;
                    for (int pixel = rowStart; pixel < rowEnd; pixel++) {
                        // 8-bit pixels are treated as gray here, with no color-map lookup.
                        byte gray = image.cvou().aavl()[pixel];
                        array[index++] = factory.CreatePixel(gray, gray, gray);
                    }
                }
                break;
            }
            case BitsPerPixel2.Bpp16: {
                for (int row = 0; row < area.Height; row++) {
                    int rowStart = left + image.Width * (row + area.Y);
                    int rowEnd = rowStart + area.Width;
                    for (int pixel = rowStart; pixel < rowEnd; pixel++) {
                        int offset = pixel * 2;
                        ushort value = System.BitConverter.ToUInt16(image.cvou().aavl(), offset);
                        int alphaBit = (image.HasAlpha ? ((value & 0x8000) >> 15) : 1);
                        int alpha = alphaBit * 255;
                        int red = (int)(((value & 0x7C00) >> 10) * 8.225806f);
                        int green = (int)(((value & 0x3E0) >> 5) * 8.225806f);
                        int blue = (int)((value & 0x1F) * 8.225806f);
                        bool topOrigin = image.cvok() == ImageOrigin2.TopLeft;
                        array[index++] = factory.CreatePixel(alpha, red, green, blue, topOrigin);
                    }
                }
                break;
            }
            case BitsPerPixel2.Bpp24: {
                for (int row = 0; row < area.Height; row++) {
                    int rowStart = left + image.Width * (row + area.Y);
                    int rowEnd = rowStart + area.Width;
                    for (int pixel = rowStart; pixel < rowEnd; pixel++) {
                        int offset = pixel * 3;
                        int red = image.cvou().aavl()[offset + 2];
                        int green = image.cvou().aavl()[offset + 1];
                        int blue = image.cvou().aavl()[offset];
                        array[index++] = factory.CreatePixel(red, green, blue);
                    }
                }
                break;
            }
            case BitsPerPixel2.Bpp32: {
                for (int row = 0; row < area.Height; row++) {
                    int rowStart = left + image.Width * (row + area.Y);
                    int rowEnd = rowStart + area.Width;
                    for (int pixel = rowStart; pixel < rowEnd; pixel++) {
                        int offset = pixel * 4;
                        // Uses the same packed host-order read as the 32-bit color map.
                        int argb = System.BitConverter.ToInt32(image.cvou().aavl(), offset);
                        bool topOrigin = image.cvok() == ImageOrigin2.TopLeft;
                        array[index++] = factory.CreatePixel(argb, topOrigin);
                    }
                }
                break;
            }
        }
        return array;
    }
}

/// <summary>
/// Keeps a ScaledLayerHost whose values are stored in the bag under a single key.
/// </summary>
[Tag]
internal sealed class ExportOptionsHolder : ParameterBag {
    private ScaledLayerHost settings;
    public ExportOptionsHolder(Dictionary<string, object> a)
        : base(a) {
        // The bag must hold a nested Dictionary<string, object> under that key. A missing key
        // throws KeyNotFoundException and another type throws InvalidCastException.
        SetSettings(new ScaledLayerHost((Dictionary<string, object>)a[StringDecoder.DecodeString(312900646)]));
        // Called after SetSettings because AttachHandler reads the settings.
        AttachHandler();
    }
    public ExportOptionsHolder(Rectangle a = default(Rectangle)) {
        SetSettings(new ScaledLayerHost(a));
        // Stores the settings' values under the same key the dictionary constructor reads, so a
        // bag built here can be passed to that constructor.
        SetValue(StringDecoder.DecodeString(312900646), GetSettings().GetValues());
        AttachHandler();
    }
    public ScaledLayerHost GetSettings() {
        return settings;
    }
    private void SetSettings(ScaledLayerHost a) {
        settings = a;
    }
    private void AttachHandler() {
        ScaledLayerHost obj = GetSettings();
        // Routes events raised by the settings to the inherited OnSourceChanged.
        obj.AddHandler(new EventHandler(OnSourceChanged));
    }
}

/// <summary>
/// Packs the first three bytes of each pixel into an opaque ARGB int.
/// </summary>
internal sealed class Rgb24Decoder : PackedPixelReader {
    private readonly int bytesPerPixel;
    public Rgb24Decoder(int a, int b, int c, Rectangle g)
        : base(a, b, c, g) {
        // a is bits per pixel and sets the stride: 24 gives 3 bytes and 32 gives 4. Extra bytes
        // beyond the first three are skipped.
        bytesPerPixel = a / 8;
    }
    protected override void CopyPixels(object buffer, ref int index, byte[] data, int offset, int line, int count) {
        // buffer must be an int[], or the cast throws. index advances through ref, so the caller
        // continues where this call stopped.
        int[] array = (int[])buffer;
        for (int i = 0; i < count; i++) {
            int num = data[offset] << 16;
            int num2 = data[offset + 1] << 8;
            int num3 = data[offset + 2];
            // -16777216 is 0xFF000000, full alpha. Bytes 0A 14 1E, read as red, green, blue, give
            // 0xFF0A141E.
            int num4 = -16777216 | num | num2 | num3;
            array[index++] = num4;
            offset += bytesPerPixel;
        }
    }
}

/// <summary>
/// Requires a name when constructed.
/// </summary>
internal abstract class NamedBase : ValueFormatter {
    private string name;
    protected NamedBase(string a) {
        // Null and the empty string both throw ArgumentException; whitespace-only names pass.
        if (string.IsNullOrEmpty(a)) {
            throw new System.ArgumentException(StringDecoder.DecodeString(312989137));
        }
        SetName(a);
    }
    protected string GetName() {
        return name;
    }
    private void SetName(string a) {
        name = a;
    }
}

/// <summary>
/// The payload is a fixed 4-byte tag followed by the data.
/// </summary>
internal sealed class PrefixedBlock : SerializableBlock {
    private byte[] data;
    public PrefixedBlock(byte[] a) {
        data = a;
    }
    public byte[] GetData() {
        return data;
    }
    public void SetData(byte[] a) {
        data = a;
    }
    protected override byte[] GetPayload() {
        byte[] array = new byte[4 + data.Length];
        // The tag is written big-endian at offset 0. With WriteTo, the written length equals
        // data.Length, so 12 data bytes give a 16-byte payload with length 12.
        ByteOrderConverter.WriteUInt32BigEndian(1951551059u, array, 0);
        System.Array.Copy(data, 0, array, 4, data.Length);
        return array;
    }
}

/// <summary>
/// Adds an int number to the state held by ReaderException.
/// </summary>
internal class NumberedRecord : ReaderException {
    private int number;
    public NumberedRecord(int a, ICounterState b)
        : base(b) {
        number = a;
    }
    public int GetNumber() {
        return number;
    }
    public void SetNumber(int a) {
        number = a;
    }
    public override string ToString() {
        // Joins the result of ResolveValue and number between decoded text parts. ResolveValue is
        // called again on every ToString.
        int num = ResolveValue();
        return StringDecoder.DecodeString(312692314) + num + StringDecoder.DecodeString(312692378) + number + StringDecoder.DecodeString(312689988);
    }
}

/// <summary>
/// Writes a brush descriptor as nested named records through the package's writer.
/// </summary>
internal sealed class BrushSerializer3 {
    private LazyPackageReader package;
    public BrushSerializer3(LazyPackageReader a) {
        package = a;
    }
    public void WriteBrush(BrushDescriptor a) {
        // Dispatches on the reported brush type. The cast through object throws
        // InvalidCastException if the object is not of the matching class, and unknown types throw
        // NotSupportedException.
        switch (a.GetBrushType()) {
            case FillType.Solid:
                WriteSolid((SolidFill)(object)a);
                break;
            case FillType.Texture:
                WriteTexture((TextureBrushModel)(object)a);
                break;
            case FillType.Hatch:
                WriteHatch((HatchPattern)(object)a);
                break;
            case FillType.LinearGradient:
                WriteLinearGradient((LinearGradientFill)(object)a);
                break;
            case FillType.PathGradient:
                WritePathGradient((PathGradientBrushData)(object)a);
                break;
            default:
                throw new System.NotSupportedException(StringDecoder.DecodeString(312805635));
        }
    }
    /// <summary>
    /// Each writer opens one record and closes it. Every BeginRecord, including those for nested
    /// lists, is matched by an EndRecord so the writer's nesting stays balanced.
    /// </summary>
    private void WriteSolid(SolidFill a) {
        package.GetLazyReader().BeginRecord(StringDecoder.DecodeString(312809265));
        RecordWriter obj = package.GetLazyReader();
        string value = StringDecoder.DecodeString(312890004);
        obj.WriteValue(value, a.GetColor());
        package.GetLazyReader().EndRecord();
    }
    private void WriteTexture(TextureBrushModel a) {
        package.GetLazyReader().BeginRecord(StringDecoder.DecodeString(312809182));
        // The image bytes go to package.qzd().atta, and only the int it returns is written, not
        // the bytes themselves.
        int num = package.qzd().atta(a.GetImageBytes());
        package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808928), num);
        // Null optional fields are left out entirely rather than written as empty.
        if (a.GetTransform() != null) {
            package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312898991), a.GetTransform());
        }
        package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312809128), (Enum)a.GetWrapMode());
        package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312809147), a.GetOpacity());
        package.GetLazyReader().Write(StringDecoder.DecodeString(312809037), a.GetImageAreaOffsets());
        // Each color gets its own child record inside one list record.
        if (a.GetColorMap() != null) {
            package.GetLazyReader().BeginRecord(StringDecoder.DecodeString(312809053));
            foreach (ArgbColor item in a.GetColorMap()) {
                package.GetLazyReader().BeginRecord(StringDecoder.DecodeString(312890004));
                package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808238), item);
                package.GetLazyReader().EndRecord();
            }
            package.GetLazyReader().EndRecord();
        }
        package.GetLazyReader().EndRecord();
    }
    private void WriteHatch(HatchPattern a) {
        package.GetLazyReader().BeginRecord(StringDecoder.DecodeString(312809197));
        RecordWriter obj = package.GetLazyReader();
        string value = StringDecoder.DecodeString(312809068);
        obj.WriteValue(value, a.GetBackgroundColor());
        package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312809078), a.GetForegroundColor());
        package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808960), (Enum)a.GetHatchStyle());
        package.GetLazyReader().EndRecord();
    }
    /// <summary>
    /// Angle, scaling flag, wrap mode and rectangle are always written; colors, transform, aneg and
    /// anee only when present.
    /// </summary>
    private void WriteLinearGradient(LinearGradientFill a) {
        package.GetLazyReader().BeginRecord(StringDecoder.DecodeString(312809210));
        package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808993), a.GetAngle());
        if (a.aneg() != null) {
            package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312809956), a.aneg());
        }
        if (a.anee() != null) {
            package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312809971), a.anee());
        }
        if (a.GetEndColor() != null) {
            package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312809941), a.GetEndColor());
        }
        package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312809013), a.GetIsScaled());
        if (a.GetStartColor() != null) {
            package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312809924), a.GetStartColor());
        }
        if (a.GetTransform() != null) {
            package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312898991), a.GetTransform());
        }
        package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312809128), (Enum)a.GetWrapMode());
        package.GetLazyReader().Write(StringDecoder.DecodeString(312808977), a.GetRectangle());
        // Each stop gets its own record holding its color and position.
        if (a.anec() != null) {
            package.GetLazyReader().BeginRecord(StringDecoder.DecodeString(312809884));
            // The color inside each stop record uses the same key string as the record itself.
            foreach (GradientStop2 item in a.anec()) {
                package.GetLazyReader().BeginRecord(StringDecoder.DecodeString(312890004));
                package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312890004), item.GetColor());
                package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808945), item.GetPosition());
                package.GetLazyReader().EndRecord();
            }
            package.GetLazyReader().EndRecord();
        }
        package.GetLazyReader().EndRecord();
    }
    /// <summary>
    /// Uses the same keys as the linear gradient for aneg, anee, transform, wrap mode and stops.
    /// Center point and focus scales are always written.
    /// </summary>
    private void WritePathGradient(PathGradientBrushData a) {
        package.GetLazyReader().BeginRecord(StringDecoder.DecodeString(312809088));
        if (a.aneg() != null) {
            package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312809956), a.aneg());
        }
        if (a.anee() != null) {
            package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312809971), a.anee());
        }
        if (a.GetTransform() != null) {
            package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312898991), a.GetTransform());
        }
        package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312809128), (Enum)a.GetWrapMode());
        if (a.CenterColor != null) {
            package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312809904), a.CenterColor);
        }
        package.GetLazyReader().Write(StringDecoder.DecodeString(312809890), a.CenterPoint);
        package.GetLazyReader().Write(StringDecoder.DecodeString(312809835), a.FocusScales);
        if (a.anec() != null) {
            package.GetLazyReader().BeginRecord(StringDecoder.DecodeString(312809884));
            foreach (GradientStop2 item in a.anec()) {
                package.GetLazyReader().BeginRecord(StringDecoder.DecodeString(312890004));
                package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312890004), item.GetColor());
                package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808945), item.GetPosition());
                package.GetLazyReader().EndRecord();
            }
            package.GetLazyReader().EndRecord();
        }
        // Surround colors use the same list layout as the texture color map.
        if (a.SurroundColors != null) {
            package.GetLazyReader().BeginRecord(StringDecoder.DecodeString(312809822));
            foreach (ArgbColor item2 in a.SurroundColors) {
                package.GetLazyReader().BeginRecord(StringDecoder.DecodeString(312890004));
                package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808238), item2);
                package.GetLazyReader().EndRecord();
            }
            package.GetLazyReader().EndRecord();
        }
        // Path is cast to SceneNode before Write.
        if (a.Path != null) {
            package.GetLazyReader().Write(StringDecoder.DecodeString(312808486), (SceneNode)a.Path);
        }
        package.GetLazyReader().EndRecord();
    }
}
