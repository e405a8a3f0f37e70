/*
 * Expands rows of 16-bit little-endian packed pixels to 4 bytes each. ProcessForward reads 5-5-5
 * fields and ProcessReverse reads 5-6-5 fields, and both scale each field to 0–255. Both then run
 * the same RGB→CMYK→RGB round trip. They write red, green, blue and a fourth byte of 255·(1 −
 * black), which equals the largest of the three channels.
 */
using System;

internal sealed class Rgb16Converter2 : ChunkTransformer
{
    protected sealed override void ProcessForward(byte[] source, int sourceOffset, int sourceLength, int pixelCount, int rowCount, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int i = 0; i < rowCount; i++)
        {
            // Source rows step by TargetStride and destination rows by destinationStride. Each
            // pixel reads 2 bytes and writes 4, so a destination row needs 4·pixelCount bytes.
            int rowStart = sourceOffset + TargetStride * i;
            int target = i * destinationStride + destinationOffset;
            for (int j = 0, offset = 0; j < pixelCount; j++, offset += 2)
            {
                // Low byte first, e.g. bytes 0x10 then 0x42 give 0x4210.
                int value = source[rowStart + offset] | (source[rowStart + offset + 1] << 8);
                // Fields are 5 bits wide at bits 10, 5 and 0. 8.2258… is 255/31, so field 0 maps
                // to 0 and field 31 maps to 255.5, truncated to 255. For 0x4210 each field is 16,
                // giving 132.
                byte red = (byte)(8.225806451612904 * (double)((value & 0x7C00) >> 10) + 0.5);
                byte green = (byte)(8.225806451612904 * (double)((value & 0x3E0) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (double)(value & 0x1F) + 0.5);
                // Pure black is written as four zeros and skipped. This also avoids dividing by 1
                // − black, which is 0 only for this pixel.
                if ((blue == 0 && green == 0) && red == 0)
                {
                    destination[target++] = 0;
                    destination[target++] = 0;
                    destination[target++] = 0;
                    destination[target++] = 0;
                    continue;
                }
                // Pure white is written as four 255s.
                if (blue == byte.MaxValue && green == byte.MaxValue && red == byte.MaxValue)
                {
                    destination[target++] = byte.MaxValue;
                    destination[target++] = byte.MaxValue;
                    destination[target++] = byte.MaxValue;
                    destination[target++] = byte.MaxValue;
                    continue;
                }
                double yellow = 1.0 - (double)(int)blue / 255.0;
                double magenta = 1.0 - (double)(int)green / 255.0;
                double cyan = 1.0 - (double)(int)red / 255.0;
                // Black is the smallest of cyan, magenta and yellow; the 1.0 bound never wins,
                // since each of them is at most 1.
                double black = Math.Min(Math.Min(Math.Min(1.0, cyan), magenta), yellow);
                cyan = (cyan - black) / (1.0 - black);
                magenta = (magenta - black) / (1.0 - black);
                yellow = (yellow - black) / (1.0 - black);
                // Multiplying by 1 − black again recovers roughly the original channel. Results
                // are clamped to 0–255 and truncated.
                byte newRed = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - cyan) * (1.0 - black)));
                byte newGreen = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - magenta) * (1.0 - black)));
                byte newBlue = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - yellow) * (1.0 - black)));
                // Equals 255·(1 − black), i.e. the largest of red, green and blue; for a gray 132
                // pixel it is about 132.
                byte brightness = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - black)));
                destination[target++] = newRed;
                destination[target++] = newGreen;
                destination[target++] = newBlue;
                destination[target++] = brightness;
            }
        }
    }

    protected sealed override void ProcessReverse(byte[] source, int sourceOffset, int sourceLength, int pixelCount, int rowCount, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int i = 0; i < rowCount; i++)
        {
            int rowStart = sourceOffset + TargetStride * i;
            int target = i * destinationStride + destinationOffset;
            for (int j = 0, offset = 0; j < pixelCount; j++, offset += 2)
            {
                int value = source[rowStart + offset] | (source[rowStart + offset + 1] << 8);
                // 5-6-5 layout: red is bits 11–15 and blue bits 0–4, both scaled by 255/31. Green
                // is bits 5–10, scaled by 255/63 ≈ 4.0476, so green field 63 gives 255.
                byte red = (byte)(8.225806451612904 * (double)((value & 0xF800) >> 11) + 0.5);
                byte green = (byte)(4.0476190476190474 * (double)((value & 0x7E0) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (double)(value & 0x1F) + 0.5);
                // From here on, the steps match ProcessForward: the same black and white shortcuts
                // and the same four output bytes.
                if ((blue == 0 && green == 0) && red == 0)
                {
                    destination[target++] = 0;
                    destination[target++] = 0;
                    destination[target++] = 0;
                    destination[target++] = 0;
                    continue;
                }
                if (blue == byte.MaxValue && green == byte.MaxValue && red == byte.MaxValue)
                {
                    destination[target++] = byte.MaxValue;
                    destination[target++] = byte.MaxValue;
                    destination[target++] = byte.MaxValue;
                    destination[target++] = byte.MaxValue;
                    continue;
                }
                double yellow = 1.0 - (double)(int)blue / 255.0;
                double magenta = 1.0 - (double)(int)green / 255.0;
                double cyan = 1.0 - (double)(int)red / 255.0;
                double black = Math.Min(Math.Min(Math.Min(1.0, cyan), magenta), yellow);
                cyan = (cyan - black) / (1.0 - black);
                magenta = (magenta - black) / (1.0 - black);
                yellow = (yellow - black) / (1.0 - black);
                byte newRed = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - cyan) * (1.0 - black)));
                byte newGreen = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - magenta) * (1.0 - black)));
                byte newBlue = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - yellow) * (1.0 - black)));
                byte brightness = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - black)));
                destination[target++] = newRed;
                destination[target++] = newGreen;
                destination[target++] = newBlue;
                destination[target++] = brightness;
            }
        }
    }
}
