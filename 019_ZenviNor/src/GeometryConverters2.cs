/// <summary>
/// Static converters that copy coordinates between Offset2D, IntPoint and Vector22 points and
/// between rectangle types. The array overload keeps index order; ToIntRect passes left, top, right
/// and bottom, while ToFloatRect passes left, top, width and height.
/// </summary>
internal static class GeometryConverters2
{
	public static Vector22[] ToFloatPointArray(Offset2D[] offsets)
	{
		Vector22[] points = new Vector22[offsets.Length];
		for (int i = 0; i < offsets.Length; i++)
		{
			points[i].cdkt = offsets[i].GetX();
			points[i].cdku = offsets[i].GetY();
		}
		return points;
	}

	public static Vector22 ToFloatPoint(Offset2D offset)
	{
		return new Vector22(offset.GetX(), offset.GetY());
	}

	public static Vector22 ToFloatPoint(IntPoint point)
	{
		return new Vector22(point.GetX(), point.GetY());
	}

	public static Offset2D ToPoint(Vector22 point)
	{
		return new Offset2D(point.cdkt, point.cdku);
	}

	public static FloatRect2 ToIntRect(FloatRect rect)
	{
		return new FloatRect2(rect.GetLeft(), rect.GetTop(), rect.GetRight(), rect.GetBottom());
	}

	public static FloatRect ToFloatRect(IntRect rect)
	{
		return new FloatRect(rect.Left, rect.Top, rect.GetWidth(), rect.GetHeight());
	}
}
