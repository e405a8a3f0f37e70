/*
 * Describes a segment by three public vectors: origin, extent and up. GetLength returns extent
 * minus origin. GetBounds builds a look-at matrix from origin toward extent with the given up
 * vector. GetArea multiplies the subclass's CreateBase matrix by that look-at matrix. Nothing is
 * cached, so changing a field changes the next result.
 */
using System;

[global::System.Serializable]
public abstract class SegmentDescriptor
{
    public Vector33 origin;

    public Vector33 extent;

    public Vector33 up;

    public SegmentDescriptor(Vector33 x, Vector33 y, Vector33 s)
	{
		origin = x;
		extent = y;
		up = s;
	}

    public Vector33 GetLength()
	{
		SegmentDescriptor _ = this;
		Vector33 result = _.extent - _.origin;
		return result;
	}

    public Matrix42 GetBounds()
	{
		SegmentDescriptor _ = this;
		Matrix42 result = Matrix42.LookAt(_.origin, _.extent, _.up);
		return result;
	}

    public Matrix42 GetArea()
	{
		SegmentDescriptor _ = this;
		Matrix42 result = _.CreateBase() * _.GetBounds();
		return result;
	}

    public abstract Matrix42 CreateBase();
}
