using System.Collections.Generic;

/// <summary>
/// Stores points and tracks their extremes as they are added; the extremes start inverted so the
/// first point sets all four.
/// </summary>
internal sealed class BoundsAccumulator
{
	private int minX;
	private int minY;
	private int maxX;
	private int maxY;
	private readonly System.Collections.Generic.List<CursorState4> items;
	public BoundsAccumulator()
	{
		items = new System.Collections.Generic.List<CursorState4>();
		SetMinX(int.MaxValue);
		SetMaxX(int.MinValue);
		SetMinY(int.MaxValue);
		SetMaxY(int.MinValue);
	}
	public CursorState4 this[int d] {
		get {
			// Out-of-range indices return null rather than throwing, which also lets GetLast work
			// on an empty list.
			if (d < 0 || d >= items.Count) {
				return null;
			}
			return items[d];
		}
	}
	public void AddItem(int d, int e, bool x, bool y)
	{
		CursorState4 item = new CursorState4(d, e, x, y);
		// A run of hidden points keeps only its first; later ones are dropped and do not affect
		// the bounds.
		if (GetLast() != null && GetLast().IsHidden() && item.IsHidden()) {
			return;
		}
		items.Add(item);
		SetMinX(System.Math.Min(d, GetMinX()));
		SetMaxX(System.Math.Max(d, GetMaxX()));
		SetMinY(System.Math.Min(e, GetMinY()));
		SetMaxY(System.Math.Max(e, GetMaxY()));
	}
	/// <summary>
	/// Moves the stored points only; the min and max values are not shifted, so they no longer
	/// match the points afterwards.
	/// </summary>
	public void OffsetAll(int d, int e)
	{
		foreach (CursorState4 y in items) {
			y.Move(d, e);
		}
	}
	public int GetCount()
	{
		return items.Count;
	}
	private CursorState4 GetLast()
	{
		return this[items.Count - 1];
	}
	public int GetMinX()
	{
		return minX;
	}
	private void SetMinX(int value)
	{
		minX = value;
	}
	public int GetMinY()
	{
		return minY;
	}
	private void SetMinY(int value)
	{
		minY = value;
	}
	public int GetMaxX()
	{
		return maxX;
	}
	private void SetMaxX(int value)
	{
		maxX = value;
	}
	public int GetMaxY()
	{
		return maxY;
	}
	private void SetMaxY(int value)
	{
		maxY = value;
	}
}
