/*
 * Builds a perceptual hash of a raster image as a square grid of 0/1 bits and compares two hashes
 * so that 90-degree rotations and color inversion do not count as differences. The constructor
 * shrinks and binarizes the image. MinimumDistance compares against another hash at four rotations
 * using Distance, and turns this hash in place with Rotate between comparisons.
 */
using SelneNo;
using System;

internal sealed class ImageHash
{
    private readonly byte[,] bits;

    private readonly byte size;

    internal ImageHash(RasterImage image, byte hashSize)
    {
        size = hashSize;
        // The passed image itself is resized and binarized, so the caller's image is changed.
        image.Resize((int)hashSize, (int)hashSize, ResizeType.BilinearResample);
        image.BinarizeOtsu();
        Color[] array = image.LoadPixels(((Image)image).Bounds);
        bits = new byte[(int)hashSize, (int)hashSize];
        for (int i = 0; i < array.Length; i++)
        {
            // Pixels are row-major, so index i maps to row i / size and column i % size. After
            // binarization R is 0 or 255, giving bit 0 or 1.
            bits[i / hashSize, i % hashSize] = (byte)(array[i].R / 255);
        }
    }

    internal double MinimumDistance(ImageHash other)
    {
        if (other.size == size)
        {
            double num = Distance(other);
            // Rotate changes this hash's own grid, so after the loop this hash is left three
            // quarter turns from where it started.
            for (int i = 0; i < 3; i++)
            {
                Rotate();
                double num2 = Distance(other);
                if (num2 < num)
                {
                    num = num2;
                }
            }
            return num;
        }
        throw new InvalidOperationException();
    }

    private double Distance(ImageHash other)
    {
        int num = 0;
        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                num += Math.Abs(bits[i, j] - other.bits[i, j]);
            }
        }
        // The fraction of differing bits is folded at 0.5 so that inverted images count as close.
        // For size 8, 16 differing bits give 0.25 and a result of 0.5, and 48 give 0.75 and also
        // 0.5. Results range from 0 to 1.
        double num2 = (double)num / (double)bits.Length;
        double num3 = 0.5;
        if (num2 > num3)
        {
            return (1.0 - num2) / num3;
        }
        return num2 / num3;
    }

    /// <summary>
    /// Turns the grid a quarter turn counterclockwise in place, ring by ring, cycling four cells at
    /// a time.
    /// </summary>
    private void Rotate()
    {
        for (int i = 0; i < size / 2; i++)
        {
            int num = i;
            while (num < size - i - 1)
            {
                byte b = bits[i, num];
                bits[i, num] = bits[num, size - 1 - i];
                bits[num, size - 1 - i] = bits[size - 1 - i, size - 1 - num];
                bits[size - 1 - i, size - 1 - num] = bits[size - 1 - num, i];
                bits[size - 1 - num, i] = b;
                num++;
            }
        }
    }
}
