/*
 * Holds the start and end points, size, start and end offsets, and owning Shape3 of a path
 * segment. Each value has a plain get/set pair with no validation, and no value is derived from
 * another.
 */
using System.Drawing;

internal sealed class ShapeLayout3 : IPathSegment
{
	private SizeF size;
	private float startOffset;
	private float endOffset;
	private Shape3 owner;
	private PointF startPoint;
	private PointF endPoint;


	public PointF GetStartPoint()
	{
		return this.startPoint;
	}

	public void SetStartPoint(PointF value)
	{
		this.startPoint = value;
	}
	public PointF GetEndPoint()
	{
		return this.endPoint;
	}

	public void SetEndPoint(PointF value)
	{
		this.endPoint = value;
	}

	public SizeF GetSize()
	{
		return this.size;
	}

	public void SetSize(SizeF value)
	{
		this.size = value;
	}

	public float GetStartOffset()
	{
		return this.startOffset;
	}

	public void SetStartOffset(float value)
	{
		this.startOffset = value;
	}

	public float GetEndOffset()
	{
		return this.endOffset;
	}

	public void SetEndOffset(float value)
	{
		this.endOffset = value;
	}

	public Shape3 GetOwner()
	{
		return owner;
	}

	public void SetOwner(Shape3 value)
	{
		owner = value;
	}

	/// <summary>
	/// Returns an empty string for every input value.
	/// </summary>
	internal override string GetDisplayText(string value)
	{
		return string.Empty;
	}
}
