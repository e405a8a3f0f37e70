/// <summary>
/// Places an item centred on its anchor position.
/// </summary>
internal sealed class CenteredAnchorLayout : PairwiseOperator
{
    /// <summary>
    /// The flag is passed unchanged to the base constructor.
    /// </summary>
    public CenteredAnchorLayout(bool flag) : base(flag)
    {
    }

    /// <summary>
    /// Start edge: half the extent before the anchor. For example, position 10 with extent 4 gives
    /// 8.
    /// </summary>
    protected override float ComputeFirst(float position, float extent)
    {
        return position - extent / 2f;
    }

    /// <summary>
    /// The middle value is the anchor position unchanged.
    /// </summary>
    protected override float ComputeSecond(float position, float extent)
    {
        return position;
    }

    /// <summary>
    /// End edge: half the extent past the anchor, so position 10 with extent 4 gives 12.
    /// </summary>
    protected override float ComputeThird(float position, float extent)
    {
        return position + extent / 2f;
    }

    protected override float ComputeFourth(float position, float extent)
    {
        return extent;
    }
}
