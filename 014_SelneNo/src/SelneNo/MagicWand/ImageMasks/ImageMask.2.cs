/*
 * Serves as the base for boolean masks, keeping the size and Source and deriving opacity from the
 * abstract bool indexer. The set operations and operators turn any operand that is not already an
 * ImageBitMask into one with ImageBitMask.FromMask and then run the ImageBitMask operator. Each
 * therefore returns a new bit mask and leaves its operands unchanged. The overloads taking
 * MagicWandSettings first run MagicWandTool.Select on an image, by default this mask's Source, and
 * then combine that result with this mask.
 */
using System;
using RL = SelneNo.Rectangle;

namespace SelneNo.MagicWand.ImageMasks
{
	public abstract class ImageMask : IImageMask, System.ICloneable
	{
		private RasterImage _source;
		private int _width;
		private int _height;

		public abstract Rectangle SelectionBounds { get; }

		public abstract bool this[int x, int y] { get; }

		public abstract ImageMask Inflate(int size);

		public abstract ImageMask Crop(RL rectangle);

		public abstract object Clone();

		protected ImageMask(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public RasterImage Source
		{
			get { return _source; }
			// Set by derived classes, either from the image they were made for or copied from
			// another mask.
			protected set { _source = value; }
		}

		public int Width
		{
			get { return _width; }
			protected set { _width = value; }
		}

		public int Height
		{
			get { return _height; }
			protected set { _height = value; }
		}

		public RL Bounds
		{
			get { return new RL(0, 0, Width, Height); }
		}

		/// <summary>
		/// Crops the mask to the given <see cref="Size">Size</see>.
		/// </summary>
		/// <param name="size">The new size of the mask.</param>
		public ImageMask Crop(Size size)
		{
			// Both overloads crop from the origin, keeping the top-left region of the given size.
			return Crop(new RL(0, 0, size.Width, size.Height));
		}

		/// <summary>
		/// Crops the mask to the given width and height.
		/// </summary>
		/// <param name="width">The width of the output mask.</param>
		/// <param name="height">The height of the output mask.</param>
		public ImageMask Crop(int width, int height)
		{
			return Crop(new RL(0, 0, width, height));
		}

		public bool IsOpaque(int x, int y)
		{
			return this[x, y];
		}

		public bool IsTransparent(int x, int y)
		{
			return !this[x, y];
		}

		public byte GetByteOpacity(int x, int y)
		{
			// Maps the boolean value to full or no opacity, so a plain mask never yields partial
			// values.
			return this[x, y] ? (byte)0xff : (byte)0;  
		}

		public ImageGrayscaleMask GetFeathered(FeatheringSettings settings = null)
		{
			// The settings argument may be left null; it is passed on to
			// FeatheredMaskBuilder.Feather together with this mask.
			return FeatheredMaskBuilder.Feather(this, settings);
		}

		public void Apply()
		{
			if (Source == null)
				throw new NullReferenceException("Source", new NullReferenceException("Can't apply this mask to the source because source is null."));
			
			// Applying goes through the RasterImage ApplyMask extension, which scales each pixel's
			// alpha by the mask opacity.
			Source.ApplyMask(this);
		}

		public void ApplyTo(RasterImage image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			image.ApplyMask(this);
		}

		public ImageBitMask Invert()
		{
			return !this;
		}

		public ImageBitMask Union(ImageMask mask)
		{
			return this + mask;
		}

		public ImageBitMask Union(MagicWandSettings settings)
		{
			// Uses this mask's Source as the image to select from, and throws when there is none.
			return Union(GetSource(), settings);
		}

		public ImageBitMask Union(RasterImage image, MagicWandSettings settings)
		{
			// The new selection is made on the given image and then united with this mask; neither
			// input is changed.
			return this + (ImageMask)MagicWandTool.Select(image, settings);
		}

		public ImageBitMask Subtract(ImageMask mask)
		{
			return this - mask;
		}

		public ImageBitMask Subtract(MagicWandSettings settings)
		{
			return Subtract(GetSource(), settings);
		}

		public ImageBitMask Subtract(RasterImage image, MagicWandSettings settings)
		{
			return this - (ImageMask)MagicWandTool.Select(image, settings);
		}

		public ImageBitMask Intersect(ImageMask mask)
		{
			return this * mask;
		}

		public ImageBitMask Intersect(MagicWandSettings settings)
		{
			return Intersect(GetSource(), settings);
		}

		public ImageBitMask Intersect(RasterImage image, MagicWandSettings settings)
		{
			return this * (ImageMask)MagicWandTool.Select(image, settings);
		}

		public ImageBitMask ExclusiveDisjunction(ImageMask mask)
		{
			return this ^ mask;
		}

		public ImageBitMask ExclusiveDisjunction(MagicWandSettings settings)
		{
			return ExclusiveDisjunction(GetSource(), settings);
		}

		public ImageBitMask ExclusiveDisjunction(RasterImage image, MagicWandSettings settings)
		{
			return this ^ (ImageMask)MagicWandTool.Select(image, settings);
		}

		private RasterImage GetSource()
		{
			if (Source == null)
			{
				throw new NullReferenceException("Source",
					new NullReferenceException("Can't apply this mask to the source because source is null."));
			}
			return this.Source;
		}

		#region Operators

		public static explicit operator ImageGrayscaleMask(ImageMask mask)
		{
			// In the grayscale copy, selected pixels become 255 and the rest 0.
			return ImageGrayscaleMask.FromImageMask(mask);
		}

		public static ImageBitMask operator !(ImageMask op)
		{
			ImageBitMask mask = op as ImageBitMask;
			
			// Because the operand's static type is ImageBitMask, the ImageBitMask operator is
			// chosen, so this operator does not call itself again.
			return mask != null ? !mask : !ImageBitMask.FromMask(op);
		}

		public static ImageBitMask operator +(ImageMask first, ImageMask second)
		{
			ImageBitMask mask1 = first as ImageBitMask;
			ImageBitMask mask2 = second as ImageBitMask;
			// Conversion copies the pixels, so the original mask is never altered.
			if (mask1 == null)
				mask1 = ImageBitMask.FromMask(first);
			if (mask2 == null)
				mask2 = ImageBitMask.FromMask(second);

			return mask1 + mask2;
		}

		public static ImageBitMask operator -(ImageMask first, ImageMask second)
		{
			ImageBitMask mask1 = first as ImageBitMask;
			ImageBitMask mask2 = second as ImageBitMask;
			if (mask1 == null)
				mask1 = ImageBitMask.FromMask(first);
			if (mask2 == null)
				mask2 = ImageBitMask.FromMask(second);

			return mask1 - mask2;
		}

		public static ImageBitMask operator *(ImageMask first, ImageMask second)
		{
			ImageBitMask mask1 = first as ImageBitMask;
			ImageBitMask mask2 = second as ImageBitMask;
			if (mask1 == null)
				mask1 = ImageBitMask.FromMask(first);
			if (mask2 == null)
				mask2 = ImageBitMask.FromMask(second);

			return mask1 * mask2;
		}

		public static ImageBitMask operator ^(ImageMask first, ImageMask second)
		{
			ImageBitMask mask1 = first as ImageBitMask;
			ImageBitMask mask2 = second as ImageBitMask;
			if (mask1 == null)
				mask1 = ImageBitMask.FromMask(first);
			if (mask2 == null)
				mask2 = ImageBitMask.FromMask(second);

			return mask1 ^ mask2;
		}

		#endregion
	}
}
