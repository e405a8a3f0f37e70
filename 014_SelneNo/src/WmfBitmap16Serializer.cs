/*
 * Reads and writes a 16-bit WMF bitmap header and its bits. Only single-plane bitmaps load, and
 * Write always emits 1 for planes.
 */
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Wmf.Objects;

internal static class WmfBitmap16Serializer
{
	internal static void Read(WmfBitmap16 bitmap, BinaryStreamReader reader, bool skipBits)
	{
		bitmap.Type = reader.ReadInt16();
		bitmap.Width = reader.ReadInt16();
		bitmap.Height = reader.ReadInt16();
		bitmap.WidthBytes = reader.ReadInt16();
		bitmap.Planes = reader.ReadByte2();
		if (bitmap.Planes != 1)
		{
			throw new ImageLoadException(StringTable.GetString(1522765622));
		}
		bitmap.BitsPixel = reader.ReadByte2();
		if (!skipBits)
		{
			// Each row is rounded up to a whole 16-bit word: width 10 at 1 bit per pixel gives (10
			// + 15) >> 4 = 1 word, or 2 bytes, so height 4 reads 8 bytes. With skipBits only 4
			// bytes are read, matching the 4 zero bytes Write emits when Bits is null.
			int length = (((bitmap.Width * bitmap.BitsPixel + 15) >> 4) << 1) * bitmap.Height;
			bitmap.Bits = reader.ReadBytes(length);
			return;
		}
		bitmap.Bits = reader.ReadBytes(4);
	}

	internal static void Write(WmfBitmap16 bitmap, WmfWriter writer)
	{
		writer.WriteInt16(bitmap.Type);
		writer.WriteInt16(bitmap.Width);
		writer.WriteInt16(bitmap.Height);
		writer.WriteInt16(bitmap.WidthBytes);
		writer.WriteByte(1);
		writer.WriteByte(bitmap.BitsPixel);
		if (bitmap.Bits != null)
		{
			writer.WriteBytes(bitmap.Bits);
			return;
		}
		writer.WriteBytes(new byte[4]);
	}
}
