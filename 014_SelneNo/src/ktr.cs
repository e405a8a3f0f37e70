/*
 * Groups several image-format helpers. CompositeCurve stitches the sampled output of child curves
 * over consecutive parameter ranges into one parameter list and one flat point list.
 * ScanlineWriter2 reserves a block of a stream and writes rows of big-endian 16-bit values into it
 * by index. ImageSignatureLoader, PackedImageLoader, TextChunk2 and PaletteChunk check, parse or
 * write big-endian binary chunks. DicomFrameBase collects byte ranges of DICOM pixel data frames,
 * and TiffGrayscaleDecoder turns floating-point TIFF grayscale samples into opaque ARGB pixels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Dicom;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class CompositeCurve : PixelFilter
{
    private readonly PixelFilter[] childCurves;
    private readonly float[] stopPositions;
    private readonly float[] scaleCoefficients;

    internal CompositeCurve(float[] scale, float[] translation, PixelFilter[] curves, float[] positions, float[] coeffs)
        : base(scale, translation)
    {
        childCurves = curves;
        stopPositions = positions;
        scaleCoefficients = coeffs;
    }

    public override void Process(int pointSize)
    {
        // Results are cached: once both arrays are set, later calls return without recomputing.
        if (bgis != null && bgit != null)
            return;

        int i, j;
        int len = childCurves.Length;
        if (len == 1)
        {
            // A single child is processed over its own range and its results are copied directly,
            // without stops or coefficients.
            PixelFilter ec = childCurves[0];
            ec.Process(pointSize);
            bgis = (ec.bgiu(false)).ToArray();
            bgit = (ec.GetResult()).ToArray();
            return;
        }

        float[] positions = stopPositions;
        // There must be one stop between each pair of neighbouring children; scaleCoefficients is
        // read as two values per child, coefs[2*i] and coefs[2*i+1].
        if (positions == null || positions.Length != (len - 1))
            throw new ArgumentException(StringTable.GetString(1522694582));

        List<float> resultingParameters = new List<float>();
        List<float> resultingPoints = new List<float>();

        float[] coefs = scaleCoefficients;
        float[] parentScale = Input;
        for (i = 0; i < len; ++i)
        {
            float baseScale = coefs[2 * i];
            float additionalScale = coefs[2 * i + 1];

            // Child i runs from the previous stop, or Input[0], to the next stop, or Input[1];
            // with Input [0,1] and stops [0.3,0.7], three children get [0,0.3], [0.3,0.7] and
            // [0.7,1].
            float start = i == 0 ? parentScale[0] : positions[i - 1];
            float end = i == positions.Length ? parentScale[1] : positions[i];

            PixelFilter ec = childCurves[i];
            ec.Process(pointSize, new[] {start, end});
            List<float> prs = ec.bgiu(false);
            List<float> pis = ec.GetResult();

            j = 0;
            // Pair (0,1) appends parameters and points in order; points are flat, with pointSize
            // floats per point, so point j starts at pis[j*pointSize].
            if (baseScale == 0 && additionalScale == 1)
            {
                for (; j < prs.Count; j++)
                {
                    var pr = prs[j];
                    resultingParameters.Add(pr);
                    for (int k = 0; k < pointSize; k++)
                        resultingPoints.Add(pis[j * pointSize + k]);
                }
            }
            else if (baseScale == 1 && additionalScale == 0)
            {
                for (; j < prs.Count; j++)
                {
                    var pr = prs[j];
                    resultingParameters.Add(pr);
                }

                // Pair (1,0) keeps the parameters in order but appends the points from last to
                // first; any other coefficient pair adds nothing for this child.
                for (int index = j - 1; index > -1; --index)
                {
                    for (int k = 0; k < pointSize; k++)
                        resultingPoints.Add(pis[index * pointSize + k]);
                }
            }

            // When a range ends at exactly 1, the last collected parameter is rounded to a whole
            // number.
            if (end == 1)
            {
                var l = resultingParameters.Count - 1;
                resultingParameters[l] = (float) Math.Round(resultingParameters[l]);
            }
        }

        bgis = resultingParameters.ToArray();
        bgit = resultingPoints.ToArray();
    }
}

[Label("This class not in use. Remove this attribute when this class in use.")]
internal sealed class ScanlineWriter2
{
    private readonly long startPosition;
    private readonly StreamContainer stream;
    private readonly int rowSize;

    /// <param name="s">Stream to write to.</param>
    /// <param name="header">Image header.</param>
    public ScanlineWriter2(StreamContainer s, PsdHeader header)
    {
        stream = s;

        // The bytes from this start position up to rowSize times the channel count are reserved by
        // moving the stream past them.
        startPosition = stream.Position;

        // Each row holds one 16-bit value per unit of header height; a height of 100 gives
        // 200-byte rows, and with 3 channels 600 bytes are reserved.
        rowSize = header.GetHeight() * 2;

        int length = (rowSize) * header.GetChannelCount();
        long endPosition = startPosition + length;
        stream.Position = endPosition;
    }

    public void WriteRow(short[] values, int rowIndex)
    {
        // Row rowIndex starts rowSize*rowIndex bytes past the start, so rows can be written in any
        // order; each short is written as two big-endian bytes.
        stream.Seek(startPosition + rowSize * rowIndex, SelneNo.SeekOrigin.Begin);
        foreach (var x in values)
            stream.Write(BigEndianConverter.GetBytesBigEndianInt16(x));
    }
}

internal sealed class FlagOptions2 : TiffTagList
{
    public FlagOptions2(bool clockWise) : base(clockWise)
    {
    }
}

[Label]
internal sealed class ImageSignatureLoader : PsdBlockReader, ImageLoaderBase
{
    public ImageSignatureLoader()
        : base(16)
    {
    }

    public bool Matches(StreamContainer data, int startIndex)
    {
        bool ret = false;
        
        byte[] content = new byte[0x08];
        // A read shorter than 8 bytes means no match; otherwise both big-endian words must equal
        // their fixed constants.
        if (data.Read(content) == 8)
        {
            int length = BigEndianConverter.ReadBigEndianInt32(content, 0);
            int type = BigEndianConverter.ReadBigEndianInt32(content, 0x004);
            ret = length == 943868237 && 1282552118 == type;
        }

        return ret;
    }

    public ImageHeaderBase Load(StreamContainer data, int index)
    {
        return ReadBlock(data, index);
    }
}

#region ImageDecoders

[Label]
internal class PackedImageLoader : IChunkReader2
{
    public PackedImageLoader()
    {
    }

    [SpecialName]
    public virtual int GetCount()
    {
        return 1036;
    }

    public BinaryRecord ReadChunk(byte[] rawBytes)
    {
        LocaleRecordBase advImage = CreateResult();

        // check minimum image header size: 28 bytes
        if (rawBytes.Length < 28)
        {
            throw new PsdFormatException(StringTable.GetString(1522747756), advImage);
        }

        // Header fields are big-endian: int32 values at offsets 0, 4, 8, 0x0C (struct_size), 0x10
        // (bpp) and 0x14 (data_size), then int16 values at 0x18 and 0x1A; pixel data starts at
        // byte 28.
        advImage.cvhl((ixs) BigEndianConverter.ReadBigEndianInt32(rawBytes, 0));

        advImage.cvhn(BigEndianConverter.ReadBigEndianInt32(rawBytes, 0x04));

        advImage.cvhp(BigEndianConverter.ReadBigEndianInt32(rawBytes, 0x08));

        int struct_size = BigEndianConverter.ReadBigEndianInt32(rawBytes, 0x0C);

        int bpp = BigEndianConverter.ReadBigEndianInt32(rawBytes, 0x010);

        int data_size = BigEndianConverter.ReadBigEndianInt32(rawBytes, 0x014);

        advImage.cvhu(BigEndianConverter.ReadBigEndianInt16(rawBytes, 0x018));
        advImage.cvhw(BigEndianConverter.ReadBigEndianInt16(rawBytes, 0x01A));

        // The declared data size must fit in the bytes after the 28-byte header.
        if (data_size > rawBytes.Length - 28)
        {
            throw new PsdFormatException(StringTable.GetString(1522747708), advImage);
        }

        if (advImage.cvhk() == ImageCoding.Uncompressed)
        {
            if (struct_size != advImage.cvhq())
                throw new PsdFormatException(StringTable.GetString(1522747897), advImage);

            if (bpp != advImage.cvhr())
                throw new PsdFormatException(StringTable.GetString(1522747843), advImage);

            // Uncompressed data is three planes with one byte per pixel each, so the payload must
            // be exactly three times cvhm() times cvho() bytes.
            int pixel_count = advImage.cvhm() * advImage.cvho();

            if (pixel_count * 3 != rawBytes.Length - 28)
            {
                throw new PsdFormatException(StringTable.GetString(1522747818), advImage);
            }

            advImage.cvhy(ReadPixels(rawBytes, pixel_count));
        }
        else
        {
            // Decode compressed image
            MemoryStream oStreamCompImg = new MemoryStream(rawBytes);
            // Any other coding is decoded as JPEG from byte 28 on, and any failure is rethrown as
            // PsdFormatException with the original as the inner exception.
            oStreamCompImg.Seek(28, System.IO.SeekOrigin.Begin);

            try
            {
                var sc = new StreamContainer(oStreamCompImg, oStreamCompImg.Position, true);
                var loader = new JpegImageLoader2();
                var options = new LoadOptions();
                options.doso(true);
                using (var oImage = (JpegImage)loader.Load(sc, options))
                {
                    advImage.cvhy(oImage.LoadArgb32Pixels(oImage.Bounds));
                    advImage.cvhj(oImage.JpegOptions);
                    oImage.djxr(sc);
                }
            }
            catch (Exception Ex)
            {
                throw new PsdFormatException(StringTable.GetString(1522747513), advImage, Ex);
            }
        }

        return advImage;
    }

    protected virtual int[] ReadPixels(byte[] rawBytes, int imageSize)
    {
        int[] imageArgb = new int[imageSize];

        int pixelIndex;
        for (pixelIndex = 0; pixelIndex < imageSize; pixelIndex++)
        {
            // Planes are stored one after another: with 2 pixels, red is at bytes 28 and 29, green
            // at 30 and 31, and blue at 32 and 33; alpha is always set to 0xFF.
            byte cRed = rawBytes[28 + pixelIndex];
            byte cGreen = rawBytes[28 + pixelIndex + imageSize];
            byte cBlue = rawBytes[28 + pixelIndex + imageSize * 2];

            imageArgb[pixelIndex] = unchecked((int) 0xFF000000) | cRed << 0x10 | cGreen << 0x8 | cBlue;
        }

        return imageArgb;
    }

    protected virtual LocaleRecordBase CreateResult()
    {
        return new LocaleRecordBase();
    }
}

[Configuration(FormatKind.Explicit)]
[Label]
internal sealed class TextChunk2 : WmfObjectBase
{
    [Serialized]
    private string text;

    [DefaultConstructor]
    private protected TextChunk2()
    {
    }

    public TextChunk2(PrefixedValue attributes)
        : base(attributes)
    {
    }

    [SpecialName]
    public override int GetPayloadSize()
    {
        // This is the same constant that ReadPayload writes as the tag.
        return 0x616C6973; // alis
    }

    public int TextByteCount()
    {
        int data = 0;
        if (GetText() != null)
        {
            // Null text counts as zero bytes; otherwise the count comes from an encoding looked up
            // by name.
            data = EncodingHelper.GetEncodingByName(StringTable.GetString(1522884412)).GetByteCount(GetText());
        }
        return data;
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    [SpecialName]
    public override int GetMinPayloadSize()
    {
        return GetSize() + 4 + TextByteCount();
    }

    protected override void ReadPayload(StreamContainer data)
    {
        // Writes the payload to data rather than reading it: the tag, then the text byte count as
        // a big-endian int32, then the text as ASCII bytes.
        data.Write(BigEndianConverter.GetBytesBigEndianInt32(0x616C6973)); // alis
        data.Write(BigEndianConverter.GetBytesBigEndianInt32(TextByteCount()));
        data.Write(PsdStrings.EncodeAscii(GetText()));
    }
}

[Label]
internal sealed class DefaultName : CadValueBase
{
    public DefaultName()
    {
    }

    [SpecialName]
    public override string GetTypeKey()
    {
        return StringTable.GetString(1522664328);
    }
}

internal sealed class PaletteChunk : PngChunk
{
    public PaletteChunk() : base()
    {
    }

    [SpecialName]
    public override ChunkName ChunkType()
    {
        return ChunkName.PLTE;
    }

    protected override ChecksummedBlock LoadCore(BigEndianStream data, int length)
    {
        // Each palette entry takes three bytes, so a length not divisible by 3 is rejected; a read
        // returning fewer than length bytes also throws.
        if (length % 3 != 0)
        {
            throw new ImageLoadException(StringTable.GetString(1522716858));
        }
        int[] colors = new int[length / 3];
        byte[] buffer = new byte[length];
        
        if (data.Read(buffer, 0, buffer.Length) < length)
        {
            throw new PngImageException(StringTable.GetString(1522716805));
        }

        int paletteIndex = 0;
        for (int dataIndex = 0; dataIndex < length; dataIndex += 3)
        {
            // Each RGB triple becomes an opaque ARGB value; a length of 6 yields two palette
            // entries.
            int color = unchecked((int) 0xFF000000) | buffer[dataIndex] << 16 | buffer[dataIndex + 1] << 8 |
                        buffer[dataIndex + 2];
            colors[paletteIndex] = color;
            paletteIndex++;
        }

        return new PaletteBlockSerializer(new ColorPalette(colors));
    }
}
#endregion [ImageDecoders]

#region DicomFrames

internal abstract class DicomFrameBase : DicomImageBase
{
    protected DicomFrameBase(DicomImageInfo imageInfo) : base(imageInfo)
    {
    }

    public override void Load(Stream stream)
    {
        // Frame ranges come from Info; the stream argument is not read here.
        ReadFrames();
    }

    private void ReadFrames()
    {
        var imageInfo = Info;
        // RLE lossless data throws, as does a single frame split over several pixel data elements.
        if (imageInfo.dque.adbt() == DicomImageInfo.TransferSyntax.RleLossless)
        {
            throw new NotSupportedException();
        }

        var pixelDataElements = imageInfo.dquh.cppp();
        if (imageInfo.NumberOfFrames == 1 && pixelDataElements.Count > 1) throw new NotImplementedException();

        var frameStreamList = new List<FrameEntry>(pixelDataElements.Count);
        for (var i = 0; i < pixelDataElements.Count; ++i)
        {
            var pixelDataElement = pixelDataElements[i];
            // Elements without a valid range are skipped; if none remain, loading fails with
            // DicomImageException.
            if (!pixelDataElement.HasValidRange()) continue;
            frameStreamList.Add(new FrameEntry
            {
                StartOffset = pixelDataElement.GetOffset(),
                EndOffset = pixelDataElement.GetLength()
            });
        }

        if (frameStreamList.Count == 0)
        {
            throw new DicomImageException(StringTable.GetString(1522909626));
        }

        // The collected entries replace aknt.
        aknt = frameStreamList.ToArray();
    }
}

#endregion

#region BitmapProcessors
internal sealed class TiffGrayscaleDecoder : BitPackedPixelWriter
{
    private readonly int bytesPerSample;
    private readonly byte[] sampleBuffer;
    private readonly bool swapBytes;
    private readonly bool isWhiteZero;

    public TiffGrayscaleDecoder(int bitsPerSample, int width, int height, Rectangle bounds, TiffByteOrder byteOrder, bool whiteIsZero)
        : base(bitsPerSample, width, height, bounds)
    {
        // Only 4-byte samples are read as float; any other width is read as double.
        bytesPerSample = bitsPerSample / 8;
        // One buffer is reused for every sample this instance reads.
        sampleBuffer = new byte[bytesPerSample];
        swapBytes = NeedsByteSwap(byteOrder);
        isWhiteZero = whiteIsZero;
    }

    protected override void WritePixels(object out_dst, ref int dstIndex, byte[] source, int srcOffset, int sampleCount, int count)
    {
        int index;
        int num;
        int i;
        int j;
        int[] dst = (int[])out_dst;
        const int alpha = unchecked((int)0xFF000000);
        if (bytesPerSample == 4)
        {
            for (i = 0; i < count; ++i)
            {
                var v = Clamp(ReadSingle(source, srcOffset + i * bytesPerSample));
                // Samples are clamped to 0..1 and rounded to 0..255, then inverted unless
                // whiteIsZero is set, so 0.25 gives 64, then 191, stored as 0xFFBFBFBF.
                index = (int)(255f * v + 0.5f);
                if (!isWhiteZero)
                    index = 255 - index;
                dst[dstIndex++] = alpha | (index << 16) | (index << 8) | index;
            }
            return;
        }
        for (j = 0; j < count; ++j)
        {
            var v = Clamp(ReadDouble(source, srcOffset + j * bytesPerSample));
            num = (int) (255.0 * v + 0.5);
            if (!isWhiteZero)
                num = 255 - num;
            dst[dstIndex++] = alpha | (num << 16) | (num << 8) | num;
        }
    }

    private static float Clamp(float v)
    {
        return v > 1 ? 1 : (v < 0 ? 0 : v);
    }
    private static double Clamp(double v)
    {
        return v > 1 ? 1 : (v < 0 ? 0 : v);
    }
    private float ReadSingle(byte[] source, int offset)
    {
        CopySample(source, offset, sampleBuffer);
        if (swapBytes)
        {
            Array.Reverse(sampleBuffer);
        }
        return BitConverter.ToSingle(sampleBuffer, 0);
    }
    private double ReadDouble(byte[] source, int offset)
    {
        CopySample(source, offset, sampleBuffer);
        if (swapBytes)
        {
            Array.Reverse(sampleBuffer);
        }
        return BitConverter.ToDouble(sampleBuffer, 0);
    }
    private static void CopySample(byte[] source, int offset, byte[] destination)
    {
        Array.Copy(source, offset, destination, 0, destination.Length);
    }
    private static bool NeedsByteSwap(TiffByteOrder value)
    {
        bool isInputLittleEndian = (value == TiffByteOrder.LittleEndian);
        // Bytes are swapped when the file's byte order differs from the machine's.
        return BitConverter.IsLittleEndian != isInputLittleEndian;
    }
}

#endregion [BitmapProcessors]

internal sealed class ProcessingException5 : Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingException5"/> class.
    /// </summary>
    /// <param name="message">Exception message.</param>
    internal ProcessingException5(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingException5"/> class.
    /// </summary>
    /// <param name="message">Exception message.</param>
    /// <param name="inner">Inner exception.</param>
    internal ProcessingException5(string message, Exception inner)
        : base(message, inner)
    {
    }
}
