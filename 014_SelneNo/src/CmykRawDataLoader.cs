/*
 * Converts rows of RGB bytes or ARGB32 integers into 4-byte CMYK pixels for a wrapped raw-data
 * loader. The constructor builds a colour pipeline from two caller streams, each with an embedded
 * profile as its fallback. The ConvertRow overrides send rows through that pipeline, or through a
 * plain arithmetic formula when no pipeline is present. Every output channel is stored inverted,
 * as 255 times one minus the ink amount, then clamped and truncated to a byte.
 */
using System;
using SelneNo;

internal sealed class CmykRawDataLoader : PartialPixelLoader5
{
    private readonly ColorTransformPipeline colorPipeline;

    /// <summary>
    /// The first stream is paired with the secondary embedded resource and the second with the
    /// primary one, and the two profiles are added to the pipeline in that order.
    /// </summary>
    public CmykRawDataLoader(IPartialRawDataLoader partialRawDataLoader, System.IO.Stream stream, System.IO.Stream stream2)
    {
        this.wrappedLoader = partialRawDataLoader;
        this.pixelDataFormat = PixelDataFormat.Cmyk;
        this.colorPipeline = new ColorTransformPipeline();
        this.colorPipeline.AddProfilesWithFallback(stream, EmbeddedResources.CreateSecondaryResourceSource().Stream);
        this.colorPipeline.AddProfilesWithFallback(stream2, EmbeddedResources.CreatePrimaryResourceSource().Stream);
    }

    /// <summary>
    /// Each output pixel takes four bytes, one per CMYK channel.
    /// </summary>
    protected override byte GetBytesPerPixel()
    {
        return 4;
    }

    protected override void ConvertRow(byte[] rgbData, byte[] cmykData)
    {
        if (this.colorPipeline != null)
        {
            this.ConvertToCmyk(rgbData, cmykData, this.colorPipeline);
        }
        else
        {
            this.ConvertToCmyk(rgbData, cmykData);
        }
    }

    protected override void ConvertRow(int[] argb32, int offset, int count, byte[] cmyk, int resultOffset = 0)
    {
        if (this.colorPipeline != null)
        {
            this.ConvertToCmykCached(argb32, offset, count, cmyk, resultOffset);
        }
        else
        {
            ConvertToCmyk(argb32, offset, count, cmyk, resultOffset);
        }
    }

    /// <summary>
    /// The input holds packed RGB triples, and the output receives one 4-byte CMYK group per
    /// triple, written from index 0.
    /// </summary>
    private void ConvertToCmyk(byte[] bytes, byte[] bytes2, ColorTransformPipeline pipeline)
    {
        int num = 0;

        // This throws only when both the source length is not a multiple of 3 and the destination
        // length is not a multiple of 4; if just one of them fits, the loop runs.
        if (bytes.Length % 3 != 0)
        {
            if (bytes2.Length % 4 != 0)
            {
                throw new UnsupportedFormatException();
            }
        }

        float[] sourceColor = new float[3];
        float[] dest = new float[4];

        // Channels are scaled to 0..1 before the transform. For example, a pipeline result of 0.25
        // for cyan is written as 255 * 0.75 = 191.25, which truncates to 191.
        for (int i = 0; i < bytes.Length; i += 3)
        {
            sourceColor[0] = bytes[i] / 255f;
            sourceColor[1] = bytes[i + 1] / 255f;
            sourceColor[2] = bytes[i + 2] / 255f;
            pipeline.Transform(sourceColor, dest);
            float num3 = dest[0];
            float num4 = dest[1];
            float num5 = dest[2];
            float num6 = dest[3];
            bytes2[num++] = (byte)GeometryHelper3.Clamp(255f * (1f - num3), 0f, 255f);
            bytes2[num++] = (byte)GeometryHelper3.Clamp(255f * (1f - num4), 0f, 255f);
            bytes2[num++] = (byte)GeometryHelper3.Clamp(255f * (1f - num5), 0f, 255f);
            bytes2[num++] = (byte)GeometryHelper3.Clamp(255f * (1f - num6), 0f, 255f);
        }
    }

    /// <summary>
    /// The destination is pinned so it can be written through a pointer. resultOffset is a byte
    /// index, so pixel i lands at resultOffset + 4 * i.
    /// </summary>
    private unsafe void ConvertToCmykCached(int[] argb32, int offset, int count, byte[] cmyk, int resultOffset)
    {
        if (this.colorPipeline == null)
        {
            ConvertToCmyk(argb32, offset, count, cmyk, resultOffset);
            return;
        }

        float[] sourceColor = new float[3];
        float[] dest = new float[4];

        using (var pbytes = new PinnedArray<byte>(cmyk))
        {
            byte* bytes = pbytes.GetPointer() + resultOffset;
            // A new cache is made on each call, so repeated colours are reused only within one
            // row. The key is the full 32-bit value, alpha included, although alpha never reaches
            // the transform.
            var hasher = new HashCache(256, 4);
            for (int i = 0; i < count; i++)
            {
                int pxl = argb32[offset + i];
                int bucket = hasher.Hash(pxl);
                byte* result = bytes + i * 4;
                // On a hit the pixel is skipped without running the transform.
                if (hasher.TryGet(pxl, bucket, result))
                {
                    continue;
                }

                sourceColor[0] = ((pxl >> 16 & 0xff) / 255f);
                sourceColor[1] = ((pxl >> 8 & 0xff) / 255f);
                sourceColor[2] = ((pxl >> 0 & 0xff) / 255f);
                this.colorPipeline.Transform(sourceColor, dest);
                result[0] = (byte)GeometryHelper3.Clamp(255f * (1f - dest[0]), 0f, 255f);
                result[1] = (byte)GeometryHelper3.Clamp(255f * (1f - dest[1]), 0f, 255f);
                result[2] = (byte)GeometryHelper3.Clamp(255f * (1f - dest[2]), 0f, 255f);
                result[3] = (byte)GeometryHelper3.Clamp(255f * (1f - dest[3]), 0f, 255f);
                // The freshly converted bytes are stored under this pixel, so later equal pixels
                // in the row can take the hit path.
                hasher.Set(pxl, bucket, result);
            }
        }
    }

    // ReSharper disable once InconsistentNaming
    private void ConvertToCmyk(byte[] r_g_b_buffer, byte[] c_m_y_k_buffer)
    {
        // This arithmetic conversion is used without a pipeline. K is 1 minus the brightest
        // channel, and C, M and Y are each channel's shortfall rescaled by 1 - K. For example,
        // pure red (255, 0, 0) gives K = 0, C = 0 and M = Y = 1, written inverted as 255, 0, 0,
        // 255.
        int resultIndex = 0;
        for (int i = 0; i < r_g_b_buffer.Length; i += 3)
        {
            double red = r_g_b_buffer[i] / 255.0;
            double green = r_g_b_buffer[i + 1] / 255.0;
            double blue = r_g_b_buffer[i + 2] / 255.0;
            double k = 1.0 - Math.Max(blue, Math.Max(red, green));
            double cyan = 0;
            double magenta = 0;
            double yellow = 0;
            // Near-black (K within 0.001 of 1) would divide by almost zero, so C, M and Y are set
            // to 0 and black is written as 255, 255, 255, 0.
            if (Math.Abs(k - 1) < 0.001)
            {
                cyan = yellow = magenta = 0;
            }
            else
            {
                cyan = (1 - red - k) / (1 - k);
                magenta = (1 - green - k) / (1 - k);
                yellow = (1 - blue - k) / (1 - k);
            }

            c_m_y_k_buffer[resultIndex++] = (byte)GeometryHelper3.Clamp(255 * (1 - cyan), 0d, 255d);
            c_m_y_k_buffer[resultIndex++] = (byte)GeometryHelper3.Clamp(255 * (1 - magenta), 0d, 255d);
            c_m_y_k_buffer[resultIndex++] = (byte)GeometryHelper3.Clamp(255 * (1 - yellow), 0d, 255d);
            c_m_y_k_buffer[resultIndex++] = (byte)GeometryHelper3.Clamp(255 * (1 - k), 0d, 255d);
        }
    }

    // ReSharper disable once InconsistentNaming
    private static void ConvertToCmyk(int[] argb32, int offset, int count, byte[] c_m_y_k_buffer,
        int resultOffset)
    {
        // This uses the same arithmetic as the byte overload. It reads red, green and blue from
        // bits 16–23, 8–15 and 0–7 of each ARGB value, ignores alpha, and writes from resultOffset
        // onward; offset advances only in the local copy.
        var resultIndex = resultOffset;
        double k;
        byte[] buffer = c_m_y_k_buffer;
        for (int i = 0; i < count; i++)
        {
            int argb = argb32[offset++];
            double red = (byte)(argb >> 16) / 255.0;
            double green = (byte)(argb >> 8) / 255.0;
            double blue = (byte)(argb) / 255.0;
            k = 1 - Math.Max(blue, Math.Max(red, green));

            double cyan;
            double magenta;
            double yellow;
            if (Math.Abs((k - 1)) < 0.001)
            {
                cyan = yellow = magenta = 0;
            }
            else
            {
                cyan = (1 - red - k) / (1 - k);
                magenta = (1 - green - k) / (1 - k);
                yellow = (1 - blue - k) / (1 - k);
            }

            buffer[resultIndex++] = (byte)GeometryHelper3.Clamp(255 * (1 - cyan), 0d, 255d);
            buffer[resultIndex++] = (byte)GeometryHelper3.Clamp(255 * (1 - magenta), 0d, 255d);
            buffer[resultIndex++] = (byte)GeometryHelper3.Clamp(255 * (1 - yellow), 0d, 255d);
            buffer[resultIndex++] = (byte)GeometryHelper3.Clamp(255 * (1 - k), 0d, 255d);
        }
    }
}
