/*
 * Holds a width and a height and compares them with those of another IMeasurable2, using a
 * tolerance of 6.0 units. Many comparisons also change both objects: when two widths fall within
 * the tolerance, both take the smaller width, and when two heights do, both take the larger
 * height. The snapping happens before some results are decided and also when false is returned, so
 * the order in which comparisons are called changes later results. The MoveTo and LineTo
 * constructors store X as the width and Y as the height.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DraneZo.Operators;

internal sealed class PathPoint : IMeasurable2
{
	private double width;
	private double height;
	internal PathPoint(double width, double height)
	{
		SetWidth(width);
		SetHeight(height);
	}
	internal PathPoint(MoveTo moveTo)
	{
		SetWidth(moveTo.X);
		SetHeight(moveTo.Y);
	}
	internal PathPoint(LineTo lineTo)
	{
		SetWidth(lineTo.X);
		SetHeight(lineTo.Y);
	}
	[SpecialName]
	public double Width()
	{
		double result = width;
		return result;
	}

	[SpecialName]
	public void SetWidth(double value)
	{
		width = value;
	}
	[SpecialName]
	public double Height()
	{
		double result = height;
		return result;
	}

	[SpecialName]
	public void SetHeight(double value)
	{
		height = value;
	}
	/// <summary>
	/// IsShorterThan runs first and may snap both objects. IsNarrowerThan runs only if it returns
	/// false. For example, with this at (10,20) and other at (14,40), IsShorterThan sets other's
	/// width to 10 and returns false, because the heights differ by 20. IsNarrowerThan then sees a
	/// difference of 0 and returns true.
	/// </summary>
	public bool IsWiderThan(IMeasurable2 other)
	{
		if (IsShorterThan(other) || IsNarrowerThan(other))
		{
			return true;
		}
		if (Width() <= other.Width() && Height() <= other.Height())
		{
			return true;
		}
		return false;
	}
	public bool IsTallerThan(IMeasurable2 other)
	{
		if (IsShorterThan(other) || IsNarrowerThan(other))
		{
			return true;
		}
		if (Width() >= other.Width() && Height() <= other.Height())
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// This applies only when the heights are within 6. If the widths are also within 6, both
	/// dimensions snap and the result is true. Otherwise the result is true when this width is not
	/// greater than the other's. Heights more than 6 apart always give false.
	/// </summary>
	public bool IsSmallerThan(IMeasurable2 other)
	{
		if (Math.Abs(Height() - other.Height()) < 6.0)
		{
			if (Math.Abs(Width() - other.Width()) < 6.0)
			{
				if (Width() < other.Width())
				{
					other.SetWidth(Width());
				}
				else
				{
					SetWidth(other.Width());
				}
				if (Height() > other.Height())
				{
					other.SetHeight(Height());
				}
				else
				{
					SetHeight(other.Height());
				}
				return true;
			}
			if (Width() <= other.Width())
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// This mirrors IsSmallerThan with the roles of width and height swapped. The widths must be
	/// within 6, and then the height decides when the heights are not close.
	/// </summary>
	public bool IsLargerThan(IMeasurable2 other)
	{
		if (Math.Abs(Width() - other.Width()) < 6.0)
		{
			if (Math.Abs(Height() - other.Height()) < 6.0)
			{
				if (Width() < other.Width())
				{
					other.SetWidth(Width());
				}
				else
				{
					SetWidth(other.Width());
				}
				if (Height() > other.Height())
				{
					other.SetHeight(Height());
				}
				else
				{
					SetHeight(other.Height());
				}
				return true;
			}
			if (Height() <= other.Height())
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// The result is true only when both dimensions are within 6. Both objects are then snapped to
	/// the same height and width.
	/// </summary>
	public bool IsEqualSize(IMeasurable2 other)
	{
		if (Math.Abs(Width() - other.Width()) < 6.0 && Math.Abs(Height() - other.Height()) < 6.0)
		{
			if (Height() > other.Height())
			{
				other.SetHeight(Height());
			}
			else
			{
				SetHeight(other.Height());
			}
			if (Width() < other.Width())
			{
				other.SetWidth(Width());
			}
			else
			{
				SetWidth(other.Width());
			}
			return true;
		}
		return false;
	}
	public bool IsNarrowerThan(IMeasurable2 other)
	{
		if (Math.Abs(Width() - other.Width()) < 6.0)
		{
			if (Width() < other.Width())
			{
				other.SetWidth(Width());
			}
			else
			{
				SetWidth(other.Width());
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// The width snap happens whether or not the heights match, so a call that returns false can
	/// still change the widths of both objects.
	/// </summary>
	public bool IsShorterThan(IMeasurable2 other)
	{
		if (Math.Abs(Width() - other.Width()) < 6.0)
		{
			if (Width() < other.Width())
			{
				other.SetWidth(Width());
			}
			else
			{
				SetWidth(other.Width());
			}
		}
		if (Math.Abs(Height() - other.Height()) < 6.0)
		{
			if (Height() > other.Height())
			{
				other.SetHeight(Height());
			}
			else
			{
				SetHeight(other.Height());
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// The result is true only when this height exceeds the other's by more than 6. For example, 30
	/// against 20 gives true because 30 &gt; 26. In that case the heights are left unchanged,
	/// although the widths may already have been snapped.
	/// </summary>
	public bool FitsWithin(IMeasurable2 other)
	{
		if (Math.Abs(Width() - other.Width()) < 6.0)
		{
			if (Width() < other.Width())
			{
				other.SetWidth(Width());
			}
			else
			{
				SetWidth(other.Width());
			}
		}
		if (Height() > other.Height() + 6.0)
		{
			return true;
		}
		if (Math.Abs(Height() - other.Height()) < 6.0)
		{
			if (Height() > other.Height())
			{
				other.SetHeight(Height());
			}
			else
			{
				SetHeight(other.Height());
			}
		}
		return false;
	}
	/// <summary>
	/// The result is true on the first point set whose Contains accepts this object and the other,
	/// and the loop stops there. An empty list gives false.
	/// </summary>
	public bool WidthMatches(IMeasurable2 other, List<IPointSet> pointSets)
	{
		bool result = default(bool);
		
		foreach (IPointSet item in pointSets)
		{
			
			if (item.Contains(this, other))
			{
				result = (true);
				break;
			}
		}
		return result;
	}
}
