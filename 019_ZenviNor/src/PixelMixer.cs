/// <summary>
/// Forwards to MixChannels with the third argument moved to the last position.
/// </summary>
internal sealed class PixelMixer : ColorBlenderBase2
{
    #region Public Methods
    public override byte BlendChannel(byte A_0, byte A_1, byte A_2, byte A_3, byte A_4)
    {
        return MixChannels(A_0, A_1, A_3, A_4, A_2);
    }
    #endregion
}
