/// <summary>
/// Extracts a single 8-bit channel from packed 32-bit pixels.
/// </summary>
internal sealed class PixelChannelPacker : IPixelBlitter
{
    /// <summary>
    /// Copies the selected channel of each pixel into the destination.
    /// </summary>
    /// <param name="pixelDepth">channel selector (0 to 3)</param>
    /// <param name="rawData">image raw data</param>
    /// <param name="rawIndex">individual pixel index in raw data</param>
    /// <param name="rowSize">size of rows in image in pixels</param>
    /// <param name="destData">data from array</param>
    /// <param name="destIndex">individual pixel index in array</param>
    /// <param name="alphaDepth">not used</param>
    public void BlitPixels(int pixelDepth, int[] rawData, int rawIndex, int rowSize, byte[] destData, int destIndex, int alphaDepth)
    {
        //Get channel data
        if (pixelDepth == 0)
        {
            // One byte per pixel; rowSize pixels are read from rawIndex and written from
            // destIndex.
            for (int i = 0; i < rowSize; i++)
            {
                int chanData = rawData[rawIndex++];
                // Selector 0 takes bits 16 to 23, so 0x11223344 gives 0x22.
                destData[destIndex++] = (byte)(chanData >> 16);
            }

            return;
        }

        if (pixelDepth == 1)
        {
            for (int i = 0; i < rowSize; i++)
            {
                int chanData = rawData[rawIndex++];
                // Selector 1 takes bits 8 to 15, so 0x11223344 gives 0x33.
                destData[destIndex++] = (byte)(chanData >> 8);
            }

            return;
        }

        if (pixelDepth == 2)
        {
            for (int i = 0; i < rowSize; i++)
            {
                int chanData = rawData[rawIndex++];
                // Selector 2 takes the low byte, so 0x11223344 gives 0x44.
                destData[destIndex++] = (byte)(chanData);
            }

            return;
        }

        if (pixelDepth == 3)
        {
            for (int i = 0; i < rowSize; i++)
            {
                int chanData = rawData[rawIndex++];
                // Selector 3 takes the top byte, so 0x11223344 gives 0x11.
                destData[destIndex++] = (byte)(chanData >> 24);
            }

            // Any other selector leaves the destination unchanged.
            return;
        }
    }
}
