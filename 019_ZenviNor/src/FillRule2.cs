/// <summary>
/// Specifies how the interior of a polygon is filled.
/// </summary>
internal enum FillRule2
{
	/// <summary>Alternating points of intersection are connected by line segments.</summary>
	EvenOdd,
	/// <summary>Points of intersection are found by counting the number of times a line intersects a path. Intersections in one direction count positively, while intersections in the other direction count negatively.</summary>
	NonZero
}
