/*
 * Writes one 8-bit channel of each packed colour-table entry as a 16-bit big-endian sample, with
 * count choosing the byte: 0 takes bits 16–23, 1 bits 8–15, 2 bits 0–7 and 3 bits 24–31. Any other
 * count writes nothing. It reads rows entries from colorTable starting at ps and writes two bytes
 * per entry into res starting at rd.
 */
using SelneNo;

internal sealed class ChannelPixelWriter : IBlockDecoder
{
    public void DecodeBlock(int count, int[] colorTable, int ps, int rows, byte[] res, int rd, int depth)
    {
        switch (count)
        {
            case 0:
                {
                    for (int i = 0; i < rows; i++)
                    {
                        int color = colorTable[ps++];
                        // Multiplying by 257 spreads 0..255 over 0..65535, so 0x80 becomes 0x8080.
                        // The unchecked short cast keeps the bit pattern, so 255 gives 65535
                        // stored as -1.
                        ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(int)(((color >> 16) & 0xff) * 257d + 0.5)), res, rd);
                        rd += 2;
                    }

                    break;
                }

            case 1:
                {
                    for (int i = 0; i < rows; i++)
                    {
                        int color = colorTable[ps++];
                        ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(int)(((color >> 8) & 0xff) * 257d + 0.5)), res, rd);
                        rd += 2;
                    }

                    break;
                }

            case 2:
                {
                    for (int i = 0; i < rows; i++)
                    {
                        int color = colorTable[ps++];
                        ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(int)((color & 0xff) * 257d + 0.5)), res, rd);
                        rd += 2;
                    }

                    break;
                }

            case 3:
                {
                    for (int i = 0; i < rows; i++)
                    {
                        int color = colorTable[ps++];
                        ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(int)(((color >> 24) & 0xff) * 257d + 0.5)), res, rd);
                        rd += 2;
                    }

                    break;
                }
        }
    }
}
