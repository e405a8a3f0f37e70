/*
 * Decodes Deflate-compressed TIFF strips. WritePixels must run first for each strip. It disposes
 * the previous decompressor and chains a window over the strip's bytes, a stream applying
 * dqid.FillOrder, and a decompression stream. DecodeBlock then reads from that chain.
 */
using System;
using System.IO;
using System.IO.Compression;

using SelneNo;
using SelneNo.ImageOptions;

internal sealed class TiffDeflateDecoder : TiffLoaderBase
{
    private Stream fillOrderStream;

    private Stream decompressedStream;

    private readonly LoadOptions loadOptions;

    public TiffDeflateDecoder(TiffOptions options, int width, int height, LoadOptions load) : base(options, width, height, load)
    {
        loadOptions = load;
    }

    public override void WritePixels(TiffStripReader strip)
    {
        if (decompressedStream != null)
        {
            decompressedStream.Dispose();
        }

        fillOrderStream = new FillOrderStream(dqid.FillOrder, new ClampedStream(strip.GetStreamReader().dnkq(), strip.GetStripOffset(), strip.GetStripByteCount(), false, true, true, true), 0L, -1L, false, true, true, true);
        decompressedStream = StreamHelper.CreateCompressionStream(fillOrderStream, CompressionMode.Decompress, true);
    }

    public override Flags3 DecodeBlock(byte[] buffer, int count)
    {
        Flags3 result = default(Flags3);
        try
        {
            // Read errors are logged through ErrorLogger.apoe and swallowed. Level stays 0, so the
            // caller sees IsSet false, just as at the end of data.
            result.Level = StreamHelper.ReadFully(decompressedStream, buffer, 0, count);
        }
        catch (Exception e)
        {
            ErrorLogger.apoe(e);
        }

        result.IsSet = result.Level > 0;

        return result;
    }
}
