/// <summary>
/// Writes one channel of 8-bit samples. The colors are converted to packed CMYK integers, and
/// channel 0, 1, 2 or 3 takes the byte at bit 16, 8, 0 or 24 of each value. Any other channel
/// number writes nothing.
/// </summary>
internal sealed class CmykChannelWriter : ColorPalette2 {
    public CmykChannelWriter() {
    }

    public void WriteChannel(int channel, int[] colors, int colorOffset, int count, byte[] output, int outputOffset, int unused) {
        // The whole colors array is converted, not only the count entries from colorOffset. For a
        // packed value 0x11223344, channel 0 writes 0x22, channel 1 writes 0x33, channel 2 writes
        // 0x44 and channel 3 writes 0x11.
        int[] cmyk = SelneNo.CmykColorHelper.ToPsdCmykIcc(colors);
        int i;
        if (channel == 0) {
            for (i = 0; i < count; i++) {
                int value = cmyk[colorOffset++];
                output[outputOffset++] = (byte)(value >> 16);
            }

            return;
        }

        if (channel == 1) {
            for (i = 0; i < count; i++) {
                int value = cmyk[colorOffset++];
                output[outputOffset++] = (byte)(value >> 8);
            }

            return;
        }

        if (channel == 2) {
            for (i = 0; i < count; i++) {
                int value = cmyk[colorOffset++];
                output[outputOffset++] = (byte)value;
            }

            return;
        }

        if (channel == 3) {
            for (i = 0; i < count; i++) {
                int value = cmyk[colorOffset++];
                output[outputOffset++] = (byte)(value >> 24);
            }
        }
    }
}
