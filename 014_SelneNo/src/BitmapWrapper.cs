/*
 * Wraps a GDI+ Bitmap and handles loading, resampling, pixel extraction, colour adjustment and
 * saving in several encodings. Every constructor ends in SetBitmap, which records the bitmap and
 * its source file format. Many operations dispose the wrapped bitmap and install a replacement:
 * resolution normalization, CMYK conversion, filtering and adjustment. The useDefaultResolution
 * flag makes the dpi getters report 96 until NormalizeResolution writes that value into a copied
 * bitmap just before an encoder runs. ToSupportedPixelFormat and ToPixelLayout classify pixel
 * formats. The encode routines lock the bitmap in the chosen format and copy its scan lines into
 * managed byte arrays.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

internal sealed partial class BitmapWrapper : IDisposable
{
	/// <summary>
	/// Compared against loaded and saved bitmaps so that CMYK data is redrawn or converted to RGB
	/// before GDI+ has to draw or encode it.
	/// </summary>
	private const PixelFormat Format32bppCmyk = (PixelFormat)8207;

	public BitmapWrapper(Int32 width, Int32 height, Single horizontalResolution, Single verticalResolution, PixelFormat pixelFormat)
	{
		// Indexed formats are promoted because Graphics.FromImage cannot draw into an indexed
		// bitmap, and DrawInto, Crop, CreateScaled and ConvertToRgb24 all draw into wrappers built
		// here. ToPixelLayout throws for any format it does not list, so such formats fail here.
		if (ToPixelLayout(pixelFormat) == PixelLayout.Indexed)
		{
			pixelFormat = PixelFormat.Format32bppArgb;
		}
		Bitmap bitmap = new Bitmap(width, height, pixelFormat);
		bitmap.SetResolution(horizontalResolution, verticalResolution);
		SetBitmap(bitmap);
	}

	public BitmapWrapper(Byte[] dataBuffer)
	{
		alphaState = -1;
		LoadFromStream(new MemoryStream(dataBuffer));
	}

	public BitmapWrapper(Stream imageStream)
	{
		LoadFromStream(imageStream);
	}

	/// <summary>
	/// Only texture fills are accepted. The image comes from the converted brush, and the
	/// default-resolution flag is set when either header check on the brush's stored image bytes
	/// reports it.
	/// </summary>
	public BitmapWrapper(TextureBrushModel brush)
	{
		alphaState = -1;
		if (brush.GetBrushType() != FillType.Texture)
		{
			throw new ArgumentException(StringDecoder.DecodeString(312831113));
		}
		using (TextureBrush textureBrush = (TextureBrush)BrushConverter.ToBrush(brush))
		{
			SetBitmap((Bitmap)textureBrush.Image);
			// Either check alone is enough to make the dpi getters report 96.
			useDefaultResolution = (ImageDataReader.ReadHeader(brush.GetImageBytes()).HasDefaultResolution() || ImageDataReader.UsesDefaultResolution(brush.GetImageBytes()));
		}
	}

	private BitmapWrapper(Bitmap bitmap)
	{
		SetBitmap(bitmap);
	}

	private void LoadFromStream(Stream imageStream)
	{
		// The bitmap is built from the stream first, so the header check below reads the same
		// stream afterwards.
		Bitmap bitmap = new Bitmap(imageStream);
		if (bitmap.PixelFormat == Format32bppCmyk)
		{
			// The CMYK bitmap is redrawn through the Bitmap(Image) constructor and then disposed,
			// so the wrapper never keeps CMYK pixels.
			SetBitmap(new Bitmap(bitmap));
			bitmap.Dispose();
		}
		else
		{
			SetBitmap(bitmap);
		}
		useDefaultResolution = ImageDataReader.ReadHeader(imageStream).HasDefaultResolution();
	}

	/// <summary>
	/// fileFormat is taken only here. Later bitmap swaps assign wrappedBitmap directly, so
	/// GetFileFormat keeps reporting the format the image was first loaded with.
	/// </summary>
	private void SetBitmap(Bitmap bitmap)
	{
		wrappedBitmap = bitmap;
		fileFormat = GetImageFormat(wrappedBitmap.RawFormat);
	}

	public void Dispose()
	{
		Dispose5(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// The disposed flag makes repeat calls do nothing; the bitmap is released on the first call
	/// only.
	/// </summary>
	protected void Dispose5(Boolean disposing)
	{
		if (disposed)
		{
			return;
		}
		ReleaseBitmap();
		disposed = true;
	}

	/// <summary>
	/// Nulling the field lets ReleaseBitmap and Dispose both run without disposing the same bitmap
	/// twice. SaveImage relies on this for its temporary wrapper.
	/// </summary>
	public void ReleaseBitmap()
	{
		if (wrappedBitmap != null)
		{
			wrappedBitmap.Dispose();
			wrappedBitmap = null;
		}
	}

	public Int32 GetWidth()
	{
		return wrappedBitmap.Width;
	}

	public Int32 GetHeight()
	{
		return wrappedBitmap.Height;
	}

	/// <summary>
	/// Returns 96 while the flag is set, even if the bitmap stores another value; after
	/// NormalizeResolution the stored value is 96 anyway.
	/// </summary>
	public Single GetHorizontalDpi()
	{
		if (useDefaultResolution)
		{
			return 96f;
		}
		return wrappedBitmap.HorizontalResolution;
	}

	public Single GetVerticalDpi()
	{
		if (useDefaultResolution)
		{
			return 96f;
		}
		return wrappedBitmap.VerticalResolution;
	}

	public ImageFormat6 GetFileFormat()
	{
		return fileFormat;
	}

	/// <summary>
	/// The format is first mapped through ToSupportedPixelFormat, so formats that ToPixelLayout
	/// would reject report Rgb instead of throwing.
	/// </summary>
	public PixelLayout GetPixelLayout()
	{
		return ToPixelLayout(ToSupportedPixelFormat(wrappedBitmap.PixelFormat));
	}

	/// <summary>
	/// The returned instance is owned by the wrapper. A save with default resolution, a CMYK JPEG
	/// save, a filter or an adjustment can dispose it, so callers should not keep it across those
	/// calls.
	/// </summary>
	public Bitmap GetBitmap()
	{
		return wrappedBitmap;
	}

	public void SetPixel(Int32 x, Int32 y, ArgbColor pixelColor)
	{
		wrappedBitmap.SetPixel(x, y, pixelColor.ToDrawingColor());
	}

	public Int32 GetArgb(Int32 imgx, Int32 imgy)
	{
		return wrappedBitmap.GetPixel(imgx, imgy).ToArgb();
	}

	/// <summary>
	/// Draws the source rectangle of this bitmap, scaled with bicubic interpolation, into the
	/// destination rectangle of the other wrapper's bitmap. The destination must not be indexed.
	/// </summary>
	public void DrawInto(Rectangle srcRectangle, BitmapWrapper dstImageBlockWrapper, Rectangle dstRectangle)
	{
		using (Graphics graphics = Graphics.FromImage(dstImageBlockWrapper.wrappedBitmap))
		{
			graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
			graphics.DrawImage(wrappedBitmap, dstRectangle, srcRectangle, GraphicsUnit.Pixel);
		}
	}

	public BitmapWrapper Crop(Rectangle srcRectangle)
	{
		// The crop keeps this image's effective dpi and pixel format, with indexed formats
		// promoted to 32bppArgb, and the whole source rectangle fills the new bitmap.
		BitmapWrapper result = new BitmapWrapper(srcRectangle.Width, srcRectangle.Height, GetHorizontalDpi(), GetVerticalDpi(), wrappedBitmap.PixelFormat);
		DrawInto(srcRectangle, result, result.GetBounds());
		return result;
	}

	public BitmapWrapper CreateScaled(Int32 newWidth, Int32 newHeight, Single newHorResolution, Single newVerResolution)
	{
		// The whole image is stretched onto the new size, so the aspect ratio changes if the new
		// sizes are not proportional.
		BitmapWrapper result = new BitmapWrapper(newWidth, newHeight, newHorResolution, newVerResolution, wrappedBitmap.PixelFormat);
		DrawInto(GetBounds(), result, result.GetBounds());
		return result;
	}

	public Rectangle GetBounds()
	{
		return new Rectangle(0, 0, wrappedBitmap.Width, wrappedBitmap.Height);
	}

	public void Save4(String filePath, ImageFormat6 exportFormat)
	{
		using (Stream stream = File.Create(filePath))
		{
			Save5(stream, exportFormat);
		}
	}

	/// <summary>
	/// TIFF is saved with LZW compression and JPEG at quality 80. Every format not matched below
	/// throws, including GIF and the metafile formats.
	/// </summary>
	public void Save5(Stream stream, ImageFormat6 exportFormat)
	{
		switch (exportFormat)
		{
		case ImageFormat6.Tiff:
			SaveAsTiff(stream, TiffCompression.Lzw);
			break;
		case ImageFormat6.Png:
			SaveAsPng(stream);
			break;
		case ImageFormat6.Jpeg:
			SaveAsJpeg(stream, 80);
			break;
		case ImageFormat6.Bmp:
			SaveAsBmp(stream);
			break;
		default:
			throw new InvalidOperationException(StringDecoder.DecodeString(312831142));
		}
	}

	/// <summary>
	/// This call can change the wrapper for good: resolution normalization may swap the bitmap, and
	/// a CMYK bitmap is replaced by a 24bpp RGB copy that stays after the save.
	/// </summary>
	public void SaveAsJpeg(Stream stream, Int32 encoderParameterConstraint)
	{
		NormalizeResolution();
		if (wrappedBitmap.PixelFormat == Format32bppCmyk)
		{
			ConvertToRgb24();
		}
		SaveJpeg(wrappedBitmap, stream, encoderParameterConstraint);
	}

	public void SaveAsPng(Stream stream)
	{
		NormalizeResolution();
		// When IsNeverEnabled returns true, the PNG is encoded to memory first and then rewritten
		// with a resolution chunk holding the effective dpi.
		if (!RuntimePlatform.IsNeverEnabled())
		{
			SavePng(wrappedBitmap, stream);
			return;
		}
		Stream stream2 = new MemoryStream();
		SavePng(wrappedBitmap, stream2);
		WritePngWithResolution(stream2, stream, GetHorizontalDpi(), GetVerticalDpi());
	}

	public void SaveAsBmp(Stream stream)
	{
		NormalizeResolution();
		SaveBmp(wrappedBitmap, stream);
	}

	public void SaveAsTiff(Stream stream, TiffCompression lzwCompression)
	{
		NormalizeResolution();
		using (TiffMultiFrameWriter writer = new TiffMultiFrameWriter())
		{
			writer.SaveTiff(wrappedBitmap, stream, lzwCompression, false);
		}
	}

	/// <summary>
	/// JPEG quality is passed as a 64-bit encoder parameter.
	/// </summary>
	private static void SaveJpeg(Image image, Stream stream, Int32 encoderParameterConstraint)
	{
		ImageCodecInfo encoderInfo = ImageCodecRegistry.FindCodec(ImageFormat.Jpeg);
		EncoderParameters encoderParameters = new EncoderParameters();
		encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, (Int64)encoderParameterConstraint);
		try
		{
			image.Save(stream, encoderInfo, encoderParameters);
		}
		catch (ExternalException)
		{
			// On a GDI+ failure the stream is rewound and the save is retried from a fresh Bitmap
			// copy of the image, so the stream must be seekable.
			stream.Position = 0L;
			Bitmap bitmap = new Bitmap(image);
			try
			{
				bitmap.Save(stream, encoderInfo, encoderParameters);
			}
			finally
			{
				bitmap.Dispose();
			}
		}
	}

	private static void SavePng(Image image, Stream stream)
	{
		image.Save(stream, ImageCodecRegistry.FindCodec(ImageFormat.Png), null);
	}

	private static void SaveBmp(Image image, Stream stream)
	{
		image.Save(stream, ImageCodecRegistry.FindCodec(ImageFormat.Bmp), null);
	}

	/// <summary>
	/// The copy gets 96 dpi written into it so the encoders store that value, and the flag is
	/// cleared so the getters then read the stored value. Any bitmap a caller got from GetBitmap
	/// earlier is disposed here.
	/// </summary>
	private void NormalizeResolution()
	{
		if (useDefaultResolution)
		{
			Bitmap bitmap = CopyBitmap(wrappedBitmap);
			bitmap.SetResolution(96f, 96f);
			wrappedBitmap.Dispose();
			wrappedBitmap = bitmap;
			useDefaultResolution = false;
		}
	}

	/// <summary>
	/// The stream is handed back untouched unless IsNeverEnabled is true, it is non-empty, its
	/// first two bytes match the expected signature, and the bit count is 16. Otherwise it decodes
	/// the image, flips it vertically and redraws it into a clone. The result is re-encoded into a
	/// TempFileStream.
	/// </summary>
	public static Stream RepairBitmapStream(Stream sourceStream)
	{
		if (!RuntimePlatform.IsNeverEnabled())
		{
			return sourceStream;
		}
		if (sourceStream == null || sourceStream.Length == 0L)
		{
			return sourceStream;
		}
		// Thirty header bytes are read and the position is restored, so callers always get the
		// stream back at its original position.
		Int64 position = sourceStream.Position;
		Byte[] header = new Byte[30];
		sourceStream.Read(header, 0, 30);
		sourceStream.Position = position;
		if (header.Length == 0 || header[0] != 66 || header[1] != 77)
		{
			return sourceStream;
		}
		// The data offset is read as a 16-bit value at byte 10 and later chooses how the flipped
		// image is redrawn.
		UInt32 dataOffset = BitConverter.ToUInt16(header, 10);
		// A 12-byte info header puts the bit count at byte 24; larger headers put it at byte 28.
		Boolean isCoreHeader = BitConverter.ToUInt32(header, 14) == 12u;
		if (BitConverter.ToUInt16(header, isCoreHeader ? 24 : 28) != 16)
		{
			return sourceStream;
		}
		using Image image = Image.FromStream(sourceStream);
		using Image image2 = (Image)image.Clone();
		using Graphics graphics = ImageDataReader.CreateGraphics(image2);
		// Only the source is flipped. The clone keeps its original pixels until the switch draws
		// over it, so an offset that no case matches saves the clone unchanged.
		image.RotateFlip(RotateFlipType.RotateNoneFlipY);
		switch (dataOffset)
		{
		case 54:
		{
			graphics.DrawImage(image, new Point(-(image.Width - 6), -1));
			graphics.DrawImage(image, new Point(6, 0));
			break;
		}
		case 70:
		{
			graphics.DrawImage(image, new Point(image.Width - 8, 1));
			graphics.DrawImage(image, new Point(-8, 0));
			break;
		}
		case 66:
		{
			graphics.DrawImage(image, Point.Empty);
			break;
		}
		}
		// Ownership of the returned TempFileStream passes to the caller; the original stream is
		// not disposed.
		TempFileStream tempStream = new TempFileStream();
		SaveBmp(image2, tempStream);
		return tempStream;
	}

	/// <summary>
	/// Each palette entry is converted in order, so palette indexes stay valid for the indexed data
	/// from ToEncodedImage.
	/// </summary>
	public ArgbColor[] GetPalette()
	{
		Color[] entries = wrappedBitmap.Palette.Entries;
		ArgbColor[] array = new ArgbColor[entries.Length];
		for (Int32 i = 0; i < entries.Length; i++)
		{
			array[i] = ArgbColor.FromDrawingColor(entries[i]);
		}
		return array;
	}

	/// <summary>
	/// With binarize set, the whole image becomes 1-bit grayscale packed bytes. Otherwise the
	/// bitmap is locked in a supported format and the matching encoder copies its rows. The finally
	/// block unlocks whenever the lock succeeded, even if an encoder throws.
	/// </summary>
	public EncodedImageData ToEncodedImage(Boolean binarize, Boolean usePremultipliedArgb)
	{
		if (binarize)
		{
			BitmapBinarizer binarizer = new BitmapBinarizer();
			return new EncodedImageData(binarizer.ToPackedBytes(wrappedBitmap), null, false, PixelLayout.Grayscale, 1);
		}
		PixelFormat pixelFormat = PixelFormat.DontCare;
		BitmapData bitmapData = null;
		try
		{
			pixelFormat = ToSupportedPixelFormat(wrappedBitmap.PixelFormat);
			// Locking in the mapped format makes GDI+ convert unusual formats, such as 48bpp or
			// 16bpp, into the layouts that EncodeRgb and EncodeIndexed can read.
			BitmapData lockedData = wrappedBitmap.LockBits(new Rectangle(0, 0, wrappedBitmap.Width, wrappedBitmap.Height), ImageLockMode.ReadOnly, pixelFormat);
			bitmapData = lockedData;
			switch (ToPixelLayout(pixelFormat))
			{
			case PixelLayout.Rgb:
				return EncodeRgb(bitmapData, usePremultipliedArgb);
			case PixelLayout.Indexed:
			{
				// The lowest palette flag bit is passed as the encoder's alpha flag, which only
				// sizes its alpha array.
				Boolean flag = (wrappedBitmap.Palette.Flags & 1) == 1;
				return EncodeIndexed(bitmapData, flag);
			}
			case PixelLayout.Grayscale:
				throw new InvalidOperationException(StringDecoder.DecodeString(312831070));
			default:
				throw new InvalidOperationException(StringDecoder.DecodeString(312831089));
			}
		}
		finally
		{
			if (bitmapData != null)
			{
				wrappedBitmap.UnlockBits(bitmapData);
			}
		}
	}

	/// <summary>
	/// Keeps formats that the encoders read directly, maps 48bpp, 16bpp grayscale and 16bpp RGB to
	/// 24bpp RGB, and maps every other format to 32bppArgb.
	/// </summary>
	private static PixelFormat ToSupportedPixelFormat(PixelFormat pixelFormat)
	{
		return pixelFormat switch
		{
			PixelFormat.Format32bppArgb or PixelFormat.Format32bppPArgb or PixelFormat.Format24bppRgb or PixelFormat.Format32bppRgb or PixelFormat.Format1bppIndexed or PixelFormat.Format4bppIndexed or PixelFormat.Format8bppIndexed => pixelFormat, 
			PixelFormat.Format48bppRgb or PixelFormat.Format16bppGrayScale => PixelFormat.Format24bppRgb, 
			PixelFormat.Format16bppRgb555 or PixelFormat.Format16bppRgb565 => PixelFormat.Format24bppRgb, 
			_ => PixelFormat.Format32bppArgb, 
		};
	}

	/// <summary>
	/// Used as a classifier before locking and drawing. It throws for formats not listed here, such
	/// as the CMYK constant or 16bpp grayscale variants outside this list.
	/// </summary>
	private static PixelLayout ToPixelLayout(PixelFormat pixelFormat)
	{
		return pixelFormat switch
		{
			PixelFormat.Format24bppRgb or PixelFormat.Format16bppRgb555 or PixelFormat.Format16bppRgb565 or PixelFormat.Format32bppRgb or PixelFormat.Format16bppArgb1555 or PixelFormat.Format32bppArgb => PixelLayout.Rgb, 
			PixelFormat.Format32bppPArgb or PixelFormat.Format48bppRgb => PixelLayout.Rgb, 
			PixelFormat.Format64bppArgb or PixelFormat.Format64bppPArgb => PixelLayout.Rgb, 
			PixelFormat.Format1bppIndexed or PixelFormat.Format4bppIndexed or PixelFormat.Format8bppIndexed => PixelLayout.Indexed, 
			PixelFormat.Format16bppGrayScale => PixelLayout.Grayscale, 
			_ => throw new InvalidOperationException(StringDecoder.DecodeString(312830996)), 
		};
	}

	/// <summary>
	/// Returns RGB bytes in R,G,B order, plus one alpha byte per pixel when the locked format has
	/// PixelFormat.Alpha set; otherwise the alpha array is empty. GDI+ stores pixels as B,G,R[,A],
	/// so each triple is reversed.
	/// </summary>
	private static EncodedImageData EncodeRgb(BitmapData bitmapData, Boolean usePremultipliedAlpha)
	{
		Int32 num;
		switch (bitmapData.PixelFormat)
		{
		default:
			throw new InvalidOperationException(StringDecoder.DecodeString(312831032));
		case PixelFormat.Format24bppRgb:
		case PixelFormat.Format32bppRgb:
		case PixelFormat.Format32bppPArgb:
		case PixelFormat.Format32bppArgb:
			// A negative stride means bottom-up rows, and the pointer walk below only moves
			// forward.
			if (bitmapData.Stride < 0)
			{
				throw new InvalidOperationException(StringDecoder.DecodeString(312831954));
			}
			{
				Byte[] array = new Byte[bitmapData.Width * bitmapData.Height * 3];
				Byte[] array2 = new Byte[((bitmapData.PixelFormat & PixelFormat.Alpha) != 0) ? (bitmapData.Width * bitmapData.Height) : 0];
				Boolean flag = false;
				Boolean flag2 = false;
				Int32 num2 = 0;
				Int32 num3 = 0;
				// A whole stride is copied per row, but only Width pixels are read from it. Row
				// padding is skipped because num restarts at zero on every row.
				Byte[] array3 = new Byte[bitmapData.Stride];
				Int64 scanLine = bitmapData.Scan0.ToInt64();
				Boolean flag3 = bitmapData.PixelFormat == PixelFormat.Format32bppRgb;
				for (Int32 i = 0; i < bitmapData.Height; i++)
				{
					Marshal.Copy(new IntPtr(scanLine), array3, 0, array3.Length);
					num = 0;
					for (Int32 j = 0; j < bitmapData.Width; j++)
					{
						Byte b = array3[num++];
						Byte b2 = array3[num++];
						Byte b3 = array3[num++];
						array[num2 + 2] = b;
						array[num2 + 1] = b2;
						array[num2] = b3;
						num2 += 3;
						// flag2 records whether any pixel has a non-zero colour byte; flag records
						// whether any alpha is below 255.
						if (b > 0 || b2 > 0 || b3 > 0)
						{
							flag2 = true;
						}
						if ((Int32)(bitmapData.PixelFormat & PixelFormat.Alpha) != 0)
						{
							Byte b4 = array3[num++];
							if (b4 < 255)
							{
								flag = true;
							}
							array2[num3++] = b4;
						}
						else if (flag3)
						{
							num++;
						}
					}
					scanLine += bitmapData.Stride;
				}
				// For a premultiplied image whose colour is all black but partly transparent, the
				// alpha becomes an inverted gray image and no alpha is returned. For example,
				// alpha 0 gives gray 255 and alpha 200 gives gray 55.
				if (usePremultipliedAlpha && flag && !flag2)
				{
					for (Int32 i = 0; i < array2.Length; i++)
					{
						Byte b5 = (Byte)(array2[i] ^ 0xFF);
						array[i * 3] = b5;
						array[i * 3 + 1] = b5;
						array[i * 3 + 2] = b5;
					}
					array2 = new Byte[0];
					flag = false;
				}
				return new EncodedImageData(array, array2, flag, PixelLayout.Rgb, 8);
			}
		}
	}

	/// <summary>
	/// Copies the packed index rows as they are, with 1, 4 or 8 bits per pixel. The alpha array is
	/// only allocated and stays zero-filled, and the returned alpha flag is always false.
	/// </summary>
	private static EncodedImageData EncodeIndexed(BitmapData bitmapData, Boolean usePremultipliedAlpha)
	{
		Int32 num;
		switch (bitmapData.PixelFormat)
		{
		case PixelFormat.Format1bppIndexed:
			num = 1;
			break;
		case PixelFormat.Format4bppIndexed:
			num = 4;
			break;
		case PixelFormat.Format8bppIndexed:
			num = 8;
			break;
		default:
			throw new InvalidOperationException(StringDecoder.DecodeString(312831032));
		}
		if (bitmapData.Stride < 0)
		{
			throw new InvalidOperationException(StringDecoder.DecodeString(312831954));
		}
		// The bytes kept per row are rounded up: width 10 at 4bpp gives 40/8 = 5 bytes, and width
		// 10 at 1bpp gives 1.25, which rounds up to 2. Stride padding past that is dropped.
		Int32 num2 = (Int32)Math.Ceiling((Single)bitmapData.Width * (Single)num / 8f);
		Byte[] array = new Byte[num2 * bitmapData.Height];
		Byte[] array2 = new Byte[usePremultipliedAlpha ? (bitmapData.Width * bitmapData.Height) : 0];
		Int32 num3 = 0;
		Int64 scanLine = bitmapData.Scan0.ToInt64();
		for (Int32 i = 0; i < bitmapData.Height; i++)
		{
			Marshal.Copy(new IntPtr(scanLine), array, num3, num2);
			num3 += num2;
			scanLine += bitmapData.Stride;
		}
		return new EncodedImageData(array, array2, false, PixelLayout.Indexed, num);
	}

	public static Image LoadImage(Stream stream)
	{
		return Image.FromStream(stream);
	}

	/// <summary>
	/// Metafiles are re-recorded as a new metafile and JPEGs are re-encoded at quality 80. Every
	/// other format is written as PNG, whatever its raw format was.
	/// </summary>
	public static void SaveImage(Image image, Stream stream)
	{
		switch (GetImageFormat(image.RawFormat))
		{
		case ImageFormat6.Wmf:
		case ImageFormat6.Emf:
			SaveMetafile((Metafile)image, stream);
			break;
		case ImageFormat6.Jpeg:
		{
			// CMYK images are saved from a copy so the caller's image is never replaced or disposed.
			Boolean isCmyk = image.PixelFormat == Format32bppCmyk;
			// This private constructor leaves useDefaultResolution false, so NormalizeResolution
			// never swaps out or disposes the caller's bitmap.
			BitmapWrapper jpegWrapper = new BitmapWrapper(isCmyk ? (Bitmap)image.Clone() : image as Bitmap);
			jpegWrapper.SaveAsJpeg(stream, 80);
			if (isCmyk)
			{
				jpegWrapper.ReleaseBitmap();
			}
			// Detaching the bitmap keeps the temporary wrapper from ever owning the caller's
			// image.
			jpegWrapper.wrappedBitmap = null;
			break;
		}
		case ImageFormat6.Tiff:
		case ImageFormat6.Gif:
		case ImageFormat6.Bmp:
		case ImageFormat6.Png:
		default:
		{
			BitmapWrapper pngWrapper = new BitmapWrapper(image as Bitmap);
			pngWrapper.SaveAsPng(stream);
			pngWrapper.wrappedBitmap = null;
			break;
		}
		}
	}

	private static void SaveMetafile(Metafile metaFile, Stream stream)
	{
		using BitmapWrapper holder = new BitmapWrapper(1, 1);
		// The 1×1 bitmap only supplies a reference device context whose resolution matches the
		// source metafile.
		holder.GetBitmap().SetResolution(metaFile.HorizontalResolution, metaFile.VerticalResolution);
		using Graphics graphics = ImageDataReader.CreateGraphics(holder.GetBitmap());
		// The HDC must be released before the Graphics is used or disposed, which is why
		// ReleaseHdc sits in finally.
		IntPtr hdc = graphics.GetHdc();
		try
		{
			using Metafile metafile = new Metafile(stream, hdc, EmfType.EmfPlusDual);
			using (Graphics graphics2 = ImageDataReader.CreateGraphics(metafile))
			{
				Rectangle bounds = metaFile.GetMetafileHeader().Bounds;
				// The source is drawn at its header bounds, so the new recording keeps the
				// original coordinate frame.
				graphics2.DrawImageUnscaled(metaFile, bounds);
			}
			stream.Flush();
		}
		finally
		{
			graphics.ReleaseHdc(hdc);
		}
	}

	/// <summary>
	/// Copies a PNG chunk by chunk and inserts a resolution chunk before the first chunk of the
	/// second checked type, unless a chunk of the first checked type has already appeared. The
	/// width and height arguments are dpi values. Copying stops after the terminating chunk type.
	/// </summary>
	private static void WritePngWithResolution(Stream source, Stream output, Double width, Double height)
	{
		source.Position = 0L;
		BigEndianReader4 reader = new BigEndianReader4(source);
		EndianBinaryWriter writer = new EndianBinaryWriter(output);
		// The 8-byte signature is copied as it is, and the reader is big-endian to match PNG's
		// field order.
		byte[] signature = reader.ReadBytes(8);
		writer.WriteBytes(signature, 0, 8);
		Boolean resolutionWritten = false;
		while (true)
		{
			// Each chunk is read as length, type, data and CRC, then written back unchanged after
			// any insertion.
			UInt32 length = reader.ReadUInt32();
			Byte[] typeBytes = reader.ReadBytes(4);
			Byte[] data = reader.ReadBytes((Int32)length);
			UInt32 crc = reader.ReadUInt32();
			String chunkType = System.Text.Encoding.ASCII.GetString(typeBytes);
			if (chunkType == StringDecoder.DecodeString(312491019))
			{
				resolutionWritten = true;
			}
			if (chunkType == StringDecoder.DecodeString(312831918) && !resolutionWritten)
			{
				writer.WriteUInt32(9u);
				// Dividing by 0.0254 converts dots per inch to dots per metre: 96 dpi gives
				// 3779.53, which rounds to 3780.
				UInt32 horizontal = Convert.ToUInt32(Math.Round(width / 0.0254));
				UInt32 vertical = Convert.ToUInt32(Math.Round(height / 0.0254));
				// The chunk is 4 type bytes, two big-endian 32-bit values and a one-byte unit
				// field. The 13 bytes are covered by the CRC, so the length written above is 9.
				Byte[] chunk = new Byte[13] { 112, 72, 89, 115,
					(Byte)(horizontal >> 24), (Byte)(horizontal >> 16), (Byte)(horizontal >> 8), (Byte)horizontal,
					(Byte)(vertical >> 24), (Byte)(vertical >> 16), (Byte)(vertical >> 8), (Byte)vertical, 1 };
				writer.WriteBytes(chunk, 0, 13);
				writer.WriteUInt32((UInt32)Crc32.Compute(chunk, 13));
				resolutionWritten = true;
			}
			writer.WriteUInt32(length);
			writer.WriteBytes(typeBytes, 0, 4);
			writer.WriteBytes(data, 0, (Int32)length);
			writer.WriteUInt32(crc);
			if (chunkType == StringDecoder.DecodeString(312491038))
			{
				break;
			}
		}
		writer.Flush();
	}

	/// <summary>
	/// The 24bpp copy keeps the effective dpi. Nulling the helper's field moves ownership of the
	/// new bitmap into this wrapper.
	/// </summary>
	private void ConvertToRgb24()
	{
		BitmapWrapper source = new BitmapWrapper(GetWidth(), GetHeight(), GetHorizontalDpi(), GetVerticalDpi(), PixelFormat.Format24bppRgb);
		Rectangle rectangle = GetBounds();
		DrawInto(rectangle, source, rectangle);
		wrappedBitmap.Dispose();
		wrappedBitmap = source.wrappedBitmap;
		source.wrappedBitmap = null;
	}

	public void ApplyColorMatrix()
	{
		using ImageAttributes imageAttributes = new ImageAttributes();
		imageAttributes.SetColorMatrix(CreateColorMatrix());
		// RedrawWithAttributes disposes the old bitmap and returns a new 32bppArgb one with the
		// same resolution.
		wrappedBitmap = RedrawWithAttributes(wrappedBitmap, imageAttributes);
	}

	/// <summary>
	/// Pixels whose ARGB falls in the range become 0, which is fully transparent black; all others
	/// become opaque black. Non-32bppArgb images are written to a new 32bppArgb bitmap, which then
	/// replaces the original.
	/// </summary>
	public void ApplyFilter(ColorRange thresholdInfo)
	{
		Int32 num = 0;
		Int32 argb = Color.Black.ToArgb();
		BitmapWrapper target = ((wrappedBitmap.PixelFormat == PixelFormat.Format32bppArgb) ? this : new BitmapWrapper(GetWidth(), GetHeight(), GetHorizontalDpi(), GetVerticalDpi(), PixelFormat.Format32bppArgb));
		Int32[] array = new Int32[wrappedBitmap.Width];
		Rectangle rect = default(Rectangle);
		rect.Width = wrappedBitmap.Width;
		rect.Height = 1;
		Boolean flag = false;
		Int32 height = wrappedBitmap.Height;
		Int32 num2 = 0;
		// Rows are read one at a time. When the target is this bitmap, each row is rewritten in
		// place after it has been fully read.
		while (!flag && num2 < height)
		{
			rect.Y = num2;
			BitmapPixelWriter.ReadRegion(wrappedBitmap, array, rect);
			for (Int32 i = 0; i < wrappedBitmap.Width; i++)
			{
				array[i] = ((!thresholdInfo.ContainsArgb(array[i])) ? argb : num);
			}
			BitmapPixelWriter.WriteRegion(target.wrappedBitmap, array, rect);
			num2++;
		}
		if (this != target)
		{
			wrappedBitmap.Dispose();
			wrappedBitmap = target.wrappedBitmap;
			target.wrappedBitmap = null;
		}
	}

	/// <summary>
	/// Does nothing for images that ImageDataReader reports as too large. The bitmap passes through
	/// two redraws, and each redraw disposes its input, unless the step was neutral and returned
	/// the bitmap unchanged.
	/// </summary>
	public void ApplyAdjustment(ImageAdjustment adjustment)
	{
		if (ImageDataReader.IsTooLargeToProcess(wrappedBitmap.Width, wrappedBitmap.Height))
		{
			return;
		}
		// For monochrome, brightness and contrast run before the threshold so that they decide
		// which pixels cross it. Other modes convert first and adjust afterwards.
		if (adjustment.GetMode() == AdjustmentMode.Monochrome)
		{
			Bitmap bitmap = ApplyBrightnessContrast(wrappedBitmap, adjustment.GetBrightness(), adjustment.GetContrast());
			wrappedBitmap = ApplyMode(bitmap, adjustment.GetMode());
		}
		else
		{
			Bitmap bitmap2 = ApplyMode(wrappedBitmap, adjustment.GetMode());
			wrappedBitmap = ApplyBrightnessContrast(bitmap2, adjustment.GetBrightness(), adjustment.GetContrast());
		}
	}

	private static Bitmap ApplyMode(Bitmap bitmap, AdjustmentMode graphicsContentMode)
	{
		switch (graphicsContentMode)
		{
		default:
			throw new InvalidOperationException(StringDecoder.DecodeString(312831909));
		case AdjustmentMode.None:
			return bitmap;
		case AdjustmentMode.Grayscale:
		{
			using ImageAttributes imageAttributes2 = new ImageAttributes();
			imageAttributes2.SetColorMatrix(CreateGrayscaleMatrix());
			return RedrawWithAttributes(bitmap, imageAttributes2);
		}
		case AdjustmentMode.Monochrome:
		{
			using ImageAttributes imageAttributes = new ImageAttributes();
			imageAttributes.SetColorMatrix(CreateGrayscaleMatrix());
			// After the grayscale matrix, the 0.5 threshold pushes each channel to full or zero
			// intensity.
			imageAttributes.SetThreshold(0.5f);
			return RedrawWithAttributes(bitmap, imageAttributes);
		}
		}
	}

	private static Bitmap ApplyBrightnessContrast(Bitmap bitmap, Single newBrightness, Single newContrast)
	{
		if (ImageAdjustment.IsNeutralContrast(newContrast) && ImageAdjustment.IsNeutralBrightness(newBrightness))
		{
			return bitmap;
		}
		using ImageAttributes imageAttributes = new ImageAttributes();
		imageAttributes.SetColorMatrix(CreateBrightnessContrastMatrix(newBrightness, newContrast));
		return RedrawWithAttributes(bitmap, imageAttributes);
	}

	/// <summary>
	/// The new bitmap uses the default 32bppArgb format and copies the source resolution. The
	/// source is disposed, so callers must not use it afterwards.
	/// </summary>
	private static Bitmap RedrawWithAttributes(Bitmap bitmap, ImageAttributes imageAttributes)
	{
		Bitmap bitmap2 = new Bitmap(bitmap.Width, bitmap.Height);
		bitmap2.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
		using (Graphics graphics = ImageDataReader.CreateGraphics(bitmap2))
		{
			graphics.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, imageAttributes);
		}
		bitmap.Dispose();
		return bitmap2;
	}

	private static ColorMatrix CreateBrightnessContrastMatrix(Single newBrightness, Single newContrast)
	{
		// Scale factor from brightness: below 0.5 it is 2b, so 0.25 gives 0.5. From 0.5 to 0.99 it
		// is tan(π(b−0.5))·1.1+1, capped at 500, so 0.5 gives 1 and 0.75 gives 2.1. Above 0.99 it
		// is 500.
		Single single = ((!(newBrightness < 0.5f)) ? ((!(newBrightness > 0.99f)) ? Math.Min((Single)((float)Math.Tan(Math.PI * (double)(newBrightness - 0.5f)) * 1.1f) + 1f, 500f) : 500f) : (2f * newBrightness));
		// The offset added to each colour channel is s·(c−1)+c. For example, s = 2.1 and c = 0.5
		// give −0.55. Alpha passes through unchanged.
		Single num = single * (newContrast - 1f) + newContrast;
		return new ColorMatrix(new Single[5][]
		{
			new Single[5] { single, 0f, 0f, 0f, 0f },
			new Single[5] { 0f, single, 0f, 0f, 0f },
			new Single[5] { 0f, 0f, single, 0f, 0f },
			new Single[5] { 0f, 0f, 0f, 1f, 0f },
			new Single[5] { num, num, num, 0f, 1f }
		});
	}

	/// <summary>
	/// RawFormat values not listed here, such as in-memory bitmaps, map to Undefined.
	/// </summary>
	private static ImageFormat6 GetImageFormat(ImageFormat rawFormat)
	{
		if (rawFormat.Equals(ImageFormat.Jpeg))
		{
			return ImageFormat6.Jpeg;
		}
		if (rawFormat.Equals(ImageFormat.Png))
		{
			return ImageFormat6.Png;
		}
		if (rawFormat.Equals(ImageFormat.Emf))
		{
			return ImageFormat6.Emf;
		}
		if (rawFormat.Equals(ImageFormat.Wmf))
		{
			return ImageFormat6.Wmf;
		}
		if (rawFormat.Equals(ImageFormat.Bmp))
		{
			return ImageFormat6.Bmp;
		}
		if (rawFormat.Equals(ImageFormat.Gif))
		{
			return ImageFormat6.Gif;
		}
		if (rawFormat.Equals(ImageFormat.Tiff))
		{
			return ImageFormat6.Tiff;
		}
		return ImageFormat6.Undefined;
	}

	/// <summary>
	/// Colour bytes of fully transparent pixels are set to the background colour, and their alpha
	/// stays 0. It returns early unless the format has alpha and some pixel is not opaque.
	/// </summary>
	internal void FillTransparentPixels(ArgbColor backgroundColor)
	{
		if (!Image.IsAlphaPixelFormat(GetBitmap().PixelFormat) || !HasAlpha())
		{
			return;
		}
		Byte b = (Byte)backgroundColor.GetRed();
		Byte b2 = (Byte)backgroundColor.GetGreen();
		Byte backgroundColorBlue = (Byte)backgroundColor.GetBlue();
		BitmapData bitmapData = null;
		try
		{
			// Lock the bitmap as 32bpp: its own format if it is already 32-bit, otherwise
			// 32bppArgb, so each pixel is four bytes in B,G,R,A order.
			BitmapData lockedData = wrappedBitmap.LockBits(new Rectangle(0, 0, wrappedBitmap.Width, wrappedBitmap.Height), ImageLockMode.ReadWrite, (Image.GetPixelFormatSize(wrappedBitmap.PixelFormat) == 32) ? wrappedBitmap.PixelFormat : PixelFormat.Format32bppArgb);
			bitmapData = lockedData;
			// The layout check uses the bitmap's own format, not the lock format, so formats that
			// ToPixelLayout does not list throw here.
			if (ToPixelLayout(wrappedBitmap.PixelFormat) == PixelLayout.Rgb)
			{
				Byte[] array = new Byte[bitmapData.Stride];
				Int64 scanLine = bitmapData.Scan0.ToInt64();
				for (Int32 i = 0; i < bitmapData.Height; i++)
				{
					Marshal.Copy(new IntPtr(scanLine), array, 0, array.Length);
					Int32 num = 0;
					for (Int32 j = 0; j < bitmapData.Width; j++)
					{
						Byte b3 = array[num++];
						Byte b4 = array[num++];
						Byte b5 = array[num++];
						// After the increment past alpha, num−2, num−3 and num−4 are the red,
						// green and blue bytes of this pixel.
						if (array[num++] == 0)
						{
							if (b5 != b)
							{
								array[num - 2] = b;
							}
							if (b4 != b2)
							{
								array[num - 3] = b2;
							}
							if (b3 != backgroundColorBlue)
							{
								array[num - 4] = backgroundColorBlue;
							}
						}
					}
					Marshal.Copy(array, 0, new IntPtr(scanLine), array.Length);
					scanLine += bitmapData.Stride;
				}
			}
		}
		finally
		{
			if (bitmapData != null)
			{
				wrappedBitmap.UnlockBits(bitmapData);
			}
		}
	}

	/// <summary>
	/// alphaState caches the result: 1 means some pixel is not opaque and 2 means no alpha. It is
	/// still −1 when a scan found every pixel opaque.
	/// </summary>
	public Boolean HasAlpha()
	{
		if (alphaState != -1)
		{
			return (alphaState & 1) == 1;
		}
		PixelFormat pixelFormat = wrappedBitmap.PixelFormat;
		if (ToPixelLayout(pixelFormat) == PixelLayout.Rgb)
		{
			// RGB formats without the PixelFormat.Alpha bit (0x40000) cannot hold transparency.
			if (((Int32)pixelFormat & 0x40000) == 0)
			{
				alphaState = 2;
				return false;
			}
			Int32[] array = new Int32[wrappedBitmap.Width];
			Rectangle rect = default(Rectangle);
			rect.Width = wrappedBitmap.Width;
			rect.Height = 1;
			Boolean flag = false;
			Int32 height = wrappedBitmap.Height;
			Int32 num = 0;
			while (!flag && num < height)
			{
				rect.Y = num;
				BitmapPixelWriter.ReadRegion(wrappedBitmap, array, rect);
				foreach (Int32 num2 in array)
				{
					// Any pixel whose top byte is not 0xFF, meaning alpha below 255, ends the
					// row-by-row scan.
					if ((num2 & 0xFF000000u) != 4278190080L)
					{
						alphaState = 1;
						flag = true;
						break;
					}
				}
				num++;
			}
			return flag;
		}
		alphaState = 2;
		return false;
	}

	/// <summary>
	/// Non-RGB layouts are copied through the Bitmap(Image) constructor. RGB layouts are copied row
	/// by row in the same pixel format. Resolution is not copied; NormalizeResolution sets it
	/// afterwards.
	/// </summary>
	private static Bitmap CopyBitmap(Bitmap bitmap)
	{
		if (ToPixelLayout(bitmap.PixelFormat) != PixelLayout.Rgb)
		{
			return new Bitmap(bitmap);
		}
		Bitmap bitmap2 = new Bitmap(bitmap.Width, bitmap.Height, bitmap.PixelFormat);
		BitmapData srcData = null;
		BitmapData dstData = null;
		try
		{
			srcData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
			dstData = bitmap2.LockBits(new Rectangle(0, 0, bitmap2.Width, bitmap2.Height), ImageLockMode.WriteOnly, bitmap2.PixelFormat);
			// Source and destination share width and format, so one stride value serves both row
			// pointers.
			Byte[] buffer = new Byte[srcData.Stride];
			Int64 src = srcData.Scan0.ToInt64();
			Int64 dst = dstData.Scan0.ToInt64();
			Int32 stride = srcData.Stride;
			for (Int32 i = 0; i < srcData.Height; i++)
			{
				Marshal.Copy(new IntPtr(src), buffer, 0, stride);
				Marshal.Copy(buffer, 0, new IntPtr(dst), stride);
				src += stride;
				dst += stride;
			}
		}
		finally
		{
			if (srcData != null)
			{
				bitmap.UnlockBits(srcData);
			}
			if (dstData != null)
			{
				bitmap2.UnlockBits(dstData);
			}
		}
		return bitmap2;
	}

	private Boolean disposed = false;

	/// <summary>
	/// Owned by the wrapper and disposed by ReleaseBitmap. It is set to null whenever ownership
	/// passes to another wrapper or back to a caller.
	/// </summary>
	private Bitmap wrappedBitmap;

	private ImageFormat6 fileFormat;

	/// <summary>
	/// When true, the dpi getters report 96 and the next save bakes 96 into a copy of the bitmap.
	/// </summary>
	private Boolean useDefaultResolution;

	/// <summary>
	/// A value of −1 means not yet determined, 1 means has alpha and 2 means no alpha, as HasAlpha
	/// sets and reads it.
	/// </summary>
	private Int32 alphaState = -1;
}
