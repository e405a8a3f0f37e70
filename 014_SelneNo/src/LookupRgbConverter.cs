/// <summary>
/// Reads four-byte pixels as B, G, R, skipping the fourth byte, and writes three bytes per pixel.
/// Each output is the sum of three Table lookups, one per channel at its own 256-entry offset,
/// shifted right by 16.
/// </summary>
internal sealed class LookupRgbConverter : YCbCrTableBase
{
    protected override void ConvertLookupRows(byte[] data, int offset, int width, int count, int height, byte[] dest, int destIndex, int rowStride)
    {
        int destPos;
        for (int i = 0; i < height; i++)
        {
            int start = offset + TargetStride * i;
            int destOffset = i * rowStride + destIndex;

            destPos = destOffset;
            int cntr = start;
            for (int j = 0; j < width; j++)
            {
                byte B = data[cntr++];
                byte G = data[cntr++];
                byte R = data[cntr++];
                cntr++;

                dest[destPos++] = (byte)((Table[R] + Table[G + 256] + Table[B + 512]) >> 16);
                dest[destPos++] = (byte)((Table[R + 768] + Table[G + 1024] + Table[B + 1280]) >> 16);
                dest[destPos++] = (byte)((Table[R + 1280] + Table[G + 1536] + Table[B + 1792]) >> 16);
            }
        }
    }
}
