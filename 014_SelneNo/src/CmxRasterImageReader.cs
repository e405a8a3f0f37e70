/*
 * Reads a compressed CMX image: ReadDocument calls ReadHeader, then ReadSubimages, then closes the
 * segment. ReadHeader checks a marker at a fixed offset and inflates the rest of the file into a
 * memory-backed stream, which becomes the active segment, read little-endian. ReadSubimages then
 * walks that stream as records, each a 4-byte ID followed by a 1-byte index. The CodecRegistry
 * resolves each ID to a handler, which applies itself to the context. Unknown IDs trigger a
 * forward scan for the next recognised one.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed partial class CmxRasterImageReader : CmxRecordReader2, IRecordWriter<List<CmxRasterImage>>
{
    public void ReadDocument(NestedStreamContext container)
    {
        ReadHeader(container);

        ReadSubimages(container);

        container.EndSegment();
    }

    /// <summary>
    ///     Skips the file header data and switches the context to the uncompressed image data.
    /// </summary>
    public static void ReadHeader(NestedStreamContext container)
    {
        var uncompressedImage = GetUncompressedImageStream(container);

        container.BeginSegment(uncompressedImage, 0L);
        container.SetEndReached(true);
        container.GetActiveWriter().SetByteOrder(ByteOrderKind.LittleEndian);
        container.GetActiveWriter().SetUnitScale(3.937008e-06f);
    }

    private void ReadSubimages(NestedStreamContext container)
    {

        var registry = new CodecRegistry();

        // Read while meets the structure 
        while (container.GetActiveStream().Length - container.GetActiveStream().Position > 5L)
        {
            var position = container.GetActiveStream().Position;
            var tlv = GetTlv(registry, container, ref position);
            if (tlv == null)
                return;

            tlv.ApplyToTarget(container);

            // The next record starts at this record's start plus the handler's GetPosition value,
            // however many bytes ApplyToTarget consumed.
            container.GetActiveStream().Position = position + tlv.GetPosition();
        }
    }

    private static Stream GetUncompressedImageStream(NestedStreamContext container)
    {
        // Skip non-compressed data.
        container.GetActiveStream().Seek(44, SeekOrigin.Begin);
        var marker = container.GetActiveWriter().ReadInt32();

        // Only files carrying this marker at offset 44 are accepted; any other value stops loading
        // with ImageLoadException.
        if (marker != 0x660A0E72) // Compressed sign
            throw new ImageLoadException("Non compressed CMX file.");

        // Nine more bytes after the marker are skipped so the deflate stream starts at the
        // compressed payload.
        container.GetActiveStream().Seek(9, SeekOrigin.Current);

        var uncompressedImage = new SpillableStream(16777216, null);
        try
        {
            using (var zstream = new DeflateStream(container.GetActiveStream(), CompressionMode.Decompress))
                DataHelper.CopyStream(zstream, uncompressedImage);
        }
        catch
        {
            // A failed inflate disposes the buffer before rethrowing, so no half-filled stream
            // outlives the call.
            uncompressedImage.Dispose();
            throw;
        }

        uncompressedImage.Position = 0L;
        return uncompressedImage;
    }

    private PositionedRecord GetTlv(CodecRegistry registry, NestedStreamContext container, ref long position)
    {
        var tlvID = container.GetActiveWriter().ReadInt32();
        var tlv = registry.CreateHandler(tlvID);

        if (tlv == null)
        {
            // An unknown ID means the reader lost alignment, so it scans forward for the next ID
            // the registry knows.
            tlv = GetShiftedTLV(container, registry);

            if (tlv != null)
            {
                tlv.SetIndex(container.GetActiveWriter().ReadByte());
                // Rewinds over the 4-byte ID and 1-byte index just read. If the ID was found at
                // offset 100, the stream is at 105 and position becomes 100.
                position = container.GetActiveStream().Position - 5L;
            }
        }
        else
            tlv.SetIndex(container.GetActiveWriter().ReadByte());

        return tlv;
    }

    private PositionedRecord GetShiftedTLV(NestedStreamContext container, CodecRegistry registry)
    {
        var endPosition = container.GetActiveStream().Position;

        // Shift the stream to the right until ID is detected
        while (container.GetActiveStream().Length - endPosition > 5L)
        {
            var tlvID = container.GetActiveWriter().ReadInt32();

            var tlv = registry.CreateHandler(tlvID);

            if (tlv != null)
                return tlv;

            // Post-increment seeks to the old endPosition and then advances it, so each failed
            // attempt retries at a later byte offset.
            container.GetActiveStream().Position = endPosition++;
        }

        return null; // Unable to read.
    }
}
