using System.Runtime.InteropServices;
using SelneNo.ImageOptions;
using Ao = SelneNo;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
	/// <summary>
	///     Represents the options that control how an image in BMP format is read and written.
	/// </summary>
	[ComVisible(false)]
	public sealed class BmpSaveOptions : ImageSaveOptions
	{
		private int bitsPerPixel;

		private BitmapCompression compression;

		private double horizontalResolution;

		private double verticalResolution;

		/// <summary>
		/// This field is separate from FileFormat. The constructor sets only FileFormat, so
		/// GetFileFormat returns the enum default until SetFileFormat is called.
		/// </summary>
		private GalnoRas.Signature.Domain.ImageSaveFileFormat saveFileFormat;

		/// <summary>
		///     Initializes a new instance of the <see cref="T:GalnoRas.Signature.Options.BmpSaveOptions" /> class.
		/// </summary>
		public BmpSaveOptions()
		{
			// Defaults are 32 bits per pixel, uncompressed RGB, and resolution 96 on both axes.
			this.FileFormat = ImageSaveFileFormat.Bmp;
			this.BitsPerPixel = 32;
			this.Compression = BitmapCompression.Rgb;
			this.HorizontalResolution = 96;
			this.VerticalResolution = 96;
		}

		/// <summary>
		///     Gets or sets a value indicating the number of bits per pixel.
		/// </summary>
		/// <value>The number of bits per pixel.</value>
		public int BitsPerPixel
		{
			get { return this.bitsPerPixel; }
			set { this.bitsPerPixel = value; }
		}

		/// <summary>
		///     Gets or sets a value indicating the compression mode.
		/// </summary>
		/// <value>The compression mode.</value>
		public BitmapCompression Compression
		{
			get { return this.compression; }
			set { this.compression = value; }
		}

		public double HorizontalResolution
		{
			get { return this.horizontalResolution; }
			set { this.horizontalResolution = value; }
		}

		public double VerticalResolution
		{
			get { return this.verticalResolution; }
			set { this.verticalResolution = value; }
		}

		/// <summary>
		///     Gets format of the saved file
		/// </summary>
		/// <returns>Format of the pre-saved file</returns>
		internal GalnoRas.Signature.Domain.ImageSaveFileFormat GetFileFormat()
		{
			return this.saveFileFormat;
		}

		/// <summary>
		///     Sets format property of the saved file
		/// </summary>
		/// <param name="fileType">Format of the pre-saved file</param>
		internal void SetFileFormat(GalnoRas.Signature.Domain.ImageSaveFileFormat fileType)
		{
			this.saveFileFormat = fileType;
		}

		/// <summary>
		/// The settings and source arguments are not used. A new BmpOptions is built from this
		/// object's values on every call.
		/// </summary>
		sealed internal override Ao.ImageOptionsBase BuildImageOptions(Ao.ImageOptionsBase settings, Ao.Image source)
		{
			var bmpOptions=new BmpOptions();
			// BitsPerPixel is not matched against Compression here. The BMP format allows RLE8
			// only at 8 bits per pixel and RLE4 only at 4, while the default of 32 suits Rgb or
			// Bitfields.
			bmpOptions.BitsPerPixel = this.BitsPerPixel;
			bmpOptions.Compression = this.ConvertCompression(this.Compression);
			bmpOptions.ResolutionSettings.HorizontalResolution = this.HorizontalResolution;
			bmpOptions.ResolutionSettings.VerticalResolution = this.VerticalResolution;
			return bmpOptions;
		}

		/// <summary>
		///     Converts bitmap compression type to one that is applicable for saving image
		/// </summary>
		/// <param name="mode">Type of compression</param>
		/// <returns>Native bitmap compression parameter for bitmap</returns>
		internal SelneNo.FileFormats.Bmp.BitmapCompression ConvertCompression(BitmapCompression mode)
		{
			// Each value maps to the SelneNo member of the same name.
			SelneNo.FileFormats.Bmp.BitmapCompression bitmap;
			switch (mode)
			{
				case BitmapCompression.Rgb:
				{
					bitmap = SelneNo.FileFormats.Bmp.BitmapCompression.Rgb;
					break;
				}
				case BitmapCompression.Rle8:
				{
					bitmap = SelneNo.FileFormats.Bmp.BitmapCompression.Rle8;
					break;
				}
				case BitmapCompression.Rle4:
				{
					bitmap = SelneNo.FileFormats.Bmp.BitmapCompression.Rle4;
					break;
				}
				case BitmapCompression.Bitfields:
				{
					bitmap = SelneNo.FileFormats.Bmp.BitmapCompression.Bitfields;
					break;
				}
				case BitmapCompression.Jpeg:
				{
					bitmap = SelneNo.FileFormats.Bmp.BitmapCompression.Jpeg;
					break;
				}
				case BitmapCompression.Png:
				{
					bitmap = SelneNo.FileFormats.Bmp.BitmapCompression.Png;
					break;
				}
				// Any value outside the named members, such as an integer cast to the enum,
				// becomes Bitfields instead of throwing.
				default:
				{
					bitmap = SelneNo.FileFormats.Bmp.BitmapCompression.Bitfields;
					break;
				}
			}
			return bitmap;
		}
	}
}
