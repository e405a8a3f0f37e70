/// <summary>
/// Moves, or linearly maps, the coordinates of every arc, line, triangle and point in a layer set,
/// changing them in place. Items of any other type are skipped.
/// </summary>
internal sealed class ShapeTranslator : IPointTransformer
{
	private LayerSet layerSet;

	public ShapeTranslator(LayerSet layerSet)
	{
		this.layerSet = layerSet;
	}

	/// <summary>
	/// Returns the same layer set that was passed to the constructor.
	/// </summary>
	public LayerSet GetLocation()
	{
		return layerSet;
	}

	public void Translate(double dx, double dy)
	{
		// The first matching type test wins, and all three vertices of a triangle shift by the
		// same dx and dy.
		foreach (IAffineMatrix shape in layerSet.Layers())
		{
			if (shape is ArcSegment arc)
			{
				arc.SetX(arc.GetX() + dx);
				arc.SetY(arc.GetY() + dy);
			}
			else if (shape is LineSegment line)
			{
				line.SetX(line.GetX() + dx);
				line.SetY(line.GetY() + dy);
			}
			else if (shape is TriangleShape triangle)
			{
				triangle.SetX1(triangle.GetX1() + dx);
				triangle.SetY1(triangle.GetY1() + dy);
				triangle.SetX2(triangle.GetX2() + dx);
				triangle.SetY2(triangle.GetY2() + dy);
				triangle.SetX3(triangle.GetX3() + dx);
				triangle.SetY3(triangle.GetY3() + dy);
			}
			else if (shape is PointShape point)
			{
				point.SetX(point.GetX() + dx);
				point.SetY(point.GetY() + dy);
			}
		}
	}

	public void ApplyTransform(ExportSettings matrix)
	{
		double x;
		double y;
		foreach (IAffineMatrix shape in layerSet.Layers())
		{
			if (shape is ArcSegment arc)
			{
				TransformPoint(arc.GetX(), arc.GetY(), matrix, out x, out y);
				arc.SetX(x);
				arc.SetY(y);
			}
			else if (shape is LineSegment line)
			{
				TransformPoint(line.GetX(), line.GetY(), matrix, out x, out y);
				line.SetX(x);
				line.SetY(y);
			}
			else if (shape is TriangleShape triangle)
			{
				// Each vertex is mapped from its own old coordinates, so updating one vertex does
				// not affect the next.
				TransformPoint(triangle.GetX1(), triangle.GetY1(), matrix, out x, out y);
				triangle.SetX1(x);
				triangle.SetY1(y);
				TransformPoint(triangle.GetX2(), triangle.GetY2(), matrix, out x, out y);
				triangle.SetX2(x);
				triangle.SetY2(y);
				TransformPoint(triangle.GetX3(), triangle.GetY3(), matrix, out x, out y);
				triangle.SetX3(x);
				triangle.SetY3(y);
			}
			else if (shape is PointShape point)
			{
				TransformPoint(point.GetX(), point.GetY(), matrix, out x, out y);
				point.SetX(x);
				point.SetY(y);
			}
		}
	}

	/// <summary>
	/// Applies only the 2x2 part of the matrix, with no translation: with M11 = 0, M12 = -1, M21 =
	/// 1 and M22 = 0, the point (2, 3) becomes (-3, 2).
	/// </summary>
	private static void TransformPoint(double x, double y, ExportSettings matrix, out double resultX, out double resultY)
	{
		resultX = x * matrix.GetM11() + y * matrix.GetM12();
		resultY = x * matrix.GetM21() + y * matrix.GetM22();
	}
}
