/*
 * Converts between icon entries and decoded images. ReadImages pulls each palette entry's bytes
 * from the group's content, and CreateImage turns them into an image: PNG data is decoded
 * directly, and bitmap data is first given a file header. SaveImage, ConvertImage and BuildEntries
 * work the other way, encoding images and, for bitmaps, appending a packed mask and doubling the
 * stored height. BuildEntries pairs each encoded stream with a new ImageEntry, and AssignOffsets
 * lays those entries out back to back.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal static class ImageConverter
{
	/// <summary>
	/// Each call builds a new options object, so no decode shares one with another.
	/// </summary>
	private static DecodeOptions CreateDecodeOptions()
	{
		DecodeOptions options = new DecodeOptions
		{
			b = true
		};
		options.c(true);
		return options;
	}

	public static List<BindingSource> ReadImages(ItemGroup group)
	{
		List<BindingSource> list = new List<BindingSource>();
		// A group with no palette yields an empty list rather than null.
		if (group.GetPalette() == null)
		{
			return list;
		}
		ByteSource source = ((DocumentBase)group).GetContent();
		foreach (ImageEntry entry in group.GetPalette())
		{
			byte[] data = new byte[entry.c()];
			// Both calls on the shared source run inside one lock, so another reader cannot slip
			// its own calls between them.
			lock (source.eziFhaKRuJLLYSPmFpQE())
			{
				source.KziFd((long)entry.t());
				source.KziFd(data);
			}
			// The entry's nue() value is passed as the bit count; zero makes CreateImage read it
			// from the bitmap header instead.
			BindingSource image = ImageConverter.CreateImage(data, (int)entry.nue());
			list.Add(image);
		}
		return list;
	}

	public static BindingSource CreateImage(byte[] data, int bitCount)
	{
		if (ImageConverter.DetectFormat(data) == ImageFormat2.Png)
		{
			return BindingSource.nbq(new MemoryStream(data), ImageConverter.CreateDecodeOptions());
		}
		// Non-PNG data is read as a 40-byte bitmap info header followed by pixels and mask, so
		// shorter data cannot hold the fields read below.
		if (data.Length < 40)
		{
			throw new ImageCodecException("Icon entry data is shorter than a bitmap info header.");
		}
		int width = BitConverter.ToInt32(data, 4);
		// The stored height covers both the colour image and the mask, so it is halved; for
		// example, a stored 64 gives 32.
		int height = BitConverter.ToInt32(data, 8) / 2;
		if (width <= 0 || height <= 0)
		{
			throw new ImageCodecException("Icon entry has invalid dimensions.");
		}
		// Writing the halved height back lets the decoder read only the colour rows.
		BitConverter.GetBytes(height).CopyTo(data, 8);
		if (bitCount == 0)
		{
			bitCount = BitConverter.ToUInt16(data, 14);
		}
		// With 8 bits or fewer the colour count is 2 to the bit count (4 bits gives 16), written
		// to both colour-count fields; deeper images write 0.
		BitConverter.GetBytes((bitCount <= 8) ? ((int)Math.Pow(2.0, bitCount)) : 0).CopyTo(data, 32);
		byte[] colorCount = BitConverter.GetBytes((bitCount <= 8) ? ((int)Math.Pow(2.0, bitCount)) : 0);
		colorCount.CopyTo(data, 36);
		int maskLength = BitPacking2.GetRowByteCount(width, height);
		// The mask must fit after the 40-byte header, and dataLength then leaves it out of what
		// the decoder sees.
		if (maskLength < 0 || maskLength > data.Length - 40)
		{
			throw new ImageCodecException("Icon entry data is shorter than its transparency mask.");
		}
		int dataLength = data.Length - maskLength;
		byte[] header = ImageConverter.CreateBitmapFileHeader(dataLength, bitCount);
		// Overwrites the first two reserved bytes of the 14-byte file header.
		header[6] = 73;
		header[7] = 67;
		byte[] bitmap = new byte[header.Length + data.Length];
		header.CopyTo(bitmap, 0);
		Array.Copy(data, 0, bitmap, header.Length, dataLength);
		RasterImage image = BindingSource.nbq(new MemoryStream(bitmap), ImageConverter.CreateDecodeOptions()) as RasterImage;
		ExtraData extraData = new ExtraData();
		// The decoded bitmap lacks the mask, so the size and the mask unpacked from the original
		// data are attached here.
		extraData.d(new GridPoint(width, height));
		extraData.d(BitPacking2.UnpackBitRows(data, width, height));
		image.SetExtraData(extraData);
		return image;
	}

	public static MemoryStream SaveImage(BindingSource image, ConcretePluginRequest request)
	{
		MemoryStream memoryStream = new MemoryStream();
		DirectoryBase options = request.d(image);
		image.d(memoryStream, options);
		// For bitmap output the saved file becomes icon entry data: the height field at offset 22
		// (14-byte file header plus 8) is doubled, the packed mask is appended, and the first 14
		// bytes are dropped.
		if (request.d() == ImageFormat2.Bmp)
		{
			memoryStream.Position = 22L;
			memoryStream.Write(BitConverter.GetBytes(image.Height() * 2), 0, 4);
			byte[] mask = BitPacking2.PackIntRows((image as ImageSource2).v(image.Bounds()), image.Width(), image.Height());
			memoryStream.Position = memoryStream.Length;
			memoryStream.Write(mask, 0, mask.Length);
			using (memoryStream)
			{
				return new MemoryStream(memoryStream.ToArray(), 14, (int)memoryStream.Length - 14);
			}
		}
		return memoryStream;
	}

	public static BindingSource ConvertImage(BindingSource image, ConcretePluginRequest request)
	{
		// DecodeContext images are re-encoded as RGBA PNG and decoded again; that temporary copy
		// is disposed once it has been encoded to the target format.
		bool isTemporary = image is DecodeContext;
		ImageSource2 source;
		if (image is DecodeContext)
		{
			MemoryStream memoryStream = new MemoryStream();
			PngEncoderSettings settings = new PngEncoderSettings();
			settings.SetColorType(PngColorType.TruecolorWithAlpha);
			image.d(memoryStream, settings);
			memoryStream.Position = 0L;
			source = BindingSource.nbq(memoryStream, ImageConverter.CreateDecodeOptions()) as ImageSource2;
		}
		else
		{
			source = image as ImageSource2;
		}
		byte[] mask = null;
		// The mask is packed from the source before encoding and stays null for non-bitmap
		// targets.
		if (request.d() == ImageFormat2.Bmp)
		{
			mask = BitPacking2.PackIntRows(source.v(((BindingSource)source).Bounds()), ((BindingSource)source).Width(), source.Height());
		}
		MemoryStream output = new MemoryStream();
		DirectoryBase options = request.d((BindingSource)source);
		source.d(output, options);
		if (isTemporary)
		{
			source.Dispose();
		}
		output.Position = 0L;
		// The encoded output is decoded again, so the result is a new image in the target format.
		BindingSource result = BindingSource.nbq(output, ImageConverter.CreateDecodeOptions());
		if (result is RasterImage)
		{
			RasterImage raster = result as RasterImage;
			ExtraData extraData = new ExtraData();
			extraData.d(((BindingSource)raster).Size());
			extraData.d(BitPacking2.UnpackBitRows(mask, ((BindingSource)raster).Width(), raster.Height()));
			raster.SetExtraData(extraData);
		}
		return result;
	}

	public static Dictionary<ImageEntry, MemoryStream> BuildEntries(ItemGroup group)
	{
		BindingSource[] images = ((ImageSource)group).Children();
		List<ImageEntry> entries = new List<ImageEntry>();
		List<MemoryStream> streams = new List<MemoryStream>();
		for (int i = 0; i < images.Length; i++)
		{
			BindingSource image = images[i];
			MemoryStream memoryStream = new MemoryStream();
			((DocumentBase)image).SetModified(true);
			((DocumentBase)image).SaveToStream(memoryStream);
			int length = (int)memoryStream.Length;
			if (image is RasterImage)
			{
				RasterImage raster = image as RasterImage;
				int maskLength = BitPacking2.GetRowByteCount(((BindingSource)raster).Width(), raster.Height());
				// The entry length drops the 14-byte file header and adds the mask; for example, a
				// 1078-byte save with a 128-byte mask gives 1192.
				length = length - 14 + maskLength;
				byte[] mask = BitPacking2.PackIntRows(((ImageSource2)raster).v(((BindingSource)raster).Bounds()), ((BindingSource)raster).Width(), raster.Height());
				memoryStream.Position = memoryStream.Length;
				memoryStream.Write(mask, 0, mask.Length);
				using (memoryStream)
				{
					// The view starts after the file header, so position 8 is the info header's
					// height field, which gets twice the image height.
					MemoryStream entryStream = new MemoryStream(memoryStream.ToArray(), 14, length)
					{
						Position = 8L
					};
					entryStream.Write(BitConverter.GetBytes(raster.Height() * 2), 0, 4);
					streams.Add(entryStream);
				}
			}
			else
			{
				streams.Add(memoryStream);
			}
			int colorCount = ((image.nbb() != null) ? image.nbb().w0iFd() : 0);
			ImageEntry entry = new ImageEntry(image.Width(), image.Height(), colorCount, image.Depth());
			entry.c(length);
			entries.Add(entry);
		}
		Dictionary<ImageEntry, MemoryStream> dictionary = new Dictionary<ImageEntry, MemoryStream>();
		// Entries and streams were added in the same order, so index j pairs each entry with its
		// own stream.
		for (int j = 0; j < streams.Count; j++)
		{
			dictionary.Add(entries[j], streams[j]);
		}
		ImageConverter.AssignOffsets(dictionary);
		return dictionary;
	}

	public static void AssignOffsets(Dictionary<ImageEntry, MemoryStream> entries)
	{
		if (entries == null || entries.Count == 0)
		{
			return;
		}
		List<ImageEntry> list = new List<ImageEntry>(entries.Keys);
		ImageEntry first = list[0];
		// The first entry starts after a 6-byte header plus 16 bytes per entry, and each later
		// offset adds the previous entry's c() value in key order; three entries with c() values
		// 100, 200 and 300 get offsets 54, 154 and 354.
		first.t(6 + 16 * entries.Count);
		int offset = first.t() + first.c();
		for (int i = 1; i < list.Count; i++)
		{
			ImageEntry entry = list[i];
			entry.t(offset);
			offset += entry.c();
		}
	}

	private static ImageFormat2 DetectFormat(byte[] data)
	{
		// The standard 8-byte PNG signature; null, short or non-matching data counts as bitmap.
		byte[] signature = new byte[8] { 137, 80, 78, 71, 13, 10, 26, 10 };
		if (data == null || data.Length < signature.Length)
		{
			return ImageFormat2.Bmp;
		}
		bool isPng = true;
		for (int i = 0; i < signature.Length; i++)
		{
			if (data[i] != signature[i])
			{
				isPng = false;
				break;
			}
		}
		if (!isPng)
		{
			return ImageFormat2.Bmp;
		}
		return ImageFormat2.Png;
	}

	private static byte[] CreateBitmapFileHeader(int dataLength, int bitCount)
	{
		using MemoryStream output = new MemoryStream(14);
		using BinaryWriter binaryWriter = new BinaryWriter(output);
		// Writes the 14-byte file header: signature, total file size, four reserved zero bytes and
		// the pixel data offset.
		binaryWriter.Write((short)19778);
		binaryWriter.Write(14 + dataLength);
		binaryWriter.Write(0);
		// Pixel data follows 54 header bytes plus 4 bytes per palette colour; 8 bits gives 54 +
		// 1024 = 1078, and more than 8 bits gives 54.
		int paletteLength = ((bitCount <= 8) ? ((int)Math.Pow(2.0, bitCount) * 4) : 0);
		binaryWriter.Write(54 + paletteLength);
		return output.ToArray();
	}
}
