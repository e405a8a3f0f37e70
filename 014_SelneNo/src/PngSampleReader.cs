/*
 * Unpacks PNG scanlines whose samples are narrower than 8 bits into one byte per sample.
 * ReadScanline pulls bitDepth bits per sample from a LineSizeCalculator. Unless the image is
 * indexed, it then stretches each value to the range 0 to 255 through a lookup table.
 */
using System;
using SelneNo.FileFormats.Png;

internal sealed class PngSampleReader {
    public PngSampleReader() {
    }
    /// <summary>
    /// Each table multiplies by 255 / (2^n - 1), so the largest n-bit value maps to 255, e.g. 2-bit
    /// value 2 becomes 170 and 4-bit value 3 becomes 51.
    /// </summary>
    private static readonly byte[] scale1Bit = new byte[] { 0, 255 };
    private static readonly byte[] scale2Bit = new byte[] { 0, 85, 170, 255 };
    private static readonly byte[] scale4Bit = new byte[] { 0, 17, 34, 51, 68, 85, 102, 119, 136, 153, 170, 187, 204, 221, 238, 255 };
    public static bool IsBelowEightBits(PngImageData image) {
        return image.GetBitDepth() < 8;
    }
    public static int ComputeRowBytes(PngImageData image, int width) {
        return ComputeRowBytesForDepth(image.GetBitsPerPixel(), width);
    }
    public static int ComputeRowBytesForDepth(int bitsPerPixel, int width) {
        if (bitsPerPixel >= 8) {
            return LineSizeCalculator.BitsToBytes(width * bitsPerPixel);
        }
        return width;
    }
    public static void ReadScanline(PngImageData image, LineSizeCalculator reader, byte[] samples) {
        byte bitDepth = image.GetBitDepth();
        if (bitDepth >= 8) {
            throw new InvalidOperationException(StringTable.GetString(1522715766));
        }
        // The remaining Length - Position divided by bitDepth must cover every requested sample,
        // so a short source throws before anything is written into samples.
        long available = (reader.Length - reader.Position) / (long)bitDepth;
        if (available < samples.Length) {
            throw new ArgumentException(StringTable.GetString(1522715739), StringTable.GetString(1522715704));
        }
        for (int i = 0; i < samples.Length; i++) {
            samples[i] = (byte)reader.ReadBits(bitDepth);
        }
        if (image.GetColorType() != PngColorType.IndexedColor) {
            byte[] scale;
            switch (bitDepth) {
            case 1:
                scale = scale1Bit;
                break;
            case 2:
                scale = scale2Bit;
                break;
            case 4:
                scale = scale4Bit;
                break;
            // Depths 3, 5, 6 and 7 reach this throw only after samples already hold raw values.
            default:
                throw new InvalidOperationException(StringTable.GetString(1522715693));
            }
            for (int i = 0; i < samples.Length; i++) {
                samples[i] = scale[samples[i]];
            }
        }
    }
}
