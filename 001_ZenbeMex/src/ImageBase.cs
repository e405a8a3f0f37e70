/*
 * Base for image records. The image type is stored in ewgj as a NodeKind4 offset by 61464, paired
 * with a gau kind. One 16-byte id, or two when bit 0 of dvyy is set, is read or written in the
 * same order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.IO;

using ZenbeMex.Drawing;

internal abstract class ImageBase : RecordBase4
{
	private CacheKey3 primaryId = CacheKey3.cdqx;

	private CacheKey3 secondaryId = CacheKey3.cdqx;

	internal abstract byte[] Data
	{
		get;
	}

	internal abstract EncodingKind CreateImage();

	internal CacheKey3 GetPrimaryId()
	{
		return primaryId;
	}

	internal ZenbeMex.Drawing.ImageType GetImageType()
	{
		return ToImageType(ewgj().dvyz());
	}

	internal void SetImageType(ZenbeMex.Drawing.ImageType imageType)
	{
		ewgj().dvyw(ToNodeKind(imageType));
		ewgj().dvyx((int)GetBlipKind(imageType));
	}

	protected ImageBase()
	{
	}

	protected ImageBase(CacheKey3 id)
	{
		primaryId = id;
	}

	private static ZenbeMex.Drawing.ImageType ToImageType(NodeKind4 kind)
	{
		// The offset mapping works both ways: ImageType 5 is stored as 61469, and 61469 reads back
		// as 5.
		return (ZenbeMex.Drawing.ImageType)((int)kind - 61464);
	}

	private static NodeKind4 ToNodeKind(ZenbeMex.Drawing.ImageType imageType)
	{
		return (NodeKind4)((int)imageType + 61464);
	}

	/// <summary>
	/// Bmp maps to gau.Dib, and any type not listed throws.
	/// </summary>
	private static gau GetBlipKind(ZenbeMex.Drawing.ImageType imageType)
	{
		switch (imageType)
		{
		case ZenbeMex.Drawing.ImageType.Wmf:
			return gau.Wmf;
		case ZenbeMex.Drawing.ImageType.Emf:
			return gau.Emf;
		case ZenbeMex.Drawing.ImageType.Pict:
			return gau.Pict;
		case ZenbeMex.Drawing.ImageType.Jpeg:
			return gau.Jpeg;
		case ZenbeMex.Drawing.ImageType.Png:
			return gau.Png;
		case ZenbeMex.Drawing.ImageType.Bmp:
			return gau.Dib;
		default:
			throw new InvalidOperationException(StringTable.cgza(1247583840));
		}
	}

	protected void ReadIds(BinaryReader reader)
	{
		primaryId = ReadId(reader);
		// WriteIds tests the same bit, so reading then writing keeps the same number of ids.
		if ((ewgj().dvyy() & 1) != 0)
		{
			secondaryId = ReadId(reader);
		}
	}

	protected void WriteIds(RecordWriter writer)
	{
		writer.bowd(primaryId.cdrb());
		if ((ewgj().dvyy() & 1) != 0)
		{
			writer.bowd(secondaryId.cdrb());
		}
	}

	private static CacheKey3 ReadId(BinaryReader reader)
	{
		return new CacheKey3(reader.ReadBytes(16));
	}
}
