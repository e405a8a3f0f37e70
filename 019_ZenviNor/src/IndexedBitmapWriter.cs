/*
 * Writes pixels as 8-bit palette indices into bitmap data, choosing the nearest cached palette
 * colour for each pixel. Uncompressed output goes row by row into the given buffer. RLE8 output is
 * built separately and replaces the writer's buffer. Pixels are always consumed in row-major order
 * from index 0.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Bmp;

        internal sealed class IndexedBitmapWriter : PackedBitmapBase
        {
            protected override void DecodeRows(
              byte[] buffer,
              int[] pixels,
              Rectangle area,
              BitmapDecoderBase.ScanlineInfo scanline)
            {
                int height = area.Height;
                int width = area.Width;
                int pixelIndex = 0;
                if (this.GetHeader().ejyi() == BitmapCompression.Rle8)
                {
                    this.EncodeRle8(pixels, height, width);
                }
                else
                {
                    for (int row = 0; row < height; ++row)
                    {
                        // Each row starts at a multiple of BytesPerLine, so the padding bytes past
                        // the width are left as they were.
                        int offset = scanline.BytesPerLine * row;
                        for (int column = 0; column < width; ++column)
                            buffer[offset++] = (byte) this.GetCachedPalette().GetNearestColorIndex(pixels[pixelIndex++]);
                    }
                }
            }

            /// <summary>
            /// Emits each row as count and index pairs, with runs capped at 255. A row's last run
            /// is followed by the 0,0 end-of-line marker, and the whole image ends with the 0,1
            /// end-of-bitmap marker. For example, indices 5,5,5,7 give (3,5) followed by (1,7,0,0),
            /// which is 6 bytes.
            /// </summary>
            private void EncodeRle8(int[] pixels, int height, int width)
            {
                int size = 0;
                int pixelIndex = 0;
                List<byte> output = new List<byte>();
                for (int row = 0; row < height; ++row)
                {
                    byte runIndex = (byte) this.GetCachedPalette().GetNearestColorIndex(pixels[pixelIndex++]);
                    int runLength = 1;
                    List<byte> rowBytes = new List<byte>();
                    for (int column = 1; column < width; ++column)
                    {
                        byte nearestColorIndex = (byte) this.GetCachedPalette().GetNearestColorIndex(pixels[pixelIndex++]);
                        if ((int) nearestColorIndex == (int) runIndex && runLength < (int) byte.MaxValue)
                        {
                            ++runLength;
                        }
                        else
                        {
                            rowBytes.AddRange((IEnumerable<byte>) new byte[2]
                            {
                (byte) runLength,
                runIndex
                            });
                            size += 2;
                            runLength = 1;
                            runIndex = nearestColorIndex;
                        }
                    }
                    // Each row's end adds 4 bytes: the pending run plus the end-of-line marker.
                    // The final +2 covers the end-of-bitmap marker.
                    size += 4;
                    rowBytes.AddRange((IEnumerable<byte>) new byte[4]
                    {
            (byte) runLength,
            runIndex,
            (byte) 0,
            (byte) 0
                    });
                    // Inserting at the front reverses the row order, so the last row processed is
                    // written first.
                    output.InsertRange(0, (IEnumerable<byte>) rowBytes);
                }
                output.AddRange((IEnumerable<byte>) new byte[2]
                {
          (byte) 0,
          (byte) 1
                });
                this.SetBuffer(new byte[size + 2]);
                output.CopyTo(this.GetBuffer());
            }
        }
