internal sealed partial class Rgb16Unpacker2 : Gray16ConverterBase {
    /// <summary>
    /// Reads each 16-bit sample low byte first, shifts it right by valueShift and keeps the low 8
    /// bits. That value goes to the red, green and blue offsets, 255 goes to the alpha offset when
    /// HasAlpha, and the target moves PixelSize bytes per pixel.
    /// </summary>
    protected override void Unpack16BitToRgb(byte[] source, int sourceIndex, int startX, int width, int height, byte[] destination, int destinationIndex, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int rowStart = sourceIndex + SourceStride * row;
            int target = row * destinationStride + destinationIndex;
            int position = rowStart;
            for (int column = 0; column < width; column++) {
                byte value = (byte)((source[position++] | source[position++] << 8) >> valueShift);
                destination[target + RedOffset] = value;
                destination[target + GreenOffset] = value;
                destination[target + BlueOffset] = value;
                if (HasAlpha) {
                    destination[target + AlphaOffset] = 255;
                }
                target += PixelSize;
            }
        }
    }
    protected override void PrepareDecoder() {
        base.PrepareDecoder();
        ConfigureChannels(TargetFormat);
        // valueShift must be set here before unpacking. A 16-bit source gives 8 - 0 = 8, which
        // keeps the high byte.
        valueShift = 8 - SourceFormat.BitsPerPixel % 8;
    }
}
