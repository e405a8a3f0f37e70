/*
 * Turns rows of packed ARGB integers into CMYK bytes, or CMYK plus alpha when bitsPerPixel is 40,
 * and appends them to buffer at bufferIndex. With an ICC profile set, CmykColorHelper converts the
 * row using that profile and a resource stream; without one, a per-pixel black-extraction formula
 * runs in parallel. The profile also passes through JSON serialization as the opted-in
 * SerializableStream byte array.
 */
using SelneNo;
using SelneNo.ImageOptions;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

/// <summary>
/// Represents CMYK TIFF images exporter with less conversion artifacts.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class SeparatedAlphaReader : TiffPixelDecoder.TiffScanlineReader
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SeparatedAlphaReader"/> class.
    /// </summary>
    /// <param name="options">The tiff options.</param>
    /// <param name="width">The exported image width.</param>
    /// <param name="height">The exported image height.</param>
    /// <param name="tileSize">Size for each tile.</param>
    public SeparatedAlphaReader(TiffOptions options, int width, int height, int tileSize, BufferPool2 runner)
        : base(options, width, height, tileSize, options.BitsPerPixel, runner)
    {
        iccProfile = options.IccProfile;
    }

    /// <summary>
    /// Gets the serializable stream.
    /// </summary>
    [JsonProperty]
    protected byte[] SerializableStream
    {
        get
        {
            if (iccProfile == null)
            {
                return null;
            }

            var bytes = new byte[iccProfile.Length];
            // The whole profile is read from position 0, and the old position is put back
            // afterwards so other readers of the stream keep their place.
            var position = iccProfile.Position;
            iccProfile.Position = 0;
            StreamHelpers2.ReadFully(iccProfile, bytes, 0, (int)iccProfile.Length);
            iccProfile.Position = position;
            return bytes;
        }

        set
        {
            // A null value leaves the current profile as it is; otherwise the bytes are written
            // into a new TempFileStream.
            if (value != null)
            {
                iccProfile = new TempFileStream();
                iccProfile.Write(value, 0, value.Length);
            }
        }
    }

    /// <summary>
    /// 40 bits means five bytes per pixel, C, M, Y, K and alpha; any other count is written as
    /// four.
    /// </summary>
    private bool hasAlpha() => bitsPerPixel == 40;
    /// <summary>
    /// Exports the specified colors.
    /// </summary>
    /// <param name="colors">The colors.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="count">The count.</param>
    protected override void ProcessRow(int[] colors, int offset, int count)
    {
        int buffIndex;
        if (iccProfile != null)
        {
            if (hasAlpha())
            {
                // A fresh resource stream is opened and disposed for every row.
                using (var outputStream = EmbeddedResources.CreateSecondaryResourceSource().Stream)
                {
                    CmykColorHelper.GetCmykBA(colors, offset, count, buffer, bufferIndex, outputStream, iccProfile);
                }
                // bufferIndex advances by count times the bytes per pixel; nothing reported by the
                // helper is used.
                buffIndex = count * 5;
            }
            else
            {
                using (var outputStream = EmbeddedResources.CreateSecondaryResourceSource().Stream)
                {
                    CmykColorHelper.GetCmykB(colors, offset, count, buffer, bufferIndex, outputStream, iccProfile);
                }
                buffIndex = count * 4;
            }
            bufferIndex += buffIndex;
            return;
        }

        if (hasAlpha())
        {
            // Each iteration writes only its own five bytes at bufferIndex + i * 5, so iterations
            // touch disjoint parts of buffer. bufferIndex is only read inside the loop.
            Parallel.For(0, count, i =>
            {
                int argb = colors[offset + i];
                byte alpha = (byte)(argb >> 24);
                byte red = (byte)(argb >> 16);
                byte green = (byte)(argb >> 8);
                byte blue = (byte)argb;
                byte maxRGB = (byte)Math.Max(red, Math.Max(green, blue));
                byte cyan = 0, magenta = 0, yellow = 0, key = 0;
                // Key is 255 minus the brightest channel, so 255 - red - key equals maxRGB - red,
                // which lies between 0 and maxRGB, and each quotient fits a byte. A zero maxRGB
                // would make 255 - key zero, which is why it is guarded. Red 255, 0, 0 gives 0,
                // 255, 255, 0, and gray 128 gives 0, 0, 0, 127.
                key = (byte)(255 - maxRGB);
                cyan = (byte)maxRGB == 0 ? (byte)0 : (byte)((255 - red - key) * 255 / (255 - key));
                magenta = (byte)maxRGB == 0 ? (byte)0 : (byte)((255 - green - key) * 255 / (255 - key));
                yellow = (byte)maxRGB == 0 ? (byte)0 : (byte)((255 - blue - key) * 255 / (255 - key));

                int index = bufferIndex + (i * 5);
                buffer[index] = cyan;
                buffer[index + 1] = magenta;
                buffer[index + 2] = yellow;
                buffer[index + 3] = key;
                buffer[index + 4] = alpha;
            });
            buffIndex = count * 5;
        }
        else
        {
            Parallel.For(0, count, i =>
            {
                int argb = colors[offset + i];
                byte red = (byte)(argb >> 16);
                byte green = (byte)(argb >> 8);
                byte blue = (byte)argb;
                byte maxRGB = (byte)Math.Max(red, Math.Max(green, blue));

                byte key = (byte)(255 - maxRGB);
                byte cyan = maxRGB == 0 ? (byte)0 : (byte)((255 - red - key) * 255 / (255 - key));
                byte magenta = maxRGB == 0 ? (byte)0 : (byte)((255 - green - key) * 255 / (255 - key));
                byte yellow = maxRGB == 0 ? (byte)0 : (byte)((255 - blue - key) * 255 / (255 - key));

                // Four bytes per pixel with no alpha, using the same formula as the alpha branch.
                int index = bufferIndex + (i * 4);
                buffer[index] = cyan;
                buffer[index + 1] = magenta;
                buffer[index + 2] = yellow;
                buffer[index + 3] = key;
            });
            buffIndex = count * 4;
        }
        // Moving bufferIndex after the row lets the next call append behind these pixels.
        bufferIndex += buffIndex;
    }
}
