using System;
using System.Drawing;

/// <summary>
/// Encapsulates a pair of points that represents a line segment.
/// </summary>
sealed class LineSegment2 : GraphicsItemCollection
{
	/// <summary>
	/// The first point.
	/// </summary>
	[Serialized]
	public PointF _p1;
	/// <summary>
	/// The second point.
	/// </summary>
	[Serialized]
	public PointF _p2;

	public LineSegment2(float x1, float y1, float x2, float y2)
	{
		this._p1 = new PointF(x1, y1);
		this._p2 = new PointF(x2, y2);
	}

	public LineSegment2(PointF point1, PointF point2)
	{
		this._p1 = point1;
		this._p2 = point2;
	}

	[DefaultConstructor]
	public LineSegment2() : this(default(PointF), default(PointF))
	{
	}

	/// <summary>
	/// Returns reversed segment.
	/// </summary>
	/// <returns>The reversed segment.</returns>
	public GraphicsItemCollection Reverse()
	{
		return new LineSegment2(new PointF(this._p2.X, this._p2.Y), new PointF(this._p1.X, this._p1.Y));
	}

	/// <summary>
	/// Returns the smallest X.
	/// </summary>
	/// <returns>The smallest X.</returns>
	public float MinX()
	{
		return this._p1.X < this._p2.X ? this._p1.X : this._p2.X;
	}

	/// <summary>
	/// Returns the greatest X.
	/// </summary>
	/// <returns>The greatest X.</returns>
	public float MaxX()
	{
		return this._p1.X > this._p2.X ? this._p1.X : this._p2.X;
	}

	/// <summary>
	/// Returns the smallest Y.
	/// </summary>
	/// <returns>The smallest Y.</returns>
	public float MinY()
	{
		return this._p1.Y < this._p2.Y ? this._p1.Y : this._p2.Y;
	}

	/// <summary>
	/// Returns the greatest Y.
	/// </summary>
	/// <returns>The greatest Y.</returns>
	public float MaxY()
	{
		return this._p1.Y > this._p2.Y ? this._p1.Y : this._p2.Y;
	}

	/// <summary>
	/// Returns the offset from the first point to the second point.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns>The point.</returns>
	public PointF GetOffset(float value)
	{
		var dx = this._p2.X - this._p1.X;
		var dy = this._p2.Y - this._p1.Y;
		return new PointF(dx, dy);
	}

	public PointF PointAt(float t)
	{
		var x = this._p1.X + (t * (this._p2.X - this._p1.X));
		var y = this._p1.Y + (t * (this._p2.Y - this._p1.Y));
		return new PointF(x, y);
	}

	/// <summary>
	/// Gets the length of the segment.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns>The length of the segment.</returns>
	public float GetLength(float value)
	{
		return this.ComputeLength();
	}

	/// <summary>
	/// Splits the segment by a horizontal line.
	/// </summary>
	/// <param name="value">The Y value of the line.</param>
	/// <returns>The two parts of the segment, or null if the line does not cross the segment.</returns>
	public override GraphicsItemCollection.SplitResult Split(float value)
	{
		if (value == this._p1.Y || value == this._p2.Y)
		{
			return null;
		}

		if (value <= this._p1.Y && value <= this._p2.Y)
		{
			return null; // ray above the line
		}

		if (value >= this._p1.Y && value >= this._p2.Y)
		{
			return null; // ray below the line
		}

		var rat = (value - this._p1.Y) / (this._p2.Y - this._p1.Y);

		var part0 = new[] { this.Subsegment(0, rat) };
		var part1 = new[] { this.Subsegment(rat, 1) };
		if (this._p2.Y < value)
		{
			return new GraphicsItemCollection.SplitResult(part0[0], part1[0]);
		}

		return new GraphicsItemCollection.SplitResult(part1[0], part0[0]);
	}

	/// <summary>
	/// Returns the part of the segment between two ratios.
	/// </summary>
	/// <param name="start">The start ratio.</param>
	/// <param name="end">The end ratio.</param>
	/// <returns>The sub-segment.</returns>
	public GraphicsItemCollection Subsegment(float start, float end)
	{
		var startPoint = this.PointAt(start);
		var endPoint = this.PointAt(end);
		return new LineSegment2(startPoint, endPoint);
	}

	/// <summary>
	/// Returns the part of the segment from the first point to the given ratio.
	/// </summary>
	/// <param name="rat">The ratio.</param>
	/// <returns>The sub-segment.</returns>
	public GraphicsItemCollection SliceStart(float rat)
	{
		return new LineSegment2(this._p1, this.PointAt(rat));
	}

	/// <summary>
	/// Returns the part of the segment from the given ratio to the second point.
	/// </summary>
	/// <param name="rat">The ratio.</param>
	/// <returns>The sub-segment.</returns>
	public GraphicsItemCollection SliceEnd(float rat)
	{
		return new LineSegment2(this.PointAt(rat), this._p2);
	}

	/// <summary>
	/// Divide current segment by two.
	/// </summary>
	/// <param name="first">The first part.
	/// If null only the second part should be returned.</param>
	/// <param name="second">The second part.
	/// If null only the first part should be returned.</param>
	public void Split(GraphicsItemCollection first, GraphicsItemCollection second)
	{
		var first1 = first as LineSegment2;
		var second2 = second as LineSegment2;
		this.Split(first1, second2);
	}

	/// <summary>
	/// Divide current segment in specified proportion.
	/// </summary>
	/// <param name="rat">The ratio of distance between segment ends.
	/// The value should be from 0 to 1 inclusively.</param>
	/// <param name="p1">The first part.
	/// If null only the second part should be returned.</param>
	/// <param name="p2">The second part.
	/// If null only the first part should be returned.</param>
	public void Split(float rat, GraphicsItemCollection p1, GraphicsItemCollection p2)
	{
		var seg1 = p1 as LineSegment2;
		var seg2 = p2 as LineSegment2;
		this.Split(rat, seg1, seg2);
	}

	/// <summary>
	/// Divides current segment by two equal parts.
	/// </summary>
	/// <param name="p1">The first part.
	/// If null only the second part should be returned.</param>
	/// <param name="p2">The second part.
	/// If null only the first part should be returned.</param>
	public void Split(LineSegment2 p1, LineSegment2 p2)
	{
		if (p1 == null && p2 == null)
		{
			return;
		}

		var centerX = (this._p1.X + this._p2.X) * 0.5f;
		var centerY = (this._p1.Y + this._p2.Y) * 0.5f;
		if (p1 != null)
		{
			p1._p1.X = this._p1.X;
			p1._p1.Y = this._p1.Y;
			p1._p2.X = centerX;
			p1._p2.Y = centerY;
		}

		if (p2 != null)
		{
			p2._p1.X = centerX;
			p2._p1.Y = centerY;
			p2._p2.X = this._p2.X;
			p2._p2.Y = this._p2.Y;
		}
	}

	/// <summary>
	/// Divides current segment in specified proportion.
	/// </summary>
	/// <param name="rat">The ratio of distance between segment ends.
	/// The value should be from 0 to 1 inclusively.</param>
	/// <param name="p1">The first part.
	/// If null only the second part should be returned.</param>
	/// <param name="p2">The second part.
	/// If null only the first part should be returned.</param>
	public void Split(float rat, LineSegment2 p1, LineSegment2 p2)
	{
		if (p1 == null && p2 == null)
		{
			return;
		}

		var xx = this._p1.X + (rat * (this._p2.X - this._p1.X));
		var yy = this._p1.Y + (rat * (this._p2.Y - this._p1.Y));
		if (p1 != null)
		{
			p1._p1.X = this._p1.X;
			p1._p1.Y = this._p1.Y;
			p1._p2.X = xx;
			p1._p2.Y = yy;
		}

		if (p2 != null)
		{
			p2._p1.X = xx;
			p2._p1.Y = yy;
			p2._p2.X = this._p2.X;
			p2._p2.Y = this._p2.Y;
		}
	}

	/// <summary>
	/// Gets the bounding rectangle of the segment.
	/// </summary>
	/// <returns>The bounding rectangle.</returns>
	public RectangleF GetBounds6()
	{
		float x;
		float width;
		if (this._p1.X < this._p2.X)
		{
			x = this._p1.X;
			width = this._p2.X - this._p1.X;
		}
		else
		{
			x = this._p2.X;
			width = this._p1.X - this._p2.X;
		}

		float y;
		float height;
		if (this._p1.Y < this._p2.Y)
		{
			y = this._p1.Y;
			height = this._p2.Y - this._p1.Y;
		}
		else
		{
			y = this._p2.Y;
			height = this._p1.Y - this._p2.Y;
		}

		return new RectangleF(x, y, width, height);
	}

	/// <summary>
	/// Gets the length of the segment.
	/// </summary>
	/// <returns>The length of the segment.</returns>
	public float ComputeLength()
	{
		var dx = this._p2.X - this._p1.X;
		var dy = this._p2.Y - this._p1.Y;
		return (float)Math.Sqrt((dx * dx) + (dy * dy));
	}
}
