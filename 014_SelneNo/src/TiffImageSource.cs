/*
 * Reads pixels from a TIFF frame on top of the tile-reader base. ReadRectangle builds a TileLoader
 * from the directory's layout and color map and passes this instance to it. GetPixels chooses a
 * load path by planar configuration and then converts the resulting data for the requested area.
 * On the contiguous path, a block is decoded into the shared buffer (through a conversion decoder
 * when one is required), read through a glyph run and compacted to the desired area. Reading
 * source bytes directly is not supported.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed partial class TiffImageSource : TiffRawTileReader<TiffLoaderBase>, IPixelSource3
{
    /// <summary>
    /// Replaced on every contiguous load.
    /// </summary>
    private IGlyphRun glyphRun;

    /// <summary>
    /// Supplies the temporary decode buffers needed when conversion is required, each sized exactly
    /// to the request.
    /// </summary>
    private readonly BufferPool2<byte> bufferPool = BufferFactory<byte>.Create(BufferSizePolicy.ExactSize);

    public TiffImageSource(TiffLoaderBase image, TiffStreamReader reader, RawDataSettings rawDataSettings, IPartialRawDataLoader dataAccessor)
        : base(reader, rawDataSettings, dataAccessor, image, Rectangle.Empty)
    {
    }

    public override void ReadRectangle(Rectangle areaToLoad)
    {
        // A custom color map, when set, takes precedence over the frame's own map.
        var creator = new TileLoader(
            this.directory.DataType,
            this.directory.DataBytesPerRow,
            this.directory.SizeInBytes,
            this.colorMode,
            this.customColorMap ?? this.colorMap,
            this.loadOptions);

        creator.ProcessTiles(areaToLoad, this);
    }

    public byte[] GetPixels(int width, int height, int rowNumber, Rectangle desiredArea)
    {
        // Contiguous planar data takes the first path, and any other configuration takes the
        // second.
        var argb32PixelData = this.GetFrameInfo().PlanarConfiguration == TiffPlanarConfigs.Contiguous
            ? this.LoadArgb32PixelsFromContiguousPixels(width, height, rowNumber, desiredArea)
            : this.LoadArgb32PixelsFromChunkyPixels(width, height, rowNumber, desiredArea);

        return this.ConvertPixels(argb32PixelData, desiredArea);
    }

    protected override byte[] ReadSourceBytes(Rectangle desiredArea)
    {
        throw new NotSupportedException();
    }

    private byte[] LoadArgb32PixelsFromContiguousPixels(int width, int height, int rowNumber, Rectangle desiredArea)
    {
        var pixelNumber = desiredArea.Width * desiredArea.Height;
        var decompressedIndex = 0;
        var rawData = this.GetBuffer();
        // When conversion is needed, decoding goes into a separate pooled buffer sized to the
        // decoder's output, and the converted bytes are copied back into the raw buffer
        // afterwards; otherwise decoding writes straight into the raw buffer.
        var sourceData = this.RequiresConversion()
            ? this.bufferPool.CreateBuffer((int)this.GetDecoder().GetDecodedSize())
            : rawData;

        // The width and pixel writer must be set on the decoder before DecodeBlock runs.
        this.decoder.SetWidth(width);
        this.directory.WritePixels(this.decoder);
        var status = this.directory.DecodeBlock(sourceData, sourceData.Length);
        // A failure is reported when the decode status is not set.
        this.HandleDecodeError(!status.IsSet, width, status.Label);

        this.glyphRun = this.directory.CreateGlyphRun(this.customColorMap, this.GetFrameInfo(), desiredArea);
        // Glyph reading starts at index 0 of the buffer.
        this.glyphRun.SetStart(0);

        if (this.RequiresConversion())
        {
            var position = 0;
            foreach (byte[] chunk in this.GetDecoder().Decode(sourceData, 0, sourceData.Length))
            {
                // Chunks are placed end to end in rawData, which has to be large enough to hold
                // all of them.
                chunk.CopyTo(rawData, position);
                position += chunk.Length;
            }

            this.glyphRun.ReadGlyphs(rawData, rawData.Length, pixelNumber, ref decompressedIndex);
        }
        else
        {
            this.glyphRun.ReadGlyphs(rawData, rawData.Length, pixelNumber, ref decompressedIndex);
        }

        // Crops the raw buffer to desiredArea using the same color-map preference as
        // ReadRectangle.
        var result = RawDataCompactor.Compact(rawData, desiredArea, this.customColorMap ?? this.colorMap, this.directory);
        return result;
    }
}
