using System.IO.Compression;

internal sealed class ImageHeaderRecord : PixelDataBase
{
	private Vector3Value2 header;

	public override void Process(BinaryStreamReader6 reader)
	{
		// Fields are big-endian; the colour space tag must be read first because Initialize
		// rejects anything but Pelvilia.
		source = (ColorSpaceTag2)(int)reader.ReadBigEndianUInt32();
		Initialize();
		cacheKey = reader.ReadBigEndianUInt32();
		// s15.16 fixed point: 0x00010000 reads as 1.0, and negative values survive the int cast.
		header.X = (float)(int)reader.ReadBigEndianUInt32() / 65536f;
		header.Y = (float)(int)reader.ReadBigEndianUInt32() / 65536f;
		header.Z = (float)(int)reader.ReadBigEndianUInt32() / 65536f;
	}

	protected override void Initialize()
	{
		if (source != ColorSpaceTag2.Pelvilia)
		{
			throw new InvalidFormatException();
		}
	}

	public Vector3Value2 GetHeader()
	{
		return header;
	}
}
