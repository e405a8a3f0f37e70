/*
 * Pulls one 8-bit channel out of each packed 32-bit sample and writes it, widened to 32 bits, as a
 * big-endian value taking four output bytes per sample.
 */
#nullable disable

internal sealed class Rgba32ChannelUnpacker : IBlockDecoder
{
    public void DecodeBlock(int channel, int[] samples, int sampleIndex, int count, byte[] output, int outputIndex, int unused)
    {
        int i;
        // Channel 0 takes bits 16-23, 1 takes bits 8-15 and 2 takes bits 0-7. Channel 3 takes bits
        // 24-31 through the loop after the switch, and any other channel writes nothing.
        switch (channel)
        {
            case 0:
                {
                    for (i = 0; i < count; i++)
                    {
                        int num4 = samples[sampleIndex++];
                        // The multiplication spreads the byte over the 32-bit range: 0 stays 0, 1
                        // gives 16843009 and 255 gives 4294967295. Adding 0.5 makes the cast round
                        // rather than truncate.
                        ByteOrderConverter.WriteUInt32BigEndian((uint)(1.6843009E+07 * (float)(num4 >> 16 & 0xFF) + 0.5f), output, outputIndex);
                        // The caller must supply count samples from sampleIndex and 4*count bytes
                        // from outputIndex.
                        outputIndex += 4;
                    }

                    return;
                }
            case 1:
                for (i = 0; i < count; i++)
                {
                    int num5 = samples[sampleIndex++];
                    ByteOrderConverter.WriteUInt32BigEndian((uint)(1.6843009E+07 * (float)(num5 >> 8 & 0xFF) + 0.5f), output, outputIndex);
                    outputIndex += 4;
                }

                return;
            case 2:
                for (i = 0; i < count; i++)
                {
                    int num6 = samples[sampleIndex++];
                    ByteOrderConverter.WriteUInt32BigEndian((uint)(1.6843009E+07 * (float)(num6 & 0xFF) + 0.5f), output, outputIndex);
                    outputIndex += 4;
                }

                return;
            case 3:
                break;
            default:
                return;
        }

        for (i = 0; i < count; i++)
        {
            int num7 = samples[sampleIndex++];
            ByteOrderConverter.WriteUInt32BigEndian((uint)(1.6843009E+07 * (float)(num7 >> 24 & 0xFF) + 0.5f), output, outputIndex);
            outputIndex += 4;
        }
    }
}
