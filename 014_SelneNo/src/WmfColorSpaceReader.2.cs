/*
 * Reads a logical color space record from a reader positioned 8 bytes past the record start. The
 * fixed integer fields and the CIE endpoints are read first, then a filename.
 */
using System.IO;
using System.Text;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfColorSpaceReader
{
	public WmfColorSpaceReader()
	{
	}

	public static WmfLogColorSpaceW ReadLogColorSpace(BinaryReader reader)
	{
		long start = reader.BaseStream.Position - 8;
		WmfLogColorSpaceW colorSpace = new WmfLogColorSpaceW
		{
			Signature = reader.ReadInt32(),
			Version = reader.ReadInt32(),
			ColorSpaceType = (WmfLogicalColorSpaceEnum)reader.ReadInt32(),
			Intent = (WmfGamutMappingIntent)reader.ReadInt32(),
			Endpoints = WmfColorSpaceIO.ReadCieTriple(reader),
			GammaRed = reader.ReadInt32(),
			GammaGreen = reader.ReadInt32(),
			GammaBlue = reader.ReadInt32()
		};
		// The byte count from start to the current position sets how many further bytes are read,
		// and those bytes are decoded as UTF-16 into Filename.
		int remaining = (int)(reader.BaseStream.Position - start);
		if (remaining > 0)
		{
			byte[] bytes = reader.ReadBytes(remaining);
			colorSpace.Filename = Encoding.Unicode.GetString(bytes);
		}
		return colorSpace;
	}
}
