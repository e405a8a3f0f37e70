/// <summary>
/// Segment subclass forwarding scale, float bounds and reader unchanged to SegmentBase.
/// </summary>
internal class ScaledFloatContext : SegmentBase
{
	public ScaledFloatContext(float scale, FloatRectangle bounds, ReaderBase reader) : base(scale, bounds, reader)
	{
	}
}
