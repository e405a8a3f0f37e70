/*
 * Describes a bitmap image through its width, height, stride, pixel format, a data-type tag and a
 * BitmapData payload. All of these are plain settable properties with no validation. Nothing ties
 * Type to the concrete BitmapData subclass, or Stride to Width and PixelFormat, so whatever reads
 * or writes them must keep them consistent.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public sealed class EmfPlusBitmap : EmfPlusBaseImageData
	{
		private EmfPlusBaseBitmapData bitmapData;

		private int height;

		private EmfPlusPixelFormat pixelFormat;

		private int stride;

		private EmfPlusBitmapDataType type;

		private int width;

		public EmfPlusBaseBitmapData BitmapData
		{
			get
			{
				return bitmapData;
			}
			set
			{
				bitmapData = value;
			}
		}

		public int Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		public EmfPlusPixelFormat PixelFormat
		{
			get
			{
				return pixelFormat;
			}
			set
			{
				pixelFormat = value;
			}
		}

		public int Stride
		{
			get
			{
				return stride;
			}
			set
			{
				stride = value;
			}
		}

		public EmfPlusBitmapDataType Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		public int Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}
	}
}
