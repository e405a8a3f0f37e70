/*
 * Re-encodes a channel's normalized bitmap on its ChannelInformation according to the channel's
 * current CompressionMethod. Compress sends the data to an RLE path or a zip path, leaves Raw
 * channels untouched and throws NotSupportedException for any other method. Both paths store the
 * encoded bytes with SetChannelData and may rewrite CompressionMethod, so read the channel's
 * method and data only after Compress returns.
 */
using Aspose.PSD;

internal static class ChannelCompressor {
    internal static void Compress(Aspose.PSD.FileFormats.Psd.Layers.ChannelInformation channelInformation, ChunkedByteArray normalizedBitmap, global::Aspose.PSD.Rectangle rect) {
        switch (channelInformation.CompressionMethod) {
        case global::Aspose.PSD.FileFormats.Psd.CompressionMethod.RLE:
            CompressRle(normalizedBitmap, channelInformation, rect);

            break;
        case global::Aspose.PSD.FileFormats.Psd.CompressionMethod.ZipWithPrediction:
            CompressZip(normalizedBitmap, channelInformation, rect, true);

            break;
        case global::Aspose.PSD.FileFormats.Psd.CompressionMethod.ZipWithoutPrediction:
            CompressZip(normalizedBitmap, channelInformation, rect, false);

            break;
        case global::Aspose.PSD.FileFormats.Psd.CompressionMethod.Raw:
            break;
        default:
            throw new global::System.NotSupportedException("Compression " + channelInformation.CompressionMethod + " is not supported");
        }
    }

    /// <summary>
    /// The encoder is chosen by bit depth alone, and only 8, 16 or 32 are accepted. isPrediction
    /// only decides which zip method is recorded on the channel after the data is stored.
    /// </summary>
    private static void CompressZip(ChunkedByteArray normalizedBitmap, global::Aspose.PSD.FileFormats.Psd.Layers.ChannelInformation channelInformation, global::Aspose.PSD.Rectangle rect, bool isPrediction) {
        ScanlineBuffer target;

        switch (channelInformation.GetBitDepth())
        {
            case 8:
                target = new Pixel8Decoder((byte[])null, rect.Size);
                break;
            case 16:
                target = new PredictorStream((byte[])null, rect.Size);
                break;
            case 32:
                target = new PredictiveBitmapStream((byte[]) null, rect.Size);
                break;
            default:
                throw new global::System.Exception(StringTable.DecodeString(2109610654));
        }
        
        target.SetData( normalizedBitmap.ToArray() );

        channelInformation.SetChannelData(new ChunkedByteArray(target.CreateBuffer()), rect.Width, rect.Height);
        channelInformation.CompressionMethod = isPrediction
            ? global::Aspose.PSD.FileFormats.Psd.CompressionMethod.ZipWithPrediction
            : global::Aspose.PSD.FileFormats.Psd.CompressionMethod.ZipWithoutPrediction;
    }

    private static void CompressRle(ChunkedByteArray normalizedBitmap, global::Aspose.PSD.FileFormats.Psd.Layers.ChannelInformation channelInformation, global::Aspose.PSD.Rectangle rect) {

        using (var memoryStream = new global::System.IO.MemoryStream())
        {
            using (StreamContainer streamContainer = new StreamContainer(memoryStream, true))
            {
                // Row size in bytes scales the pixel count by the bit depth. With custom bounds,
                // the width is taken as Right minus Left.
                var rowSize = channelInformation.HasCustomBounds()
                    ? BitDepthHelpers.ScaleByDepth(channelInformation.GetBitDepth(), rect.Right - rect.Left)
                    : BitDepthHelpers.ScaleByDepth(channelInformation.GetBitDepth(), rect.Width);

                // Worst-case size of all encoded rows, so the data block can hold any encoder
                // output.
                var encodedRowsData = CacheTile.GetMaxEncodedSize(rowSize, rect.Height);

                // One 2-byte length entry per row, so a 100-row channel needs 200 bytes for the
                // length table.
                var rowsLength = rect.Height * sizeof(short);

                // For 2-byte samples both sizes are doubled, so the same 100 rows reserve 400
                // bytes of lengths. The last constructor argument passes the wider sample size to
                // the encoder as well.
                if (channelInformation.GetBytesPerSample() == sizeof(ushort))
                {
                    encodedRowsData *= sizeof(ushort);
                    rowsLength *= sizeof(ushort);
                }

                CachedRasterImage.CacheBlock
                 encodedRowsLengthStream,
                 encodedRowsDataStream;

                CachedRasterImage.AllocateCacheBlocks(rowsLength, encodedRowsData, out encodedRowsLengthStream, out encodedRowsDataStream);
                
                var encoder = new CacheTile(encodedRowsData, rowSize, rect.Height, rect.Height,
                    encodedRowsDataStream,
                    encodedRowsLengthStream,
                    channelInformation.GetBytesPerSample() == sizeof(ushort));

                // Encodes the whole bitmap, from offset 0 through its full length, into the length
                // and data blocks.
                encoder.Encode(normalizedBitmap, 0, normalizedBitmap.GetLength());
                
                // The length table is transferred before the encoded rows, so the stored channel
                // data starts with the per-row lengths. Swapping these two calls would change that
                // layout.
                encodedRowsLengthStream.ReadFrom(streamContainer);
                encodedRowsDataStream.ReadFrom(streamContainer);

                // An empty container means nothing was produced. The channel then falls back to
                // Raw and keeps the uncompressed bitmap, with the rectangle as its bounds.
                if (streamContainer.Length > 0)
                {
                    channelInformation.SetChannelData(new ChunkedByteArray(streamContainer.ToBytes(0, streamContainer.Length)), rect.Width, rect.Height);
                }
                else
                {
                    channelInformation.CompressionMethod =
                        Aspose.PSD.FileFormats.Psd.CompressionMethod.Raw;

                    channelInformation.SetChannelData(normalizedBitmap, rect.Size, rect);
                }
            } // using
        } // using
    }
}
