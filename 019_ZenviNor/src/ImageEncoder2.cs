/*
 * Encodes the plane at index 3 of a scanned image, treated as alpha, into a byte array through an
 * arithmetic encoder. EncodeAlphaChannel packs that plane row by row, and WriteAlphaBlock writes a
 * one-byte header followed by either a compressed stream or the raw bytes. Compression widens each
 * byte into an int pixel buffer and runs it through an image stream encoder. The options object is
 * shared and may be changed during encoding, so its state carries over to later calls.
 */
using System;
using System.Collections.Generic;

internal sealed class ImageEncoder2
{
    private readonly ScanContext scanContext;

    private readonly CacheNode cacheNode;

    private CompressionOptions options;

    public ImageEncoder2(CompressionOptions options, ScanContext scanContext, CacheNode cacheNode)
    {
        this.options = options;
        this.scanContext = scanContext;
        this.cacheNode = cacheNode;
    }

    public void Encode(bool enabled, out long length, out byte[] data)
    {
        byte[] encoded;
        // When disabled, the length is zero, the data is null, and nothing is encoded.
        if (!enabled)
        {
            length = 0L;
            data = null;
            return;
        }
        length = 0L;
        int mode = options.Mode;
        // Threshold 0 maps to 0, threshold 1 maps to 6, and any other value maps to 5.
        int method = (options.Threshold == 0) ? 0 : ((options.Threshold == 1) ? 6 : 5);
        EncodeAlphaChannel(method, mode, scanContext, out encoded, out length);
        // The cast keeps only the low 32 bits of the length, read as a non-negative value.
        length = (uint)length;
        data = encoded;
    }

    private void EncodeAlpha(byte[] alpha, bool lossy, int mode, out byte[] data, out long length)
    {
        ArithmeticEncoder2 encoder = new ArithmeticEncoder2();
        WriteAlphaBlock(alpha, 0, lossy, mode, encoder);
        length = encoder.GetByteCount();
        data = encoder.ToArray();
    }

    private void CopyRows(IList<byte> source, int sourceStride, byte[] destination, int destinationStride, int rowLength, int rows)
    {
        // Each row copies rowLength bytes, and the two offsets advance by their own strides, so
        // source padding is dropped; with width 3 and source stride 4, rows at 0, 4 and 8 land at
        // 0, 3 and 6.
        int num = 0;
        int num2 = 0;
        while (rows-- > 0)
        {
            MemoryUtility.CopyList(source, num, destination, num2, rowLength);
            num += sourceStride;
            num2 += destinationStride;
        }
    }

    private void ExpandToPixels(IList<byte> source, int sourceStride, IList<int> destination, int destinationStride)
    {
        int num = 0;
        int num2 = 0;
        for (int i = 0; i < scanContext.GetHeight(); i++)
        {
            for (int j = 0; j < scanContext.GetWidth(); j++)
            {
                // Shifting by 8 puts each byte in bits 8–15 of the int, so 0xFF becomes 0xFF00.
                destination[num2 + j] = source[num + j] << 8;
            }
            num += sourceStride;
            num2 += destinationStride;
        }
    }

    private void EncodeAlphaChannel(int method, int mode, ScanContext context, out byte[] data, out long length)
    {
        int num = context.GetWidth() * context.GetHeight();
        // Quality below 100 marks the block lossy; quality outside 0–100 returns null data and
        // zero length without encoding.
        bool lossy = options.Quality < 100;
        length = 0L;
        data = null;
        if (options.Quality < 0 || options.Quality > 100)
        {
            return;
        }
        byte[] array = new byte[num];
        // The destination stride equals the width, so the packed buffer holds exactly width times
        // height bytes.
        CopyRows(context.GetPlanes()[3], context.GetStrides()[3], array, context.GetWidth(), context.GetWidth(), context.GetHeight());
        EncodeAlpha(array, lossy, mode, out data, out length);
    }

    private void WriteAlphaBlock(byte[] array, int shift, bool lossy, int mode, ArithmeticEncoder2 encoder)
    {
        if (options.IsEnabled)
        {
            int num = scanContext.GetWidth() * scanContext.GetHeight();
            using (BitWriter2 writer = new BitWriter2(num, cacheNode))
            {
                CompressAlpha(array, mode, writer);
                writer.febx();
                int num2 = writer.GetLength();
                // If the compressed size exceeds the raw pixel count, the enabled flag is cleared
                // and the raw bytes are written; the cleared flag also affects later calls that use
                // the same options.
                if (num2 > num)
                {
                    options.IsEnabled = false;
                    WriteAlphaBlock(array, shift, lossy, mode, encoder);
                    return;
                }
                // Header layout: bit 0 is the enabled flag, the shift starts at bit 2, and 0x10
                // marks lossy; enabled, shift 0 and lossy give 0x11.
                byte b = (byte)(System.Convert.ToByte(options.IsEnabled) | (shift << 2));
                if (lossy)
                {
                    b |= 0x10;
                }
                encoder.Encode(new byte[1]
                {
                    b
                });
                encoder.Encode(writer.GetBytes(), 0, num2);
            }
        }
        else
        {
            // In this branch bit 0 is clear, so a lossless raw block with shift 0 gets header
            // 0x00.
            byte b2 = (byte)(System.Convert.ToByte(options.IsEnabled) | (shift << 2));
            if (lossy)
            {
                b2 |= 0x10;
            }
            encoder.Encode(new byte[1]
            {
                b2
            });
            // The raw path writes every packed byte, width times height of them.
            encoder.Encode(array);
        }
    }

    private void CompressAlpha(IList<byte> alpha, int mode, BitWriter2 writer)
    {
        using (BitmapDataReader reader = new BitmapDataReader(cacheNode))
        {
            reader.dekb(scanContext.GetWidth(), scanContext.GetHeight());
            // Both strides come from the reader's width, while the alpha array is packed at the
            // scan width, so the two widths must agree for rows to line up.
            int sourceStride = reader.GetWidth();
            PixelBuffer8<int> buffer = reader.GetBuffer();
            int bufferStride = reader.GetWidth();
            ExpandToPixels(alpha, sourceStride, buffer, bufferStride);
            // Sharpness is eight times the mode, so mode 3 gives 24.
            CompressionOptions compressionOptions = new CompressionOptions(default(ColorModel))
            {
                PreserveMetadata = true,
                Mode = mode,
                Sharpness = 8f * mode
            };
            using (ImageStreamEncoder encoder = new ImageStreamEncoder(null, compressionOptions, cacheNode))
            {
                encoder.EncodeWithBuffer(reader, writer);
            }
        }
    }
}
