/*
 * Handles the PNG eXIf chunk: loading passes the underlying stream and the chunk length to the
 * TIFF EXIF reader and wraps the parsed data in a new ExifChunk.
 */
using System.IO;
internal sealed class ExifReader : PngChunk
{
    public ExifReader() : base()
    {
    }
    public override ChunkName ChunkType()
    {
        return ChunkName.eXIf;
    }
    protected override ChecksummedBlock LoadCore(BigEndianStream stream, int length)
    {
        SelneNo.Exif.ExifData exifData = TiffExifReader.ReadExifFromStream(stream.Stream, length);
        ExifChunk chunk = new ExifChunk();
        chunk.SetExifData(exifData);
        return chunk;
    }
}
