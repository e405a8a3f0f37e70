/*
 * Converts the packed pixels with CmykColorHelper.ToPsdCmykIcc and writes one chosen byte of each
 * converted value as a 16-bit big-endian sample into interimBuffer. The sample number picks the
 * byte: 0 uses bits 16–23, 1 bits 8–15, 2 bits 0–7, 3 bits 24–31. Any other sample number writes
 * nothing.
 */
using SelneNo;

///<summary>
/// Writes one channel of CMYK pixels as 16-bit big-endian samples.
///</summary>
internal sealed class PsdCmykChannelConverter : ColorPalette2
{
    public void WriteCmykChannel(int sample, int[] destPixels, int offset, int sizeInPixels, byte[] interimBuffer, int destByteOffset, int destByteStride)
    {
        // The whole array is converted on every call; offset then indexes the converted array, not
        // destPixels.
        int[] environment = SelneNo.CmykColorHelper.ToPsdCmykIcc(destPixels);
        if (sample == 0)
        {
            for (int x = 0; x < sizeInPixels; x++)
            {
                int pixel = environment[offset++];
                // Multiplying by 257 spreads 0..255 over 0..65535, for example 0x80 gives 32896
                // (0x8080); the unchecked short cast keeps the bit pattern above 32767.
                BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(int)(257d * ((pixel >> 16) & 0xff) + 0.5)), interimBuffer, destByteOffset);
                destByteOffset += 2;
            }
        }
        else if (sample == 1)
        {
            for (int y = 0; y < sizeInPixels; y++)
            {
                int pixel = environment[offset++];
                BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(int)(257d * ((pixel >> 8) & 0xff) + 0.5)), interimBuffer, destByteOffset);
                destByteOffset += 2;
            }
        }
        else if (sample == 2)
        {
            for (int x = 0; x < sizeInPixels; x++)
            {
                int color = environment[offset++];
                BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(int)(257d * (color & 0xff) + 0.5)), interimBuffer, destByteOffset);
                destByteOffset += 2;
            }
        }
        else if (sample == 3)
        {
            for (int y = 0; y < sizeInPixels; y++)
            {
                int pixel = environment[offset++];
                BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(int)(257d * ((pixel >> 24) & 0xff) + 0.5)), interimBuffer, destByteOffset);
                destByteOffset += 2;
            }
        }
    }
}
