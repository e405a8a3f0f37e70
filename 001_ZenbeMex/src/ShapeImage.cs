/*
 * Holds one BMP, JPEG or PNG image record. When the record is read from a stream, only the
 * position and length of the image bytes are kept, and Data loads the bytes on first access. When
 * it is built from bytes, they are stored directly.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed partial class ShapeImage : ImageBase
{
	private ImageDataReader imageReader;

	private byte[] imageData;

	private EncodingKind encodingKind;

	internal ShapeImage()
	{
	}

	internal ShapeImage(CacheKey3 d, byte[] e, EncodingKind x)
		: base(d)
	{
		encodingKind = x;
		SetImageType(FileFormatUtil.DetectImageType(ByteTransform.Wrap(e)));
		switch (GetImageType())
		{
		case ImageType.Bmp:
		case ImageType.Jpeg:
		case ImageType.Png:
			imageData = e;
			return;
		}
		// Any other detected image type is rejected with InvalidOperationException.
		throw new InvalidOperationException(StringTable.GetString(1247583820));
	}

	protected override void ReadBody(BinaryReader d)
	{
		int num = (int)d.BaseStream.Position;
		ReadIds(d);
		encodingKind = (EncodingKind)d.ReadByte();
		// The header bytes just read are subtracted from the record length to get the image byte
		// count. The stream is then moved past the whole record.
		int num2 = (int)d.BaseStream.Position - num;
		int count = GetRecordHeader().GetLength() - num2;
		imageReader = new ImageDataReader(d, (int)d.BaseStream.Position, count, GetImageType());
		d.BaseStream.Position = num + GetRecordHeader().GetLength();
	}

	protected override void WriteBody(RecordWriter d)
	{
		WriteIds(d);
		d.Write((byte)encodingKind);
		if (GetImageType() == ImageType.Bmp)
		{
			// BMP data is written without its first 14 bytes, the size of the BMP file header.
			d.Write(Data, 14, Data.Length - 14);
		}
		else
		{
			d.Write(Data);
		}
	}

	internal override byte[] Data
	{
		get
		{
			if (imageData == null && imageReader != null)
			{
				imageData = imageReader.ReadData();
			}
			return imageData;
		}
	}

	internal override EncodingKind CreateImage()
	{
		return encodingKind;
	}

	private sealed partial class ImageDataReader
	{
		private readonly BinaryReader reader;

		private readonly int offset;

		private readonly int length;

		private readonly ImageType imageType;

		internal ImageDataReader(BinaryReader d, int e, int x, ImageType y)
		{
			reader = d;
			offset = e;
			length = x;
			imageType = y;
		}
	}
}
