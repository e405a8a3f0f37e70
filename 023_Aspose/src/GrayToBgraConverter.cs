/*
 * Expands one-byte gray samples into four-byte output pixels, writing the gray value three times
 * followed by 255 for each column of each row.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime;

    internal sealed class GrayToBgraConverter : PixelConverter4
    {
        public GrayToBgraConverter() { }
        protected override void ExpandRows(byte[] source, int sourceOffset, int sourceBits, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (int row = 0; row < height; row++)
            {
                int rowStart = sourceOffset + u * row;
                int target = row * destinationStride + destinationOffset;
                int position = rowStart;
                for (int column = 0; column < width; column++)
                {
                    byte gray = source[position];
                    destination[target++] = gray;
                    destination[target++] = gray;
                    destination[target++] = gray;
                    destination[target++] = 255;
                    // Source pixels are two bytes apart and only the first byte of each is read;
                    // for example, offsets 0, 2 and 4 give three output pixels.
                    position += 2;
                }
            }
        }
    }
