/// <summary>
/// Holds four channel bytes given at construction, plus channel data and float and int weight
/// arrays. These arrays start null and are protected, so subclasses can set them.
/// </summary>
internal class ChannelSet
{
    protected byte[] channelData;
    protected byte channelA;
    protected byte channelB;
    protected byte channelC;
    protected byte channelD;
    protected float[] floatWeights;
    protected int[] intWeights;
    public ChannelSet(byte first, byte second, byte third, byte fourth)
    {
        channelData = null;
        channelA = first;
        channelB = second;
        channelC = third;
        channelD = fourth;
        floatWeights = null;
        intWeights = null;
    }
}
