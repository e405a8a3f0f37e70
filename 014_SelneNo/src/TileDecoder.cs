/*
 * Decodes one DXT1 block into a 4x4 tile of packed ARGB values. ReadPalette reads two RGB565
 * endpoints and derives two more colors, ReadIndices reads sixteen 2-bit selectors, and
 * DecodeDxt1Block writes each selected color into pixels at its position within area.
 */
#nullable disable
using System;
using System.Drawing;
#pragma warning disable RS2008
#pragma warning disable IDE1006
#pragma warning disable IDE0040
#pragma warning disable CS1591

internal static class TileDecoder {
    public static void DecodeDxt1Block(ByteCursor cursor, int blockX, int blockY, SelneNo.Rectangle area, int[] pixels)
        {
            if (cursor == null)
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312541105));
            }
            if (pixels == null)
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312540996));
            }
            // The palette must be read before the indices, because both consume the same cursor in
            // order.
            SelneNo.Color[] palette = ReadPalette(cursor);
            int[] indices = ReadIndices(cursor);
            for (int i = 0; i < 16; i++)
            {
                Point point = BlockIndexing.GetPointFromBlock(blockX, blockY, i);
                // Texels whose point falls beyond area's width or height are skipped and write
                // nothing.
                if (point.X < area.Width && point.Y < area.Height)
                {
                    int paletteIndex = indices[i];
                    SelneNo.Color color = palette[paletteIndex];
                    int pixelIndex = BlockIndexing.GetIndexFromPoint(point, area.Width);
                    pixels[pixelIndex] = ColorConversion2.ToPackedArgb(color);
                }
            }
        }

        private static SelneNo.Color[] ReadPalette(ByteCursor cursor)
        {
            ushort firstValue = cursor.ReadUInt16();
            ushort secondValue = cursor.ReadUInt16();
            SelneNo.Color firstColor = ColorConversion2.FromRgb565(firstValue);
            SelneNo.Color secondColor = ColorConversion2.FromRgb565(secondValue);
            SelneNo.Color thirdColor;
            SelneNo.Color fourthColor;
            // Comparing the raw 16-bit endpoint values decides which blending mode ColorBlender
            // applies.
            ColorBlender.BlendColors(firstValue < secondValue, firstColor, secondColor, out thirdColor, out fourthColor);
            return new[] { firstColor, secondColor, thirdColor, fourthColor };
        }

        private static int[] ReadIndices(ByteCursor cursor)
        {
            int packedIndices = cursor.ReadInt32();
            int[] indices = new int[16];
            for (int i = 0; i < 16; i++)
            {
                // Shift binds tighter than &, so texel i takes bits 2i and 2i+1. For 0xE4, the
                // first four indices come out as 0, 1, 2, 3.
                indices[i] = packedIndices >> 2 * i & 3;
            }
            return indices;
        }
}
