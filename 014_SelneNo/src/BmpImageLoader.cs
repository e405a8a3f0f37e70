/*
 * Loads a BMP. The file headers are parsed, and the palette is read from the bytes between the
 * headers and the pixel data. A loader built from copies of the file and palette is then linked to
 * the resulting BmpImage in both directions. A license in the load options is passed to the image
 * last.
 */
using SelneNo;
using SelneNo.FileFormats.Bmp;

internal sealed class BmpImageLoader : IImageLoader
{
	public Image Load(StreamContainer streamContainer, LoadOptions loadOptions)
	{
		BitmapFile bitmapFile = new BitmapFile();
		bitmapFile.Load(streamContainer);
		IColorPalette colorPalette = ReadPalette(streamContainer, bitmapFile);
		BmpImageLoaderBase hdr = DynamicInvoker.Create(streamContainer, new BitmapFile(bitmapFile), ColorPalette.CopyPalette(colorPalette), loadOptions);
		BmpImage bmpImage = BmpImage.cszp(bitmapFile, colorPalette, hdr);
		hdr.BmpImage = bmpImage;
		if (loadOptions != null)
		{
			LoadOptions loadOptions2 = loadOptions;
			if (loadOptions2.VentureLicense != null)
			{
				bmpImage.__n2b78658c7cac2abb00703677(loadOptions2.VentureLicense);
			}
		}
		return bmpImage;
	}

	private static IColorPalette ReadPalette(StreamContainer stream, BitmapFile bitmapFile)
	{
		BitmapInfoHeader bitmapInfoHeader = bitmapFile.GetInfoHeader();
		// A palette is read when colours-used is nonzero, when the compression equals the tested
		// code, or when bits per pixel is 1 to 8. Otherwise the method returns null.
		if (bitmapInfoHeader.BitmapColorsUsed == 0)
		{
			if (bitmapInfoHeader.BitmapCompression != 827611204)
			{
				int bitsPerPixel = bitmapInfoHeader.BitsPerPixel;
				if (bitsPerPixel == 0 || bitsPerPixel > 8)
				{
					return null;
				}
			}
		}
		IColorPalette result = null;
		// The palette starts after the 14-byte file header, AdditionalSize and the info header.
		// Entries are 3 bytes for a 12-byte header and 4 otherwise. For example, header size 40
		// with bits offset 1078 gives (1078-54)/4 = 256 entries.
		int num = 14 + bitmapFile.GetFileHeader().AdditionalSize + (int)bitmapInfoHeader.HeaderSize;
		int num2 = ((bitmapInfoHeader.HeaderSize != 12) ? 4 : 3);
		int num3 = (int)((long)bitmapFile.GetBitsOffset() - num) / num2;
		if (num3 > 0)
		{
			System.Collections.Generic.List<int> array = new System.Collections.Generic.List<int>();
			stream.Seek(num, SeekOrigin.Begin);
			byte[] array2 = new byte[num2];
			for (int i = 0; i < num3; i++)
			{
				if (stream.Read(array2) < num2)
				{
					break;
				}
				// Byte 2 fills bits 16-23, byte 1 fills bits 8-15 and byte 0 the low byte, while
				// the top byte is forced to all ones. A short read stops the loop and keeps the
				// entries read so far.
				array.Add(-16777216 | (array2[2] << 16) | (array2[1] << 8) | array2[0]);
			}
			result = new ColorPalette(array.ToArray());
		}
		else if (bitmapInfoHeader.BitsPerPixel == 1)
		{
			result = ColorPaletteHelper.CreateMonochrome();
		}
		return result;
	}
}
