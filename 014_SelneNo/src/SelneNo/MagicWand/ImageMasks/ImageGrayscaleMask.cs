/*
 * Holds a per-pixel opacity map of bytes, where 0 is transparent, 255 is opaque and values between
 * are partial, and combines such maps arithmetically. Masks are built empty, from a RasterImage's
 * size, or from an ImageMask's opaque pixels, and can be handed to a RasterImage through Apply or
 * ApplyTo. Invert, Union, Subtract, Intersect and ExclusiveDisjunction wrap the overloaded
 * operators. Each operator routes through MathOpByte or MathOp, which build a new mask cell by
 * cell. Crop, by contrast, rewrites the mask it is called on.
 */
namespace SelneNo.MagicWand.ImageMasks
{
    using System;

    public class ImageGrayscaleMask : IImageMask, ICloneable
    {
        /// <summary>
        /// Indexed as [x, y], so the first dimension runs over Width and the second over Height.
        /// </summary>
        private byte[,] maskData;
        private RasterImage source;
        private int width;
        private int height;
        /// <summary>
        /// Every cell starts at 0, so a new mask is fully transparent and has no Source until one
        /// is assigned.
        /// </summary>
        public ImageGrayscaleMask(int width, int height)
        {
            this.width = width;
            this.height = height;
            this.maskData = new byte[this.Width, this.Height];
        }
        /// <summary>
        /// Only pixels the ImageMask reports as opaque become 255; every other pixel keeps the
        /// default 0, so partial opacity is not carried over.
        /// </summary>
        private ImageGrayscaleMask(ImageMask mask)
            : this(mask.Width, mask.Height)
        {
            for (int x = 0; x < mask.Width; x++)
            {
                for (int y = 0; y < mask.Height; y++)
                {
                    if (mask.IsOpaque(x, y))
                    {
                        this.maskData[x, y] = 255;
                    }
                }
            }

            this.source = mask.Source;
        }
        public ImageGrayscaleMask(RasterImage image)
            : this(image.Width, image.Height)
        {
            this.source = image;
        }
        private delegate byte UnaryByteOperation(byte value);
        private delegate byte BinaryByteOperation(byte x, byte y);
        public RasterImage Source
        {
            get
            {
                return this.source;
            }
        }
        public int Width
        {
            get
            {
                return this.width;
            }
        }
        public int Height
        {
            get
            {
                return this.height;
            }
        }
        public Rectangle Bounds
        {
            get
            {
                return new Rectangle(0, 0, this.Width, this.Height);
            }
        }
        /// <summary>
        /// Scans every pixel for a non-zero value and grows the box around each one found; for
        /// example, with non-zero pixels at (1,0) and (2,2) the result is Rectangle(1, 0, 2, 3).
        /// </summary>
        public Rectangle SelectionBounds
        {
            get
            {
                int x, y;
                int minX = this.Width - 1, minY = this.Height - 1;
                int maxX = -1, maxY = -1;
                for (y = 0; y < this.Height; y++)
                {
                    for (x = 0; x < this.Width; x++)
                    {
                        if (!this.IsTransparent(x, y))
                        {
                            if (x < minX)
                            {
                                minX = x;
                            }

                            if (x > maxX)
                            {
                                maxX = x;
                            }

                            if (y > maxY)
                            {
                                maxY = y;
                            }

                            if (y < minY)
                            {
                                minY = y;
                            }
                        }
                    }
                }

                // maxX stays -1 only when no pixel is non-zero, so a fully transparent mask yields
                // an empty rectangle.
                if (maxX < 0)
                {
                    return new Rectangle(0, 0, 0, 0);
                }

                return new Rectangle(minX, minY, maxX - minX + 1, maxY - minY + 1);
            }
        }
        public byte this[int x, int y]
        {
            get
            {
                return this.maskData[x, y];
            }

            set
            {
                this.maskData[x, y] = value;
            }
        }
        /// <summary>
        /// Only the exact value 255 counts as opaque and only 0 as transparent; a pixel at 128 is
        /// neither.
        /// </summary>
        public bool IsOpaque(int x, int y)
        {
            return this[x, y] == 255;
        }
        public bool IsTransparent(int x, int y)
        {
            return this[x, y] == 0;
        }
        public byte GetByteOpacity(int x, int y)
        {
            return this[x, y];
        }
        public object Clone()
        {
            ImageGrayscaleMask result = new ImageGrayscaleMask(this.Width, this.Height);
            // The Source reference is shared with the clone, while the pixel array is copied cell
            // by cell.
            result.source = this.Source;
            for (int x = 0; x < this.Width; x++)
            {
                for (int y = 0; y < this.Height; y++)
                {
                    result.maskData[x, y] = this.maskData[x, y];
                }
            }

            return result;
        }
        /// <summary>
        /// Throws when the mask has no Source, as happens after construction by width and height or
        /// after a binary operator.
        /// </summary>
        public void Apply()
        {
            if (this.Source == null)
            {
                throw new NullReferenceException("The source of this mask is set to NULL.", new NullReferenceException());
            }

            this.Source.ApplyMask(this);
        }
        public void ApplyTo(RasterImage image)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }

            image.ApplyMask(this);
        }
        public ImageGrayscaleMask Crop(Size size)
        {
            return this.Crop(new Rectangle(0, 0, size.Width, size.Height));
        }
        public ImageGrayscaleMask Crop(int width, int height)
        {
            return this.Crop(new Rectangle(0, 0, width, height));
        }
        /// <summary>
        /// Copies the overlap into a new array and then swaps that array and the new size into this
        /// mask, returning this same instance rather than a copy. Cells of the rectangle that lie
        /// outside the current mask stay 0.
        /// </summary>
        public ImageGrayscaleMask Crop(Rectangle rectangle)
        {
            ImageGrayscaleMask result = new ImageGrayscaleMask(rectangle.Width, rectangle.Height);
            for (int y = rectangle.Y; y < rectangle.Bottom && y < this.Height; y++)
            {
                // A negative start is moved to 0, so for rectangle.Y = -2 the copied rows land
                // from result row 2 onward and rows 0 and 1 stay transparent.
                if (y < 0)
                {
                    y = 0;
                }

                for (int x = rectangle.X; x < rectangle.Right && x < this.Width; x++)
                {
                    if (x < 0)
                    {
                        x = 0;
                    }

                    // Shifts source coordinates by the rectangle origin; for rectangle.X = 3,
                    // source column 5 lands in result column 2.
                    result[x - rectangle.X, y - rectangle.Y] = this[x, y];
                }
            }

            this.width = rectangle.Width;
            this.height = rectangle.Height;
            this.maskData = result.maskData;
            return this;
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
        internal static ImageGrayscaleMask FromImageMask(ImageMask mask)
        {
            return new ImageGrayscaleMask(mask);
        }
        /// <summary>
        /// Takes only the size and Source of the given mask, so the returned mask is fully
        /// transparent.
        /// </summary>
        internal static ImageGrayscaleMask FromMask(IImageMask mask)
        {
            ImageGrayscaleMask result = new ImageGrayscaleMask(mask.Width, mask.Height);
            result.source = mask.Source;
            return result;
        }
        /// <summary>
        /// Inverts each pixel through Not, for example 200 becomes 55, and keeps the size but not
        /// the Source.
        /// </summary>
        public static ImageGrayscaleMask operator !(ImageGrayscaleMask a)
        {
            return MathOpByte(a, Not);
        }
        /// <summary>
        /// Per-pixel maximum, so a pixel is as opaque as the more opaque of the two masks.
        /// </summary>
        public static ImageGrayscaleMask operator +(ImageGrayscaleMask a, ImageGrayscaleMask b)
        {
            byte Max(byte x, byte y)
            {
                return x > y ? x : y;
            }

            return MathOp(a, b, Max);
        }
        /// <summary>
        /// Per-pixel difference clamped at zero; for example 100 minus 180 gives 0 and 180 minus
        /// 100 gives 80.
        /// </summary>
        public static ImageGrayscaleMask operator -(ImageGrayscaleMask a, ImageGrayscaleMask b)
        {
            byte SubtractOp(byte x, byte y)
            {
                return x > y ? (byte)(x - y) : (byte)0;
            }

            return MathOp(a, b, SubtractOp);
        }
        /// <summary>
        /// Per-pixel minimum, so a pixel keeps only the opacity both masks share.
        /// </summary>
        public static ImageGrayscaleMask operator *(ImageGrayscaleMask a, ImageGrayscaleMask b)
        {
            byte Min(byte x, byte y)
            {
                return x < y ? x : y;
            }

            return MathOp(a, b, Min);
        }
        /// <summary>
        /// Per-pixel absolute difference; the int subtraction stays within 0 to 255, so for example
        /// 100 and 180 give 80.
        /// </summary>
        public static ImageGrayscaleMask operator ^(ImageGrayscaleMask a, ImageGrayscaleMask b)
        {
            byte AbsDiff(byte x, byte y)
            {
                return (byte)Math.Abs(x - y);
            }

            return MathOp(a, b, AbsDiff);
        }
        private static byte Not(byte value)
        {
            // Widening to int keeps the subtraction out of byte arithmetic before the result is
            // narrowed back.
            int byteMaxValue = byte.MaxValue;
            return (byte)(byteMaxValue - value);
        }
        static ImageGrayscaleMask MathOpByte(ImageGrayscaleMask thisMask, UnaryByteOperation op)
        {
            int width = thisMask.Width;
            int height = thisMask.Height;
            ImageGrayscaleMask result = new ImageGrayscaleMask(width, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    result[x, y] = op(thisMask[x, y]);
                }
            }

            return result;
        }
        /// <summary>
        /// The result covers the larger width and larger height of the two masks; a 2x2 mask
        /// combined with a 3x1 mask gives a 3x2 result. The returned mask has no Source.
        /// </summary>
        private static ImageGrayscaleMask MathOp(ImageGrayscaleMask maskA, ImageGrayscaleMask maskB, BinaryByteOperation op)
        {
            int width = maskA.Width > maskB.Width ? maskA.Width : maskB.Width;
            int height = maskA.Height > maskB.Height ? maskA.Height : maskB.Height;
            ImageGrayscaleMask result = new ImageGrayscaleMask(width, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // A coordinate outside either mask reads as 0 for that mask, so under union
                    // the larger mask's pixels pass through unchanged.
                    result[x, y] = op(x < maskA.Width && y < maskA.Height ? maskA[x, y] : (byte)0, x < maskB.Width && y < maskB.Height ? maskB[x, y] : (byte)0);
                }
            }

            return result;
        }
    }
}
