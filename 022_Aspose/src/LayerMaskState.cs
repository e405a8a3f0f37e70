/// <summary>
/// Holds mask state for a color transform: mask data taken from a source, an optional mask cache,
/// three sets of channel buffers and an owner.
/// </summary>
internal sealed class LayerMaskState : ColorTransformBase
{
    private IMaskData m_maskData;
    private MaskCache m_maskCache;
    private ChannelBuffer[] m_firstChannels;
    private ChannelBuffer[] m_secondChannels;
    private ChannelBuffer[] m_thirdChannels;
    private LayerOwner m_owner;

    public LayerMaskState(IMaskSource maskSource, IMaskSource cacheSource)
    {
        // The as-cast leaves m_maskData null, rather than throwing, when the source does not
        // implement IMaskData.
        m_maskData = maskSource as IMaskData;
        m_firstChannels = null;
        m_secondChannels = null;
        m_thirdChannels = null;
        m_owner = null;
        // Only the presence of a cache source is checked; its contents are not read here.
        if (cacheSource != null)
        {
            m_maskCache = new MaskCache();
        }
    }
}
