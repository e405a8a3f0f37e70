/*
 * Reads a PNG eXIf chunk. LoadImageBody parses length bytes of the underlying stream as EXIF data
 * through TiffMetadataReader and wraps the result in an ExifMetadataBlock.
 */
using SelneNo.Exif;

internal sealed class ExifBlockFactory : PngChunkReader
{
	[System.Runtime.CompilerServices.SpecialName]
	public override ChunkType GetChunkType()
	{
		return ChunkType.eXIf;
	}

	protected override SerializableBlock LoadImageBody(PngStream stream, int length)
	{
		ExifData exifData = TiffMetadataReader.ReadExifFromStream(stream.Stream, length);
		ExifMetadataBlock block = new ExifMetadataBlock();
		block.SetExifData(exifData);
		return block;
	}
}
