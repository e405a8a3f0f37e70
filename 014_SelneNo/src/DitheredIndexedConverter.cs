/*
 * Turns three-channel samples into packed palette indices. The three bytes of each pixel become
 * red, green and blue through the range table bhqt and the bhqp–bhqs tables. The colour is matched
 * to the nearest entry of the palette amxa, and the index is packed amwp bits at a time, from the
 * high bits of each byte down. Initialize must run first, because it builds the matcher and the
 * mask and shift values that both conversion paths read. Packed input goes through DitherRows, and
 * planar input goes through the overload that takes a Rectangle.
 */
using System;
using SelneNo;

internal sealed partial class DitheredIndexedConverter : CmykConverterBase
{
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceX, int width, int height,
        byte[] destination, int destinationOffset, int destinationStride)
    {
        // The first pixel's bit position depends on sourceX. For example, with amwy 8, amww 1 and
        // amwp 1, sourceX 3 gives (8 − 3 − 1) × 1 = 4.
        int startShift = (amwy - sourceX / amww % amwy - 1) * amwp;
        DitherRows(source, sourceOffset, sourceX, width, height, destination, destinationOffset, destinationStride,
            startShift);
    }

    protected override void Initialize()
    {
        base.Initialize();
        // A palette is required when amwp is 8 or less.
        if (amwp <= 8 && amxa == null)
        {
            throw new ArgumentNullException(ResourceStrings.alzw(1652391765));
        }

        aght = new NearestColorMatcher(amxa);
        // aghu is 2^amwp − 1, the largest index that fits in amwp bits. aghv is 8 − amwp, the
        // shift for the first pixel of each byte. For example, amwp 4 gives 15 and 4.
        int colorCount = (int) Math.Pow(2d, amwp);
        aghu = colorCount - 1;
        aghv = 8 - amwp;
    }

    protected void DitherRows(byte[] source, int sourceOffset, int sourceX, int width, int height,
        byte[] destination, int destinationOffset, int destinationStride, int startShift)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + amwt * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            // Every row restarts at startShift, so each row's first byte is aligned the same way.
            int shift = startShift;
            int rangeOffset = bhqt.SampleRangeLimitOffset;
            byte[] rangeTable = bhqt.Table;
            for (int column = 0; column < width; column++)
            {
                byte luma = source[sourceIndex++];
                byte cb = source[sourceIndex++];
                byte cr = source[sourceIndex++];
                // Red and blue each add one table term to luma. Green adds bhqq[cb] + bhqr[cr]
                // after passing the sum through cpt.ahvq(..., 16). Each sum indexes rangeTable
                // from SampleRangeLimitOffset.
                int red = rangeTable[rangeOffset + luma + CmykConverterBase.bhqs[cr]];
                int green = rangeTable[rangeOffset + luma +
                                       cpt.ahvq(CmykConverterBase.bhqq[cb] + CmykConverterBase.bhqr[cr], 16)];
                int blue = rangeTable[rangeOffset + luma + CmykConverterBase.bhqp[cb]];
                // The top byte is set to all ones, so the colour is opaque before matching.
                int argb = -16777216 | red << 16 | green << 8 | blue;
                int index = aght.GetNearestColorIndex(argb);
                // An index that does not fit in amwp bits is replaced by amxd.
                if (index > aghu)
                {
                    index = amxd;
                }

                // Bits collect in the field aghs. The byte is written and cleared when the shift
                // drops below zero or at the row's last pixel. For example, with amwp 2 the shifts
                // are 6, 4, 2 and 0, so four pixels fill a byte.
                aghs |= (byte) (index << shift);
                shift -= amwp;
                if (shift < 0 || column + 1 == width)
                {
                    shift = aghv;
                    destination[destinationIndex++] = aghs;
                    aghs = 0;
                }
            }
        }
    }

    protected override void ConvertPixels(Rectangle area, byte[][] planes, int planeOffset, int startX, int width,
        int height, byte[] destination, int destinationOffset, int destinationStride, int planeStride)
    {
        // This is the same start shift as in the packed overload, computed from startX.
        int startShift = (amwy - startX / amww % amwy - 1) * amwp;
        // rowSkip moves sourceIndex from area.Right to the next row's area.Left. For example,
        // stride 100 and width 40 skip 60.
        int rowSkip = planeStride - area.Width;
        int sourceIndex = planeOffset + area.Left + area.Top * planeStride;
        int rangeOffset = bhqt.SampleRangeLimitOffset;
        byte[] rangeTable = bhqt.Table;
        byte[] lumaPlane = planes[0];
        byte[] cbPlane = planes[1];
        byte[] crPlane = planes[2];
        int maxIndex = aghu;
        int fallbackIndex = amxd;
        int bitsPerPixel = amwp;
        // Fields are copied to locals for the loop, and the accumulator starts from the field
        // aghs.
        byte packed = aghs;
        int resetShift = aghv;
        for (int row = 0; row < area.Height; row++)
        {
            int shift = startShift;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = area.Left; column < area.Right; column++)
            {
                byte luma = lumaPlane[sourceIndex];
                byte cb = cbPlane[sourceIndex];
                byte cr = crPlane[sourceIndex];

                int baseIndex = rangeOffset + luma;
                byte red = rangeTable[baseIndex + CmykConverterBase.bhqs[cr]];
                // Here the green table sum is shifted right by 16, where the packed path passes it
                // to cpt.ahvq instead.
                byte green = rangeTable[baseIndex + (CmykConverterBase.bhqq[cb] + CmykConverterBase.bhqr[cr] >> 16)];
                byte blue = rangeTable[baseIndex + CmykConverterBase.bhqp[cb]];

                int argb = -16777216 | red << 16 | green << 8 | blue;
                int index = aght.GetNearestColorIndex(argb);
                if (index > maxIndex)
                {
                    index = fallbackIndex;
                }

                packed |= (byte) (index << shift);
                shift -= bitsPerPixel;
                // The last column of the area flushes even a partly filled byte, so every row ends on
                // a byte boundary.
                if (shift < 0 || column + 1 == area.Right)
                {
                    shift = resetShift;
                    destination[destinationIndex++] = packed;
                    packed = 0;
                }

                sourceIndex++;
            }

            sourceIndex += rowSkip;
        }
    }
}
