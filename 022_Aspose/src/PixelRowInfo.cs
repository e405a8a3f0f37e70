internal sealed class PixelRowInfo
{
    private readonly int nextStart;
    private readonly int messageStart;
    private readonly int bytesPerPixel;
    private byte[] buffer;

    /// <summary>
    /// Initializes a new instance of the <see cref="PixelRowInfo"/> class.
    /// </summary>
    /// <param name="addMessageStart">Start of add message.</param>
    /// <param name="dataByteStorageBitCount">Data byte storage bit count.</param>
    /// <param name="numChannelsInImagePixel">Amount of channels in the image pixel.</param>
    public PixelRowInfo(int addMessageStart, int dataByteStorageBitCount, int numChannelsInImagePixel)
    {
        // Depths under 8 bits count as one byte per channel; e.g. 16 bits with 3 channels gives 2
        // * 3 = 6 bytes per pixel.
        bytesPerPixel = ((dataByteStorageBitCount >= 8 ? dataByteStorageBitCount >> 3 : 1) * numChannelsInImagePixel);
        messageStart = (addMessageStart);
        nextStart = addMessageStart + 1;
    }
}
