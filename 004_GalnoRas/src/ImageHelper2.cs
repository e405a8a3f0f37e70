/*
 * Static helpers that load GDI+ images from byte arrays, encode images back to bytes, and scale
 * images to fit a width and height box while keeping the aspect ratio. LoadImage feeds ResizeBytes
 * and GetImageSize, and both dispose the loaded image after use.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

internal static class ImageHelper2
	{
		public static readonly DocumentFormat DefaultFormat = DocumentFormat.Jpeg;

		public static Image LoadImage(byte[] a)
		{
			Image result = null;
			if (a == null || a.Length == 0)
			{
				return null;
			}
			// The stream is not disposed because Image.FromStream needs its stream to stay open
			// for the lifetime of the image.
			MemoryStream stream = new MemoryStream(a);
			result = Image.FromStream(stream);
			return result;
		}

		public static byte[] EncodeImage(Image a, ImageFormat b)
		{
			using MemoryStream memoryStream = new MemoryStream();
			a.Save(memoryStream, b);
			return memoryStream.ToArray();
		}

		public static byte[] EncodeAsDefault(Image a)
		{
			ImageFormat b = SaveFormatMapper2.ToDrawingImageFormat(DefaultFormat);
			return EncodeImage(a, b);
		}

		public static Image ResizeBytes(byte[] a, int b, int c, bool l)
		{
			using (Image a2 = LoadImage(a))
			{
				return ResizeImage(a2, b, c, l);
			}
		}

		public static Image ResizeImage(Image a, int b, int c, bool l)
		{
			// When l is set, an image narrower than b keeps its own width, so it is not widened.
			if (l && a.Width <= b)
			{
				b = a.Width;
			}
			// Height follows width by ratio, and if that exceeds c the width is recomputed from c.
			// For example, 800x600 with b=400 and c=200 gives height 300, which is over 200, so
			// width becomes 800*200/600 = 266 with height 200.
			int num = a.Height * b / a.Width;
			if (num > c)
			{
				b = a.Width * c / a.Height;
				num = c;
			}
			Bitmap bitmap = new Bitmap(b, num);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics.SmoothingMode = SmoothingMode.HighQuality;
				graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
				graphics.CompositingQuality = CompositingQuality.HighQuality;
				graphics.DrawImage(a, 0, 0, b, num);
			}
			return bitmap;
		}

		public static Size GetImageSize(byte[] a)
		{
			using (Image image = LoadImage(a))
			{
				if (image == null)
				{
					// Null or empty input gives a 0x0 size instead of throwing.
					return default(Size);
				}
				return image.Size;
			}
		}
	}
