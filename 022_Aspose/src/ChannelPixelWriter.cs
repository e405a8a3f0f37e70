/*
 * Writes one channel of packed 32-bit pixels into a byte buffer as 4-byte big-endian values. The
 * channel number selects which byte of each pixel is read, and that 8-bit value is widened to 32
 * bits by a fixed multiplier before BigEndianConverter writes it at offset.
 */
using Aspose.PSD;

internal sealed class ChannelPixelWriter : IBlockReader {
    public ChannelPixelWriter() {
    }
    /// <summary>
    /// Channel 0 reads bits 16 to 23, channel 1 bits 8 to 15, channel 2 bits 0 to 7 and channel 3
    /// bits 24 to 31; any other channel writes nothing. Each pixel takes 4 bytes from offset
    /// onward, so the buffer needs count × 4 bytes there.
    /// </summary>
    public void ReadBlock(int channel, int[] pixels, long pixelIndex, long count, ChunkedByteArray buffer, long offset, long length) {
        if (channel == 0) {
            for (int i = 0; i < count; i++) {
                int pixel = pixels[pixelIndex++];
                // The multiplier maps 0 to 0, 1 to 16843009 and 255 to 4294967295, the uint
                // maximum; adding 0.5 rounds before the cast.
                uint value = (uint)(1.6843009E+07 * (double)((pixel >> 16) & 0xFF) + 0.5);
                BigEndianConverter.WriteBytes(value, buffer, offset);
                offset += 4L;
            }
        } else if (channel == 1) {
            for (int i = 0; i < count; i++) {
                int pixel = pixels[pixelIndex++];
                uint value = (uint)(1.6843009E+07 * (double)((pixel >> 8) & 0xFF) + 0.5);
                BigEndianConverter.WriteBytes(value, buffer, offset);
                offset += 4L;
            }
        } else if (channel == 2) {
            for (int i = 0; i < count; i++) {
                int pixel = pixels[pixelIndex++];
                uint value = (uint)(1.6843009E+07 * (double)(pixel & 0xFF) + 0.5);
                BigEndianConverter.WriteBytes(value, buffer, offset);
                offset += 4L;
            }
        } else {
            if (channel != 3) {
                return;
            }
            for (int i = 0; i < count; i++) {
                int pixel = pixels[pixelIndex++];
                uint value = (uint)(1.6843009E+07 * (double)((pixel >> 24) & 0xFF) + 0.5);
                BigEndianConverter.WriteBytes(value, buffer, offset);
                offset += 4L;
            }
        }
    }
}
