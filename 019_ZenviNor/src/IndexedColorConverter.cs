internal sealed partial class IndexedColorConverter : BitPackingTransform
{
    protected override void OnConfigured()
    {
        // The base configuration runs first. is565 then records whether ataa equals
        // ColorValue.GetPresetT(), which fixes the unpacker TransformBlock calls.
        base.OnConfigured();
        is565 = ataa == ColorValue.GetPresetT();
    }

    protected override void TransformBlock(byte[] fromValue, int indexFrom, int height, int width, int bytePlanes, byte[] toValue, int fromIndex, int stride, int rowSize)
    {
        if (is565)
        {
            // Arguments are passed by position, so the unpacker's row count is the value received
            // here as bytePlanes, and its pixels per row the value received as width.
            Convert565(fromValue, indexFrom, height, width, bytePlanes, toValue, fromIndex, stride, rowSize);
        }
        else
        {
            Convert555(fromValue, indexFrom, height, width, bytePlanes, toValue, fromIndex, stride, rowSize);
        }
    }

    private void Convert555(byte[] toData, int displayIndex, int width, int bytePlanes, int height, byte[] outValue, int fromIndex, int stride, int rowSize)
    {
        for (int num = 0; num < height; num++)
        {
            int num2;
            int num3;
            int num6;
            int num4 = displayIndex + TargetStride * num;
            int num5 = num * stride + fromIndex;
            num2 = rowSize;
            for (int i = 0; i < bytePlanes; i++)
            {
                int num7 = i * rowBytes;
                // Each pixel is a little-endian 16-bit value i × rowBytes into the row, with red
                // in bits 10 to 14, green in 5 to 9 and blue in 0 to 4.
                num3 = toData[num4 + num7] | (toData[num4 + num7 + 1] << 8);
                // Each 5-bit field is scaled by 255/31 and rounded, so 31 becomes 255 and 16
                // becomes 132.
                int r = (int)(8.225806451612904 * (double)((num3 & 0x7C00) >> 10) + 0.5);
                int g = (int)(8.225806451612904 * (double)((num3 & 0x3E0) >> 5) + 0.5);
                int b = (int)(8.225806451612904 * (double)(num3 & 0x1F) + 0.5);
                int argb = unchecked((int)0xFF000000u) | (r << 16) | (g << 8) | b;
                num6 = packer.GetNearestColorIndex(argb);
                if (num6 > dkge)
                {
                    num6 = atai;
                }

                // Indexes are packed from the high bits down. With rowSize, unusedBits and
                // BitsPerPixel all 4, the first pixel shifts by 4 and the second by 0. The shift
                // then turns negative and the byte is written.
                byte b2 = (byte)(num6 << num2);
                currentByte = (byte)(currentByte | b2);
                num2 -= BitsPerPixel;
                // The last pixel of a row also writes the byte, so a partly filled byte never
                // carries into the next row.
                if (num2 < 0 || i + 1 == bytePlanes)
                {
                    num2 = unusedBits;
                    outValue[num5++] = currentByte;
                    currentByte = 0;
                }
            }
        }
    }

    private void Convert565(byte[] toData, int displayIndex, int width, int bytePlanes, int height, byte[] outValue, int fromIndex, int stride, int rowSize)
    {
        for (int num = 0; num < height; num++)
        {
            int num2;
            int num3;
            int num6;
            int num4 = displayIndex + TargetStride * num;
            int num5 = num * stride + fromIndex;
            num2 = rowSize;
            for (int i = 0; i < bytePlanes; i++)
            {
                int num7 = i * rowBytes;
                num3 = toData[num4 + num7] | (toData[num4 + num7 + 1] << 8);
                // Here red sits in bits 11 to 15, and green has 6 bits, 5 to 10, scaled by 255/63
                // so that 63 becomes 255.
                int r = (int)(8.225806451612904 * (double)((num3 & 0xF800) >> 11) + 0.5);
                int g = (int)(4.0476190476190474 * (double)((num3 & 0x7E0) >> 5) + 0.5);
                int b = (int)(8.225806451612904 * (double)(num3 & 0x1F) + 0.5);
                int argb = unchecked((int)0xFF000000u) | (r << 16) | (g << 8) | b;
                num6 = packer.GetNearestColorIndex(argb);
                if (num6 > dkge)
                {
                    num6 = atai;
                }

                byte b2 = (byte)(num6 << num2);
                currentByte = (byte)(currentByte | b2);
                num2 -= BitsPerPixel;
                if (num2 < 0 || i + 1 == bytePlanes)
                {
                    num2 = unusedBits;
                    outValue[num5++] = currentByte;
                    currentByte = 0;
                }
            }
        }
    }
}
