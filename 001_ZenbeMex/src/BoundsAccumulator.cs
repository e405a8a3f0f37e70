/*
 * Collects cursor points in order while keeping a running minimum and maximum of their X and Y
 * values. The bounds start at int.MaxValue and int.MinValue, so the first kept point sets all
 * four, and with no points each minimum stays above its maximum. AddItem drops a hidden point
 * whose previous kept point is also hidden, so each run of hidden points keeps only its first
 * entry. OffsetAll moves the stored points but leaves the tracked bounds as they were.
 */
using System.Collections.Generic;

internal sealed class BoundsAccumulator
{
	private int minX;
	private int minY;
	private int maxX;
	private int maxY;
	private readonly System.Collections.Generic.List<CursorState4> items;
	/// <summary>
	/// Starting values chosen so that any real coordinate replaces them through Math.Min and
	/// Math.Max.
	/// </summary>
	public BoundsAccumulator()
	{
		items = new System.Collections.Generic.List<CursorState4>();
		SetMinX(int.MaxValue);
		SetMaxX(int.MinValue);
		SetMinY(int.MaxValue);
		SetMaxY(int.MinValue);
	}
	/// <summary>
	/// Out-of-range indexes, including -1 on an empty list, give null instead of throwing; GetLast
	/// depends on this.
	/// </summary>
	public CursorState4 this[int index] {
		get {
			if (index < 0 || index >= items.Count) {
				return null;
			}
			return items[index];
		}
	}
	public void AddItem(int x, int y, bool isLocked, bool isHidden)
	{
		CursorState4 item = new CursorState4(x, y, isLocked, isHidden);
		// Example: adding hidden, hidden, shown, hidden, hidden keeps hidden, shown, hidden. A
		// skipped point also leaves the bounds unchanged.
		if (GetLast() != null && GetLast().IsHidden() && item.IsHidden()) {
			return;
		}
		items.Add(item);
		SetMinX(System.Math.Min(x, GetMinX()));
		SetMaxX(System.Math.Max(x, GetMaxX()));
		SetMinY(System.Math.Min(y, GetMinY()));
		SetMaxY(System.Math.Max(y, GetMaxY()));
	}
	public void OffsetAll(int dx, int dy)
	{
		foreach (CursorState4 item in items) {
			item.Move(dx, dy);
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
