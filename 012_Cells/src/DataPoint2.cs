/*
 * Holds the rendering state of one chart item: a fill format, a brush placement, a chart style and
 * a label box, all built from one chart context, plus plain size, scale, rotation and bounds
 * values. The owning collection is attached later through SetShape. RefreshPlacement checks for
 * it, while Refresh and FindIndex use it directly, so they need it set first. The override
 * accessors hand the same component objects to the base class as interface types.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.CompilerServices;

internal sealed class DataPoint2 : RenderStateBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private ItemCollection7 shape;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private ChartContext sheet;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ColorFillFormat formatter;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BrushStyle2 placement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ChartStyle groupShape;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private LabelBox textFrame;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double width;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double height;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal float zoomFactor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float scaleX;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float scaleY;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float rotation;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool isLocked;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool disposed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RectangleF bounds = RectangleF.Empty;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList children = new ArrayList();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList links = new ArrayList();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList notes = new ArrayList();

	/// <summary>
	/// Every component shares this context; the chart style and label box also get this item as
	/// their owner.
	/// </summary>
	internal DataPoint2(ChartContext context)
	{
		sheet = context;
		formatter = new ColorFillFormat(context);
		placement = new BrushStyle2(context);
		groupShape = new ChartStyle(context, this);
		textFrame = new LabelBox(context, this, (CellKind4)12);
	}

	/// <summary>
	/// Opacity is inherited and is set only after the main constructor has built the components.
	/// </summary>
	internal DataPoint2(ChartContext context, double opacity)
		: this(context)
	{
		Opacity = opacity;
	}

	internal DataPoint2(ChartContext context, double opacity, double scale)
		: this(context)
	{
		Opacity = opacity;
		Scale = scale;
	}

	internal void RefreshPlacement()
	{
		// Does nothing until a collection with a book model has been attached.
		if (shape == null || shape.GetBookModel() == null)
		{
			return;
		}
		// For a surface chart, any fill style other than None is switched to Automatic; None stays
		// as it is.
		if (shape.GetBookModel().GetChartType() == ChartType2.Surface && placement.GetFillStyle() != FillStyle4.None)
		{
			placement.SetFillStyle(FillStyle4.Automatic);
		}
	}

	internal ItemCollection7 GetShape()
	{
		return shape;
	}

	internal void SetShape(ItemCollection7 value)
	{
		shape = value;
	}

	[method: SpecialName]
	public override IItemCollection GetRenderContext()
	{
		return shape;
	}

	internal ChartContext GetSheet()
	{
		return sheet;
	}

	internal ColorFillFormat GetFormatter()
	{
		return formatter;
	}

	[method: SpecialName]
	public override CellFormat5 CreateTextLayout()
	{
		return formatter;
	}

	internal BrushStyle2 GetPlacement()
	{
		return placement;
	}

	[method: SpecialName]
	public override CellBorder CreateCellFormat()
	{
		return placement;
	}

	internal ChartStyle GetGroupShape()
	{
		return groupShape;
	}

	[method: SpecialName]
	public override IStreamSession CreateStyleSheet()
	{
		return groupShape;
	}

	internal override void Refresh()
	{
		// The book model's style replaces the one built in the constructor only when it is a
		// ChartStyle; otherwise the current one is kept.
		if (shape.GetBookModel().GetChartStyle() != null && (object)shape.GetBookModel().GetChartStyle() is ChartStyle)
		{
			groupShape = (ChartStyle)(object)shape.GetBookModel().GetChartStyle();
		}
	}

	internal LabelBox GetTextFrame()
	{
		return textFrame;
	}

	[method: SpecialName]
	public override IEditorSettings CreateShapeRenderer()
	{
		return textFrame;
	}

	internal double GetWidth2()
	{
		return width;
	}

	internal void SetWidth(double value)
	{
		width = value;
	}

	internal double GetHeight()
	{
		return height;
	}

	internal void SetHeight(double value)
	{
		height = value;
	}

	/// <summary>
	/// Gives this item's position in the attached collection's list, so SetShape must have been
	/// called first.
	/// </summary>
	internal int FindIndex()
	{
		return GetShape().GetList().IndexOf(this);
	}

	internal bool HasDefaultName()
	{
		// Returns false when the item is disabled or has no default value; otherwise the value's
		// text is compared with a pooled string.
		if (!GetIsEnabled() || GetDefaultValue() == null)
		{
			return false;
		}
		return GetDefaultValue().ToString() == StringPool.Lookup(-187720498);
	}

	internal RectangleF GetBounds()
	{
		return bounds;
	}

	internal void SetBounds(RectangleF value)
	{
		bounds = value;
	}

	internal float GetScaleX()
	{
		return scaleX;
	}

	internal void SetScaleX(float value)
	{
		scaleX = value;
	}

	internal float GetScaleY()
	{
		return scaleY;
	}

	internal void SetScaleY(float value)
	{
		scaleY = value;
	}

	internal float GetRotation()
	{
		return rotation;
	}

	internal void SetRotation(float value)
	{
		rotation = value;
	}

	/// <summary>
	/// Resets the fill format, placement and label box; the chart style is left untouched.
	/// </summary>
	internal void ResetComponents()
	{
		GetFormatter().Reset();
		GetPlacement().Reset();
		GetTextFrame().Reset();
	}

	/// <summary>
	/// Releases this item's own components first, then lets the base class clean up.
	/// </summary>
	public override void Dispose()
	{
		DisposeManaged(disposing: true);
		base.Dispose();
	}

	protected void DisposeManaged(bool disposing)
	{
		// The disposed flag makes repeated calls do nothing. Only the label box, fill format and
		// chart style are disposed here.
		if (!disposed)
		{
			if (disposing)
			{
				if (textFrame != null)
				{
					textFrame.Dispose();
				}
				if (formatter != null)
				{
					formatter.Dispose();
				}
				if (groupShape != null)
				{
					groupShape.Dispose();
				}
			}
			disposed = true;
		}
	}
}
