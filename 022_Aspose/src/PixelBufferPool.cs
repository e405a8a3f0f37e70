internal sealed partial class PixelBufferPool
{
	private readonly ValueRangeTracker[] trackers;

	private int currentIndex;

	public PixelBufferPool(int trackerCount, int capacity)
	{
		// The trackers array starts with trackerCount null slots; Initialize then gets the
		// capacity.
		trackers = new ValueRangeTracker[trackerCount];
		Initialize(capacity);
	}
}
