/*
 * Base for an image inside some content, whose subclasses supply the raw bytes through ReadBytes
 * and WriteBytes. Its size is decoded from those bytes and cached, and a watermark can be added
 * only after the image has a parent. RasterizeVector turns WMF or EMF bytes into a PNG.
 */
using SelneNo;
using SelneNo.ImageOptions;
using GalnoRas.Watermark.Exceptions;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents.Image
{
	[ComVisible(false)]
	public abstract class WatermarkableImage : ContentPart
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPair4 _size;

		internal abstract void WriteBytes(byte[] value);

		internal abstract byte[] ReadBytes();

		public int Height
		{
			get
			{
				InitializeSize();
				return _size.GetFirst();
			}
		}

		public int Width
		{
			get
			{
				InitializeSize();
				return _size.GetSecond();
			}
		}

		public void Add(Watermark watermark)
		{
			if (GetParent() == null)
				throw new DetachedImageException();
			base.ScanWatermark(watermark);
		}

		public byte[] GetBytes()
		{
			byte[] bytes = ReadBytes();
			return bytes;
		}

		/// <summary>
		/// The first call binds the image to value. Later calls with the same content do nothing,
		/// and a call with a different content throws.
		/// </summary>
		internal void AttachContent(Content value)
		{
			if (GetParent() == null)
				SetParent((ContentPart)value);
			if ((object)value != (object)GetParent())
				throw new InvalidOperationException("Image belongs to another content.");
		}

		/// <summary>
		/// Returns a new image part that the caller must dispose. If the decoded image is already
		/// raster, that image is returned. WMF or EMF is rendered to an alpha PNG on a transparent
		/// background at the vector's own width and height. For any other format the decoded image
		/// is disposed and null is returned.
		/// </summary>
		internal ImageContentPart RasterizeVector()
		{
			var image = new ImageContentPart(ReadBytes());
			if ((object)image.AsRasterImage() != null)
				return image;

			VectorRasterizationOptions rasterizeOptions;
			if (image.GetImage().FileFormat == FileFormat.Wmf)
				rasterizeOptions = new WmfRasterizationOptions();
			else if (image.GetImage().FileFormat == FileFormat.Emf)
				rasterizeOptions = new EmfRasterizationOptions();
			else
			{
				image.Dispose();
				return null;
			}

			rasterizeOptions.BackgroundColor = global::SelneNo.Color.Transparent;
			rasterizeOptions.PageWidth = (float)image.GetWidth();
			rasterizeOptions.PageHeight = (float)image.GetHeight();
			PngOptions pngOptions = new PngOptions()
			{
				ColorType = global::SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha
			};
			pngOptions.VectorRasterizationOptions = rasterizeOptions;
			ImageContentPart result = image.ConvertTo((ImageOptionsBase)pngOptions);
			image.Dispose();
			return result;
		}

		/// <summary>
		/// Returns early only when both stored values are nonzero, so a zero-sized decode is
		/// repeated on every access. The temporary stream and image used for decoding are both
		/// disposed.
		/// </summary>
		private void InitializeSize()
		{
			if (_size.GetSecond() != 0 && _size.GetFirst() != 0)
				return;
			using (Stream memoryStream = new MemoryStream(ReadBytes()))
			{
				using (ImageContentPart image = new ImageContentPart(memoryStream))
					_size = new IntPair4(image.GetWidth(), image.GetHeight());
			}
		}
	}
}
