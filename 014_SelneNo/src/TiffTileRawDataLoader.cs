/*
 * Reads raw bytes for a rectangle of a strip-organized TIFF. The constructor builds a strip
 * decoder from the directory's offsets, byte counts and rows per strip, then finds the strip
 * holding fragment.Y. TiffCodecFactory2 then creates the tile reader over them. ReadTileBytes
 * reads the region and applies ReverseBitsInBytes to the whole array before returning it.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal class TiffTileRawDataLoader : TiffTileLoaderBase
{
	protected readonly TileReader tileReader;
    public TiffTileRawDataLoader(TiffTiledLoader tiffImageFileDirectory, SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, SelneNo.RawDataSettings settings, SelneNo.IPartialRawDataLoader partialRawDataLoader, SelneNo.Rectangle fragment)
        : base(reader, settings, partialRawDataLoader, tiffImageFileDirectory, fragment)
    {
		var fragmentY = tiffImageFileDirectory.GetRowsPerStrip();
		var stripsContainer = new TiffStripDecoder(reader, tiffImageFileDirectory.Options, tiffImageFileDirectory.Height, tiffImageFileDirectory.Offsets, tiffImageFileDirectory.ByteCounts, fragmentY);
		var stripY = stripsContainer.SeekStripForValue(fragment.Y);
		// The last argument is true for every photometric value except MinIsBlack.
		ChangeCursor block = new BitPackedRowWriter(fragment, tiffImageFileDirectory.Width, stripY, tiffImageFileDirectory.Options.Photometric != TiffPhotometrics.MinIsBlack);

		this.tileReader = TiffCodecFactory2.CreateCodec(tiffImageFileDirectory, stripsContainer, fragment, block);
    }

    public override ulong GetRowAlignment() => 8UL;
    protected override byte[] ReadTileBytes(Rectangle fragment)
    {
        var imageData = this.tileReader.ReadRegion(fragment);
		TiffBaseDecoder.ReverseBitsInBytes(imageData, 0, imageData.Length);
		return imageData;
    }
}
