internal sealed partial class Gray16ToRgbaConverter : PixelConverterBase {
    protected override void Initialize() {
        base.Initialize();
        SetupDestinationChannels(DestinationFormat);
        // At 16 bits per pixel, 16 % 8 is 0, so the shift is 8 and the high byte is kept; at 12
        // bits the shift is 4.
        grayShift = 8 - SourceFormat.BitsPerPixel %   8;
    }
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        for (int row = 0; row < height; row++){
            // Each side steps rows by its own stride, so rows on either side may be padded.
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++){
                // Little-endian sample: the first byte is low, the second high.
                int value = source[sourceIndex++] | source[sourceIndex++] << 8;
                byte gray = (byte)(value >> grayShift);
                destination[destinationIndex + RedOffset] = gray;
                destination[destinationIndex + GreenOffset] = gray;
                destination[destinationIndex + BlueOffset] = gray;
                // Alpha, when the destination has it, is always set fully opaque.
                if (HasAlpha) destination[destinationIndex + AlphaOffset] = 255;
                destinationIndex += DestinationPixelSize;
            }
        }
    }
}
