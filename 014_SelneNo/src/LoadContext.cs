/*
 * Supplies TIFF frame metadata, read lazily from the frame's tag list, and drives region reads.
 * Each ReadRegion overload first calls EnsureTagsLoaded to fill the size, strip and table fields
 * from tags 256, 257, 278 and 513–521. It then builds a reader chosen by the dqif flag, hands it
 * to RectangleTiler.ProcessRegion and disposes it. Each reader receives this instance.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.ImageOptions;

internal sealed class LoadContext : FrameLoader
{
    private long stripOffset;
    private int rowsPerBlock;
    /// <summary>
    /// This flag becomes true only after a full pass over the tags, so the scan runs at most once
    /// per successful load.
    /// </summary>
    private bool tagsLoaded;
    private int imageWidth;
    private int imageHeight;
    private int rowsPerStrip;
    private int sampleFormat;
    /// <summary>
    /// These hold widened copies of the uint values of tags 521, 520 and 519; each stays null until
    /// its tag is seen.
    /// </summary>
    private long[] acHuffmanTables;
    private long[] dcHuffmanTables;
    private long[] quantizationTables;
    public LoadContext(TiffOptions tiffOptions, int newWidth, int newHeight, LoadOptions loadOptions) : base(tiffOptions, newWidth, newHeight, loadOptions)
    {
    }
    protected LoadContext()
    {
    }
    /// <summary>
    /// The getters return 0 or null until EnsureTagsLoaded has run, which happens only inside
    /// ReadRegion.
    /// </summary>
    public int GetImageWidth() => this.imageWidth;
    void SetImageWidth(int v) => this.imageWidth = v;
    public int GetImageHeight() => this.imageHeight;
    void SetImageHeight(int v) => this.imageHeight = v;
    public int GetRowsPerStrip() => this.rowsPerStrip;
    void SetRowsPerStrip(int v) => this.rowsPerStrip = v;
    public int GetSampleFormat() => this.sampleFormat;
    void SetSampleFormat(int v) => this.sampleFormat = v;
    public int GetStripOffset() => (int) this.stripOffset;
    public int GetRowsPerBlock() => this.rowsPerBlock;
    public long[] GetAcHuffmanTables() => this.acHuffmanTables;
    void SetAcHuffmanTables(long[] v) => this.acHuffmanTables = v;
    public long[] GetDcHuffmanTables() => this.dcHuffmanTables;
    void SetDcHuffmanTables(long[] v) => this.dcHuffmanTables = v;
    public long[] GetQuantizationTables() => this.quantizationTables;
    void SetQuantizationTables(long[] v) => this.quantizationTables = v;
    public override void ReadRegion(TiffStreamReader tiffStreamReader, Rectangle rectangle, IPartialArgb32PixelLoader partialArgb32PixelLoader)
    {
        // Tags are loaded before the reader is built because the reader is given stripOffset by
        // value when it is constructed.
        this.EnsureTagsLoaded();
        IRectangleStatistics fVar = this.dqif ? (IRectangleStatistics) new TiffPartialPixelReader(tiffStreamReader, partialArgb32PixelLoader, this.stripOffset, this) : 
            new PartialArgbTileReader(tiffStreamReader, partialArgb32PixelLoader, this.stripOffset, this);
        // The finally block disposes the reader even when ProcessRegion throws.
        try { RectangleTiler.ProcessRegion(rectangle, (IPixelSource) fVar, (IProgressSource) this.czwh()); }
        finally { ((IDisposable) fVar).Dispose(); }
    }
    /// <summary>
    /// Raw-data counterpart of the ARGB overload, with the same load, select and dispose steps;
    /// dqif picks TiffRawDataBlock when true and TiffRawDataRegion otherwise.
    /// </summary>
    public override void ReadRegion(TiffStreamReader tiffStreamReader, Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader partialRawDataLoader) {
        this.EnsureTagsLoaded();
        IRectangleStatistics fVar = this.dqif
            ? (IRectangleStatistics) new TiffRawDataBlock(tiffStreamReader, this.stripOffset, this, rawDataSettings, partialRawDataLoader)
            : new TiffRawDataRegion(tiffStreamReader, this.stripOffset, this, rawDataSettings, partialRawDataLoader);
        try { RectangleTiler.ProcessRegion(rectangle, (IPixelSource) fVar, (IProgressSource) this.czwh()); }
        finally { ((IDisposable) fVar).Dispose(); }
    }
    private void EnsureTagsLoaded()
    {
        if (this.tagsLoaded)
            return;
        // A later tag with the same id overwrites the value stored by an earlier one.
        foreach (TiffDataType tiffDataType in this.dqid.Tags)
        {
            switch (tiffDataType.Id)
            {
                // Tags 519 to 521 keep whole arrays, copied into long arrays; Array.CopyTo widens
                // each uint to long.
                case 519:
                    uint[] uIntArrayValue1 = tiffDataType.Value as uint[];
                    if (uIntArrayValue1 == null)
                        continue;
                    SetQuantizationTables(new long[uIntArrayValue1.Length]);
                    uIntArrayValue1.CopyTo((Array) this.GetQuantizationTables(), 0);
                    continue;
                case 520:
                    uint[] uIntArrayValue2 = tiffDataType.Value as uint[];
                    if (uIntArrayValue2 == null)
                        continue;
                    SetDcHuffmanTables(new long[uIntArrayValue2.Length]);
                    uIntArrayValue2.CopyTo((Array) this.GetDcHuffmanTables(), 0);
                    continue;
                case 521:
                    uint[] uIntArrayValue3 = tiffDataType.Value as uint[];
                    if (uIntArrayValue3 == null)
                        continue;
                    SetAcHuffmanTables(new long[uIntArrayValue3.Length]);
                    uIntArrayValue3.CopyTo((Array) this.GetAcHuffmanTables(), 0);
                    continue;
                // Tags 513, 514 and 515 use only the first element and are skipped when the value
                // is not a uint array.
                case 513:
                    uint[] uIntArrayValue4 = tiffDataType.Value as uint[];
                    if (uIntArrayValue4 == null)
                        continue;
                    this.stripOffset = (long) uIntArrayValue4[0];
                    continue;
                case 514:
                    uint[] uIntArrayValue5 = tiffDataType.Value as uint[];
                    if (uIntArrayValue5 == null)
                        continue;
                    this.SetSampleFormat((int) uIntArrayValue5[0]);
                    continue;
                case 515:
                    uint[] uIntArrayValue6 = tiffDataType.Value as uint[];
                    if (uIntArrayValue6 == null)
                        continue;
                    this.rowsPerBlock = (int) uIntArrayValue6[0];
                    continue;
                // Width and height accept either a ushort or a uint array, matching the SHORT or
                // LONG types TIFF allows; any other type leaves the field unchanged.
                case 256:
                    ushort[] numArray1 = tiffDataType.Value as ushort[];
                    if (numArray1 == null)
                    {
                        uint[] uIntWidth = tiffDataType.Value as uint[];
                        if (uIntWidth != null)
                            SetImageWidth((int) uIntWidth[0]);
                        continue;
                    }
                    SetImageWidth((int) numArray1[0]);
                    continue;
                case 257:
                    ushort[] numArray2 = tiffDataType.Value as ushort[];
                    if (numArray2 == null)
                    {
                        uint[] uIntHeight = tiffDataType.Value as uint[];
                        if (uIntHeight != null)
                            SetImageHeight((int) uIntHeight[0]);
                        continue;
                    }
                    SetImageHeight((int) numArray2[0]);
                    continue;
                // Only this case breaks out of the switch to reach the code below; every other
                // case continues to the next tag.
                case 278:
                    break;
                default:
                    continue;
            }
            // Rows per strip is read only from a ushort array; a uint array value leaves it
            // unchanged.
            ushort[] numArray3 = tiffDataType.Value as ushort[];
            if (numArray3 != null)
                this.SetRowsPerStrip((int) numArray3[0]);
        }
        // The flag is set after the loop, so an exception during the scan leaves it false and the
        // next ReadRegion rescans all tags.
        this.tagsLoaded = true;
    }
}
