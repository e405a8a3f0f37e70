/*
 * Holds a JPEG 2000 colour specification as either an enumerated colour space or an ICC profile
 * stream. The space and stream constructors pass a fixed box type and a payload from atlv or atlu
 * to the base. The raw-bytes constructor parses aggs back: byte 0 picks the method, and the data
 * from offset 3 is a big-endian 32-bit space code or the profile; any other method byte throws.
 */
using System.IO;
using Aspose.PSD.CoreExceptions.ImageFormats;

internal sealed partial class Jpeg2000ColorSpecification : ChunkBuffer
{
	internal enum ColorSpecMethod
	{
		Unknown,
		EnumeratedSpace,
		IccProfile
	}

	internal enum EnumeratedColorSpace
	{
		Unknown = 0,
		SRgb = 16,
		Monochrome = 17,
		YCbCr = 22
	}

	private Stream iccProfile;

	private ColorSpecMethod method;

	private EnumeratedColorSpace colorSpace = EnumeratedColorSpace.SRgb;

	public Jpeg2000ColorSpecification()
		: this(EnumeratedColorSpace.SRgb)
	{
	}

	public Jpeg2000ColorSpecification(Stream stream)
		: base(1668246642, atlu(stream))
	{
		iccProfile = stream;
		method = ColorSpecMethod.IccProfile;
	}

	public Jpeg2000ColorSpecification(EnumeratedColorSpace colorspace)
		: base(1668246642, atlv(colorspace))
	{
		colorSpace = colorspace;
		method = ColorSpecMethod.EnumeratedSpace;
	}

	public Jpeg2000ColorSpecification(int type, byte[] data)
		: base(type, data)
	{
		// 7 bytes is the smallest payload that holds the 3 leading bytes plus a 4-byte space code.
		if (aggs.Length < 7)
		{
			throw new Jpeg2000Exception(string.Format(StringTable.DecodeString(2109612180), aggs.Length));
		}
		method = (ColorSpecMethod)aggs[0];
		switch (method)
		{
		case ColorSpecMethod.EnumeratedSpace:
			colorSpace = (EnumeratedColorSpace)(int)BigEndianConverter.ReadUInt32(aggs, 3L);
			break;
		case ColorSpecMethod.IccProfile:
			iccProfile = new MemoryStream(aggs, 3, aggs.Length - 3);
			break;
		default:
			throw new Jpeg2000Exception(string.Format(StringTable.DecodeString(2109612217), method));
		}
	}
}
