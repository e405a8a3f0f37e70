/*
 * Turns a rectangle of decoded pixels, given as ARGB integers or as packed bytes, into one byte
 * buffer per layer channel and loads those buffers into a channel list. Process builds that list
 * once with BuildChannels, creates buffers for it, fills them according to the header's color
 * mode, widens 8-bit values in 16-bit buffers, and finally passes each buffer to
 * ChannelInformation.LoadData. The list is kept in the channels field, so later rectangles reuse
 * the same channel objects. Buffers are keyed by channel id: 0 and up for color, -1 for alpha
 * written from the pixels, -2 taken from the layer's own -2 data and -3 from its -3 channel.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed class LayerChannelLoader : IPartialArgb32PixelLoader, IPartialRawDataLoader
{
    /// <summary>
    /// Bits per sample of the target buffers; 16 means two bytes per sample and turns on the
    /// widening step.
    /// </summary>
    private readonly int bitsPerPixel;
    private readonly IColorPalette palette;
    private readonly PsdHeader2 header;
    private readonly Layer layer;
    /// <summary>
    /// -1 lets each channel keep its own compression; any other value overrides it in
    /// GetCompression.
    /// </summary>
    private readonly int compressionMethod;

    /// <summary>
    /// Built on the first Process call and reused; its order sets the order of LoadData calls.
    /// </summary>
    private ChannelInformation[] channels;

    public LayerChannelLoader(Layer layer, int bitsPerPixel, IColorPalette palette, PsdHeader2 ownerHeader,
        int compressionMethod)
    {
        this.layer = layer;
        this.bitsPerPixel = bitsPerPixel;
        this.palette = palette;
        this.header = ownerHeader;
        this.compressionMethod = compressionMethod;
    }

    public ChannelInformation[] GetChannels()
    {
        return this.channels;
    }

    /// <summary>
    /// Color channel count for the header's mode, without alpha or mask. The header's own channel
    /// count is checked only in Indexed mode, where more than one channel throws; unsupported modes
    /// throw NotSupportedException.
    /// </summary>
    internal static int GetChannelCount(PsdHeader2 header)
    {
        // Samples per pixel - number of channels
        short numberOfChannels = header.ChannelCount();
        ColorModes colorMode = header.ColorMode();

        switch (colorMode)
        {
            case ColorModes.Rgb:
            case ColorModes.Lab:
                return 3;
            case ColorModes.Cmyk:
            case ColorModes.Multichannel:
                return 4;
            case ColorModes.Grayscale:
            case ColorModes.Duotone:
                return 1;
            case ColorModes.Indexed:
                if (numberOfChannels > 1)
                {
                    throw new PsdImageException(StringTable.DecodeString(2109617898));
                }

                return 1;
            default:
                throw new NotSupportedException(string.Concat(StringTable.DecodeString(2109617725), colorMode,
                    StringTable.DecodeString(2109617735)));
        }
    }

    /// <summary>
    /// The channel layout is built only once here and reused on later calls, as in the byte
    /// overload.
    /// </summary>
    public void Process(Rectangle bounds, int[] args, Point savePosition, Point readPos)
    {
        // A layer without channel information is left untouched.
        if (this.layer.ChannelInformation == null)
        {
            return;
        }

        if (this.channels == null)
        {
            this.BuildChannels();
        }

        Dictionary<int, ChunkedByteArray> buffers = this.CreateBuffers(bounds);
        // The fill methods get bytes per sample by dividing the buffer size by the pixel array
        // length, so that length must match the pixel count of bounds.
        this.FillFromArgb(args, buffers);
        // Only 16-bit buffers need widening, since the fill steps write one byte per value.
        if (this.bitsPerPixel == 16)
        {
            this.Expand16BitChannels(buffers);
        }

        Size sourceImageSize = new Size(this.layer.Width, this.layer.Height);

        this.ApplyBuffers(buffers, sourceImageSize, bounds);
    }

    public void Process(Rectangle bounds, byte[] args, Point savePosition, Point readPos)
    {
        if (this.layer.ChannelInformation == null)
        {
            return;
        }

        if (this.channels == null)
        {
            this.BuildChannels();
        }

        Dictionary<int, ChunkedByteArray> buffers = this.CreateBuffers(bounds);
        // FillFromBytes gets the input bytes per pixel from args.Length divided by the pixel
        // count, so both 4 and 5 bytes per pixel are read.
        this.FillFromBytes(args, buffers);
        if (this.bitsPerPixel == 16)
        {
            this.Expand16BitChannels(buffers);
        }

        Size sourceImageSize = new Size(this.layer.Width, this.layer.Height);

        this.ApplyBuffers(buffers, sourceImageSize, bounds);
    }

    public void Process(Rectangle bounds, byte[] args, Point savePosition, Point readPos, LoadOptions loadOptions)
    {
        this.Process(bounds, args, savePosition, readPos);
    }

    /// <summary>
    /// FillRgb, FillRgba and the gray, indexed and Lab cases of FillConverted write each value into
    /// the last byte of its sample, leaving the first byte of a two-byte sample zero. When every
    /// even-index byte of a buffer is zero, the value is copied into it as well, so 0x80 becomes
    /// 0x8080. Buffer -1 is always checked; the others only in Grayscale and RGB modes.
    /// </summary>
    private void Expand16BitChannels(Dictionary<int, ChunkedByteArray> buffers)
    {
        foreach (KeyValuePair<int, ChunkedByteArray> kvp in buffers)
        {
            ChunkedByteArray rawBuffer = kvp.Value;

            // Depends on the header alone, so it has the same value for every buffer.
            bool isColorChannel = this.header.ColorMode() == ColorModes.Grayscale ||
                                  this.header.ColorMode() == ColorModes.Rgb;
            if (kvp.Key != -1 && !isColorChannel)
            {
                continue;
            }

            // if every even byte is zero, copy odd bytes to even bytes
            bool isAllTwoBytesEmpty = this.IsEveryOtherByteZero(rawBuffer);
            if (isAllTwoBytesEmpty)
            {
                CopyOddBytesToEven(rawBuffer);
            }
        }
    }

    /// <summary>
    /// Walks sample pairs, copying the byte at i + 1 to i; the length is taken as even, as in
    /// two-byte sample buffers.
    /// </summary>
    private static void CopyOddBytesToEven(ChunkedByteArray gdiRawData)
    {
        for (int i = 0; i < gdiRawData.GetLength(); i += 2)
        {
            gdiRawData[i] = gdiRawData[i + 1];
        }
    }

    /// <summary>
    /// Stops at the first nonzero even-index byte; an empty buffer counts as all zero.
    /// </summary>
    private bool IsEveryOtherByteZero(ChunkedByteArray gdiRawData)
    {
        bool isAllTwoBytesEmpty = true;

        for (int i = 0; i < gdiRawData.GetLength(); i += 2)
        {
            if (gdiRawData[i] != 0)
            {
                isAllTwoBytesEmpty = false;
                break;
            }
        }

        return isAllTwoBytesEmpty;
    }

    /// <summary>
    /// Each channel is loaded with its buffer for requiredRectangle inside the layer-sized source.
    /// When the rectangle's right and bottom edges equal the layer size, each channel other than -3
    /// is loaded a second time with the layer bounds and the mask rectangle, or Rectangle.Empty
    /// without mask data.
    /// </summary>
    private void ApplyBuffers(Dictionary<int, ChunkedByteArray> buffers, Size sourceRectangle, Rectangle requiredRectangle)
    {
        foreach (ChannelInformation channel in this.channels)
        {
            int channelId = channel.ChannelID;
            if (sourceRectangle.Width == requiredRectangle.Right &&
                sourceRectangle.Height == requiredRectangle.Bottom)
            {
                channel.LoadData(buffers[channelId], sourceRectangle, requiredRectangle);
                if (channelId != -3)
                {
                    ChunkedByteArray data;
                    // If the rectangle covers the whole layer, the fresh buffer already holds all
                    // of it; otherwise the channel's own data from GetData is used for the second
                    // load.
                    if (sourceRectangle.Width == requiredRectangle.Width &&
                        sourceRectangle.Height == requiredRectangle.Height)
                    {
                        data = buffers[channelId];
                    }
                    else
                    {
                        data = channel.GetData();
                    }

                    channel.LoadData(data, this.layer.Bounds,
                        this.layer.LayerMaskData == null ? Rectangle.Empty : this.layer.LayerMaskData.MaskRectangle);
                }
            }
            else
            {
                channel.LoadData(buffers[channelId], sourceRectangle, requiredRectangle);
            }
        }
    }

    /// <summary>
    /// Only RGB is copied directly, with alpha when a -1 buffer exists; every other mode goes
    /// through FillConverted.
    /// </summary>
    private void FillFromArgb(int[] argbData, Dictionary<int, ChunkedByteArray> buffers)
    {
        ColorModes colorMode = this.header.ColorMode();
        switch (colorMode)
        {
            case ColorModes.Rgb:
                if (buffers.ContainsKey(-1))
                {
                    // RGB with alpha
                    this.FillRgba(argbData, buffers);
                }
                else
                {
                    // plain RGB
                    this.FillRgb(argbData, buffers);
                }

                break;

            default:
                // do a color conversion
                this.FillConverted(argbData, buffers);
                break;
        }
    }

    private void FillRgb(int[] args, Dictionary<int, ChunkedByteArray> buffers)
    {
        long argbLength = args.Length;
        // The bytes-per-sample ratio is passed to EnsureIntRange before the int cast. Example: 100
        // pixels in 200-byte buffers give 2 bytes per sample, and values land at offsets 1, 3, 5
        // and so on; 8-bit buffers give ratio 1 and offset 0.
        ChunkedByteArray.EnsureIntRange(buffers[0].GetLength() / argbLength);
        long bgra, rowStartPosition;
        long bytesPerPixel = (int)(buffers[0].GetLength() / argbLength);
        long xStartPostition = bytesPerPixel - 1;
        for (bgra = 0; bgra < argbLength; bgra++)
        {
            int argb = args[bgra];

            rowStartPosition = bgra * bytesPerPixel;

            // Channels 0, 1 and 2 take bits 16 to 23, 8 to 15 and 0 to 7 of each ARGB value.
            buffers[0][rowStartPosition + xStartPostition] = (byte)(argb >> 16); // R
            buffers[1][rowStartPosition + xStartPostition] = (byte)(argb >> 8); // G
            buffers[2][rowStartPosition + xStartPostition] = (byte)argb; // B
        }
    }

    private void FillRgba(int[] argbPixels, Dictionary<int, ChunkedByteArray> buffers)
    {
        long i;

        long argbLength = argbPixels.Length;
        ChunkedByteArray.EnsureIntRange(buffers[0].GetLength() / argbLength);
        long bytesPerPixel = (int)(buffers[0].GetLength() / argbLength);
        long xStartPostition = bytesPerPixel - 1;

        long argbPixel;
        long rowStartPosition;

        for (i = 0; i < argbLength; i++)
        {
            argbPixel = argbPixels[i];
            rowStartPosition = i * bytesPerPixel;

            // Alpha is the top byte; argbPixel is a long holding the sign-extended int, and the
            // byte cast keeps only the low 8 bits of each shift.
            buffers[-1][rowStartPosition + xStartPostition] = (byte)(argbPixel >> 24);
            buffers[0][rowStartPosition + xStartPostition] = (byte)(argbPixel >> 16); // R
            buffers[1][rowStartPosition + xStartPostition] = (byte)(argbPixel >> 8); // G
            buffers[2][rowStartPosition + xStartPostition] = (byte)argbPixel; // B
        }
    }

    /// <summary>
    /// Converts each ARGB value to the header's color mode, one pixel per pass. CMYK and
    /// Multichannel write through the converter fetched once for the header's depth and mode; the
    /// other modes write bytes at the last byte of each sample.
    /// </summary>
    private void FillConverted(int[] argbPixels, Dictionary<int, ChunkedByteArray> buffers)
    {
        int i;
        int argbPixel;
        byte b;
        byte r;
        int sourceWidth;
        int sourceXpoistion;
        byte g;
        int channelOffset;
        TripleCallback<ChunkedByteArray, double, int> converter =
            ColorConverter2.GetComponentWriter(this.header.Depth(), this.header.ColorMode());
        sourceWidth = argbPixels.Length;
        ChunkedByteArray.EnsureIntRange(buffers[0].GetLength() / sourceWidth);
        sourceXpoistion = (int)(buffers[0].GetLength() / sourceWidth);
        int xPosition = sourceXpoistion - 1;
        for (i = 0; i < sourceWidth; i++)
        {
            channelOffset = i * sourceXpoistion + xPosition;

            argbPixel = argbPixels[i];
            r = (byte)(argbPixel >> 16);
            g = (byte)(argbPixel >> 8);
            b = (byte)argbPixel;

            ColorModes colorMode = this.header.ColorMode();
            switch (colorMode)
            {
                case ColorModes.Cmyk:
                case ColorModes.Multichannel:
                    this.WriteCmyk(buffers, r, g, b, i, sourceXpoistion, converter);
                    break;

                case ColorModes.Grayscale:
                case ColorModes.Duotone:
                    // Equal components are kept as they are; otherwise the Rec. 709 luma weights
                    // give the gray, so pure red (255, 0, 0) becomes round(54.213) = 54.
                    byte gray = r == g && r == b ? r : (byte)Math.Round(0.2126 * r + 0.7152 * g + 0.0722 * b);
                    buffers[0][channelOffset] = gray;
                    break;

                case ColorModes.Indexed:
                    int argbPixelLocal = argbPixels[i];
                    // Stores the index of the palette color nearest to the full ARGB value, cast
                    // to a byte.
                    int index = this.palette.GetNearestColorIndex(argbPixelLocal);
                    buffers[0][channelOffset] = (byte)index;
                    break;
                case ColorModes.Lab:
                    double l, a1, b1;
                    int intR = r;
                    int intG = g;
                    int intB = b;
                    // Lab values come from two conversion steps with the D65 profile, and the
                    // three results fill channels 0 to 2.
                    ColorConverter2.RgbToPelvilia(intR, intG, intB, out l, out a1, out b1, ColorProfile2.D65);

                    byte bytL;
                    byte bytA;
                    byte btytB;
                    ColorConverter2.PelviliaToLabBytes(l, a1, b1, out bytL, out bytA, out btytB, ColorProfile2.D65);

                    buffers[0][channelOffset] = bytL;
                    buffers[1][channelOffset] = bytA;
                    buffers[2][channelOffset] = btytB;
                    break;

                default:
                    throw new NotSupportedException(
                        string.Format(StringTable.DecodeString(2109617774), this.header.ColorMode()));
            }

            // Alpha is written only when a -1 buffer was created, at the same offset as the color
            // bytes.
            if (buffers.ContainsKey(-1))
            {
                // if alpha channel exists, process it as another channel
                byte alpha = (byte)(argbPixel >> 24);
                buffers[-1][channelOffset] = alpha;
            }
        }
    }

    /// <summary>
    /// Reads each pixel from argbData at i * bytes, bytes being the input size per pixel, and
    /// writes at i * bitDiff. bitDiff is the header's bytes per sample, but 1 when header and layer
    /// header depths match: a 16-bit header over an 8-bit layer gives 2, equal depths give 1.
    /// </summary>
    private void FillFromBytes(byte[] argbData, Dictionary<int, ChunkedByteArray> buffers)
    {
        byte a;
        byte r;
        int bitDiff = this.header.Depth() / 8;
        byte g;
        byte b;
        int i;
        int offset;
        byte alpha;
        int numberOfPixel;
        int bytes;
        int layerBitDiff = this.layer.GetHeader().Depth() / 8;

        bitDiff = bitDiff == layerBitDiff ? 1 : bitDiff;

        ChunkedByteArray.EnsureIntRange(buffers[0].GetLength() / bitDiff);

        numberOfPixel = (int)(buffers[0].GetLength() / bitDiff);
        bytes = argbData.Length / numberOfPixel;

        for (i = 0; i < numberOfPixel; i++)
        {
            offset = i * bitDiff;
            int currentOffset = i * bytes;
            // The bytes at offsets 0 to 3, held in a, r, g and b, supply the components: RGB
            // writes the first three to channels 0 to 2, CMYK and Multichannel all four to
            // channels 0 to 3.
            a = argbData[currentOffset];
            r = argbData[currentOffset + 1];
            g = argbData[currentOffset + 2];
            b = argbData[currentOffset + 3];

            ColorModes colorMode = this.header.ColorMode();
            switch (colorMode)
            {
                case ColorModes.Rgb:
                    buffers[0][offset] = a;
                    buffers[1][offset] = r;
                    buffers[2][offset] = g;
                    break;
                case ColorModes.Cmyk:

                case ColorModes.Multichannel:
                    buffers[0][offset] = a;
                    buffers[1][offset] = r;
                    buffers[2][offset] = g;
                    buffers[3][offset] = b;

                    // With two bytes per sample the CMYK byte is repeated in the second byte, so
                    // the 16-bit value is the byte times 257.
                    if (bitDiff == 2)
                    {
                        buffers[0][offset + 1] = a;
                        buffers[1][offset + 1] = r;
                        buffers[2][offset + 1] = g;
                        buffers[3][offset + 1] = b;
                    }

                    break;

                case ColorModes.Grayscale:
                case ColorModes.Duotone:
                    // Same gray rule as in FillConverted, applied to the first three bytes.
                    byte gray = a == r && a == g ? a : (byte)Math.Round(0.2126 * a + 0.7152 * r + 0.0722 * g);

                    buffers[0][offset] = gray;

                    break;

                case ColorModes.Indexed:
                    // The fourth byte goes to the top of the ARGB value and the first three below
                    // it before the palette lookup.
                    int argb = b << 24 | a << 16 | r << 8 | g;
                    int index = this.palette.GetNearestColorIndex(argb);
                    buffers[0][offset] = (byte)index;

                    break;
                case ColorModes.Lab:
                    double l, a1, b1;
                    ColorConverter2.RgbToPelvilia(a, r, g, out l, out a1, out b1, ColorProfile2.D65);

                    byte bytL, bytA, btytB;
                    ColorConverter2.PelviliaToLabBytes(l, a1, b1, out bytL, out bytA, out btytB, ColorProfile2.D65);

                    buffers[0][offset] = bytL;
                    buffers[1][offset] = bytA;
                    buffers[2][offset] = btytB;
                    break;

                default:
                    throw new NotSupportedException(
                        string.Format(StringTable.DecodeString(2109617774), this.header.ColorMode()));
            }

            // The fourth byte serves as alpha unless each pixel has five bytes, in which case the
            // fifth is used; with two bytes per sample it fills both.
            if (buffers.ContainsKey(-1))
            {
                // if alpha channel exists, process it as another channel
                alpha = b;
                if (bytes == 5)
                {
                    alpha = argbData[currentOffset + 4];
                }

                buffers[-1][offset] = alpha;
                if (bitDiff == 2)
                {
                    buffers[-1][offset + 1] = alpha;
                }
            }
        }
    }

    /// <summary>
    /// Same mapping for plain byte arrays, with the pixel count taken from buffers[0].Length and no
    /// EnsureIntRange call.
    /// </summary>
    private void FillFromBytes(byte[] argbData, Dictionary<int, byte[]> buffers)
    {
        byte a;
        byte r;
        int bitDiff = this.header.Depth() / 8;
        byte g;
        byte b;
        int i;
        int offset;
        byte alpha;
        int length;
        int bytes;
        int layerBitDiff = this.layer.GetHeader().Depth() / 8;

        bitDiff = bitDiff == layerBitDiff ? 1 : bitDiff;

        length = buffers[0].Length / bitDiff;
        bytes = argbData.Length / length;

        for (i = 0; i < length; i++)
        {
            offset = i * bitDiff;
            int currentOffset = i * bytes;
            a = argbData[currentOffset];
            r = argbData[currentOffset + 1];
            g = argbData[currentOffset + 2];
            b = argbData[currentOffset + 3];

            ColorModes colorMode = this.header.ColorMode();
            switch (colorMode)
            {
                case ColorModes.Rgb:
                    buffers[0][offset] = a;
                    buffers[1][offset] = r;
                    buffers[2][offset] = g;
                    break;
                case ColorModes.Cmyk:
                case ColorModes.Multichannel:
                    buffers[0][offset] = a;
                    buffers[1][offset] = r;
                    buffers[2][offset] = g;
                    buffers[3][offset] = b;

                    if (bitDiff == 2)
                    {
                        buffers[0][offset + 1] = a;
                        buffers[1][offset + 1] = r;
                        buffers[2][offset + 1] = g;
                        buffers[3][offset + 1] = b;
                    }

                    break;
                case ColorModes.Grayscale:
                case ColorModes.Duotone:
                    byte gray = a == r && a == g ? a : (byte)Math.Round(0.2126 * a + 0.7152 * r + 0.0722 * g);

                    buffers[0][offset] = gray;

                    break;
                case ColorModes.Indexed:
                    int argb = b << 24 | a << 16 | r << 8 | g;
                    int index = this.palette.GetNearestColorIndex(argb);
                    buffers[0][offset] = (byte)index;

                    break;
                case ColorModes.Lab:
                    double l, a1, b1;
                    ColorConverter2.RgbToPelvilia(a, r, g, out l, out a1, out b1, ColorProfile2.D65);

                    byte bytL, bytA, btytB;
                    ColorConverter2.PelviliaToLabBytes(l, a1, b1, out bytL, out bytA, out btytB, ColorProfile2.D65);

                    buffers[0][offset] = bytL;
                    buffers[1][offset] = bytA;
                    buffers[2][offset] = btytB;
                    break;

                default:
                    throw new NotSupportedException(
                        string.Format(StringTable.DecodeString(2109617774), this.header.ColorMode()));
            }

            if (buffers.ContainsKey(-1))
            {
                // if alpha channel exists, process it as another channel
                alpha = b;
                if (bytes == 5)
                {
                    alpha = argbData[currentOffset + 4];
                }

                buffers[-1][offset] = alpha;
                if (bitDiff == 2)
                {
                    buffers[-1][offset + 1] = alpha;
                }
            }
        }
    }

    /// <summary>
    /// Uses the standard RGB to CMYK formula, and components are stored inverted (255 - value).
    /// Pure black gives k = 1, and c, m and y are then 0. Multichannel mode writes 0 to the fourth
    /// channel instead of K.
    /// </summary>
    private void WriteCmyk(Dictionary<int, ChunkedByteArray> buffers, byte r, byte g, byte b, int xPosition,
        int sourceXPosition, TripleCallback<ChunkedByteArray, double, int> converter)
    {
        double k;
        // channelOffset is the first byte of pixel xPosition's slot, sourceXPosition being the
        // bytes per sample.
        int channelOffset = xPosition * sourceXPosition;

        double dblR = r / 255.0;
        double dblG = g / 255.0;
        double dblB = b / 255.0;
        k = 1.0 - Math.Max(dblR, Math.Max(dblG, dblB));
        // Example: pure red (255, 0, 0) gives k = 0, c = 0, m = 1 and y = 1, so 255, 0, 0 are
        // written for C, M, Y and 255 for K.
        double c = k >= 1.0 ? 0.0 : (1.0 - dblR - k) / (1 - k);
        double m = k >= 1.0 ? 0.0 : (1.0 - dblG - k) / (1 - k);
        double y = k >= 1.0 ? 0.0 : (1.0 - dblB - k) / (1 - k);

        converter(buffers[0], 255 - c * 255, channelOffset);
        converter(buffers[1], 255 - m * 255, channelOffset);
        converter(buffers[2], 255 - y * 255, channelOffset);

        if (this.header.ColorMode() == ColorModes.Cmyk)
        {
            converter(buffers[3], 255 - k * 255, channelOffset);
        }
        else
        {
            converter(buffers[3], 0, channelOffset);
        }
    }

    /// <summary>
    /// Creates one buffer per built channel, keyed by channel id: -2 takes the layer's -2 raw data
    /// as resized by AddAlphaBuffer, -3 takes the layer's -3 channel data, and every other id gets
    /// a new buffer of bounds.Width * bounds.Height samples. A null allocation throws
    /// PsdImageException.
    /// </summary>
    private Dictionary<int, ChunkedByteArray> CreateBuffers(Rectangle bounds)
    {
        int i;
        ChannelInformation channel;
        ChannelInformation alpha = null;
        ChannelInformation mask = null;

        // Finds the layer's -2 and -3 channels; if an id appears more than once, the last one
        // wins.
        for (i = 0; i < this.layer.ChannelInformation.Length; i++)
        {
            channel = this.layer.ChannelInformation[i];

            if (channel.ChannelID == -2)
            {
                alpha = channel;
            }
            else if (channel.ChannelID == -3)
            {
                mask = channel;
            }
        }


        Dictionary<int, ChunkedByteArray> buffers = new Dictionary<int, ChunkedByteArray>();

        for (i = 0; i < this.channels.Length; i++)
        {
            ChannelInformation channelInformation = this.channels[i];

            if (channelInformation.ChannelID == -2)
            {
                this.AddAlphaBuffer(alpha, buffers);

                continue;
            }

            if (channelInformation.ChannelID == -3)
            {
                buffers.Add(-3, mask.GetData());
                continue;
            }

            ChunkedByteArray raw = PixelBufferAllocators.Get(PixelDataFormat.Standard)
                .Allocate((long)(bounds.Width * bounds.Height * (this.bitsPerPixel / 8)));
            if (raw == null)
            {
                throw new PsdImageException(StringTable.DecodeString(2109617600));
            }

            buffers.Add(channelInformation.ChannelID, raw);
        }

        return buffers;
    }

    /// <summary>
    /// Matches the layer's -2 data to bitsPerPixel. Equal depths keep the raw data with its
    /// compression; a wider target repeats every byte, [5, 9] becoming [5, 5, 9, 9], and marks the
    /// channel Raw; a narrower one keeps the first byte of each pair, [A, B, C, D] becoming [A, C].
    /// </summary>
    private void AddAlphaBuffer(ChannelInformation channel, Dictionary<int, ChunkedByteArray> buffers)
    {
        int fileBitDepth = this.layer.GetHeader().Depth();

        ChunkedByteArray raw = channel.GetRawData();

        if (this.bitsPerPixel == fileBitDepth)
        {
            // if header bits depth == layer bits depth, use ChannelData without changes
            // because alpha ChannelData has old ImageDataCompression.
            buffers.Add(-2, raw);
            return;
        }

        if (this.bitsPerPixel > fileBitDepth)
        {
            ChunkedByteArray extended = new ChunkedByteArray(raw.GetLength() * 2);
            int i;
            int j = 0;
            for (i = 0; i < raw.GetLength(); i++)
            {
                extended[j] = raw[i];
                extended[j + 1] = raw[i];

                j += 2;
            }

            channel.CompressionMethod = CompressionMethod.Raw;
            buffers.Add(-2, extended);
            return;
        }

        ChunkedByteArray res = new ChunkedByteArray(raw.GetLength() / 2);

        int p;
        int c = 0;
        for (p = 0; p < raw.GetLength(); p++)
        {
            res[c] = raw[p];
            // Together with the loop increment this moves p two bytes per output byte.
            p++;

            c++;
        }

        buffers.Add(-2, res);
    }

    /// <summary>
    /// The list has one slot per negative-id layer channel plus one per color channel from
    /// GetChannelCount. Layer channels with ids up to the color count minus one are copied with new
    /// compression and bitsPerPixel, and the slots left get new Raw-based channels numbered after
    /// the highest id seen. Example: an RGB layer with ids -1, 0 and 1 gets 4 slots, copies those
    /// three and adds id 2; a layer with no channels gets ids 0, 1 and 2.
    /// </summary>
    private void BuildChannels()
    {
        ChannelInformation[] layerInfo = this.layer.ChannelInformation;
        short maxChannel = 0;
        int rawLayerChannelsCount = 0;
        // In CMYK with exactly four header channels, a layer's -1 channel is left out of both the
        // count and the copy.
        bool isCmykWithoutAlpha = this.header.ColorMode() == ColorModes.Cmyk && this.header.ChannelCount() == 4;
        for (int i = 0; i < layerInfo.Length; i++)
        {
            ChannelInformation layerChannelInfo = layerInfo[i];
            if (layerChannelInfo.ChannelID >= 0)
            {
                continue;
            }

            if (layerChannelInfo.ChannelID == -1 && isCmykWithoutAlpha)
            {
                continue;
            }

            rawLayerChannelsCount++;
        }

        short numberOfChannels = (short)GetChannelCount(this.header);

        this.channels = new ChannelInformation[rawLayerChannelsCount + numberOfChannels];
        int j = 0;
        for (int i = 0; i < layerInfo.Length; i++)
        {
            ChannelInformation ci = layerInfo[i];
            short channelId = ci.ChannelID;
            // Color ids beyond the mode's range are not copied.
            if (channelId > numberOfChannels - 1)
            {
                continue;
            }

            if (isCmykWithoutAlpha && channelId == -1)
            {
                continue;
            }

            CompressionMethod compression = this.GetCompression(ci.CompressionMethod, channelId);

            this.channels[j++] = new ChannelInformation(compression, this.bitsPerPixel,
                    this.header.Version())
                { ChannelID = channelId };
            if (channelId > maxChannel)
            {
                maxChannel = channelId;
            }
        }

        for (; j < rawLayerChannelsCount + numberOfChannels; j++)
        {
            short localpositionsToUse;
            // Without layer channels numbering starts at 0; otherwise each new id is maxChannel +
            // 1, with maxChannel starting at 0 and raised by copied ids.
            if (layerInfo.Length == 0)
            {
                localpositionsToUse = maxChannel;
                maxChannel++;
            }
            else
            {
                localpositionsToUse = maxChannel = (short)(maxChannel + 1);
            }

            CompressionMethod compression = this.GetCompression(CompressionMethod.Raw, localpositionsToUse);
            this.channels[j] = new ChannelInformation(compression, this.layer.GetHeader())
            {
                ChannelID = localpositionsToUse
            };
        }
    }

    /// <summary>
    /// The constructor's method wins unless it is -1. Any value above RLE becomes RLE, and at 16
    /// bits or more RLE is replaced by ZipWithPrediction, or by Raw for channel -2. Example: an
    /// 8-bit loader keeps RLE, while a 16-bit one turns it into ZipWithPrediction.
    /// </summary>
    private CompressionMethod GetCompression(CompressionMethod imageDataCompression, int channelId)
    {
        CompressionMethod compression = (CompressionMethod)(this.compressionMethod == -1
            ? (short)imageDataCompression
            : (short)this.compressionMethod);
        compression = (short)compression > (short)CompressionMethod.RLE
            ? CompressionMethod.RLE
            : compression;

        // Zip Compression methods can be used only with 48-bit(bit depth 16 for channel) RGB images
        // Alpha and Mask channels should still be compressed by RLE.
        if (this.bitsPerPixel >= 16 && compression == CompressionMethod.RLE)
        {
            if (channelId == -2)
            {
                return CompressionMethod.Raw;
            }

            return CompressionMethod.ZipWithPrediction;
        }

        return compression;
    }
}
