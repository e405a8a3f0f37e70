/*
 * Holds a chart plot area's bounds and margin as floats plus a list of step points, and reports
 * the bounds either rounded or scaled to 4000 units of the chart area's width or height. Example:
 * minX 150 with an area width of 600 gives 150 * 4000 / 600 = 1000.
 */
using System.Collections;
using System.Drawing;

internal sealed class Plot : ResultBlock
{
    [Tracked]
    private readonly ChartItem item;

    private float minX;

    private float minY;

    private float maxX;

    private float margin;

    private float maxY;

    private ArrayList stepPoints = new ArrayList();

	[InternalUseAttribute2]
	internal Plot(ChartItem chartItem)
	: base(chartItem)
	{
		item = chartItem;
		// A filled item without a defined fill colour gets a light grey end colour; an unfilled
		// one has its fill kind set to None.
		if (chartItem.IsFilled())
		{
			if (!CheckHelper.IsDefined(chartItem.GetFillColor()))
			{
				SetEndColor(Color.FromArgb(192, 192, 192));
			}
		}
		else
		{
			SetFillKind(AccessKind.None);
		}
	}

	public int MinXPixels()
	{
		// Adding 0.5 before the int cast rounds halves up for non-negative values, since the cast
		// truncates toward zero.
		return (int)(minX * 4000f / item.GetChartArea().GetWidth() + 0.5);
	}

	public int MinYPixels()
	{
		return (int)(minY * 4000f / item.GetChartArea().GetHeight() + 0.5);
	}

	public int MaxXPixels()
	{
		return (int)(maxX * 4000f / item.GetChartArea().GetWidth() + 0.5);
	}

	public int MarginPixels()
	{
		return (int)(margin * 4000f / item.GetChartArea().GetWidth() + 0.5);
	}

	public int MaxYPixels()
	{
		return (int)(maxY * 4000f / item.GetChartArea().GetHeight() + 0.5);
	}

	public int MinXRounded()
	{
		// Example: 2.5 rounds to 3, but -1.7 becomes -1.2 and truncates to -1.
		return (int)(minX + 0.5);
	}

	public int MinYRounded()
	{
		return (int)(minY + 0.5);
	}

	public int MaxXRounded()
	{
		return (int)(maxX + 0.5);
	}

	public int MarginRounded()
	{
		return (int)(margin + 0.5);
	}

	public int MaxYRounded()
	{
		return (int)(maxY + 0.5);
	}

	internal void SetBounds(float left, float top, float right, float bottom, float marginValue)
	{
		minX = left;
		minY = top;
		maxX = right;
		maxY = bottom;
		margin = marginValue;
	}

	public int PointCount()
	{
		return stepPoints.Count;
	}

	public float GetPointX(int index)
	{
		// Only the upper bound is checked here; a negative index reaches ArrayList, which throws
		// its own exception.
		if (index >= PointCount())
		{
			throw new FormulaException(ErrorKind.Chart, StringPool.Lookup(-187700508));
		}
		return ((PointF)stepPoints[index]).X;
	}

	public float GetPointY(int index)
	{
		if (index >= PointCount())
		{
			throw new FormulaException(ErrorKind.Chart, StringPool.Lookup(-187700508));
		}
		return ((PointF)stepPoints[index]).Y;
	}

    internal void SetStepPoints(ArrayList points)
    {
        // Appends to existing points rather than replacing them; every element must be a PointF or
        // the cast throws.
        for (int i = 0; i < points.Count; i++)
        {
            PointF point = (PointF)points[i];
            stepPoints.Add(new PointF(point.X, point.Y));
        }
    }
}
