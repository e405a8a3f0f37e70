/// <summary>
/// A keyed region held as a list of rectangles, starting with one. Subtract cuts an area out of
/// every rectangle, replacing each affected one with the pieces RectangleSubtractor returns.
/// </summary>
internal sealed class RectangleRegion
{
	private readonly string key;

	private readonly System.Collections.Generic.List<System.Drawing.RectangleF> rectangles;

	internal RectangleRegion(string regionKey, System.Drawing.RectangleF rectangle)
	{
		key = regionKey;
		rectangles = new System.Collections.Generic.List<System.Drawing.RectangleF>();
		rectangles.Add(rectangle);
	}

	/// <summary>
	/// A null result leaves a rectangle untouched, and an empty array drops it as fully covered.
	/// Changes are gathered and applied after the loop because changing a List while enumerating it
	/// throws.
	/// </summary>
	internal void Subtract(System.Drawing.RectangleF area)
	{
		System.Collections.Generic.List<System.Drawing.RectangleF> list = new System.Collections.Generic.List<System.Drawing.RectangleF>();
		System.Collections.Generic.List<System.Drawing.RectangleF> list2 = new System.Collections.Generic.List<System.Drawing.RectangleF>();
		System.Collections.Generic.IEnumerator<System.Drawing.RectangleF> enumerator = rectangles.GetEnumerator();
		while (enumerator.MoveNext())
		{
			System.Drawing.RectangleF current = enumerator.Current;
			System.Drawing.RectangleF[] array = RectangleSubtractor.Subtract(current, area);
			if (array != null)
			{
				list.Add(current);
				if (array.Length != 0)
				{
					list2.AddRange(array);
				}
			}
		}
		System.Collections.Generic.IEnumerator<System.Drawing.RectangleF> enumerator2 = list.GetEnumerator();
		while (enumerator2.MoveNext())
		{
			System.Drawing.RectangleF current2 = enumerator2.Current;
			rectangles.Remove(current2);
		}
		rectangles.AddRange(list2);
	}

	/// <summary>
	/// Returns the live list, so callers' changes alter the region itself.
	/// </summary>
	internal System.Collections.Generic.IList<System.Drawing.RectangleF> GetRectangles()
	{
		return rectangles;
	}

	internal string GetKey()
	{
		return key;
	}
}
