/*
 * Decodes Deflate-compressed TIFF strips one at a time. ProcessHeader opens a zlib decompression
 * stream over the current strip, and DecodeBlock then reads decompressed bytes from it into caller
 * buffers, so ProcessHeader must run for a strip first.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class DeflateStripDecoder : TiffRasterLoader2
{
    private Stream fillOrderStream;

    private Stream decompressedStream;

    private LoadOptions loadOptions;

    public DeflateStripDecoder(TiffOptions tiffOptions, int width, int height, LoadOptions loadOptions) : base(tiffOptions, width, height, loadOptions)
    {
        this.loadOptions = loadOptions;
    }

    public override void ProcessHeader(TiffStripDecoder item)
    {
        if(this.decompressedStream != null) this.decompressedStream.Dispose();
        // The strip's byte range is read from a clone of the source stream, and bit fill order is
        // applied before inflation.
        this.fillOrderStream = new FillOrderStream(Options.FillOrder, new SubStream(item.Stream.Clone(), item.CurrentStripOffset, item.CurrentStripByteCount, false, true, true, true), 0L, -1L, false, true, true, true);
        this.decompressedStream = StreamHelpers2.OpenZLib(fillOrderStream, System.IO.Compression.CompressionMode.Decompress, true);
    }

    public override ResultInfo DecodeBlock(byte[] buffer, int bufferSize)
    {
        ResultInfo returnResult;
        returnResult = default(ResultInfo);
        try
        {
            int num = StreamHelpers2.ReadFully(this.decompressedStream, buffer, 0, bufferSize);
            returnResult.Code = num;
        }
        catch (Exception ex)
        {
            ErrorLogger.Log(ex);
        }
        // A read failure is logged and leaves Code at 0, so, like an exhausted strip, it yields
        // IsValid false.
        returnResult.IsValid = returnResult.Code > 0;
        return returnResult;
    }
}
