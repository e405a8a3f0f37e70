/*
 * Serializes a path as a string of M, L, C and Z commands. ConvertPathWithFill starts a new
 * builder, adds a table prefix for winding paths when asked to, then lets cmcr call back into this
 * object. BeginPath flags a new figure, the point and curve callbacks append commands, and CanEdit
 * closes a figure with Z when eqjw() holds. Coordinates pass through UnitConverter4.dorp only when
 * convertUnits is set.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class PathDataWriter : IAccessChecker
{
	private readonly bool convertUnits;

	private StringBuilder builder;

	private bool isFigureStart;

	internal PathDataWriter()
	{
		convertUnits = false;
	}

	internal PathDataWriter(bool convert)
	{
		convertUnits = convert;
	}

	internal string ConvertPath(Brush4 path)
	{
		return ConvertPathWithFill(path, false);
	}

	internal string ConvertPathWithFill(Brush4 path, bool includeFillRule)
	{
		builder = new StringBuilder();
		if (path.cmcu() == FillMode.Winding && includeFillRule)
		{
			builder.Append(StringTable.cgza(1247023410));
		}
		path.cmcr(this);
		return builder.ToString();
	}

	bool IAccessChecker.BeginPath(PathFigure figure)
	{
		isFigureStart = true;
		return true;
	}

	bool IAccessChecker.CanEdit(PathFigure figure)
	{
		if (figure.eqjw())
		{
			builder.Append('Z');
		}
		return true;
	}

	bool IAccessChecker.AddCurve(CurveEvent curve)
	{
		if (curve.dmlr().dkoq() <= 0)
		{
			return true;
		}
		// Only point 0 of a new figure becomes a move, and every later point becomes a line; after
		// BeginPath the points A, B, C give "M A L B L C".
		for (int i = 0; i < curve.dmlr().dkoq(); i++)
		{
			if (isFigureStart)
			{
				MoveTo(curve.dmlr()[0]);
				isFigureStart = false;
			}
			else
			{
				LineTo(curve.dmlr()[i]);
			}
		}
		return true;
	}

	/// <summary>
	/// Moves to or draws a line to the first point, then appends one C command with the remaining
	/// three points.
	/// </summary>
	bool IAccessChecker.MarkBreak(QuadPointShape shape)
	{
		if (isFigureStart)
		{
			MoveTo(shape.GetFirstPoint());
			isFigureStart = false;
		}
		else
		{
			LineTo(shape.GetFirstPoint());
		}
		PointF[] controlPoints = new PointF[3] { shape.GetSecondPoint(), shape.GetThirdPoint(), shape.GetFourthPoint() };
		CurveTo(controlPoints);
		return true;
	}

	private void MoveTo(PointF point)
	{
		builder.Append('M');
		AppendPoint(point);
	}

	private void LineTo(PointF point)
	{
		builder.Append('L');
		AppendPoint(point);
	}

	private void CurveTo(PointF[] points)
	{
		builder.Append('C');
		for (int i = 0; i < points.Length; i++)
		{
			AppendPoint(points[i]);
		}
	}

	private float ConvertValue(float value)
	{
		if (!convertUnits)
		{
			return value;
		}
		return (float)UnitConverter4.dorp(value);
	}

	/// <summary>
	/// Writes the X value, a comma, the Y value and a trailing space, each value formatted by
	/// FormatFloatNineCurrent.
	/// </summary>
	private void AppendPoint(PointF point)
	{
		builder.Append(FormatHelper.FormatFloatNineCurrent(ConvertValue(point.X)));
		builder.Append(',');
		builder.Append(FormatHelper.FormatFloatNineCurrent(ConvertValue(point.Y)));
		builder.Append(' ');
	}
}
