/*
 * Holds a chart element's fill format, brush style, distance and marker shape, plus an owner
 * reference. The distance is worked out from the context's resolution at construction. IsSameAs
 * compares two styles field by field when their IsDefaultAlignment results match, and Dispose
 * releases the fill format once.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class ChartStyle : IStreamSession, System.IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ColorFillFormat fillFormat;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BrushStyle2 brushStyle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int distance;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MarkerShape shape;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	private object owner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool disposed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Drawing.Color firstColor = System.Drawing.Color.Empty;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Drawing.Color secondColor = System.Drawing.Color.Empty;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FillStyle4 fillStyle = FillStyle4.FitAllTextToDataBar;

	internal ChartStyle(ChartContext context, object owner)
	{
		this.owner = owner;
		float num;
		if (context.rnj() == null)
		{
			num = 96f;
		}
		else
		{
			num = context.rnj().lqa();
		}
		// Converts 5 points to pixels and rounds: at the fallback 96, 5·96/72 = 6.67, plus 0.5
		// truncates to 7.
		distance = (int)(5f * num / 72f + 0.5f);
		fillFormat = new ColorFillFormat(context);
		brushStyle = new BrushStyle2(context);
	}

	internal ColorFillFormat GetFont()
	{
		return fillFormat;
	}

	[SpecialName]
	public CellFormat5 GetMode()
	{
		// Returns the same fillFormat object as GetFont, typed as CellFormat5.
		return fillFormat;
	}

	internal BrushStyle2 GetBorder()
	{
		return brushStyle;
	}

	[SpecialName]
	public CellBorder GetReader()
	{
		return brushStyle;
	}

	[SpecialName]
	public int GetPosition()
	{
		return distance;
	}

	[SpecialName]
	public void SetMode(int value)
	{
		distance = value;
	}

	[SpecialName]
	public MarkerShape GetWriter()
	{
		// When fillStyle equals the default value of FillStyle4, cbkr is returned instead of the
		// stored shape.
		if (fillStyle == default(FillStyle4))
		{
			return MarkerShape.cbkr;
		}
		return shape;
	}

	[SpecialName]
	public void SetWriter(MarkerShape value)
	{
		shape = value;
	}

	/// <summary>
	/// True whenever the effective shape from GetWriter is anything other than cbkr.
	/// </summary>
	public bool IsDefaultAlignment()
	{
		if (GetWriter() != MarkerShape.cbkr)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Two styles that both report false are equal whatever their other fields hold. Otherwise
	/// shape, fill format, brush and distance must all match. other must not be null.
	/// </summary>
	public bool IsSameAs(ChartStyle other)
	{
		if (IsDefaultAlignment() != other.IsDefaultAlignment())
		{
			return false;
		}
		if (IsDefaultAlignment())
		{
			if (GetWriter() != other.GetWriter())
			{
				return false;
			}
			if (!fillFormat.IsSameAs(other.GetFont()))
			{
				return false;
			}
			if (!brushStyle.brtf(other.GetBorder()))
			{
				return false;
			}
			if (GetWriter() != other.GetWriter())
			{
				return false;
			}
			if (GetPosition() != other.GetPosition())
			{
				return false;
			}
		}
		return true;
	}

	public void Dispose()
	{
		Dispose3(disposing: true);
		System.GC.SuppressFinalize(this);
	}

	/// <summary>
	/// The disposed flag turns repeat calls into no-ops. Only fillFormat is disposed here.
	/// </summary>
	protected void Dispose3(bool disposing)
	{
		if (!disposed)
		{
			if (disposing && fillFormat != null)
			{
				fillFormat.Dispose();
			}
			disposed = true;
		}
	}
}
