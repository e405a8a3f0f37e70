/// <summary>
/// Walks adjacent pairs of snapshot colors, forward or reversed, and calls back with each pair and
/// its start and end positions. Forward starts at index 0 and position 0 with step 1; reversed
/// starts at the last index and position 1 with step -1. With weights, positions come from the
/// weight array and zero-length segments are skipped. Without weights, positions are evenly spaced
/// (four colors step by 1/3), and the last segment ends exactly at 1 or 0.
/// </summary>
internal sealed class SegmentWalker
{
	public delegate void SegmentCallback(Color3 startColor, Color3 endColor, float startPosition, float endPosition);

	private SnapshotData snapshot;

	private float startPosition;

	private int startIndex;

	private int step;

	public SegmentWalker(SnapshotData snapshot, bool reversed)
	{
		this.snapshot = snapshot;
		startPosition = reversed ? 1 : 0;
		startIndex = reversed ? snapshot.GetBytes().Length - 1 : 0;
		step = reversed ? -1 : 1;
	}

	public void WalkSegments(SegmentCallback callback)
	{
		if (snapshot.GetWeights() == null)
		{
			WalkEvenly(callback);
			return;
		}
		int end = startIndex + step * (snapshot.GetBytes().Length - 1);
		int index = startIndex;
		float position = startPosition;
		while (true)
		{
			int next = index + step;
			float nextPosition = snapshot.GetWeights()[next];
			if (nextPosition != position)
			{
				callback(snapshot.GetBytes()[index], snapshot.GetBytes()[next], position, nextPosition);
			}
			index = next;
			position = nextPosition;
			if (index != end)
			{
				continue;
			}
			break;
		}
	}

	private void WalkEvenly(SegmentCallback callback)
	{
		float increment = (float)step / (float)(snapshot.GetBytes().Length - 1);
		int last = startIndex + step * (snapshot.GetBytes().Length - 2);
		int index = startIndex;
		float position = startPosition;
		while (index != last)
		{
			int next = index + step;
			float nextPosition = position + increment;
			callback(snapshot.GetBytes()[index], snapshot.GetBytes()[next], position, nextPosition);
			index = next;
			position = nextPosition;
		}
		callback(snapshot.GetBytes()[index], snapshot.GetBytes()[index + step], position, 1f - startPosition);
	}
}
