/*
 * Holds a two-state selection mask as an int array, packing 32 pixels per word row by row, with
 * column x stored in bit x % 32 of its row's word. The constructors size the array by rounding the
 * width up to whole words, and conversion from another mask copies it pixel by pixel. Inflate and
 * Crop change this instance in place and return it. The operators build new masks word by word
 * through ApplyUnary and ApplyBinary, using delegates cached in BitOperations2. GetWord returns
 * zero for words outside the mask and clears the padding bits past the width, so masks of
 * different sizes combine as if padded with unselected pixels.
 */
using System;
using Aspose.Drawing;
using SelneNo;

namespace SelneNo.MagicWand.ImageMasks
{
    public class ImageBitMask : ImageMask
    {
        /// <summary>
        /// Ints per row, equal to the width divided by 32 and rounded up; rows never share a word,
        /// so row y starts at index wordsPerRow * y.
        /// </summary>
        private int wordsPerRow;

        private int[] bits;

        public ImageBitMask(int width, int height)
            : base(width, height)
        {
            // Rounds up, for example width 70 gives 2, and 2 * 32 = 64 is not 70, so 3 words (96
            // bits) are used and the top 26 bits of the last word are padding.
            wordsPerRow = width / 32;
            if (wordsPerRow * 32 != width)
            {
                wordsPerRow++;
            }
            bits = new int[wordsPerRow * height];
        }

        /// <summary>
        /// The new array starts all zero, so only pixels inside the scanned rectangle can end up
        /// selected.
        /// </summary>
        private ImageBitMask(ImageMask mask)
            : this(mask.Width, mask.Height)
        {
            // A bit mask is scanned over its full bounds; any other mask only over its
            // SelectionBounds.
            Rectangle rectangle = ((mask is ImageBitMask) ? mask.Bounds : mask.SelectionBounds);
            for (int i = rectangle.Left; i < rectangle.Right; i++)
            {
                for (int j = rectangle.Top; j < rectangle.Bottom; j++)
                {
                    SetMaskPixel(i, j, mask[i, j]);
                }
            }
            base.Source = mask.Source;
        }

        public ImageBitMask(RasterImage image)
            : this(image.Width, image.Height)
        {
            base.Source = image;
        }

        /// <summary>
        /// Scans every pixel and keeps the smallest and largest column and row where IsTransparent
        /// is false, for example a lone pixel at (3,5) yields Rectangle(3,5,1,1).
        /// </summary>
        public override Rectangle SelectionBounds
        {
            get
            {
                int i;
                int j;
                // The minimum trackers start at the far edge, the column maximum at -1 and the row
                // maximum at zero, so the first selected pixel moves all four.
                int num = Width - 1;
                int num2 = Height - 1;
                int num3 = -1;
                int num4 = 0;
                for (i = 0; i < Height; i++)
                {
                    for (j = 0; j < Width; j++)
                    {
                        if (!IsTransparent(j, i))
                        {
                            if (j < num)
                            {
                                num = j;
                            }
                            if (j > num3)
                            {
                                num3 = j;
                            }
                            if (i > num4)
                            {
                                num4 = i;
                            }
                            if (i < num2)
                            {
                                num2 = i;
                            }
                        }
                    }
                }
                // If the column maximum still holds its start value, the selection is treated
                // as empty and the result is a zero rectangle.
                if (num3 < 0)
                {
                    return new Rectangle(0, 0, 0, 0);
                }
                return new Rectangle(num, num2, num3 - num + 1, num4 - num2 + 1);
            }
        }

        /// <summary>
        /// Finds the row's word, then the bit, for example x=37, y=2 with 3 words per row reads
        /// word 7, bit 5.
        /// </summary>
        public override bool this[int x, int y]
        {
            get
            {
                int num = GetWordIndex(x, y);
                return ((bits[num] >> x % 32) & 1) == 1;
            }
        }

        /// <summary>
        /// Works on this mask and returns it rather than a copy; a positive size dilates, a
        /// negative one erodes by its magnitude.
        /// </summary>
        public override ImageMask Inflate(int size)
        {
            if (size == 0)
            {
                return this;
            }
            if (size > 0)
            {
                Dilate(size);
            }
            else
            {
                Erode(-1 * size);
            }
            return this;
        }

        /// <summary>
        /// Copies the rectangle into a fresh mask, then takes over its size and array; destination
        /// pixels whose source lies outside this mask stay unselected.
        /// </summary>
        public override ImageMask Crop(Rectangle rectangle)
        {
            int i;
            int j;
            int num;
            ImageBitMask imageBitMask = new ImageBitMask(rectangle.Width, rectangle.Height);
            for (i = rectangle.Y; i < rectangle.Bottom && i < Height; i++)
            {
                if (i < 0)
                {
                    i = 0;
                }
                int num2 = i - rectangle.Y;
                // When the rectangle starts on a word boundary, whole words are copied, for
                // example X=64 maps source word 2 to destination word 0; otherwise the copy goes
                // pixel by pixel.
                if (rectangle.X % 32 == 0)
                {
                    for (j = rectangle.X / 32; j < wordsPerRow && j < rectangle.X / 32 + imageBitMask.wordsPerRow; j++)
                    {
                        if (j < 0)
                        {
                            j = 0;
                        }
                        int num3 = j - rectangle.X / 32;
                        imageBitMask.SetWord(num3, num2, GetWord(j, i));
                    }
                    continue;
                }
                for (num = rectangle.X; num < rectangle.Right && num < Width; num++)
                {
                    if (num < 0)
                    {
                        num = 0;
                    }
                    int num4 = num - rectangle.X;
                    imageBitMask.SetMaskPixel(num4, num2, this[num, i]);
                }
            }
            // The size changes only after copying, because the loops above rely on the old Width
            // and Height.
            Width = rectangle.Width;
            Height = rectangle.Height;
            wordsPerRow = Width / 32;
            if (wordsPerRow * 32 != Width)
            {
                wordsPerRow++;
            }
            bits = imageBitMask.bits;
            return this;
        }

        /// <summary>
        /// Gives the copy its own array with the same words, while the Source reference is shared.
        /// </summary>
        public override object Clone()
        {
            ImageBitMask imageBitMask = new ImageBitMask(Width, Height);
            imageBitMask.Source = base.Source;
            for (int i = 0; i < bits.Length; i++)
            {
                imageBitMask.bits[i] = bits[i];
            }
            return imageBitMask;
        }

        /// <summary>
        /// Clears the target bit and then ORs in the new value, for example x=37 uses the mask 1
        /// &lt;&lt; 5 in its row's second word.
        /// </summary>
        public void SetMaskPixel(int x, int y, bool value)
        {
            int num = GetWordIndex(x, y);
            int num2 = 1 << x % 32;
            int num3 = (value ? 1 : 0) << x % 32;
            bits[num] = (bits[num] & ~num2) | num3;
        }

        /// <summary>
        /// Copies the pixels through the private constructor.
        /// </summary>
        internal static ImageBitMask FromMask(ImageMask image)
        {
            ImageBitMask imageBitMask = new ImageBitMask(image);
            return imageBitMask;
        }

        /// <summary>
        /// Gives an all-unselected mask of the same size and Source, with no pixels copied.
        /// </summary>
        internal static ImageBitMask FromMaskWithSource(ImageMask image)
        {
            ImageBitMask imageBitMask = new ImageBitMask(image.Width, image.Height);
            imageBitMask.Source = image.Source;
            return imageBitMask;
        }

        /// <summary>
        /// Inverts each word; padding bits set by the inversion are cleared again whenever GetWord
        /// reads them.
        /// </summary>
        public static ImageBitMask operator !(ImageBitMask a)
        {
            // The delegate is created on first use and kept in the static field.
            return ApplyUnary(a, BitOperations2.NotOp ?? (BitOperations2.NotOp = BitOperations2.Instance.BitwiseNot));
        }

        /// <summary>
        /// Union of both selections.
        /// </summary>
        public static ImageBitMask operator +(ImageBitMask a, ImageBitMask b)
        {
            return ApplyBinary(a, b, BitOperations2.AddOp ?? (BitOperations2.AddOp = BitOperations2.Instance.BitwiseOr));
        }

        /// <summary>
        /// Keeps bits set in the first mask and clear in the second.
        /// </summary>
        public static ImageBitMask operator -(ImageBitMask a, ImageBitMask b)
        {
            return ApplyBinary(a, b, BitOperations2.SubtractOp ?? (BitOperations2.SubtractOp = delegate (int x, int y)
            {
                int num = x;
                int num2 = y;
                int num3 = num & ~num2;
                return num3;
            }));
        }

        /// <summary>
        /// Intersection of both selections.
        /// </summary>
        public static ImageBitMask operator *(ImageBitMask a, ImageBitMask b)
        {
            return ApplyBinary(a, b, BitOperations2.MultiplyOp ?? (BitOperations2.MultiplyOp = BitOperations2.Instance.BitwiseAnd));
        }

        /// <summary>
        /// Keeps pixels selected in exactly one mask.
        /// </summary>
        public static ImageBitMask operator ^(ImageBitMask a, ImageBitMask b)
        {
            return ApplyBinary(a, b, BitOperations2.XorOp ?? (BitOperations2.XorOp = BitOperations2.Instance.BitwiseXor));
        }

        /// <summary>
        /// The first argument is a pixel column and the second a row.
        /// </summary>
        private int GetWordIndex(int a, int b)
        {
            int num = wordsPerRow * b + a / 32;
            return num;
        }

        /// <summary>
        /// The first argument is a word column, not a pixel column; words past the last row or past
        /// the row's end read as zero.
        /// </summary>
        private int GetWord(int a, int b)
        {
            if (b >= Height)
            {
                return 0;
            }
            if (a >= wordsPerRow)
            {
                return 0;
            }
            int num = wordsPerRow * b + a;
            if (a == wordsPerRow - 1)
            {
                // Number of padding bits, for example width 40 in word 1 gives 32 - 40 + 32 = 24,
                // so 0xFF keeps columns 32 to 39; width 64 gives 0 and keeps all bits.
                int num2 = a * 32 - Width + 32;
                uint num3 = (uint.MaxValue >> num2) & 0xFFFFFFFFu;
                return bits[num] & (int)num3;
            }
            return bits[num];
        }

        private void SetWord(int a, int b, int c)
        {
            int num = wordsPerRow * b + a;
            bits[num] = c;
        }

        /// <summary>
        /// Each pass reads this mask and writes into the copy, so pixels added in one pass do not
        /// spread further in that same pass; one pixel grows into a diamond of 13 pixels after two
        /// passes.
        /// </summary>
        private void Dilate(int a)
        {
            ImageBitMask imageBitMask = Clone() as ImageBitMask;
            for (int k = 0; k < a; k++)
            {
                for (int i = 0; i < Height; i++)
                {
                    for (int j = 0; j < Width; j++)
                    {
                        if (!this[j, i] && ((j < Width - 1 && this[j + 1, i]) || (j > 0 && this[j - 1, i]) || (i < Height - 1 && this[j, i + 1]) || (i > 0 && this[j, i - 1])))
                        {
                            imageBitMask.SetMaskPixel(j, i, value: true);
                        }
                    }
                }
                // This mask takes a copy of the array, so the working mask keeps building on its
                // own array in later passes.
                bits = imageBitMask.bits.Clone() as int[];
            }
        }

        /// <summary>
        /// Clears selected pixels with an unselected 4-neighbour inside the image; the image edge
        /// does not count as unselected, so a 3x3 block away from the edges shrinks to its centre
        /// in one pass.
        /// </summary>
        private void Erode(int a)
        {
            ImageBitMask imageBitMask = Clone() as ImageBitMask;
            for (int k = 0; k < a; k++)
            {
                for (int i = 0; i < Height; i++)
                {
                    for (int j = 0; j < Width; j++)
                    {
                        if (this[j, i] && ((j < Width - 1 && !this[j + 1, i]) || (j > 0 && !this[j - 1, i]) || (i < Height - 1 && !this[j, i + 1]) || (i > 0 && !this[j, i - 1])))
                        {
                            imageBitMask.SetMaskPixel(j, i, value: false);
                        }
                    }
                }
                bits = imageBitMask.bits.Clone() as int[];
            }
        }

        /// <summary>
        /// The result has the same size and Source as the operand.
        /// </summary>
        private static ImageBitMask ApplyUnary(ImageBitMask a, UnaryBitOp b)
        {
            int width = a.Width;
            int num = a.Height;
            ImageBitMask imageBitMask = new ImageBitMask(width, num);
            imageBitMask.Source = a.Source;
            for (int i = 0; i < num; i++)
            {
                for (int j = 0; j < a.wordsPerRow; j++)
                {
                    imageBitMask.SetWord(j, i, b(a.GetWord(j, i)));
                }
            }
            return imageBitMask;
        }

        /// <summary>
        /// The result takes the larger width and height and the first mask's Source; for a 40x10
        /// and a 70x5 mask it is 70x10 with 3 words per row, and the smaller mask's missing words
        /// and rows read as zero.
        /// </summary>
        private static ImageBitMask ApplyBinary(ImageBitMask a, ImageBitMask b, BinaryBitOp c)
        {
            int num2 = ((a.Width > b.Width) ? a.Width : b.Width);
            int num = ((a.Height > b.Height) ? a.Height : b.Height);
            ImageBitMask imageBitMask = new ImageBitMask(num2, num);
            imageBitMask.Source = a.Source;
            for (int i = 0; i < num; i++)
            {
                for (int j = 0; j < imageBitMask.wordsPerRow; j++)
                {
                    imageBitMask.SetWord(j, i, c(a.GetWord(j, i), b.GetWord(j, i)));
                }
            }
            return imageBitMask;
        }

        /// <summary>
        /// Holds the operator delegates, whose static fields start null and are filled by the
        /// operators on first use.
        /// </summary>
        [Serializable]
        private sealed class BitOperations2
        {
            public static UnaryBitOp NotOp;

            public static BinaryBitOp AddOp;

            public static BinaryBitOp SubtractOp;

            public static BinaryBitOp MultiplyOp;

            public static BinaryBitOp XorOp;

            public static readonly BitOperations2 Instance = new BitOperations2();

            internal int BitwiseNot(int a)
            {
                return ~a;
            }

            internal int BitwiseOr(int a, int b)
            {
                return a | b;
            }

            internal int BitwiseAnd(int a, int b)
            {
                return a & b;
            }

            internal int BitwiseXor(int a, int b)
            {
                return a ^ b;
            }
        }

        private delegate int UnaryBitOp(int p0);

        private delegate int BinaryBitOp(int p0, int p1);
    }
}
