/*
 * Snapshot of a bounds rectangle, a visible-bounds rectangle and a graphics unit, with an optional
 * GraphicsContainer, compared by value. Equals and GetHashCode use only the two rectangles and the
 * unit, so the container plays no part in equality.
 */
using System;

internal sealed class GraphicsState3 : GraphicsStateHolder
{
	private System.Drawing.RectangleF bounds;

	private System.Drawing.RectangleF visibleBounds;

	private System.Drawing.GraphicsUnit unit;

	private System.Drawing.Drawing2D.GraphicsContainer container;

	/// <summary>
	/// The container field stays null here, so GetGraphics returns null for instances built this
	/// way.
	/// </summary>
	public GraphicsState3(System.Drawing.Graphics graphics) : base(graphics)
	{
	}

	/// <summary>
	/// Only the container is set; bounds, visible bounds and unit keep their defaults until their
	/// setters run.
	/// </summary>
	public GraphicsState3(System.Drawing.Drawing2D.GraphicsContainer container)
	{
		this.container = container;
	}

	public System.Drawing.Drawing2D.GraphicsContainer GetGraphics()
	{
		return this.container;
	}

	public System.Drawing.RectangleF GetBounds()
	{
		return this.bounds;
	}

	public void SetBounds(System.Drawing.RectangleF bounds)
	{
		this.bounds = bounds;
	}

	public System.Drawing.RectangleF GetVisibleBounds()
	{
		return this.visibleBounds;
	}

	public void SetVisibleBounds(System.Drawing.RectangleF bounds)
	{
		this.visibleBounds = bounds;
	}

	public System.Drawing.GraphicsUnit GetUnit()
	{
		return this.unit;
	}

	public void SetUnit(System.Drawing.GraphicsUnit unit)
	{
		this.unit = unit;
	}

	protected bool IsEqualTo(GraphicsState3 other)
	{
		return this.bounds.Equals(other.bounds) && this.visibleBounds.Equals(other.visibleBounds) && this.unit == other.unit;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		if (((object)obj).GetType() != ((object)this).GetType())
		{
			return false;
		}
		return this.IsEqualTo((GraphicsState3)obj);
	}

	public override int GetHashCode()
	{
		// Mixes the three values by multiplying by 397 and XOR-ing, so states that are Equals get
		// the same hash.
		return (this.bounds.GetHashCode() * 397 ^ this.visibleBounds.GetHashCode()) * 397 ^ (int)this.unit;
	}
}
