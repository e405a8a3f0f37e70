/// <summary>
/// Forwards each segment count to dnh.WriteBlock together with hxk; completion does nothing.
/// </summary>
internal sealed class SegmentNotifier : SegmentBase
{
	public SegmentNotifier(IPageSource source, int size)
		: base(source, size, 0, ReaderMode.None, 0, null, -1)
	{
	}

	protected override void NotifySegment(int count)
	{
		dnh.WriteBlock(hxk, count);
	}

	protected override void Complete()
	{
	}
}
