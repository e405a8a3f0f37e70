/*
 * Reads, writes and removes the Exif payload of a metadata item of type "Exif" through the base
 * class's extract, write and remove methods. The payload starts with a value handled by the
 * converter: Exif() starts the codec at that value plus 4, and SetExif writes 0 there before
 * big-endian Exif data.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Exif;
using System.IO;

sealed class ExifFormat : HeifMetadataReader, IExifHolder
{
	protected override string ItemType()
	{
		return "Exif";
	}

	protected override string MagicNumber()
	{
		return null;
	}

	public ExifPackage Exif()
	{
		uint offset = 0;
		byte[] data = ExtractMetadata();
		if (data != null)
		{
			using (Stream stream = new MemoryStream(data))
			{
				offset = GetConverter().arhd(stream, 4);
				ExifCodec codec = new ExifCodec(stream, offset + 4u);
				return codec.ReadPackage();
			}
		}

		return null;
	}

	/// <summary>
	/// Always null, even when HasExif is true.
	/// </summary>
	public byte[] ExifBytes()
	{
		return null;
	}

	public bool HasExif()
	{
		return ExtractMetadata() != null;
	}

	public void Clear()
	{
		RemoveMetadata();
	}

	public void SetExif(ExifPackage package)
	{
		byte[] bytes = ExifCodec.ToBytes(package, ByteOrder.BigEndian);

		using (MemoryStream stream = new MemoryStream())
		{
			GetConverter().arhb(stream, 0u);
			stream.Write(bytes, 0, bytes.Length);
			WriteMetadata(stream.ToArray());
		}
	}
}
