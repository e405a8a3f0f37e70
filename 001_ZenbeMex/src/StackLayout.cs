/*
 * Places items one after another at a running position and keeps the lowest start and highest end
 * seen, then moves, scales, measures and draws them. Items are appended first. Fit and Arrange
 * shift every item so the range begins at zero, and Fit also scales the items down when the range
 * exceeds the available length. Render passes each item to the canvas given at construction, and
 * the context's helper converts between sizes and lengths.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class StackLayout
{
	public StackLayout(LayoutContext5 d, Canvas2 e)
	{
		this.context = d;
		this.canvas = e;
	}

	public void Append(ILayoutInfo d)
	{
		this.items.Add(new LayoutItem3(d, this.context.cwne()));
		this.items[this.items.Count - 1].ceuy(this.position);
		this.position += this.items[this.items.Count - 1].ceuy();
		// An item with a negative value here still advances the position, but it leaves min, max
		// and the empty flag unchanged.
		if (this.items[this.items.Count - 1].ceuy() >= 0f)
		{
			this.min = Math.Min(this.min, this.items[this.items.Count - 1].cevd());
			this.max = Math.Max(this.max, this.items[this.items.Count - 1].cevd() + this.items[this.items.Count - 1].ceuz());
			this.isEmpty = false;
		}
	}

	private void MoveToOrigin()
	{
		foreach (LayoutItem3 item in this.items)
		{
			item.ceuy(item.cevd() - this.min);
		}
		// After the shift min is 0, so max alone holds the extent. For example, min 5 and max 25
		// move each item by -5 and leave max 20.
		this.max -= this.min;
		this.min = 0f;
	}

	public void Fit(SizeF d)
	{
		this.MoveToOrigin();
		float extent = this.max - this.min;
		float available = this.context.cwne().apha(d);
		// Fit only shrinks: an extent of 200 with 100 available gives a scale of 0.5, and an
		// extent that already fits is left as it is.
		if (extent > available)
		{
			float scale = available / extent;
			foreach (LayoutItem3 item in this.items)
			{
				item.ceux(scale);
			}
			this.min *= scale;
			this.max *= scale;
		}
	}

	public void Render()
	{
		foreach (LayoutItem3 item in this.items)
		{
			this.context.cwne().apha(item.ceux(), item.ceve(), this.canvas);
		}
	}

	public SizeF Measure()
	{
		float width = this.max - this.min;
		float height = 0f;
		foreach (LayoutItem3 item in this.items)
		{
			height = Math.Max(height, item.ceva());
		}
		return this.context.cwne().apha(width, height);
	}

	public void Arrange()
	{
		// Measure runs before the shift because the width it uses is max minus min, which the
		// shift leaves unchanged.
		SizeF size = this.Measure();
		this.MoveToOrigin();
		foreach (LayoutItem3 item in this.items)
		{
			if (!item.cevb())
			{
				float offset = this.context.cwne().apha(item.ceva(), size, this.context.cwnf(), this.context.cwng());
				item.ceux().epwh(this.context.cwne().apha(item.cevg(), item.cevf(), offset, size));
			}
		}
	}

	public bool FitsWithin(SizeF d)
	{
		float extent = this.max - this.min;
		float available = this.context.cwne().apha(d);
		return extent <= available;
	}

	public bool IsEmpty()
	{
		return this.isEmpty;
	}

	private readonly LayoutContext5 context;

	private readonly Canvas2 canvas;

	private float position;

	/// <summary>
	/// The infinite starting bounds let the first counted item set both min and max.
	/// </summary>
	private float min = float.PositiveInfinity;

	private float max = float.NegativeInfinity;

	private bool isEmpty = true;

	private readonly List<LayoutItem3> items = new List<LayoutItem3>();
}
