/*
 * Holds a selection as one opacity byte per pixel, 0 for unselected and 255 for fully selected,
 * with values between for partial coverage. It can be built empty, for an image, or from a boolean
 * ImageMask whose selected pixels become 255. The set operators combine masks pixel by pixel with
 * byte arithmetic: Max for union, Min for intersection, a saturating difference for subtraction
 * and an absolute difference for exclusive disjunction. Crop changes this instance, while the
 * operators and their named wrappers return new masks.
 */
using System;
using RL = SelneNo.Rectangle;

namespace SelneNo.MagicWand.ImageMasks
{
	public class ImageGrayscaleMask : IImageMask, System.ICloneable
	{
		/// <summary>
		/// Indexed as [x, y], column first; every byte starts at 0.
		/// </summary>
		private byte[,] _bitMask;
		private RasterImage _source;
		private int _width;
		private int _height;

		public ImageGrayscaleMask(int width, int height)
		{
			Width = width;
			Height = height;
			_bitMask = new byte[Width, Height];
		}

		ImageGrayscaleMask(ImageMask mask)
			: this(mask.Width, mask.Height)
		{
			for (int x = 0; x < mask.Width; x++)
			{
				for (int y = 0; y < mask.Height; y++)
				{
					// Only fully selected pixels are written; the rest keep the array's default of
					// 0.
					if(mask.IsOpaque(x,y))
						_bitMask[x,y] = 255;
				}
			}
			Source = mask.Source;
		}

		public ImageGrayscaleMask(RasterImage image)
			: this(image.Width, image.Height)
		{
			Source = image;
		}

		public RasterImage Source
		{
			get { return _source; }
			private set { _source = value; }
		}
		public int Width
		{
			get { return _width; }
			private set { _width = value; }
		}

		public int Height
		{
			get { return _height; }
			private set { _height = value; }
		}

		public RL Bounds
		{
			get { return new RL(0, 0, Width, Height); }
		}

		public RL SelectionBounds
		{
			get
			{
				int x, y;
				// Any nonzero byte counts as selected here, so partially opaque pixels widen the
				// bounds too.
				int left = Width - 1;
				int top = Height - 1;
				int right = -1;
				int bottom = 0;
				for (y = 0; y < Height; y++)
				{
					for (x = 0; x < Width; x++)
					{
						if (!IsTransparent(x, y))
						{
							if (x < left)
								left = x;
							if (x > right)
								right = x;

							if (y > bottom)
								bottom = y;
							if (y < top)
								top = y;
						}
					}
				}
				// With no nonzero pixel, right stays at -1 and an empty rectangle is returned.
				if (right < 0) return new RL(0, 0, 0, 0);
				return new RL(left, top, (right - left) + 1, (bottom - top) + 1);
			}
		}

		public byte this[int x, int y]
		{
			get { return _bitMask[x, y]; }
			set { _bitMask[x, y] = value; }
		}

		/// <summary>
		/// Only 255 counts as opaque and only 0 as transparent, so a value such as 128 is neither.
		/// </summary>
		public bool IsOpaque(int x, int y)
		{
			return this[x, y] == 0xff;
		}

		public bool IsTransparent(int x, int y)
		{
			return this[x, y] == 0x00;
		}

		public byte GetByteOpacity(int x, int y)
		{
			return this[x, y];
		}

		public object Clone()
		{
			ImageGrayscaleMask mask = new ImageGrayscaleMask(Width, Height);
			mask.Source = Source;
			for (int x = 0; x < Width; x++)
			{
				for (int y = 0; y < Height; y++)
					mask._bitMask[x, y] = this._bitMask[x, y];
			}
			return mask;
		}

		public void Apply()
		{
			if (Source == null)
				throw new NullReferenceException("Source", new NullReferenceException("Can't apply this mask to the source because source is null."));
			
			// The ApplyMask extension scales each image pixel's alpha by opacity / 255; opacity
			// 128 on alpha 255 gives 128.
			Source.ApplyMask(this);
		}

		public void ApplyTo(RasterImage image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			image.ApplyMask(this);
		}

		/// <summary>
		/// Crops the mask to the given rectangle.
		/// </summary>
		/// <param name="rectangle">
		/// The rectangle which is used for cropping.
		/// </param>
		public ImageGrayscaleMask Crop(RL rectangle)
		{
			ImageGrayscaleMask mask = new ImageGrayscaleMask(rectangle.Width, rectangle.Height);
			// Rows and columns past this mask's own size are skipped, and parts of the new mask
			// with no source pixel stay 0.
			for (int y = rectangle.Y; y < rectangle.Bottom && y < Height; y++)
			{
				if (y < 0)
					y = 0;
				for (int x = rectangle.X; x < rectangle.Right && x < Width; x++)
				{
					if (x < 0)
						x = 0;
					mask[x - rectangle.X, y - rectangle.Y] = this[x, y];
				}
			}
			// The new array replaces this mask's storage, so the instance itself ends up cropped.
			Width = rectangle.Width;
			Height = rectangle.Height;
			_bitMask = mask._bitMask;
			return this;
		}

		/// <summary>
		/// Crops the mask to the given <see cref="Size">Size</see>.
		/// </summary>
		/// <param name="size">The new size of the mask.</param>
		public ImageGrayscaleMask Crop(Size size)
		{
			// Keeps the top-left region of the given size.
			return Crop(new RL(0, 0, size.Width, size.Height));
		}

		/// <summary>
		/// Crops the mask to the given width and height.
		/// </summary>
		/// <param name="width">The width of the output mask.</param>
		/// <param name="height">The height of the output mask.</param>
		public ImageGrayscaleMask Crop(int width, int height)
		{
			return Crop(new RL(0, 0, width, height));
		}

		public ImageGrayscaleMask Invert()
		{
			return !this;
		}

		public ImageGrayscaleMask Union(ImageGrayscaleMask mask)
		{
			return this + mask;
		}

		public ImageGrayscaleMask Subtract(ImageGrayscaleMask mask)
		{
			return this - mask;
		}

		public ImageGrayscaleMask Intersect(ImageGrayscaleMask mask)
		{
			return this * mask;
		}

		public ImageGrayscaleMask ExclusiveDisjunction(ImageGrayscaleMask mask)
		{
			return this ^ mask;
		}

		internal static ImageGrayscaleMask FromImageMask(ImageMask source)
		{
			return new ImageGrayscaleMask(source);
		}

		internal static ImageGrayscaleMask CopyFromMask(IImageMask source)
		{
			ImageGrayscaleMask mask = new ImageGrayscaleMask(source.Width, source.Height);
			mask.Source = source.Source;
			return mask;
		}

		public static ImageGrayscaleMask operator !(ImageGrayscaleMask op)
		{
			// Inverts each opacity, so 200 becomes 55 and 0 becomes 255.
			return Operation(op, p => (byte) (0xff - p));
		}
		
		public static ImageGrayscaleMask operator +(ImageGrayscaleMask first, ImageGrayscaleMask second)
		{
			return Operation(first, second, Max);
		}

		public static ImageGrayscaleMask operator -(ImageGrayscaleMask first, ImageGrayscaleMask second)
		{
			// For example, 200 minus 100 gives 100, while 100 minus 200 stays at 0 instead of
			// wrapping.
			return Operation(first, second, DifferenceWithSaturation);
		}
		
		public static ImageGrayscaleMask operator *(ImageGrayscaleMask first, ImageGrayscaleMask second)
		{
			return Operation(first, second, Min);
		}
		
		public static ImageGrayscaleMask operator ^(ImageGrayscaleMask first, ImageGrayscaleMask second)
		{
			// The absolute difference makes 100 and 200 give 100, and two equal values give 0.
			return Operation(first, second, Difference);
		}

		private static byte Max(byte a, byte b)
		{
			if (a > b)
				return a;
			return b;
		}

		private static byte Min(byte a, byte b)
		{
			if (a > b)
				return b;
			return a;
		}

		private static byte Difference(byte a, byte b)
		{
			return (byte) Math.Abs(a - b);
		}

		private static byte DifferenceWithSaturation(byte a, byte b)
		{
			// Checking a < b first means the byte never receives a negative result.
			return (byte) ((a < b) ? 0 : a - b);
		}

		private delegate byte UnaryByteOperation(byte lValue);

		private delegate byte BinaryByteOperation(byte val1, byte val2);

		private static ImageGrayscaleMask Operation(ImageGrayscaleMask op, UnaryByteOperation processFunc)
		{
			int x;
			int y;
			int width = op.Width;
			int height = op.Height;
			// The result is a new mask; the operand is only read, never changed.
			ImageGrayscaleMask str = new ImageGrayscaleMask(width, height);
			for (y = 0; y < height; y++)
			{
				for (x = 0; x < width; x++)
				{
					str[x,y] = processFunc(op[x, y]);
				}
			}
			return str;
		}


		private static ImageGrayscaleMask Operation(ImageGrayscaleMask mask1, ImageGrayscaleMask mask2, BinaryByteOperation processFunc)
		{
			int x;
			int y;
			// The result spans the larger of each dimension, and a pixel outside one mask reads as
			// 0 for that mask, so a 10x5 and a 4x8 mask give a 10x8 result.
			int width = mask1.Width > mask2.Width ? mask1.Width : mask2.Width;
			int height = mask1.Height > mask2.Height ? mask1.Height : mask2.Height;
			ImageGrayscaleMask str = new ImageGrayscaleMask(width, height);
			for (y = 0; y < height; y++)
			{
				for (x = 0; x < width; x++)
				{
					str[x,y] = processFunc(x < mask1.Width && y < mask1.Height ? mask1[x,y] : (byte)0,
						x < mask2.Width && y < mask2.Height ? mask2[x,y] : (byte)0 );
				}
			}
			return str;
		}
	}
}
