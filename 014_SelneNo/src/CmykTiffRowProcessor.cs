/*
 * Writes CMYK scanlines for TIFF output from 32-bit ARGB ints, using four bytes per pixel, or five
 * with alpha when bits per pixel is 40. When an ICC profile stream is set, each row goes to
 * CmykColorHelper together with the stream from ProfileProvider. Otherwise a simple per-pixel
 * formula runs under Parallel.For. In both cases bufferIndex moves past the row's bytes
 * afterwards. Because serialization is opt-in, the profile is carried only through
 * SerializableStream, as a byte array.
 */
using System;
using SelneNo;
using SelneNo.ImageOptions;
using System.Threading.Tasks;
using Newtonsoft.Json;

[JsonObject(MemberSerialization = MemberSerialization.OptIn)]
internal sealed partial class CmykTiffRowProcessor : TiffScanlineEncoder.PaletteBitUtil
{
    public CmykTiffRowProcessor(TiffOptions options, int width, int height, int read, MemoryCache memoryCache)
        : base(options, width, height, read, options.BitsPerPixel, memoryCache)
    {
        // The profile stream comes from the options and may be null; null selects the formula path
        // in WriteCmykRows.
        iccStream = options.IccProfile;
    }


    [JsonProperty] protected byte[] SerializableStream
    {
        get
        {
            if (iccStream == null)
            {
                return null;
            }

            var inputCmyk = new byte[iccStream.Length];
            // The position is saved and restored around the full read, so reading this property
            // does not disturb later reads of the profile.
            var cmykPosition = iccStream.Position;
            iccStream.Position = 0;
            StreamHelpers2.ReadFully(iccStream, inputCmyk, 0, (int)iccStream.Length);
            iccStream.Position = cmykPosition;
            return inputCmyk;
        }
        set
        {
            // Deserializing null keeps the current stream. A non-null array gets a fresh stream,
            // whose position is left at the end of the written bytes.
            if (value != null)
            {
                iccStream = new MemoryBufferStream();
                iccStream.Write(value, 0, value.Length);
            }
        }
    }

    private bool Is40BitsPerPixel()
    {
        bool result = bitsPerPixel == 40;
        return result;
    }

    protected override void WriteCmykRows(int[] intBuf, int intBufPos, int columnPos)
    {
        var cmykLocal = iccStream;

        Action<int> cmyk2position = Is40BitsPerPixel()
            ? (Action<int>)(i =>
            {

                int argb = intBuf[intBufPos + i];
                byte A = (byte)(argb >> 24);
                byte R = (byte)(argb >> 16);
                byte G = (byte)(argb >> 8);
                byte B = (byte)(argb >> 0);

                int maxColor = Math.Max(R, Math.Max(G, B));
                byte K = (byte)(0xff - maxColor);
                // For R=200, G=100, B=50, the max is 200, so K=55 and the channels are 0,
                // 100*255/200=127 and 150*255/200=191. All-zero input takes K=255 with channels 0,
                // which avoids using 255-K = 0 as a divisor.
                byte R2 = (byte)((maxColor == 0 ? 0 : ((0xff - R - K) * 255) / (255 - K)));
                byte G2 = (byte)((maxColor == 0 ? 0 : ((0xff - G - K) * 255) / (255 - K)));
                byte B2 = (byte)((maxColor == 0 ? 0 : ((0xff - B - K) * 255) / (255 - K)));
                // Each iteration writes only its own slot at bufferIndex + i*5 (or i*4 below), so
                // the parallel iterations never write the same bytes.
                int k = bufferIndex + (i * 5);
                buffer[k] = R2;
                buffer[k + 1] = G2;
                buffer[k + 2] = B2;
                buffer[k + 3] = K;
                buffer[k + 4] = A;


            })
            : i =>
            {

                int argb = intBuf[intBufPos + i];
                byte R = (byte)(argb >> 16);
                byte G = (byte)(argb >> 8);
                byte B = (byte)(argb >> 0);

                int maxColor = Math.Max(R, Math.Max(G, B));
                byte K = (byte)(0xff - maxColor);
                byte R2 = (byte)((maxColor == 0 ? 0 : ((0xff - R - K) * 255) / (255 - K)));
                byte G2 = (byte)((maxColor == 0 ? 0 : ((0xff - G - K) * 255) / (255 - K)));
                byte B2 = (byte)((maxColor == 0 ? 0 : ((0xff - B - K) * 255) / (255 - K)));
                int k = bufferIndex + (i * 4);
                buffer[k] = R2;
                buffer[k + 1] = G2;
                buffer[k + 2] = B2;
                buffer[k + 3] = K;

            };

        if (cmykLocal != null)
        {
            bool is40Bits = Is40BitsPerPixel();
            int pixelsToCopy;
            if (is40Bits)
            {
                CmykColorHelper.ConvertArgbToCmyka(intBuf, intBufPos, columnPos, buffer, bufferIndex, ProfileProvider.GetInstance().Stream, cmykLocal);
                pixelsToCopy = columnPos * 5;
            }
            else
            {
                CmykColorHelper.ConvertArgbToCmyk(intBuf, intBufPos, columnPos, buffer, bufferIndex, ProfileProvider.GetInstance().Stream, cmykLocal);
                pixelsToCopy = columnPos * 4;
            }

            bufferIndex += pixelsToCopy;
        }
        else
        {
            bool is40Bits = Is40BitsPerPixel();
            int pixelsToCopy;
            if (is40Bits)
            {
                // Parallel.For returns only after every iteration has finished, so bufferIndex,
                // which the lambdas read, is advanced only once the whole row is written.
                Parallel.For(0, columnPos, cmyk2position);
                pixelsToCopy = columnPos * 5;
            }
            else
            {
                Parallel.For(0, columnPos, cmyk2position);
                pixelsToCopy = columnPos * 4;
            }

            bufferIndex += pixelsToCopy;
        }
    }
}
