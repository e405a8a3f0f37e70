/*
 * Parses one bitmap record. A fixed run of header fields is read into a RasterOptions built from
 * the incoming record, and the raster operation code is checked. A DibImageBlock then reads the
 * bitmap payload using the clip fields and blend mode. On success the caller's record is replaced
 * by the filled options.
 */
using System.IO;

/// <summary>
/// Reads a bitmap record header followed by its device independent bitmap.
/// </summary>
internal sealed class BitmapHeaderReader : FrameReader
{
    #region Methods

    /// <summary>
    /// Loads the record from the stream.
    /// </summary>
    /// <param name="record">The record; replaced with the loaded record.</param>
    /// <param name="stream">Source stream.</param>
    /// <returns>True if record was loaded successfully.</returns>
    internal override bool TryReadFrame(ref FileCacheKey record, Stream stream)
    {
        // The caller has already consumed 8 bytes of this record, so stepping back gives the
        // record's start offset, which is passed to DibImageBlock.
        long startRecordPosition = stream.Position - 8;
        var reader = new BinaryReader(stream);
        var options = new RasterOptions(record);
        options.SetKey((GridBox)new QuadIntReader().ReadEntity(reader));
        options.SetWidth(reader.ReadInt32());
        options.SetHeight(reader.ReadInt32());
        options.SetOffsetX(reader.ReadInt32());
        options.SetOffsetY(reader.ReadInt32());
        // An unrecognised operation code returns false with record unchanged and the stream left
        // part-way through the record; BLACKNESS only initialises the ref argument for
        // TryGetOperation.
        uint operationCode = reader.ReadUInt32();
        RasterOperation operation = RasterOperation.BLACKNESS;
        if (RasterOpCodes.TryGetOperation(ref operation, operationCode))
        {
            options.SetFillMode(operation);
        }
        else
        {
            return false;
        }

        options.SetAlpha(reader.ReadInt32());
        options.SetOpacity(reader.ReadInt32());
        options.SetPalette((AffineMatrix2)new Vector4Reader().ReadEntry(reader));
        options.SetColorSpace((PackedColor5)new RecordReader4().ReadEntity(reader));
        options.SetBlendMode((DibColorUsage)reader.ReadUInt32());
        options.SetClipLeft(reader.ReadUInt32());
        options.SetClipTop(reader.ReadUInt32());
        options.SetClipRight(reader.ReadUInt32());
        options.SetClipBottom(reader.ReadUInt32());
        options.SetRotation(reader.ReadInt32());
        options.SetFlags(reader.ReadInt32());

        var image = new DibImageBlock(
            startRecordPosition,
            options.GetRevision(),
            options.GetClipLeft(),
            options.GetClipTop(),
            options.GetClipRight(),
            options.GetClipBottom(),
            (ParameterMode)(ushort)options.GetBlendMode());
        // The payload is read last because it follows every header field in the stream.
        options.SetClipRegion(image.ReadPayload(reader));

        record = options;
        return true;
    }
    #endregion
}
