/*
 * Stores a boolean selection as packed bits, one int for each 32 pixels in a row, with the lowest
 * bit holding the leftmost pixel of that word. Single pixels are read through the indexer and
 * written with SetMaskPixel. Crop and the set operators instead move whole words with the private
 * GetPixel and SetPixel, where x is a word index rather than a pixel column. GetPixel zeroes the
 * unused high bits of a row's last word and returns 0 beyond the mask, so masks of different sizes
 * can be combined word by word. Inflate and Crop change this instance and return it, while the
 * operators and Clone build new masks.
 */
using SelneNo.MagicWand.ImageMasks;
using RL = SelneNo.Rectangle;

namespace SelneNo.MagicWand.ImageMasks
{
	public class ImageBitMask : ImageMask
	{
		/// <summary>
		/// Number of ints per row, not bytes: the width divided by 32, rounded up.
		/// </summary>
		private int _bytesPerPixel;
		private int[] _pixels;

		public ImageBitMask(int width, int height)
			: base(width, height)
		{
			// Rounds up so a partial word holds the leftover pixels; width 33 gives 1, then 1*32
			// != 33 makes it 2.
			_bytesPerPixel = width / 32;
			if ((_bytesPerPixel * 32) != width)
				_bytesPerPixel++;
			_pixels = new int[_bytesPerPixel * height];
		}

		ImageBitMask(ImageMask mask)
			: this(mask.Width, mask.Height)
		{
			// A bit mask can have set bits anywhere, so its whole bounds are scanned; for other
			// masks only the selected rectangle is copied, and pixels outside it stay cleared.
			RL selectionBounds = (mask is ImageBitMask) ? mask.Bounds : mask.SelectionBounds;
			for (int x = selectionBounds.Left; x < selectionBounds.Right; x++)
			{
				for (int y = selectionBounds.Top; y < selectionBounds.Bottom; y++)
					SetMaskPixel(x, y, mask[x, y]);
			}
			this.Source = mask.Source;
		}

		public ImageBitMask(RasterImage image)
			: this(image.Width, image.Height)
		{
			this.Source = image;
		}

		public override Rectangle SelectionBounds
		{
			get
			{
				int x, y;
				// Left and top start at the far edge and right at -1, so any selected pixel
				// replaces them; right still at -1 means nothing was selected.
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
				if (right < 0) return Rectangle.Empty;
				return new  Rectangle(left, top, (right - left) + 1, (bottom - top) + 1);
			}
		}

		public override bool this[int x, int y]
		{
			get
			{
				int index = GetPixelIndex(x, y);
				// Shifting by x % 32 brings the pixel's bit down to bit 0; for x = 35 that is bit
				// 3 of the row's second word.
				return (((_pixels[index] >> (x % 32)) & 1) == 1);
			}
		}

		public override ImageMask Inflate(int size)
		{
			// Positive sizes grow the selection by that many passes and negative sizes shrink it;
			// the instance itself is changed.
			if (size == 0)
				return this;

			if (size > 0)
				Dilate(size);
			else
				Erode(-1 * size);

			return this;
		}

		public override ImageMask Crop(Rectangle rectangle)
		{
			ImageBitMask newMask = new ImageBitMask(rectangle.Width, rectangle.Height);
			for (int y = rectangle.Y; y < rectangle.Bottom && y < Height; y++)
			{
				if (y < 0)
					y = 0;

				int newY = y - rectangle.Y;
				// When the left edge falls on a word boundary, whole words are copied instead of
				// single pixels; X = 64 copies from word 2 onward.
				if (rectangle.X % 32 == 0)
				{
					for (int x = rectangle.X / 32; x < _bytesPerPixel && x < rectangle.X / 32 + newMask._bytesPerPixel; x++)
					{
						if (x < 0)
							x = 0;

						int newX = x - rectangle.X / 32;
						// GetPixel masks the source row's last word, so no padding bits are
						// carried into the new mask.
						newMask.SetPixel(newX, newY, GetPixel(x, y));
					}

				}
				else
				{
					for (int x = rectangle.X; x < rectangle.Right && x < Width; x++)
					{
						if (x < 0)
							x = 0;

						int newX = x - rectangle.X;
						newMask.SetMaskPixel(newX, newY, this[x, y]);
					}
				}
			}
			// The cropped data replaces this mask's own size and storage, so the caller's instance
			// becomes the cropped mask.
			Width = rectangle.Width;
			Height = rectangle.Height;
			_bytesPerPixel = Width / 32;
			if (_bytesPerPixel * 32 != Width)
				_bytesPerPixel++;
			_pixels = newMask._pixels;
			return this;
		}

		public override object Clone()
		{
			ImageBitMask mask = new ImageBitMask(Width, Height);
			mask.Source = this.Source;
			for (int i = 0, count = _pixels.Length; i < count; i++)
				mask._pixels[i] = _pixels[i];

			return mask;
		}

		public void SetMaskPixel(int x, int y, bool value)
		{
			int index = GetPixelIndex(x, y);

			// Clears the pixel's bit and then ORs in the new value, leaving the other 31 pixels in
			// the word untouched.
			int mask = (1 << (x % 32));
			int changeVal = ((value ? 1 : 0) << (x % 32));

			_pixels[index] = (_pixels[index] & (~mask)) | changeVal;
		}

		internal static ImageBitMask FromMask(ImageMask source)
		{
			return new ImageBitMask(source);
		}

		internal static ImageBitMask CopyFromMask(ImageMask source)
		{
			// Only the size and Source are taken and every pixel starts cleared, unlike FromMask,
			// which copies the pixels.
			return new ImageBitMask(source.Width, source.Height) {Source = source.Source};
		}

		public static ImageBitMask operator !(ImageBitMask op)
		{
			return Operation(op, p => ~p);
		}
		
		public static ImageBitMask operator +(ImageBitMask first, ImageBitMask second)
		{
			return Operation(first, second, (p1, p2) => p1 | p2);
		}

		public static ImageBitMask operator -(ImageBitMask first, ImageBitMask second)
		{
			return Operation(first, second, (p1, p2) => p1 & ~p2);
		}
		
		public static ImageBitMask operator *(ImageBitMask first, ImageBitMask second)
		{
			return Operation(first, second, (p1, p2) => p1 & p2);
		}

		public static ImageBitMask operator ^(ImageBitMask first, ImageBitMask second)
		{
			return Operation(first, second, (p1, p2) => p1 ^ p2);
		}
		
		// Gets the index of the given pixel in the internal array
		private int GetPixelIndex(int x, int y)
		{
			// Row offset in ints plus the word that holds column x; with width 40, pixel (35, 2)
			// gives 2*2 + 1 = 5.
			return _bytesPerPixel * y + x / 32;
		}

		private int GetPixel(int x, int y)
		{
			if (y >= Height)
				return 0;
			if (x >= _bytesPerPixel)
				return 0;
			int index = _bytesPerPixel * y + x;
			if (x == (_bytesPerPixel - 1))
			{
				// Counts the unused bits in the last word; width 40 and word 1 give 24, so the
				// mask 0xFF keeps pixels 32 to 39. A width that is a multiple of 32 gives a shift
				// of 0 and keeps the whole word.
				int pixelMarkerX = (x * 32) - Width + 32;
				uint onePixels = (uint)(0xFFFFFFFF >> pixelMarkerX);
				return _pixels[index] & (int)onePixels;
			}
			return _pixels[index];
		}

		private void SetPixel(int x, int y, int value)
		{
			int index = _bytesPerPixel*y + x;
			_pixels[index] = value;
		}

		// Grows the selection by the given number of pixels.
		private void Dilate(int size)
		{
			// Reads come from this mask and writes go to the copy, so pixels set during a pass do
			// not spread further within that same pass.
			ImageBitMask dilated = Clone() as ImageBitMask;
			for (int k = 0; k < size; k++)
			{
				for (int y = 0; y < Height; y++)
				{
					for (int x = 0; x < Width; x++)
					{
						if (!this[x, y])
						{
							// Only the four edge neighbours count, so each pass adds one pixel on
							// each side and growth along diagonals is slower.
							if (((x < Width - 1) && this[x + 1, y]) ||
								((x > 0) && this[x - 1, y]) ||
								((y < Height - 1) && this[x, y + 1]) ||
								((y > 0) && this[x, y - 1]))
							{
								dilated.SetMaskPixel(x, y, true);
							}
						}
					}
				}
				// Each pass becomes the input of the next, so size passes grow the selection by
				// size pixels.
				_pixels = dilated._pixels.Clone() as int[];
			}
		}

		// Shrinks the selection by the given number of pixels.
		private void Erode(int size)
		{
			ImageBitMask eroded = Clone() as ImageBitMask;
			for (int k = 0; k < size; k++)
			{
				for (int y = 0; y < Height; y++)
				{
					for (int x = 0; x < Width; x++)
					{
						if (this[x, y])
						{
							// A pixel is cleared when any in-bounds edge neighbour is unselected;
							// the image border by itself does not erode it.
							if (((x < Width - 1) && !this[x + 1, y]) ||
								((x > 0) && !this[x - 1, y]) ||
								((y < Height - 1) && !this[x, y + 1]) ||
								((y > 0) && !this[x, y - 1]))
							{
								eroded.SetMaskPixel(x, y, false);
							}
						}
					}
				}
				_pixels = eroded._pixels.Clone() as int[];
			}
		}

		private delegate int UnaryBitOperation(int x);
		private delegate int BinaryBitOperation(int x, int y);

		private static ImageBitMask Operation(ImageBitMask op, UnaryBitOperation delegate1Args)
		{
			int width = op.Width, height = op.Height;
			// The operation runs on every word of each row, and the result keeps the operand's
			// size and Source.
			ImageBitMask processResult = new ImageBitMask(width, height) {Source = op.Source};
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < op._bytesPerPixel; x++)
					processResult.SetPixel(x, y, delegate1Args.Invoke(op.GetPixel(x, y)));
			}
			return processResult;
			
		}
		

		private static ImageBitMask Operation(ImageBitMask first, ImageBitMask second, BinaryBitOperation delegate2Args)
		{
			// The result covers the larger width and height of the two masks, and GetPixel
			// supplies 0 where a mask is smaller, so a 40x10 and a 20x30 mask give a 40x30 result.
			int width = first.Width > second.Width ? first.Width : second.Width;
			int height = first.Height > second.Height ? first.Height : second.Height;
			ImageBitMask processResult = new ImageBitMask(width, height) {Source = first.Source};
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < processResult._bytesPerPixel; x++)
					processResult.SetPixel(x, y, delegate2Args.Invoke(first.GetPixel(x,y), second.GetPixel(x,y)));
			} 
			return processResult;
		}
	}
}
