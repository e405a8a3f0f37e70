/// <summary>
/// Builds a list of path segments from integer deltas. Each delta is scaled, converted by
/// UnitConverter2.braj and added to running totals, so every segment stores both its own step and
/// the absolute position reached.
/// </summary>
internal sealed class PathBuilder
{
	private int totalX;

	private int totalY;

	private readonly System.Collections.ArrayList segments;

	private readonly float scale;

	public PathSegment this[int a]
	{
		get
		{
			// An out-of-range index returns null instead of throwing.
			if (a < 0 || a >= segments.Count)
			{
				return null;
			}
			return (PathSegment)segments[a];
		}
	}

	public PathBuilder(float a)
	{
		segments = new System.Collections.ArrayList();
		scale = a;
	}

	public void AddSegment(int a, int b, bool e, bool g)
	{
		int num = UnitConverter2.braj((double)((float)a * scale));
		int num2 = UnitConverter2.braj((double)((float)b * scale));
		totalX += num;
		totalY += num2;
		PathSegment value = new PathSegment(num, num2, totalX, totalY, e, g);
		segments.Add(value);
	}

	public int GetCount()
	{
		return segments.Count;
	}
}
