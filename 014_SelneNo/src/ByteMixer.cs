/// <summary>
/// Blends one channel by calling MixChannels with the third argument moved last, after the fourth
/// and fifth.
/// </summary>
internal sealed class ByteMixer : PixelBlender3
{
    public override byte BlendChannel(byte first, byte second, byte third, byte fourth, byte fifth)
    {
        return MixChannels((int)(first), (int)(second), (int)(fourth), (int)(fifth), (int)(third));
    }
}
