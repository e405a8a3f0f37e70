/*
 * Builds and parses bitmap headers and pixel data held in byte arrays. The header builders fill a
 * fixed-size buffer through the Write helpers, each of which advances the caller's ref offset.
 * ReadBitmap reads the bit count at offset 24 and sends 24-bit data to ReadPixels24 and 1-, 4- or
 * 8-bit data to ReadIndexedPixels with a built-in palette. It applies optional colour replacements
 * and returns ARGB ints in top-down row order. IsValidBitmap accepts the 12-byte core-header
 * layout that BuildOs2Header writes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SelneNo;
using SelneNo.GarmenixBuilder.Dib;

internal static class BmpFormat
{
	/// <summary>
	/// The header is 14 bytes of file header followed by an info part whose size field says 108, so
	/// the 11 ints and 48 zero bytes after the dimensions fill all 122 bytes exactly. Pixels are
	/// expected at offset 122, and the file size is dataLength + 122.
	/// </summary>
	public static byte[] BuildV5Header(int width, int height, long dataLength)
	{
		int offset=0;
		byte[] array=new byte[122];
		WriteBytes(array,ref offset,new byte[2] { 66, 77 });
		WriteInt32(array,ref offset,(int)dataLength + 122);
		WriteInt32(array,ref offset,0);
		WriteInt32(array,ref offset,122);
		WriteInt32(array,ref offset,108);
		WriteInt32(array,ref offset,width);
		WriteInt32(array,ref offset,height);
		WriteInt16(array,ref offset,1);
		WriteInt16(array,ref offset,32);
		WriteInt32(array,ref offset,3);
		WriteInt32(array,ref offset,0);
		WriteInt32(array,ref offset,96);
		WriteInt32(array,ref offset,96);
		WriteInt32(array,ref offset,0);
		WriteInt32(array,ref offset,0);
		WriteInt32(array,ref offset,16711680);
		WriteInt32(array,ref offset,65280);
		WriteInt32(array,ref offset,255);
		WriteInt32(array,ref offset,-16777216);
		WriteInt32(array,ref offset,1466527264);
		WriteBytes(array,ref offset,new byte[48]);
		return array;
	}

	/// <summary>
	/// Writes the low byte first on any machine, so 122 becomes 7A 00 00 00.
	/// </summary>
	public static void WriteInt32(byte[] buffer, ref int offset, int value)
	{
		buffer[offset++] = (byte)value;
		buffer[offset++] = (byte)(value >> 8);
		buffer[offset++] = (byte)(value >> 16);
		buffer[offset++] = (byte)(value >> 24);
	}

	public static void WriteInt16(byte[] buffer, ref int offset, short value)
	{
		buffer[offset++] = (byte)value;
		buffer[offset++] = (byte)(value >> 8);
	}

	public static void WriteByte(byte[] buffer, ref int offset, byte value)
	{
		buffer[offset++] = value;
	}

	public static void WriteBytes(byte[] buffer, ref int offset, byte[] values)
	{
		for (int i=0; i < values.Length; i++)
		{
			buffer[offset++] = values[i];
		}
	}

	/// <summary>
	/// Bit counts 1, 4, 8, 16 and 24 each map to their own member, and every other value, 32
	/// included, falls back to Bitcount6.
	/// </summary>
	public static DibBitCount GetDibBitCount(int bitCount)
	{
		if (bitCount > 8)
		{
			switch (bitCount)
			{
			case 24:
				return DibBitCount.Bitcount5;
			case 16:
				return DibBitCount.Bitcount4;
			}
			return DibBitCount.Bitcount6;
		}
		if (bitCount == 1)
		{
			return DibBitCount.Bitcount1;
		}
		if (bitCount == 4)
		{
			return DibBitCount.Bitcount2;
		}
		if (bitCount == 8)
		{
			return DibBitCount.Bitcount3;
		}
		return DibBitCount.Bitcount6;
	}

	/// <summary>
	/// Passes only when the header size is 12, there is one plane, the bit count is 1, 4, 8 or 24,
	/// and the stored file size equals the bytes after the data offset. Input shorter than 26 bytes
	/// makes BinaryReader throw EndOfStreamException before any check runs.
	/// </summary>
	public static bool IsValidBitmap(byte[] data)
	{
		using (MemoryStream memoryStream=new MemoryStream(data))
		using (BinaryReader binaryReader=new BinaryReader(memoryStream))
		{
			BitmapFileHeader2 header=new BitmapFileHeader2();
			header.SetSignature(binaryReader.ReadInt16());
			header.SetFileSize(binaryReader.ReadInt32());
			header.SetReserved1(binaryReader.ReadInt16());
			header.SetReserved2(binaryReader.ReadInt16());
			header.SetDataOffset(binaryReader.ReadInt32());
			int headerSize=binaryReader.ReadInt32();
			binaryReader.ReadInt16();
			binaryReader.ReadInt16();
			short planes=binaryReader.ReadInt16();
			short bitCount=binaryReader.ReadInt16();
			if (headerSize != 12)
			{
				return false;
			}
			if (planes == 1 && memoryStream.Length - header.GetDataOffset() == header.GetFileSize())
			{
				if (bitCount != 1 && bitCount != 4 && bitCount != 8)
				{
					return bitCount == 24;
				}
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Reads the 16-bit width and height at 18 and 20 and the bit count at 24, and takes pixels
	/// from offset 26 with no palette. Returns null unless the bit count is 24 and the unpadded
	/// pixel bytes fit.
	/// </summary>
	public static int[] ReadPixels24(byte[] data, out int width, out int height)
	{
		int num=18;
		short num2=ReadInt16(data,ref num);
		short num3=ReadInt16(data,ref num);
		num += 2;
		short num4=ReadInt16(data,ref num);
		width=num2;
		height=num3;
		if (num4 != 24)
		{
			return null;
		}
		if ((long)num2 * num3 * 3 > data.Length - num)
		{
			return null;
		}
		int[] array=new int[num2 * num3];
		int num5=num;
		int num6=-16777216;
		// Each row is padded to a multiple of 4 bytes; a width of 5 gives 15 bytes per row plus 1
		// pad byte.
		int num7=(4 - num2 * 3 % 4) % 4;
		int i;
		int num8;
		// File rows run bottom-up, so file row i fills output row height - 1 - i.
		for (i=0; i < num3 && num5 < data.Length; i++)
		{
			num8 = (num3 - i - 1)*num2;
			for (int j=0; j < num2 && num5 < data.Length; j++)
			{
				byte b=data[num5];
				byte b2=data[num5 + 1];
				byte b3=data[num5 + 2];
				// The bytes come in as blue, green, red and are packed as 0xRRGGBB, with alpha
				// forced to 0xFF by num6.
				int num9=((b3 & 0xFF) << 16) | ((b2 & 0xFF) << 8) | (b & 0xFF) | num6;
				array[num8] = num9;
				num5 += 3;
				num8++;
			}
			num5 += num7;
		}
		return array;
	}

	/// <summary>
	/// Pixels start at the data offset stored at byte 10. The size check allows 8, 2 or 1 pixels
	/// per remaining byte, and any other bit count passes it and returns an all-zero array.
	/// </summary>
	public static int[] ReadIndexedPixels(byte[] data, IColorPalette palette, out int width, out int height)
	{
		int num=18;
		short num2=ReadInt16(data,ref num);
		short num3=ReadInt16(data,ref num);
		num += 2;
		short num4=ReadInt16(data,ref num);
		long pixelsPerByte=num4 == 1 ? 8 : (num4 == 4 ? 2 : 1);
		if ((long)num2 * num3 > (data.Length - num) * pixelsPerByte)
		{
			width=num2;
			height=num3;
			return null;
		}
		int[] array=new int[num2 * num3];
		int i=BitConverter.ToInt32(data, 10);
		// For 1-bit data, a width of 20 needs 3 bytes per row, which leaves 1 pad byte.
		int num5=(4 - (num2 + 7) / 8 % 4) % 4;
		int j;
		int num6;
		int num7;
		if (num4 == 1)
		{
			for (j=0; j < num3 && i < data.Length; j++)
			{
				num6 = (num3 - j - 1)*num2;
				for (num7=0; num7 < num2 && i < data.Length; num7 += 8)
				{
					byte b=data[i];
					int argb32Color=palette.GetArgb32Color(b & 1);
					int argb32Color2=palette.GetArgb32Color((b >> 1) & 1);
					int argb32Color3=palette.GetArgb32Color((b >> 2) & 1);
					int argb32Color4=palette.GetArgb32Color((b >> 3) & 1);
					int argb32Color5=palette.GetArgb32Color((b >> 4) & 1);
					int argb32Color6=palette.GetArgb32Color((b >> 5) & 1);
					int argb32Color7=palette.GetArgb32Color((b >> 6) & 1);
					int argb32Color8=palette.GetArgb32Color((b >> 7) & 1);
					array[num6] = argb32Color8;
					if (num7 + 1 < num2) array[num6 + 1] = argb32Color7;
					if (num7 + 2 < num2) array[num6 + 2] = argb32Color6;
					if (num7 + 3 < num2) array[num6 + 3] = argb32Color5;
					if (num7 + 4 < num2) array[num6 + 4] = argb32Color4;
					if (num7 + 5 < num2) array[num6 + 5] = argb32Color3;
					if (num7 + 6 < num2) array[num6 + 6] = argb32Color2;
					if (num7 + 7 < num2) array[num6 + 7] = argb32Color;
					i++;
					num6 += 8;
				}
				i += num5;
			}
		}
		else if (num4 == 4)
		{
			// Each byte holds two pixels, high nibble first; a width of 3 takes 2 bytes, which
			// leaves 2 pad bytes.
			int num8=(4 - (num2 + 1) / 2 % 4) % 4;
			for (j=0; j < num3 && i < data.Length; j++)
			{
				num6 = (num3 - j - 1)*num2;
				for (num7=0; num7 < num2 && i < data.Length; num7 += 2)
				{
					byte b2=data[i];
					int num9=b2 & 0x0F;
					int num10=(b2 >> 4) & 0x0F;
					array[num6] = palette.GetArgb32Color(num10);
					if (num7 + 1 < num2) array[num6 + 1] = palette.GetArgb32Color(num9);
					i++;
					num6 += 2;
				}
				i += num8;
			}
		}
		else if (num4 == 8)
		{
			int num11=(4 - num2 % 4) % 4;
			for (j=0; j < num3 && i < data.Length; j++)
			{
				num6 = (num3 - j - 1)*num2;
				for (num7=0; num7 < num2 && i < data.Length; num7++)
				{
					int num12=data[i] & 0xFF;
					array[num6] = palette.GetArgb32Color(num12);
					i++;
					num6++;
				}
				i += num11;
			}
		}
		width=num2;
		height=num3;
		return array;
	}

	/// <summary>
	/// replacementColors maps ARGB values to ARGB values and may be null. Counts above 16 go to
	/// ReadPixels24, which returns null for anything but 24.
	/// </summary>
	public static int[] ReadBitmap(byte[] data, Dictionary<int, int> replacementColors, out int width, out int height)
	{
		short bitCount;
		using (MemoryStream memoryStream=new MemoryStream(data))
		using (BinaryReader binaryReader=new BinaryReader(memoryStream))
		{
			memoryStream.Position = 24L;
			bitCount=binaryReader.ReadInt16();
		}
		if (bitCount > 16)
		{
			int[] array=ReadPixels24(data, out width, out height);
			if (array != null && replacementColors != null)
			{
				for (int i=0; i < array.Length; i++)
				{
					if (replacementColors.TryGetValue(array[i], out var value))
					{
						array[i] = value;
					}
				}
			}
			return array;
		}
		IColorPalette colorPalette;
		switch (bitCount)
		{
		case 1:
			colorPalette = ColorPaletteHelper.CreateMonochrome();
			break;
		case 4:
			colorPalette = ColorPaletteHelper.Create4Bit();
			break;
		case 8:
			colorPalette = ColorPaletteHelper.Create8Bit();
			break;
		// Any other bit count, 16 included, gives null with zero dimensions.
		default:
			width=0;
			height=0;
			return null;
		}
		// For indexed data the palette entries are replaced instead of the pixels, so every pixel
		// using an entry gets its new colour during decoding.
		if (replacementColors != null)
		{
			int[] argb32Entries=colorPalette.Argb32Entries;
			for (int j=0; j < argb32Entries.Length; j++)
			{
				if (replacementColors.TryGetValue(argb32Entries[j], out var value2))
				{
					argb32Entries[j] = value2;
				}
			}
			colorPalette = new ColorPalette(argb32Entries);
		}
		return ReadIndexedPixels(data, colorPalette, out width, out height);
	}

	/// <summary>
	/// The palette is counted but not copied, so the caller must write it right after these 54
	/// bytes. For example, a 1024-byte palette and 4000 data bytes give a file size of 5078 and a
	/// data offset of 1078.
	/// </summary>
	public static byte[] BuildDibHeader(int width, int height, int bitsPerPixel, byte[] palette, long dataLength)
	{
		int j=0;
		DibBitCount v=GetDibBitCount(bitsPerPixel);
		int num=palette?.Length ?? 0;
		byte[] array=new byte[54];
		BitmapFileHeader2 header=new BitmapFileHeader2();
		header.SetFileSize(54 + num + (int)dataLength);
		header.SetDataOffset(54 + num);
		header.WriteTo(array,ref j);
		WriteInt32(array,ref j, 40);
		WriteInt32(array,ref j, width);
		WriteInt32(array,ref j, height);
		WriteInt16(array,ref j, 1);
		WriteInt16(array,ref j, (short)v);
		WriteInt32(array,ref j, 0);
		WriteInt32(array,ref j, (int)dataLength);
		WriteInt32(array,ref j, 1);
		WriteInt32(array,ref j, 1);
		WriteInt32(array,ref j, 0);
		WriteInt32(array,ref j, 0);
		return array;
	}

	/// <summary>
	/// Unlike BuildDibHeader, this copies the palette into the array and sets the file size field
	/// to dataLength alone, which is the value IsValidBitmap checks. For example, a 6-byte palette
	/// and 32 data bytes give a 32-byte header with offset 32.
	/// </summary>
	public static byte[] BuildOs2Header(short width, short height, int bitsPerPixel, byte[] palette, long dataLength)
	{
		int j=0;
		DibBitCount v=GetDibBitCount(bitsPerPixel);
		int num=palette?.Length ?? 0;
		byte[] array=new byte[26 + num];
		BitmapFileHeader2 header=new BitmapFileHeader2();
		header.SetFileSize((int)dataLength);
		header.SetDataOffset(26 + num);
		header.WriteTo(array,ref j);
		WriteInt32(array,ref j, 12);
		WriteInt16(array,ref j, width);
		WriteInt16(array,ref j, height);
		WriteInt16(array,ref j, 1);
		WriteInt16(array,ref j, (short)v);
		if (num > 0)
		{
			WriteBytes(array,ref j, palette);
		}
		return array;
	}

	/// <summary>
	/// BitConverter reads in the machine's byte order, unlike the Write helpers.
	/// </summary>
	private static short ReadInt16(byte[] bytes, ref int offset)
	{
		short result=BitConverter.ToInt16(bytes,offset);
		offset += 2;
		return result;
	}
}
