/// <summary>
/// Reads one TIFF frame's pixels either as ARGB32 or as raw data, using values pulled from the
/// frame's tag list the first time either read method runs. ReadTags walks Options.Tags once,
/// storing sizes, a JPEG offset and length, a table length and the strip and tile arrays, and its
/// flag stops later reads from scanning again. Each read then picks a tiled or strip loader from
/// IsTiled, hands it jpegOffset and this frame, runs TileProcessor over the requested rectangle and
/// disposes the loader.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
sealed class TiffImageFrame : TiffImageBase
{
    /// <summary>
    /// Stays 0 until a tag with id 513 holding a uint array is read.
    /// </summary>
    private long jpegOffset;
    private int jpegTableLength;
    /// <summary>
    /// Set only after a complete pass over the tags, so a pass that throws, such as on an empty
    /// array, is retried on the next read.
    /// </summary>
    private bool tagsRead;
    private int imageWidth, imageHeight, rowsPerStrip, jpegLength;
    /// <summary>
    /// The three arrays stay null when their tag is absent or its value is not a uint array.
    /// </summary>
    private long[] tileOffsets;
    private long[] stripOffsets;
    private long[] stripByteCounts;

    /// <summary>
    /// Gets the width of the image
    /// </summary>
    public int GetImageWidth() => imageWidth;

    void SetImageWidth(int val) => imageWidth = val;
    /// <summary>
    /// Gets the height of the image
    /// </summary>
    public int GetImageHeight() => imageHeight;

    void SetImageHeight(int val) => imageHeight = val;
    /// <summary>
    /// Gets the number of rows per strip.
    /// </summary>
    public int GetRowsPerStrip2() => rowsPerStrip;

    void SetRowsPerStrip(int val) => rowsPerStrip = val;

    public int GetJpegLength() => jpegLength;

    void SetJpegLength(int val) => jpegLength = val;

    public int GetJpegOffset() => (int)jpegOffset;

    public int GetJpegTableLength() => jpegTableLength;

    public long[] GetTileOffsets() => tileOffsets;

    void SetTileOffsets(long[] val) => tileOffsets = val;

    public long[] GetStripOffsets() => stripOffsets;

    void SetStripOffsets(long[] val) => stripOffsets = val;

    public long[] GetStripByteCounts() => stripByteCounts;

    void SetStripByteCounts(long[] val) => stripByteCounts = val;

    /// <inheritdoc />
    public override void ReadPartialArgb32(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, SelneNo.Rectangle rect, SelneNo.IPartialArgb32PixelLoader row)
    {
        // Must run before the loader is built: jpegOffset is a long passed by value, so a loader
        // made first would keep the initial 0.
        ReadTags();
        IPixelRowSink decodedPixels = IsTiled
                                       ? (IPixelRowSink)new PartialPixelRowReader(reader, row, jpegOffset, this)
                                       : new PartialArgb32DataLoader(reader, row, jpegOffset, this);
        // The finally block disposes the loader whether Process completes or throws.
        try
        {
            TileProcessor.Process(rect, (IRegionInvalidator)decodedPixels, (IProgressSource2)GetLoadOptions());
        }
        finally
        {
            ((System.IDisposable)decodedPixels).Dispose();
        }
    }

    /// <inheritdoc />
    public override void ReadPartialRawData(
        SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, SelneNo.Rectangle rect, SelneNo.RawDataSettings settings, SelneNo.IPartialRawDataLoader row)
    {
        // Same sequence as ReadPartialArgb32, with raw-data loaders that also receive the
        // settings.
        ReadTags();
        IPixelRowSink decodedPixels = IsTiled
                                       ? (IPixelRowSink)new PartialTiffRawDataLoader(reader, jpegOffset, this, settings, row)
                                       : new PartialRawTiffImage(reader, jpegOffset, this, settings, row);
        try
        {
            TileProcessor.Process(rect, (IRegionInvalidator)decodedPixels, (IProgressSource2)GetLoadOptions());
        }
        finally
        {
            ((System.IDisposable)decodedPixels).Dispose();
        }
    }

    private void ReadTags()
    {
        if (tagsRead)
            return;

        // Tags are applied in list order, so when an id appears twice the later value wins; ids
        // not handled by the switch are ignored.
        foreach (SelneNo.FileFormats.Tiff.TiffDataType item in Options.Tags)
        {
            switch (item.Id)
            {
                case 256:
                    // Width and height come from ushort or uint arrays, rows per strip only from
                    // ushort arrays. Only the first element is used, and an empty array throws.
                    var w = item.Value as ushort[];
                    if (w == null)
                    {
                        var w32 = item.Value as System.UInt32[];
                        if (w32 != null)
                            SetImageWidth((int)w32[0]);
                        break;
                    }
                    SetImageWidth(w[0]);
                    break;
                case 257:
                    var h = item.Value as ushort[];
                    if (h == null)
                    {
                        var h32 = item.Value as System.UInt32[];
                        if (h32 != null)
                            SetImageHeight((int)h32[0]);
                        break;
                    }
                    SetImageHeight(h[0]);
                    break;
                // Rows per strip accepts only ushort arrays, so a uint-typed value leaves it
                // unchanged, 0 on a fresh frame.
                case 278:
                    var rs = item.Value as ushort[];
                    if (rs == null)
                        break;
                    SetRowsPerStrip(rs[0]);
                    break;
                // Ids 513 and 514 accept only uint arrays; a value of any other type is skipped
                // without error.
                case 513:
                    var jf = item.Value as System.UInt32[];
                    if (jf == null)
                        break;
                    jpegOffset = jf[0];
                    break;
                case 514:
                    var jl = item.Value as System.UInt32[];
                    if (jl == null)
                        break;
                    SetJpegLength((int)jl[0]);
                    break;
                // Unlike 513 and 514, id 515 falls back to a ushort array when the value is not a
                // uint array.
                case 515:
                    var jt = item.Value as System.UInt32[];
                    if (jt == null)
                    {
                        var jt16 = item.Value as ushort[];
                        if (jt16 != null)
                            jpegTableLength = jt16[0];
                        break;
                    }
                    jpegTableLength = (int)jt[0];
                    break;
                case 519:
                    var bc = item.Value as System.UInt32[];
                    if (bc == null)
                        break;
                    // Array.Copy widens each uint to long, so a count of 4,000,000,000 stays
                    // positive as it would not in an int; the new array has the same length as the
                    // tag value.
                    SetStripByteCounts(new long[bc.Length]);
                    System.Array.Copy(bc, GetStripByteCounts(), GetStripByteCounts().Length);
                    break;
                case 520:
                    var so = item.Value as System.UInt32[];
                    if (so == null)
                        break;
                    SetStripOffsets(new long[so.Length]);
                    System.Array.Copy(so, GetStripOffsets(), GetStripOffsets().Length);
                    break;
                case 521:
                    var tf = item.Value as System.UInt32[];
                    if (tf == null)
                        break;
                    SetTileOffsets(new long[tf.Length]);
                    System.Array.Copy(tf, GetTileOffsets(), GetTileOffsets().Length);
                    break;
            }
        }

        tagsRead = true;
    }
}
