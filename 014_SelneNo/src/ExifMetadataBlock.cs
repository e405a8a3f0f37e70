/*
 * Builds a payload from a fixed 32-bit big-endian tag followed by the bytes of the held ExifData.
 * That data must be set before GetPayload runs.
 */
using SelneNo.Exif;

internal sealed class ExifMetadataBlock : SerializableBlock
{
    private ExifData exifData;

    public ExifData GetExifData()
    {
        return this.exifData;
    }

    public void SetExifData(ExifData value)
    {
        this.exifData = value;
    }

    protected override byte[] GetPayload()
    {
        byte[] exifBytes = this.GetExifData().GetBytes();
        byte[] result = new byte[exifBytes.Length + 4];
        ByteOrderConverter.WriteUInt32BigEndian(1700284774u, result, 0);
        exifBytes.CopyTo(result, 4);
        return result;
    }
}
