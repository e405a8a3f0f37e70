/*
 * Repacks full-resolution pixels into subsampled blocks for TIFF output. The input holds 3 +
 * extraSampleCount bytes per pixel. Each output block covers horizontalSubsampling by
 * verticalSubsampling pixels. It holds every pixel's first byte, then the averaged second and
 * third bytes, then each extra sample for every pixel in turn. BlockSize and OutputLength give the
 * matching sizes.
 */
using System;

namespace Aspose.PSD
{
    using Aspose.PSD.ImageOptions;

    internal sealed class TiffDownsampler : YCbCrSubsampledImage, IMatrixTransformer
    {
        public TiffDownsampler(TiffOptions a) : base(a)
        {
        }
        public TiffDownsampler(TiffOptions a, int b, int c) : base(a, b, c)
        {
        }

        public ChunkedByteArray Transform(ChunkedByteArray a)
        {
            int num;
            ChunkedByteArray cwh2;
            int i;
            int j;
            int index;
            short num3;

            // Obtain the number of bytes per pixel 
            int num2 = 3 + this.extraSampleCount;
            short num4;
            short num5;
            // Make checks on lengths
            int num6 = this.imageWidth * this.imageHeight * num2;
            int num7 = this.horizontalSubsampling * this.verticalSubsampling;
            if (a == null)
            {
                throw new ArgumentNullException(StringTable.DecodeString(2109700579));
            }

            // The input must hold at least width times height full pixels; shorter input throws.
            if (a.GetLength() < num6)
            {
                throw new Aspose.PSD.CoreExceptions.ImageFormats.TiffImageException(string.Format(StringTable.DecodeString(2109700516), a.GetLength(), num6));
            }

            num = 0;
            int num8 = this.BlockSize * this.blocksPerRow * this.blockRows;
            cwh2 = new ChunkedByteArray(num8);
            for (i = 0; i < this.blockRows; i++)
            {
                for (j = 0; j < this.blocksPerRow; j++)
                {
                    num4 = 0;
                    num5 = 0;
                    num3 = 0;
                    for (int k = 0; k < this.verticalSubsampling; k++)
                    {
                        for (int l = 0; l < this.horizontalSubsampling; l++)
                        {
                            int ii = this.horizontalSubsampling * j + l;
                            int jj = this.verticalSubsampling * i + k;
                            // Pixels past the right or bottom edge are left out of the average, so
                            // num3 counts only real pixels.
                            if (jj < this.imageHeight && ii < this.imageWidth)
                            {
                                num3++;
                                int num9 = num2 * (ii + this.imageWidth * jj);
                                num4 += a[num9 + 1];
                                num5 += a[num9 + 2];
                            }
                        }
                    }

                    // The averages are integer divisions: second bytes 10, 20, 30 and 40 in a 2x2
                    // block give 25.
                    byte a2 = (byte)(num4 / num3), b2 = (byte)(num5 / num3);

                    for (int m = 0; m < this.verticalSubsampling; m++)
                    {
                        for (int n = 0; n < this.horizontalSubsampling; n++)
                        {
                            var ii = this.horizontalSubsampling * j + n;
                            var jj = this.verticalSubsampling * i + m;
                            // A pixel outside the image still takes its slot, which is left
                            // unwritten, so every block keeps the same size.
                            if (jj >= this.imageHeight || ii >= this.imageWidth)
                            {
                                num++;
                                continue;
                            }

                            index = num2 * (ii + this.imageWidth * jj);
                            cwh2[num] = a[index];
                            for (var l = 0; l < this.extraSampleCount; l++)
                            {
                                // Extra sample l for the pixel at position p lands at p + (l + 1)
                                // * num7 + 2 from the block start. That is after all first bytes,
                                // the two averages and l earlier extra groups.
                                cwh2[num + (l + 1) * num7 + 2] = a[index + 3 + l];
                            }

                            num++;
                        }
                    }

                    cwh2[num++] = a2;
                    cwh2[num++] = b2;

                    // Skips the extra-sample groups already filled above, leaving num at the start
                    // of the next block.
                    num += this.extraSampleCount * num7;
                }
            }
            return cwh2;
        }

        #region Implementation of IMatrixTransformer

        public int BlockSize
        {
            get
            {
                // A 2x2 block with no extra samples takes 4 + 2 = 6 bytes; with one extra sample
                // it takes 4 * 2 + 2 = 10.
                return this.horizontalSubsampling * this.verticalSubsampling * (1 + this.extraSampleCount) + 2;
            }
        }

        public long OutputLength
        {
            get
            {
                return (long)this.blocksPerRow * this.blockRows * this.BlockSize;
            }
        }
        #endregion
    }
}
