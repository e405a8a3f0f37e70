/// <summary>
/// Applies the hard mix blend on channels.
/// </summary>
internal sealed class ChannelBlender : PixelBlender3
{
    /// <summary>
    /// Applies hard mix blend on 8 bits per pixel colors.
    /// </summary>
    public override System.Byte BlendChannel(System.Byte backdrop, System.Byte source, System.Byte opacity,
        System.Byte backdropAlpha, System.Byte sourceAlpha)
    {
        System.Byte factor = source;
        // A zero source is treated as 1, so backdrop 255 with source 0 still yields 255.
        if (factor == 0)
        {
            factor = 1;
        }

        // A sum above 255 gives 255, otherwise 0; for example, backdrop 200 with source 60 gives
        // 255.
        factor = (System.Byte)(backdrop + factor <= 255 ? 0 : 255);
        return (System.Byte)MixChannels(backdrop, factor, opacity);
    }
}
