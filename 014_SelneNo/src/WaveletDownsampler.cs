/// <summary>
/// Halves each channel by averaging adjacent pairs, alternating between rounding down and up. For
/// example, pairs (1,2),(1,2) give 1 then 2. The alternation restarts with each channel, and an odd
/// final sample is dropped.
/// </summary>
internal sealed class WaveletDownsampler : IShortMatrixWriter
{
	public WaveletDownsampler()
	{
	}

	public short[][] Write(short[][] channelPixels)
	{
        var outputChannelPixels = new short[channelPixels.Length][];
        for (var i = 0; i < channelPixels.Length; i++)
        {
            outputChannelPixels[i] = new short[channelPixels[i].Length / 2];

            var dir = 0;
            for (int k = 0, j = 0; k < outputChannelPixels[i].Length; k++, j += 2)
            {
                outputChannelPixels[i][k] = (short)(((channelPixels[i][j] + channelPixels[i][j + 1]) + dir) >> 1);
                dir ^= 1;
            }
        }

        return outputChannelPixels;
	}
}
