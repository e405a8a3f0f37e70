/*
 * Reads an SVG-style path string from the shape's title and replays it onto that shape as
 * vertices, cubic curves and closed figures. ParsePathData walks the text one command letter at a
 * time and reads numbers with ReadNumber. It resolves lowercase relative coordinates against its
 * own running point and turns quadratic and smooth commands into cubics; ArcTo splits arcs into
 * cubics. The drawing helpers share the pen position in current and the figureStarted flag, so a
 * figure's start point reaches the shape once per figure.
 */
using System;
using System.Drawing;

internal sealed class PathInitializer
{
	/// <summary>
	/// Set by the first MoveTo of a figure and cleared by ClosePath; while it is set, further
	/// MoveTo calls move the pen without starting a new segment.
	/// </summary>
	private bool figureStarted;

	[TrackedAttribute]
	private ShapeElement2 shape;

	/// <summary>
	/// Pen position that the helpers use as the origin for relative calls and as the start point of
	/// arcs.
	/// </summary>
	private PointF current = PointF.Empty;

	public PathInitializer(ShapeElement2 shape)
	{
		this.shape = shape;
	}

	public void ParsePathData()
	{
		// A null or empty title leaves the shape untouched.
		if (string.IsNullOrEmpty(shape.GetTitle()))
		{
			return;
		}
		int num = 0;
		bool flag = true;
		bool flag2 = false;
		// controlX and controlY hold the last cubic second control point or quadratic control
		// point, which S and T reflect; startX and startY keep the figure start for Z.
		float controlX = 0f;
		float controlY = 0f;
		float startX = 0f;
		float startY = 0f;
		float currentX = 0f;
		float currentY = 0f;
		// Commas act as separators, so "M1,2" and "M1 2" parse alike.
		string text = shape.GetTitle().Replace(',', ' ').Trim();
		if (text.Length == 0)
		{
			return;
		}
		// c is the command being run and c2 the one before it; the first character is taken as a
		// command without checking that it is a letter.
		char c = text[num++];
		char c2 = ' ';
		while (num < text.Length)
		{
			// One space after a command letter is skipped here, and ReadNumber skips the one space
			// after each number.
			if (text[num] == ' ')
			{
				num++;
			}
			char c3 = Char.ToUpper(c);
			// A lowercase letter marks a relative command, so l 5 0 from (10, 10) ends at (15,
			// 10).
			flag2 = c != c3;
			switch (c3)
			{
			case 'M':
			{
				float valueX = ReadNumber(text, ref num);
				float valueY = ReadNumber(text, ref num);
				if (flag)
				{
					// A moveto also sets the point that a later Z returns to.
					currentX = (startX = (flag2 ? (currentX + valueX) : valueX));
					currentY = (startY = (flag2 ? (currentY + valueY) : valueY));
					MoveTo(currentX, currentY, true);
				}
				else
				{
					MoveTo(valueX, valueY, !flag2);
				}
				break;
			}
			case 'L':
			{
				float valueX = ReadNumber(text, ref num);
				float valueY = ReadNumber(text, ref num);
				if (flag)
				{
					currentX = (flag2 ? (currentX + valueX) : valueX);
					currentY = (flag2 ? (currentY + valueY) : valueY);
					LineTo(currentX, currentY, true);
				}
				else
				{
					LineTo(valueX, valueY, !flag2);
				}
				break;
			}
			case 'H':
			{
				float valueX = ReadNumber(text, ref num);
				if (flag)
				{
					currentX = (flag2 ? (currentX + valueX) : valueX);
					LineTo(currentX, currentY, true);
				}
				else
				{
					HorizontalLineTo(valueX, !flag2);
				}
				break;
			}
			case 'V':
			{
				float valueY = ReadNumber(text, ref num);
				if (flag)
				{
					currentY = (flag2 ? (currentY + valueY) : valueY);
					LineTo(currentX, currentY, true);
				}
				else
				{
					VerticalLineTo(valueY, !flag2);
				}
				break;
			}
			case 'A':
			{
				// The arguments are rx, ry, the rotation in degrees, the large-arc and sweep flags
				// (only exactly 1 counts as set) and the end point; negative radii are used by
				// magnitude.
				float radiusX = ReadNumber(text, ref num);
				float radiusY = ReadNumber(text, ref num);
				float rotation = ReadNumber(text, ref num);
				float valueX = ReadNumber(text, ref num);
				bool largeArc = valueX == 1f;
				valueX = ReadNumber(text, ref num);
				bool sweep = valueX == 1f;
				valueX = ReadNumber(text, ref num);
				float valueY = ReadNumber(text, ref num);
				radiusX = Math.Abs(radiusX);
				radiusY = Math.Abs(radiusY);
				if (flag)
				{
					currentX = (flag2 ? (currentX + valueX) : valueX);
					currentY = (flag2 ? (currentY + valueY) : valueY);
					ArcTo(currentX, currentY, radiusX, radiusY, rotation, largeArc, sweep, true);
				}
				else
				{
					ArcTo(valueX, valueY, radiusX, radiusY, rotation, largeArc, sweep, !flag2);
				}
				break;
			}
			case 'C':
			{
				float control1X = ReadNumber(text, ref num);
				float control1Y = ReadNumber(text, ref num);
				float control2X = ReadNumber(text, ref num);
				float control2Y = ReadNumber(text, ref num);
				float valueX = ReadNumber(text, ref num);
				float valueY = ReadNumber(text, ref num);
				if (flag)
				{
					float x1 = (flag2 ? (currentX + control1X) : control1X);
					float y1 = (flag2 ? (currentY + control1Y) : control1Y);
					float x2 = (flag2 ? (currentX + control2X) : control2X);
					float y2 = (flag2 ? (currentY + control2Y) : control2Y);
					float x3 = (flag2 ? (currentX + valueX) : valueX);
					float y3 = (flag2 ? (currentY + valueY) : valueY);
					CurveTo(x1, y1, x2, y2, x3, y3, true);
					controlX = x2;
					controlY = y2;
					currentX = x3;
					currentY = y3;
				}
				else
				{
					CurveTo(control1X, control1Y, control2X, control2Y, valueX, valueY, !flag2);
				}
				break;
			}
			case 'S':
			{
				float control2X = ReadNumber(text, ref num);
				float control2Y = ReadNumber(text, ref num);
				float valueX = ReadNumber(text, ref num);
				float valueY = ReadNumber(text, ref num);
				// A smooth cubic reflects the previous second control point only after a cubic
				// command; otherwise its first control point falls on the current point.
				if (c2 != 'c' && c2 != 'C' && c2 != 's' && c2 != 'S')
				{
					controlX = currentX;
					controlY = currentY;
				}
				if (flag)
				{
					// This reflects the control through the current point: control (4, 2) with
					// current (6, 0) gives a first control point of (8, -2).
					float x1 = 2f * currentX - controlX;
					float y1 = 2f * currentY - controlY;
					float x2 = (flag2 ? (currentX + control2X) : control2X);
					float y2 = (flag2 ? (currentY + control2Y) : control2Y);
					float x3 = (flag2 ? (currentX + valueX) : valueX);
					float y3 = (flag2 ? (currentY + valueY) : valueY);
					CurveTo(x1, y1, x2, y2, x3, y3, true);
					controlX = x2;
					controlY = y2;
					currentX = x3;
					currentY = y3;
				}
				else
				{
					SmoothCurveTo(control2X, control2Y, valueX, valueY, !flag2);
				}
				break;
			}
			case 'Q':
			{
				float quadX = ReadNumber(text, ref num);
				float quadY = ReadNumber(text, ref num);
				float valueX = ReadNumber(text, ref num);
				float valueY = ReadNumber(text, ref num);
				if (flag)
				{
					// The quadratic is raised to a cubic with control points a third and two
					// thirds of the way along. From (0, 0) with control (3, 3) to (6, 0), they are
					// (2, 2) and (4, 2).
					float x1 = (flag2 ? ((currentX + 2f * (quadX + currentX)) * (1f / 3f)) : ((currentX + 2f * quadX) * (1f / 3f)));
					float y1 = (flag2 ? ((currentY + 2f * (quadY + currentY)) * (1f / 3f)) : ((currentY + 2f * quadY) * (1f / 3f)));
					float x2 = (flag2 ? ((currentX + valueX + 2f * (quadX + currentX)) * (1f / 3f)) : ((valueX + 2f * quadX) * (1f / 3f)));
					float y2 = (flag2 ? ((currentY + valueY + 2f * (quadY + currentY)) * (1f / 3f)) : ((valueY + 2f * quadY) * (1f / 3f)));
					float x3 = (flag2 ? (currentX + valueX) : valueX);
					float y3 = (flag2 ? (currentY + valueY) : valueY);
					CurveTo(x1, y1, x2, y2, x3, y3, true);
					// The quadratic control point is stored rather than the cubic ones, so a
					// following T reflects the right point.
					controlX = (flag2 ? (currentX + quadX) : quadX);
					controlY = (flag2 ? (currentY + quadY) : quadY);
					currentX = x3;
					currentY = y3;
				}
				else
				{
					QuadraticCurveTo(quadX, quadY, valueX, valueY, !flag2);
				}
				break;
			}
			case 'T':
			{
				float valueX = ReadNumber(text, ref num);
				float valueY = ReadNumber(text, ref num);
				if (c2 != 'q' && c2 != 'Q' && c2 != 't' && c2 != 'T')
				{
					controlX = currentX;
					controlY = currentY;
				}
				if (flag)
				{
					// The reflected control, twice current minus control, both shapes this segment
					// and is stored for a following T.
					float reflectedX = 2f * currentX - controlX;
					float reflectedY = 2f * currentY - controlY;
					float x1 = (currentX + 2f * reflectedX) * (1f / 3f);
					float y1 = (currentY + 2f * reflectedY) * (1f / 3f);
					float x2 = (flag2 ? ((currentX + valueX + 2f * reflectedX) * (1f / 3f)) : ((valueX + 2f * reflectedX) * (1f / 3f)));
					float y2 = (flag2 ? ((currentY + valueY + 2f * reflectedY) * (1f / 3f)) : ((valueY + 2f * reflectedY) * (1f / 3f)));
					float x3 = (flag2 ? (currentX + valueX) : valueX);
					float y3 = (flag2 ? (currentY + valueY) : valueY);
					CurveTo(x1, y1, x2, y2, x3, y3, true);
					controlX = reflectedX;
					controlY = reflectedY;
					currentX = x3;
					currentY = y3;
				}
				else
				{
					SmoothQuadraticCurveTo(valueX, valueY, !flag2);
				}
				break;
			}
			case 'Z':
				// Closing returns the tracked point to the figure start, so later relative
				// commands measure from there.
				if (flag)
				{
					currentX = startX;
					currentY = startY;
				}
				ClosePath();
				break;
			}
			c2 = c;
			if (num < text.Length)
			{
				// A sign or digit where a letter is expected repeats the previous command with new
				// numbers. A repeated moveto becomes a lineto, so "M0 0 10 10" draws a line to
				// (10, 10).
				if (text[num] == '+' || text[num] == '-' || (text[num] >= '0' && text[num] <= '9'))
				{
					if (c == 'M')
					{
						c = 'L';
					}
					else if (c == 'm')
					{
						c = 'l';
					}
				}
				else
				{
					c = text[num++];
				}
			}
			// After any non-curve command the stored control collapses onto the current point.
			if (c2 != 'C' && c2 != 'c' && c2 != 'S' && c2 != 's' && c2 != 'Q' && c2 != 'q' && c2 != 'T' && c2 != 't')
			{
				controlX = currentX;
				controlY = currentY;
			}
		}
		// A trailing Z is read as the next command just as the loop test fails, so it runs here. A
		// Z that ran inside the loop leaves c2 equal to c and is not closed twice.
		if ((c == 'Z' || c == 'z') && c2 != c)
		{
			ClosePath();
		}
	}

	/// <summary>
	/// Only the first move of a figure reaches the shape, through AddSegment; later moves before
	/// ClosePath just relocate current, and the next line joins from there.
	/// </summary>
	private void MoveTo(float x, float y, bool absolute)
	{
		if (absolute)
		{
			current = new PointF(x, y);
		}
		else
		{
			current.X = current.X + x;
			current.Y = current.Y + y;
		}
		if (!figureStarted)
		{
			shape.AddSegment(current, true, true);
			figureStarted = true;
		}
	}

	private void LineTo(float x, float y, bool absolute)
	{
		if (absolute)
		{
			current = new PointF(x, y);
		}
		else
		{
			current.X = current.X + x;
			current.Y = current.Y + y;
		}
		shape.AddVertex(current);
	}

	private void HorizontalLineTo(float x, bool absolute)
	{
		if (absolute)
		{
			current.X = x;
		}
		else
		{
			current.X += x;
		}
		shape.AddVertex(current);
	}

	private void VerticalLineTo(float y, bool absolute)
	{
		if (absolute)
		{
			current.Y = y;
		}
		else
		{
			current.Y += y;
		}
		shape.AddVertex(current);
	}

	/// <summary>
	/// Converts an endpoint-form elliptical arc to center form and approximates it with cubic
	/// pieces of at most a quarter turn each, passing each piece to CurveTo.
	/// </summary>
	private void ArcTo(float x, float y, float radiusX, float radiusY, float angle, bool largeArc, bool sweep, bool absolute)
	{
		PointF start = current;
		if (absolute)
		{
			current = new PointF(x, y);
		}
		else
		{
			current.X = current.X + x;
			current.Y = current.Y + y;
		}
		PointF end = current;
		// With both radii zero the arc degenerates to a straight line to the end point.
		if (radiusX == 0f && radiusY == 0f)
		{
			shape.AddVertex(current);
			return;
		}
		float sin = (float)Math.Sin(angle * ((float)Math.PI / 180f));
		float cos = (float)Math.Cos(angle * ((float)Math.PI / 180f));
		// x1 and y1 are half the start-to-end difference, rotated into the ellipse's unrotated
		// frame.
		float x1 = cos * (start.X - end.X) / 2f + sin * (start.Y - end.Y) / 2f;
		float y1 = (0f - sin) * (start.X - end.X) / 2f + cos * (start.Y - end.Y) / 2f;
		float radicand = radiusX * radiusX * radiusY * radiusY - radiusX * radiusX * y1 * y1 - radiusY * radiusY * x1 * x1;
		float coefficient;
		// A negative radicand means the radii cannot reach both points. They are scaled up by the
		// root of 1 minus the radicand over rx²ry², and a zero coefficient puts the center at the
		// chord midpoint.
		if (radicand < 0.0)
		{
			coefficient = (float)Math.Sqrt(1.0 - radicand / (radiusX * radiusX * radiusY * radiusY));
			radiusX *= coefficient;
			radiusY *= coefficient;
			coefficient = 0f;
		}
		else
		{
			// The center side follows the flags: the coefficient is negative when the large-arc
			// and sweep flags are equal.
			coefficient = (float)((((largeArc && sweep) || (!largeArc && !sweep)) ? (-1) : 1) * Math.Sqrt(radicand / (radiusX * radiusX * y1 * y1 + radiusY * radiusY * x1 * x1)));
		}
		float centerX1 = coefficient * radiusX * y1 / radiusY;
		float centerY1 = (0f - coefficient) * radiusY * x1 / radiusX;
		float centerX = cos * centerX1 - sin * centerY1 + (start.X + end.X) / 2f;
		float centerY = sin * centerX1 + cos * centerY1 + (start.Y + end.Y) / 2f;
		// theta is the start angle and delta the swept angle, both measured on the unit circle
		// after dividing by the radii.
		float theta = AngleBetween(1f, 0f, (x1 - centerX1) / radiusX, (y1 - centerY1) / radiusY);
		float delta = AngleBetween((x1 - centerX1) / radiusX, (y1 - centerY1) / radiusY, (0f - x1 - centerX1) / radiusX, (0f - y1 - centerY1) / radiusY);
		// delta becomes negative for sweep 0 and positive for sweep 1, so a quarter turn in the
		// wrong direction becomes three quarters the other way.
		if (!sweep && delta > 0f)
		{
			delta -= (float)Math.PI * 2f;
		}
		else if (sweep && delta < 0f)
		{
			delta += (float)Math.PI * 2f;
		}
		// Each piece spans at most 90 degrees, so a delta of pi gives 2 pieces of pi/2.
		int segments = (int)Math.Ceiling(Math.Abs(delta / (Math.PI / 2.0)));
		float step = delta / (float)segments;
		// The control arm factor 8/3·sin²(step/4)/sin(step/2) equals 4/3·tan(step/4), which is
		// about 0.5523 for a quarter turn.
		float factor = (float)(2.6666667461395264 * Math.Sin(step / 4f) * Math.Sin(step / 4f) / Math.Sin(step / 2f));
		float fromX = start.X;
		float fromY = start.Y;
		for (int i = 0; i < segments; i++)
		{
			float cos1 = (float)Math.Cos(theta);
			float sin1 = (float)Math.Sin(theta);
			float nextTheta = theta + step;
			float cos2 = (float)Math.Cos(nextTheta);
			float sin2 = (float)Math.Sin(nextTheta);
			float toX = cos * radiusX * cos2 - sin * radiusY * sin2 + centerX;
			float toY = sin * radiusX * cos2 + cos * radiusY * sin2 + centerY;
			// The control points lie along the tangents, the first leaving the piece's start and
			// the second arriving at its end.
			float d1X = factor * ((0f - cos) * radiusX * sin1 - sin * radiusY * cos1);
			float d1Y = factor * ((0f - sin) * radiusX * sin1 + cos * radiusY * cos1);
			float d2X = factor * (cos * radiusX * sin2 + sin * radiusY * cos2);
			float d2Y = factor * (sin * radiusX * sin2 - cos * radiusY * cos2);
			CurveTo(fromX + d1X, fromY + d1Y, toX + d2X, toY + d2Y, toX, toY, absolute);
			theta = nextTheta;
			fromX = toX;
			fromY = toY;
		}
	}

	/// <summary>
	/// Returns the counterclockwise angle from the first vector to the second, in the range 0 to
	/// 2pi. (1, 0) to (0, 1) gives pi/2, and the reverse gives 3pi/2.
	/// </summary>
	private static float AngleBetween(float x1, float y1, float x2, float y2)
	{
		float num = (float)Math.Atan2(y1, x1);
		float num2 = (float)Math.Atan2(y2, x2);
		if (num2 >= num)
		{
			return num2 - num;
		}
		return (float)Math.PI * 2f - (num - num2);
	}

	/// <summary>
	/// Relative input offsets all three points from the current point, and current ends at the
	/// curve end either way.
	/// </summary>
	private void CurveTo(float x1, float y1, float x2, float y2, float x3, float y3, bool absolute)
	{
		PointF pointF;
		PointF pointF2;
		if (absolute)
		{
			pointF = new PointF(x1, y1);
			pointF2 = new PointF(x2, y2);
			current = new PointF(x3, y3);
		}
		else
		{
			pointF = new PointF(current.X + x1, current.Y + y1);
			pointF2 = new PointF(current.X + x2, current.Y + y2);
			current.X = current.X + x3;
			current.Y = current.Y + y3;
		}
		shape.AddCurve(pointF, pointF2, current);
	}

	private void SmoothCurveTo(float x2, float y2, float x3, float y3, bool absolute)
	{
		// The first control point is the current point itself, with no reflection of earlier
		// curves.
		CurveTo(current.X, current.Y, x2, y2, x3, y3, absolute);
	}

	private void QuadraticCurveTo(float x1, float y1, float x2, float y2, bool absolute)
	{
		PointF point;
		if (absolute)
		{
			point = new PointF(x1, y1);
			current = new PointF(x2, y2);
		}
		else
		{
			point = new PointF(current.X + x1, current.Y + y1);
			current.X = current.X + x2;
			current.Y = current.Y + y2;
		}
		// A quadratic curve goes to the shape as one control point and an end point through
		// AddEdge.
		shape.AddEdge(point, current);
	}

	private void SmoothQuadraticCurveTo(float x, float y, bool absolute)
	{
		QuadraticCurveTo(current.X, current.Y, x, y, absolute);
	}

	private void ClosePath()
	{
		// Commit ends the figure, and clearing the flag lets the next MoveTo start a new one.
		shape.Commit();
		figureStarted = false;
	}

	/// <summary>
	/// Parses an optional sign, digits, an optional fraction and an optional exponent, moving index
	/// past them and one following space; "-1.5e2" yields -150. At the end of the text it returns 0
	/// without moving.
	/// </summary>
	private float ReadNumber(string text, ref int index)
	{
		int exponent;
		if (index >= text.Length)
		{
			return 0f;
		}
		int integerPart = (exponent = 0);
		float fraction = 0f;
		float scale = 1f;
		int sign = 1;
		int exponentSign = 1;
		if (text[index] == '+')
		{
			index++;
		}
		else if (text[index] == '-')
		{
			index++;
			sign = -1;
		}
		while (index < text.Length && text[index] >= '0' && text[index] <= '9')
		{
			// 48 is the character code of '0', so each digit adds its numeric value.
			integerPart = integerPart * 10 + text[index++] - 48;
		}
		if (index < text.Length && text[index] == '.')
		{
			index++;
			while (index < text.Length && text[index] >= '0' && text[index] <= '9')
			{
				fraction += (float)(text[index++] - 48) * (scale *= 0.1f);
			}
		}
		if (index < text.Length && (text[index] == 'e' || text[index] == 'E'))
		{
			index++;
			if (text[index] == '+')
			{
				index++;
			}
			else if (text[index] == '-')
			{
				index++;
				exponentSign = -1;
			}
			exponent = 0;
			while (index < text.Length && text[index] >= '0' && text[index] <= '9')
			{
				exponent *= 10;
				exponent += text[index] - 48;
				index++;
			}
		}
		if (index < text.Length && text[index] == ' ')
		{
			index++;
		}
		return (integerPart + fraction) * (sign * (float)Math.Pow(10.0, exponentSign * exponent));
	}
}
