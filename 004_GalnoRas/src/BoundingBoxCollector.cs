/*
 * Gathers distinct rectangles, converting RectangleF input in Add4, and reports their summed
 * height and greatest width.
 */
using System.Collections.Generic;
using GalnoRas.Comparison.Result;

internal sealed class BoundingBoxCollector
{
	private bool hasMultiple;

	private readonly List<Rectangle> rectangles;

	public BoundingBoxCollector()
	{
		SetHasMultiple(false);
		rectangles = new List<Rectangle>();
	}

	public bool GetHasMultiple()
	{
		return hasMultiple;
	}

	public void SetHasMultiple(bool value)
	{
		hasMultiple = value;
	}

	private List<Rectangle> GetItems()
	{
		return rectangles;
	}

	public void Add4(System.Drawing.RectangleF bounds)
	{
		Rectangle item = new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		Add5(item);
	}

	/// <summary>
	/// Rectangles already present by Rectangle equality are skipped; hasMultiple becomes true once
	/// a second distinct rectangle arrives and is never cleared here.
	/// </summary>
	public void Add5(Rectangle rectangle)
	{
		if (!GetItems().Contains(rectangle))
		{
			GetItems().Add(rectangle);
			if (GetItems().Count > 1)
			{
				SetHasMultiple(true);
			}
		}
	}

	/// <summary>
	/// With zero or one rectangle the result is 0; for two rectangles with heights 10 and 15 it is
	/// 25.
	/// </summary>
	public float GetTotalHeight()
	{
		float num = 0f;
		if (GetHasMultiple())
		{
			foreach (Rectangle item in GetItems())
			{
				num += item.Height;
			}
		}
		return num;
	}

	/// <summary>
	/// Needs at least one rectangle, since index 0 is read before the loop.
	/// </summary>
	public float GetMaxWidth()
	{
		Rectangle rectangle = GetItems()[0];
		float num = rectangle.Width;
		foreach (Rectangle item in GetItems())
		{
			if (num < item.Width)
			{
				num = item.Width;
			}
		}
		return num;
	}

	public List<Rectangle> GetRectangles()
	{
		return GetItems();
	}
}
