/*
 * Turns stored pixels in several colour models into 4-byte blue, green, red, alpha output, and
 * supplies the per-model converters that ConvertPixels picks through GetColorModel and
 * GetConverter. The other types read and write binary records: EMF+ regions with a node count
 * stored as one less than the node total, a layer record that writes big-endian fields and frames
 * and pads to alignment, and a lazily read array of 4- or 8-byte floats. PsdLayerFactory2 builds a
 * text layer. It registers text in the layer data, then builds a resource list whose first entry
 * the layer's text backend uses as image resources, then adds four channels sized to the bounds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal sealed partial class ColorModelConverter
{
    public ColorModelConverter()
    {

    }

    /// <summary>
    /// Ids 1 to 12 map to a model, and 10 and 11 both give YIQ255. Any other id, including 0 and
    /// negatives, gives Invalid. LAB255 and BGR are never returned here and are reachable only by
    /// passing them to GetConverter directly.
    /// </summary>
    public static ColorModels GetColorModel(int modelId)
    {
        switch (modelId)
        {
            case 1:
                return ColorModels.Pantone;
            case 2:
                return ColorModels.CMYK;
            case 3:
                return ColorModels.CMYK255;
            case 4:
                return ColorModels.CMY;
            case 5:
                return ColorModels.RGB;
            case 6:
                return ColorModels.HSB;
            case 7:
                return ColorModels.HLS;
            case 8:
                return ColorModels.BW;
            case 9:
                return ColorModels.Gray;
            case 0xA:
            case 0xB:
                return ColorModels.YIQ255;
            case 0xC:
                return ColorModels.LAB;
        }

        return ColorModels.Invalid;
    }

    /// <summary>
    /// Writes count pixels of four bytes each from destinationIndex on, so destination needs count
    /// * 4 bytes there. For example, count 3 at destinationIndex 0 fills bytes 0 to 11. Channels go
    /// out as blue, green, red, then an alpha of 255.
    /// </summary>
    public unsafe static void ConvertPixels(byte[] source, int sourceIndex, int count, int bitsPerPixel, int modelId, byte* destination, int destinationIndex)
    {
        // Pantone data at 24 bits skips the converter, whose Pantone entry always throws. The
        // three source bytes are copied in their stored order, and alpha is added.
        if (modelId == 1 && bitsPerPixel == 24)
        {
            while (count-- > 0)
            {
                destination[destinationIndex++] = source[sourceIndex++];
                destination[destinationIndex++] = source[sourceIndex++];
                destination[destinationIndex++] = source[sourceIndex++];
                destination[destinationIndex++] = 255;
            }

            return;
        }

        // The depth must be a positive multiple of 8. A value of 4 or 12 throws before anything is
        // written.
        if (bitsPerPixel < 8 || bitsPerPixel % 8 > 0)
        {
            throw new NotSupportedException(StringTable.GetString(1522912802) + bitsPerPixel.ToString());
        }

        // The stride comes only from bitsPerPixel, while each converter reads its own fixed number
        // of bytes. Gray reads 1, RGB, BGR, CMY, YIQ and Lab read 3, and CMYK, CMYK255, HSB and
        // HLS read 4. The two must agree, so CMYK needs 32 bits to step one pixel at a time.
        int bytesPerPixel = bitsPerPixel / 8;
        // An unknown modelId becomes Invalid, which GetConverter rejects with
        // NotSupportedException before the loop starts.
        ColorModelConverter.PixelConverter converter = GetConverter(GetColorModel(modelId));
        while (count-- > 0)
        {
            int red, green, blue;
            // The converter gets sourceIndex by value, so the loop itself must advance it further
            // down.
            converter(source, sourceIndex, out red, out green, out blue);
            // The int results are cast straight to bytes. Converters that already clamp to 0 to
            // 255 pass through unchanged.
            destination[destinationIndex++] = (byte)blue;
            destination[destinationIndex++] = (byte)green;
            destination[destinationIndex++] = (byte)red;
            destination[destinationIndex++] = 255;
            sourceIndex += bytesPerPixel;
        }
    }

    /// <summary>
    /// BW and Gray share one converter. Invalid and any value without a case fall through to the
    /// throw below.
    /// </summary>
    public static ColorModelConverter.PixelConverter GetConverter(ColorModels model)
    {
        switch (model)
        {
            case ColorModels.Pantone:
                {
                    return ConvertPantone;
                }
            case ColorModels.CMYK:
                {
                    return ConvertCmyk;
                }
            case ColorModels.CMYK255:
                {
                    return ConvertCmyk255;
                }
            case ColorModels.CMY:
                {
                    return ConvertCmy;
                }
            case ColorModels.RGB:
                {
                    return ConvertRgb;
                }
            case ColorModels.HSB:
                {
                    return ConvertHsb;
                }
            case ColorModels.HLS:
                {
                    return ConvertHls;
                }
            case ColorModels.BW:
            case ColorModels.Gray:
                {
                    return ConvertGray;
                }
            case ColorModels.YIQ255:
                {
                    return ConvertYiq;
                }
            case ColorModels.LAB:
                {
                    return ConvertLab;
                }
            case ColorModels.LAB255:
                {
                    return ConvertLab255;
                }
            case ColorModels.BGR:
                {
                    return ConvertBgr;
                }
        }

        throw new NotSupportedException(string.Format(StringTable.GetString(1522912989), model));
    }

    /// <summary>
    /// Always throws, so Pantone pixels can only be handled by the 24-bit copy branch in
    /// ConvertPixels.
    /// </summary>
    private static void ConvertPantone(byte[] data, int index, out int red, out int green, out int blue)
    {
        throw new NotSupportedException(StringTable.GetString(1522912937));
    }

    /// <summary>
    /// Each byte is a percentage from 0 to 100. It is complemented, then multiplied by the
    /// complemented black and scaled to 255 with integer division. For example, C=0, M=50, Y=100,
    /// K=0 gives cyan 100, magenta 50, yellow 0 and black 100, so red is 255, green is
    /// 1275000/10000 = 127 and blue is 0.
    /// </summary>
    private static void ConvertCmyk(byte[] data, int index, out int red, out int green, out int blue)
    {
        int cyan, magenta, yellow, black;
        cyan = 100 - data[index++];
        magenta = 100 - data[index++];
        yellow = 100 - data[index++];
        black = 100 - data[index];
        red = cyan * black * 255 / 10000;
        green = magenta * black * 255 / 10000;
        blue = yellow * black * 255 / 10000;
    }

    private static void ConvertCmyk255(byte[] data, int index, out int red, out int green, out int blue)
    {
        // The decoder in cvaf is built and initialised on the first call and then reused by every
        // later call. InitializeConversion must run before cqyp is used.
        if (cvaf == null)
        {
            cvaf = new CmykToRgbDecoder();
            cvaf.InitializeConversion();
        }

        byte[] rgb;
        byte cyan, magenta, yellow, black;
        cyan = data[index++];
        magenta = data[index++];
        yellow = data[index++];
        black = data[index];
        // The four raw bytes, each on a 0 to 255 scale, go to cqyp in C, M, Y, K order. The first
        // three bytes of the result are taken as red, green and blue.
        rgb = cvaf.cqyp(new byte[] { cyan, magenta, yellow, black });
        red = rgb[0];
        green = rgb[1];
        blue = rgb[2];
    }

    /// <summary>
    /// Each stored byte is the complement of its RGB channel. For example, 255, 0, 128 becomes red
    /// 0, green 255, blue 127.
    /// </summary>
    private static void ConvertCmy(byte[] data, int index, out int red, out int green, out int blue)
    {
        red = 255 - data[index++];
        green = 255 - data[index++];
        blue = 255 - data[index];
    }

    private static void ConvertRgb(byte[] data, int index, out int red, out int green, out int blue)
    {
        red = data[index++];
        green = data[index++];
        blue = data[index];
    }

    /// <summary>
    /// Same layout as ConvertRgb, but with blue stored first.
    /// </summary>
    private static void ConvertBgr(byte[] data, int index, out int red, out int green, out int blue)
    {
        blue = data[index++];
        green = data[index++];
        red = data[index];
    }

    /// <summary>
    /// Hue is a 16-bit value in degrees read by BitConverter, which uses machine byte order.
    /// Saturation and brightness follow at offsets 2 and 3.
    /// </summary>
    private static void ConvertHsb(byte[] data, int index, out int red, out int green, out int blue)
    {
        ushort hue = BitConverter.ToUInt16(data, index);
        byte saturation = data[index + 2];
        byte brightness = data[index + 3];
        // Chroma is saturation times brightness, both scaled to 0 to 1, and match is brightness
        // minus chroma. For example, S=255 and B=255 give chroma 1 and match 0, which is a fully
        // saturated colour.
        double chroma = saturation * brightness / 255.0 / 255.0, match = brightness / 255.0 - chroma;
        ChromaToRgb(hue, chroma, match, out red, out green, out blue);
    }

    private static void ConvertHls(byte[] data, int index, out int red, out int green, out int blue)
    {
        ushort hue = BitConverter.ToUInt16(data, index);
        byte lightness = data[index + 2];
        byte saturation = data[index + 3];
        // Chroma is (1 - |2L - 1|) * S with L and S scaled to 0 to 1, and match is L - chroma/2.
        // For example, L=128 and S=255 give chroma about 0.996 and match about 0.004.
        double chroma = (1 - Math.Abs(2 * lightness / 255.0 - 1)) * saturation / 255.0, match = lightness / 255.0 - chroma / 2;
        ChromaToRgb(hue, chroma, match, out red, out green, out blue);
    }

    /// <summary>
    /// Picks a 60-degree sector from the hue. The strongest channel gets chroma, the neighbouring
    /// channel gets second, and all three get match added before scaling by 255. For example, hue
    /// 90 with chroma 1 and match 0 gives second = 1 * (1 - |1.5 - 1|) = 0.5, so red is (int)127.5
    /// = 127, green 255 and blue 0.
    /// </summary>
    private static void ChromaToRgb(ushort hue, double chroma, double match, out int red, out int green, out int blue)
    {
        // The modulo keeps second in step for any hue. Hues of 300 and above, including values
        // past 360, all fall into the last branch.
        double second = chroma * (1 - Math.Abs(hue / 60.0 % 2.0 - 1)), redPart = 0, greenPart = 0, bluePart = 0;
        if (hue < 60)
        {
            redPart = chroma;
            greenPart = second;
        }
        else if (hue < 120)
        {
            greenPart = chroma;
            redPart = second;
        }
        else if (hue < 180)
        {
            greenPart = chroma;
            bluePart = second;
        }
        else if (hue < 240)
        {
            bluePart = chroma;
            greenPart = second;
        }
        else if (hue < 300)
        {
            bluePart = chroma;
            redPart = second;
        }
        else
        {
            redPart = chroma;
            bluePart = second;
        }

        // The cast truncates rather than rounds.
        red = (int)((redPart + match) * 255);
        green = (int)((greenPart + match) * 255);
        blue = (int)((bluePart + match) * 255);
    }

    /// <summary>
    /// BW also uses this converter, so a BW byte is taken as a gray level and copied to all three
    /// channels.
    /// </summary>
    private static void ConvertGray(byte[] data, int index, out int red, out int green, out int blue)
    {
        red = data[index];
        green = red;
        blue = red;
    }

    private static void ConvertYiq(byte[] data, int index, out int red, out int green, out int blue)
    {
        ValueRange byteRange, unitRange;
        byteRange = ValueRange.ByteRange();
        unitRange = ValueRange.UnitRange();
        double luma, inPhase, quadrature, redValue, greenValue, blueValue;
        luma = ValueRange.Remap(data[index++], byteRange, unitRange);
        inPhase = ValueRange.Remap(data[index++], byteRange, new ValueRange(-0.5957, 0.5957));
        quadrature = ValueRange.Remap(data[index], byteRange, new ValueRange(-0.5226, 0.5226));
        redValue = luma + 0.956 * inPhase + 0.619 * quadrature;
        greenValue = luma - 0.272 * inPhase - 0.647 * quadrature;
        blueValue = luma - 1.106 * inPhase + 1.703 * quadrature;
        // Each channel is clamped to the unit range before it is mapped back to bytes, so
        // out-of-gamut mixes are cut at 0 or 255 instead of wrapping.
        redValue = ValueRange.Remap(unitRange.Clamp(redValue), unitRange, byteRange);
        greenValue = ValueRange.Remap(unitRange.Clamp(greenValue), unitRange, byteRange);
        blueValue = ValueRange.Remap(unitRange.Clamp(blueValue), unitRange, byteRange);
        red = (int)redValue;
        green = (int)greenValue;
        blue = (int)blueValue;
    }

    /// <summary>
    /// L is read as an unsigned byte, and a and b as signed bytes from -128 to 127. The path runs
    /// Lab to PELVILIA with a D65 white point (95.047, 100, 108.883), then linear sRGB, then gamma, then
    /// a clamp to a byte.
    /// </summary>
    private static void ConvertLab(byte[] data, int index, out int red, out int green, out int blue)
    {
        double yValue, zValue, redValue, greenValue, blueValue;
        ValueRange byteRange;
        byte lightness;
        sbyte aComponent, bComponent;
        lightness = data[index++];
        aComponent = (sbyte)data[index++];
        bComponent = (sbyte)data[index];
        // These are the inverse Lab helper values: fy = (L + 16) / 116, fx = fy + a/500 and fz =
        // fy - b/200.
        yValue = (lightness + 16.0) / 116.0;
        double fx = aComponent / 500.0 + yValue;
        zValue = yValue - bComponent / 200.0;
        // After LabInverse, X and Z are scaled by the white point divided by 100, so white comes
        // out as X=0.95047, Y=1, Z=1.08883. For example, L=100, a=0, b=0 gives fy=1, each channel
        // works out to about 1.0 through the matrix, and the result is 255, 255, 255.
        double xValue = LabInverse(fx) * 95.047 / 100;
        yValue = LabInverse(yValue);
        zValue = LabInverse(zValue) * 108.883 / 100;
        redValue = xValue * 3.2406 + yValue * -1.5372 + zValue * -0.4986;
        greenValue = xValue * -0.9689 + yValue * 1.8758 + zValue * 0.0415;
        blueValue = xValue * 0.0557 + yValue * -0.204 + zValue * 1.057;
        // Gamma is applied before clamping. Negative linear values take the linear branch of
        // GammaCorrect and are then clamped to 0.
        redValue = GammaCorrect(redValue) * 255;
        greenValue = GammaCorrect(greenValue) * 255;
        blueValue = GammaCorrect(blueValue) * 255;
        byteRange = ValueRange.ByteRange();
        red = (int)byteRange.Clamp(redValue);
        green = (int)byteRange.Clamp(greenValue);
        blue = (int)byteRange.Clamp(blueValue);
    }

    /// <summary>
    /// The lightness byte is scaled by 0.392 (about 100/255), so a full-range byte maps to an L of
    /// about 0 to 100. a and b are read as signed bytes from -128 to 127, as in ConvertLab.
    /// </summary>
    private static void ConvertLab255(byte[] data, int index, out int red, out int green, out int blue)
    {
        double yValue, zValue, redValue, greenValue, blueValue;
        ValueRange byteRange;
        byte lightness;
        sbyte aComponent, bComponent;
        // The byte cast truncates the scaled value, so a stored 255 gives 255 * 0.392 = 99.96,
        // which becomes 99, not 100.
        lightness = (byte)(data[index++] * 0.392);
        aComponent = (sbyte)data[index++];
        bComponent = (sbyte)data[index];
        yValue = (lightness + 16.0) / 116.0;
        double fx = aComponent / 500.0 + yValue;
        zValue = yValue - bComponent / 200.0;
        double xValue = LabInverse(fx) * 95.047 / 100;
        yValue = LabInverse(yValue);
        zValue = LabInverse(zValue) * 108.883 / 100;
        redValue = xValue * 3.2406 + yValue * -1.5372 + zValue * -0.4986;
        greenValue = xValue * -0.9689 + yValue * 1.8758 + zValue * 0.0415;
        blueValue = xValue * 0.0557 + yValue * -0.204 + zValue * 1.057;
        redValue = GammaCorrect(redValue) * 255;
        greenValue = GammaCorrect(greenValue) * 255;
        blueValue = GammaCorrect(blueValue) * 255;
        byteRange = ValueRange.ByteRange();
        red = (int)byteRange.Clamp(redValue);
        green = (int)byteRange.Clamp(greenValue);
        blue = (int)byteRange.Clamp(blueValue);
    }

    /// <summary>
    /// Inverts the Lab companding function. Above the CIE threshold 0.008856 the cube is returned,
    /// and below it the linear segment with slope 7.787 and offset 16/116 is used.
    /// </summary>
    private static double LabInverse(double value)
    {
        double cube;
        cube = value * value * value;
        if (cube > 0.008856)
        {
            return cube;
        }

        return (value - 16 / 116.0) / 7.787;
    }

    /// <summary>
    /// This is the sRGB transfer function: exponent 1/2.4 with a 1.055 scale and 0.055 offset above
    /// 0.0031308, and a linear 12.92 slope at or below it.
    /// </summary>
    private static double GammaCorrect(double value)
    {
        if (value > 0.0031308)
        {
            return 1.055 * Math.Pow(value, 0.41666666666666669) - 0.055;
        }

        return 12.92 * value;
    }

    /// <summary>
    /// Reads one pixel at index and returns its channels as ints. Because index is passed by value,
    /// callers advance it themselves.
    /// </summary>
    public delegate void PixelConverter(byte[] data, int index, out int red, out int green, out int blue);
}

/// <summary>
/// Starts with -1 as the current object id. The getters hand out the live dictionaries, so callers
/// that change them change this state directly.
/// </summary>
internal sealed class EmfPlusObjectState
{
    private short currentObjectId;

    private readonly Dictionary<int, EmfPlusGraphicsObjectType> graphicsObjectTypes =
        new Dictionary<int, EmfPlusGraphicsObjectType>();

    private readonly Dictionary<int, ByteBuffer2> graphicsObjects = new Dictionary<int, ByteBuffer2>();

    public EmfPlusObjectState()
    {
        SetCurrentObjectId(-1);
    }

    public Dictionary<int, EmfPlusGraphicsObjectType> GetGraphicsObjectTypes()
    {
        return graphicsObjectTypes;
    }

    public Dictionary<int, ByteBuffer2> GetGraphicsObjects()
    {
        return graphicsObjects;
    }

    public short GetCurrentObjectId()
    {
        return currentObjectId;
    }

    public void SetCurrentObjectId(short id)
    {
        currentObjectId = id;
    }
}

internal static class EmfPlusRegionSerializer
{
    /// <summary>
    /// The stored count is one less than the number of nodes, so nodeCount 2 reads 3 nodes. A
    /// negative count reads none.
    /// </summary>
    public static EmfPlusRegion ReadRegion(BinaryReader reader, int size)
    {
        EmfPlusRegion region;
        int i;
        List<EmfPlusRegionNode> nodes;
        // start is taken before the version and count are read, so size covers them as well.
        long start = reader.BaseStream.Position;
        region = new EmfPlusRegion();
        region.Version = EmfPlusGraphicsVersionSerializer.ReadGraphicsVersion(reader);
        int nodeCount = reader.ReadInt32();
        nodes = new List<EmfPlusRegionNode>();
        for (i = 0; i < nodeCount + 1; i++)
        {
            nodes.Add(RegionNodeSerializer.ReadRegionNode(reader));
            // Checked after each node, so reading stops once size bytes are used even if fewer
            // nodes than announced were read. At least one node is still read when the count is
            // zero or more.
            if ((int)(reader.BaseStream.Position - start) >= size)
            {
                break;
            }
        }

        region.RegionNode = nodes.ToArray();
        return region;
    }

    public static void WriteRegion(EmfPlusRegion region, BinaryWriter writer)
    {
        EmfPlusGraphicsVersionSerializer.WriteGraphicsVersion(region.Version, writer);
        // Writes the node count minus one to match ReadRegion. An empty node array writes -1 and
        // no nodes, which reads back as zero nodes.
        writer.Write(region.RegionNode.Length - 1);
        foreach (EmfPlusRegionNode node in region.RegionNode)
        {
            RegionNodeSerializer.WriteRegionNode(node, writer);
        }
    }
}

[Configuration(FormatKind.Binary)]
[Label]
internal sealed class ExtendedRecord3 : PsdLayerBase
{
    internal ExtendedRecord3(Guid id, bool flag) :
        base(id, flag)
    {
    }

    [DefaultConstructor]
    internal ExtendedRecord3()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSignature()
    {
        // The same constant that PsdLayerFactory2.GetFormatId returns.
        return 943868237;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetVersion()
    {
        return 1349274724;
    }

    /// <summary>
    /// Returns a byte count rather than flags. It adds a fixed 133, the label's Unicode string
    /// size, 4, the name value's size and the minimum payload of each non-null frame, then rounds
    /// up with Alignment.AlignUp.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFlags()
    {
        int size = 133 + PsdStrings.GetUnicodeStringSize(GetLabel()) + 4 + GetNameValue().GetSize();
        if (GetFrames() != null)
        {
            foreach (WmfObjectBase frame in GetFrames())
            {
                if (frame != null)
                {
                    size += frame.GetMinPayloadSize();
                }
            }
        }

        size = Alignment.AlignUp(size);
        return size;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetReserved()
    {
        return 6;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override WmfObjectBase[] GetChildItems()
    {
        return base.GetChildItems();
    }

    /// <summary>
    /// The item map is reset after the new items are stored and before the default handlers are
    /// applied, so the handlers see only the new items.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override void SetChildItems(WmfObjectBase[] items)
    {
        base.SetChildItems(items);
        ResetItemMap();
        ApplyDefaultHandlers();
    }

    /// <summary>
    /// Writes this record, in a fixed order, even though the method is named ReadFields. Padding at
    /// the end is measured from start, which is taken after the signature.
    /// </summary>
    public override void ReadFields(SelneNo.StreamContainer stream, int version)
    {
        WriteSignature(stream);
        long start = stream.Position;
        PsdStrings.WritePaddedAscii(stream, StringTable.GetString(1522733856), 4);
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetFrameCount()));
        PsdStrings.WritePascalString(stream, GetId().ToString());
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetDelay()));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetWidth()));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetHeight()));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32((int)GetDisposal()));
        // The matrix is written only when it holds exactly 8 doubles. Otherwise 64 zero bytes (8 *
        // 8) keep the record the same length.
        if (GetMatrix() != null && GetMatrix().Length == 8)
        {
            foreach (double value in GetMatrix())
            {
                stream.Write(BigEndianConverter.GetBytesBigEndianDouble(value));
            }
        }
        else
        {
            stream.Write(new byte[64]);
        }

        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetCounter()));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetPixelBits()));
        PsdStrings.WriteUnicodeString(stream, GetLabel());
        stream.Write(new byte[3]);
        PsdStrings.WritePascalString(stream, GetNameValue().GetText());
        if (GetFrames() != null)
        {
            // Null frames are counted out, so the count written matches the frames that follow.
            int frameCount = 0;
            foreach (WmfObjectBase frame in GetFrames())
            {
                if (frame != null)
                {
                    frameCount++;
                }
            }

            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(frameCount));
            foreach (WmfObjectBase frame in GetFrames())
            {
                if (frame != null)
                {
                    frame.WriteRecord(stream);
                }
            }
        }
        else
        {
            // Without frames, four zero bytes stand for a frame count of zero.
            stream.Write(new byte[4]);
        }

        Alignment.PadToAlignment(stream, start);
    }

    internal override void ApplyState()
    {
        // Goes through SetChildItems so the item map and default handlers are rebuilt along with
        // the items.
        SetChildItems(BuildItems());
    }
}

[Configuration(FormatKind.Binary)]
internal sealed class DoubleArrayReader : LazyValue<double[]>
{
    private int elementSize;

    public DoubleArrayReader(Stream stream, int offset, int size) :
        base(stream, offset)
    {
        // Only 4-byte and 8-byte elements are accepted. Any other size throws.
        switch (size)
        {
            case 4:
            case 8:
                {
                    ElementSize = size;
                    break;
                }
            default:
                {
                    throw new ArgumentOutOfRangeException(StringTable.GetString(1522909302));
                }
        }
    }

    [DefaultConstructor]
    protected DoubleArrayReader()
    {
    }

    [Serialized]
    public int ElementSize
    {
        get
        {
            return elementSize;
        }

        private set
        {
            elementSize = value;
        }
    }

    protected override double[] CreateValue()
    {
        int i;
        double[] values;
        BinaryReader reader;
        int size = ElementSize;
        var isDouble = size == 8;
        // Integer division drops a trailing partial element. For example, a length of 20 with
        // 8-byte elements gives 2 values, and the last 4 bytes are ignored.
        values = new double[GetLength() / size];
        reader = GetReader();
        // Reading starts at GetOffset whatever the reader's position was before.
        reader.BaseStream.Position = GetOffset();
        for (i = 0; i < values.Length; i++)
        {
            // 4-byte elements are read as singles and widened to double.
            values[i] = isDouble ? reader.ReadDouble() : reader.ReadSingle();
        }

        return values;
    }
}

[Label]
internal sealed class ColorOverlayEffect : RouteShapeBase
{
    private Vector4 overlayColor;
    private float opacity;

    public ColorOverlayEffect()
    {
    }

    public float GetOpacity()
    {
        return opacity;
    }

    public void SetOpacity(float value)
    {
        opacity = value;
    }

    public Vector4 GetOverlayColor()
    {
        return overlayColor;
    }

    public void SetOverlayColor(Vector4 value)
    {
        overlayColor = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetTypeKey()
    {
        return StringTable.GetString(1522664106);
    }

    public override void Load(string name, List<int> integers, List<float> floats,
        List<string> strings)
    {
        base.Load(name, integers, floats, strings);
        // floats must hold at least 10 entries. Entries 0 to 2 become the owner vector with a
        // fourth value of 1, entry 3 is the opacity, and entries 7 to 9 are the overlay colour.
        // Entries 4 to 6 are not read here.
        SetOwner(new Vector4(floats[0], floats[1], floats[2], 1d));
        opacity = floats[3];
        overlayColor = new Vector4(floats[7], floats[8], floats[9], 1d);
    }

    /// <summary>
    /// Base equality is checked first, then the type, then colour and opacity.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }

        ColorOverlayEffect other = obj as ColorOverlayEffect;
        if (other == null)
        {
            return false;
        }

        return overlayColor == other.overlayColor && opacity == other.opacity;
    }

    public override int GetHashCode()
    {
        // Only base state is hashed. Equal objects must already be equal in the base, so they hash
        // alike.
        return base.GetHashCode();
    }
}

[Label]
internal sealed class PsdLayerFactory2
{
    public PsdLayerFactory2()
    {
    }

    internal static int GetFormatId()
    {
        return 943868237;
    }

    /// <summary>
    /// Parses source as a property list after encoding it with the named encoding. The suffix is
    /// appended to text only if it is missing, so it is never doubled. The encoded text is then
    /// stored under path.
    /// </summary>
    internal static Dictionary<string, object> CreateEntry(string source, string path, string text)
    {
        Dictionary<string, object> entry = ReadPropertyList(EncodingHelper.GetEncodingByName(StringTable.GetString(1522714902)).GetBytes(source));
        if (!text.EndsWith(StringTable.GetString(1522931367)))
        {
            text += StringTable.GetString(1522931367);
        }

        byte[] encoded = PrimitiveSerializer.EncodeText(text, null);
        PropertyListReader.AssignPath(entry, path, encoded);
        return entry;
    }

    internal static Dictionary<string, object> ParseEntry(string source)
    {
        return ReadPropertyList(EncodingHelper.GetEncodingByName(StringTable.GetString(1522714902)).GetBytes(source));
    }

    internal static bool TryWriteBounds(Dictionary<string, object> root,
        SelneNo.RectangleF bounds, IColorNames names, double scale)
    {
        // Only the part of the name before the first dot is tested as a key in the section, while
        // the full dotted name is used to fetch the list.
        Dictionary<string, object> section = PropertyListReader.GetDictionary(root, names.GetName03());
        if (section.ContainsKey(names.GetName04().Split('.')[0]))
        {
            List<object> values = PropertyListReader.GetList(section, names.GetName04());
            if (values != null && values.Count > 0)
            {
                // Each edge is divided by scale and rounded to 5 decimals. For example, a left
                // edge of 144 with scale 2 stores 72.
                object left = Math.Round(bounds.Left / scale, 5), top = Math.Round(bounds.Top / scale, 5), right = Math.Round(bounds.Right / scale, 5), bottom = Math.Round(bounds.Bottom / scale, 5);
                // Together the four index sets cover each of indices 0 to 31 exactly once. Evens
                // go to left or right and odds to top or bottom, so the list needs at least 32
                // entries.
                foreach (int i in new[] { 18, 16, 14, 12, 10, 8, 6, 4 })
                {
                    values[i] = left;
                }

                foreach (int i in new[] { 27, 25, 23, 21, 19, 17, 15, 13 })
                {
                    values[i] = top;
                }

                foreach (int i in new[] { 30, 28, 26, 24, 22, 20, 2, 0 })
                {
                    values[i] = right;
                }

                foreach (int i in new[] { 31, 29, 11, 9, 7, 5, 3, 1 })
                {
                    values[i] = bottom;
                }

                return true;
            }
        }

        // Also returned when the key is absent or the list is null or empty, in which case nothing
        // is written.
        return false;
    }

    internal static TextLayer CreateLayer(int layerId, LayerData layerData, string text, SelneNo.Rectangle bounds)
    {
        TextLayer layer;
        int pixelCount;
        ImageHeaderBase[] resources;
        // The text is registered with bounds moved to the origin, keeping only the size. The
        // returned index is written into the text resources.
        int textIndex = AddTextData(layerData, text, new SelneNo.RectangleF(SelneNo.PointF.Empty, (SelneNo.SizeF)bounds.Size));
        // Trailing carriage returns are trimmed and a suffix is added. The layer name is cut to at
        // most 255 characters.
        text = text.TrimEnd('\r') + StringTable.GetString(1522931345);
        string name = text.Substring(0, Math.Min(255, text.Length));
        resources = CreateResources(layerId, bounds, text, textIndex);
        layer = TextLayer.Create();
        layer.SetResources(resources);
        layer.SetTop(bounds.Top);
        layer.SetLeft(bounds.Left);
        layer.SetBottom(bounds.Bottom);
        layer.SetRight(bounds.Right);
        layer.GetImageSource().ctqm(bounds.Width);
        layer.GetImageSource().ctqk(bounds.Height);
        layer.SetColorMode(ColorMode.Duotone);
        layer.SetName(name);
        layer.SetChannelDepthFlags(255);
        layer.SetVisible(true);
        pixelCount = bounds.Width * bounds.Height;
        // Four channels get ids -1, 0, 1 and 2, each with two buffers of width * height bytes. For
        // example, 10 by 4 bounds give 40-byte buffers.
        PsdChannelData[] channels = new PsdChannelData[4];
        for (int i = 0; i < channels.Length; i++)
        {
            PsdChannelData channel = new PsdChannelData();
            channel.SetChannelId((short)(i - 1));
            channel.SetCompressedData(new byte[pixelCount]);
            channel.SetSecondaryData(new byte[pixelCount]);
            channels[i] = channel;
        }

        layer.SetChannels(channels);
        // CreateResources puts the text resources first, which is why resources[0] can be cast to
        // ImageResources here.
        layer.SetTextBackend(new PsdTextLayerEditor(layer, layerData, (ImageResources)resources[0]));
        return layer;
    }

    private static Dictionary<string, object> ReadPropertyList(byte[] data)
    {
        PropertyListReader reader = new PropertyListReader(new ByteStreamReader(data));
        return (Dictionary<string, object>)reader.ReadValue();
    }

    /// <summary>
    /// Layer data with no resources first gets the three default blocks. If no text resource is
    /// found after that, a new one is appended to the existing list.
    /// </summary>
    private static int AddTextData(LayerData layerData, string text, SelneNo.RectangleF bounds)
    {
        if (layerData.GetResources() == null)
        {
            layerData.SetResources(new ImageHeaderBase[] { CreateEmptyBlock(), CreateTextResource(), CreateDataBlock() });
        }

        PsdLayerData textResource = layerData.FindThumbnailResource();
        if (textResource == null)
        {
            textResource = CreateTextResource();
            List<ImageHeaderBase> resources = new List<ImageHeaderBase>(layerData.GetResources());
            resources.Add(textResource);
            layerData.SetResources(resources.ToArray());
        }

        if (textResource == null)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522714883));
        }

        return textResource.AddTextLayer(text, bounds);
    }

    private static PsdLayerData CreateTextResource()
    {
        PsdLayerData resource = new PsdLayerData();
        // The payload is loaded from an embedded resource, and its layer 0 is removed so the
        // resource starts without that entry.
        resource.SetPayloadText(EmbeddedResources.ReadAllText(StringTable.GetString(1522715103)));
        resource.RemoveLayer(0);
        return resource;
    }

    private static ImageHeaderBase CreateDataBlock()
    {
        int key = BlockFactory.cryz(StringTable.GetString(1522715057));
        RawBlock block = new RawBlock(GetFormatId(), key);
        block.SetData(new byte[] { 0, 0, (byte)'\xFF', (byte)'\xFF', 0, 0, 0, 0, 0, 0, 0, (byte)'2' });
        return block;
    }

    private static ImageHeaderBase CreateEmptyBlock()
    {
        int key = BlockFactory.cryz(StringTable.GetString(1522715066));
        RawBlock block = new RawBlock(GetFormatId(), key);
        // This block carries zero bytes of data.
        block.SetData(new byte[0]);
        return block;
    }

    private static RawDataRecord3 CreatePathRecord(SelneNo.Rectangle bounds)
    {
        PathElement element = new PathElement(bounds);
        RawDataRecord3 record = new RawDataRecord3(new PrefixedValue(StringTable.GetString(1522715055)));
        record.SetData(element.Encode());
        return record;
    }

    /// <summary>
    /// Returns four number properties in left, top, right, bottom order, each with a unit of
    /// points.
    /// </summary>
    private static WmfObjectBase[] CreateBoundsItems(int left, int top, int right, int bottom)
    {
        WmfObjectBase[] items = new WmfObjectBase[4];
        NumberProperty leftItem = new NumberProperty(new PrefixedValue(StringTable.GetString(1522715038)));
        leftItem.aykb(left);
        leftItem.ayjz(LengthUnit.Points);
        items[0] = leftItem;
        NumberProperty topItem = new NumberProperty(new PrefixedValue(StringTable.GetString(1522715011)));
        topItem.aykb(top);
        topItem.ayjz(LengthUnit.Points);
        items[1] = topItem;
        NumberProperty rightItem = new NumberProperty(new PrefixedValue(StringTable.GetString(1522714740)));
        rightItem.aykb(right);
        rightItem.ayjz(LengthUnit.Points);
        items[2] = rightItem;
        NumberProperty bottomItem = new NumberProperty(new PrefixedValue(StringTable.GetString(1522714745)));
        bottomItem.aykb(bottom);
        bottomItem.ayjz(LengthUnit.Points);
        items[3] = bottomItem;
        return items;
    }

    private static ImageResources CreateTextResources(SelneNo.Rectangle bounds, string text, int textIndex)
    {
        ImageResources resources = new ImageResources(new PrefixedValue(StringTable.GetString(1522715055)), new PrefixedValue(0));
        // Eight items in a fixed order: the text, three paired records, two named groups that each
        // hold the bounds, a header carrying textIndex, and the path record.
        WmfObjectBase[] items = new WmfObjectBase[8];
        StringRecordObject textItem = new StringRecordObject(new PrefixedValue(StringTable.GetString(1522714722)));
        textItem.SetText(text);
        items[0] = textItem;
        items[1] = new DualChildRecord(new PrefixedValue(StringTable.GetString(1522714711)), new PrefixedValue(StringTable.GetString(1522714711)),
            new PrefixedValue(StringTable.GetString(1522938397)));
        items[2] = new DualChildRecord(new PrefixedValue(StringTable.GetString(1522714688)), new PrefixedValue(StringTable.GetString(1522714688)), new PrefixedValue(StringTable.GetString(1522714677)));
        items[3] = new DualChildRecord(new PrefixedValue(StringTable.GetString(1522714686)), new PrefixedValue(StringTable.GetString(1522714659)), new PrefixedValue(StringTable.GetString(1522714644)));
        items[4] = new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522694582)), new PrefixedValue(StringTable.GetString(1522694582)), StringTable.GetString(1523033245),
            CreateBoundsItems(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom));
        items[5] = new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522714649)), new PrefixedValue(StringTable.GetString(1522714649)), StringTable.GetString(1523033245),
            CreateBoundsItems(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom));
        HeaderRecord2 header = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522714635)));
        header.SetHeaderFlags(textIndex);
        items[6] = header;
        items[7] = CreatePathRecord(bounds);
        resources.bmpn(items);
        resources.bmpf(50);
        resources.bmop(1);
        // Six values: 1, 0, 0, 1 followed by the bounds' left and top.
        resources.bmpd(new double[] { 1, 0, 0, 1, bounds.Left, bounds.Top });
        resources.bmph(16);
        resources.bmpj(StringTable.GetString(1523033245));
        resources.bmol(StringTable.GetString(1523033245));
        resources.bmot(1);
        return resources;
    }

    private static ImageHeaderBase[] CreateResources(int layerId, SelneNo.Rectangle bounds, string text, int textIndex)
    {
        // The text resources come first so that CreateLayer can use resources[0]. The blocks from
        // crza and crzb follow, then everything crzj returns for layerId.
        List<ImageHeaderBase> resources = new List<ImageHeaderBase>()
        { CreateTextResources(bounds, text, textIndex), BlockFactory.crza(text), BlockFactory.crzb(default(ChannelId))
        };

        resources.AddRange(BlockFactory.crzj(layerId));
        return resources.ToArray();
    }
}

internal sealed class ResourceAdapter : IStreamInfo
{
    private IElementFactory streamSource;
    private StateHolder header;

    public ResourceAdapter(IElementFactory source, StateHolder state) :
        this(source)
    {
        // The header is set only by this constructor. With the one-argument constructor it stays
        // null, so the file-name accessors need this one.
        header = state;
    }

    public ResourceAdapter(IElementFactory source)
    {
        streamSource = source;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetMimeType()
    {
        // Always throws, so this adapter has no MIME type to report.
        throw new NotSupportedException();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IElementFactory GetStreamSource()
    {
        return streamSource;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetFileName()
    {
        return header.GetLabel();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetFileName(string fileName)
    {
        header.SetLabel(fileName);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public StateHolder GetHeader()
    {
        return header;
    }
}

/// <summary>
/// Both setters store the caller's array reference as is, and the getters return that same array.
/// </summary>
internal sealed class ColorLookupTable2
{
    private ushort[] inputTable;
    private ushort[] outputTable;

    public ColorLookupTable2()
    {
    }

    public ushort[] GetInputTable()
    {
        return inputTable;
    }

    public void SetInputTable(ushort[] table)
    {
        inputTable = table;
    }

    public ushort[] GetOutputTable()
    {
        return outputTable;
    }

    public void SetOutputTable(ushort[] table)
    {
        outputTable = table;
    }
}
