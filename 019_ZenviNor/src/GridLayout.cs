/*
 * Keeps a grid layout derived from an IColorAdjustment source held in Document: a column range,
 * top rows and body rows, plus a body origin, body rectangle, home cursor position and bottom edge
 * computed from them. Construction runs InitializeDefaults and then Apply, which seeds OriginX and
 * OriginY from the source's hue and brightness, sets RowHeight to 12 and LineSpacing to 8, and
 * runs Reset, ComputeLayout and Refresh in that order. Most setters store a changed value and call
 * Commit, which recalculates RowCount and re-arranges columns and rows through LayoutMath, which
 * receives this instance. CurrentPosition and SavedPosition form a one-step undo used by
 * SetPosition and Rollback.
 */
using System;

internal sealed class GridLayout : IRenderOptions
{
	public static readonly Brush6 DefaultStyle;

	internal Brush6 Style;

	internal IColorAdjustment Document;

	internal float OriginX;

	internal float OriginY;

	internal AffineMatrix8 LayoutOptions;

	internal int SelectedIndex;

	internal float RowHeight;

	internal float LineSpacing;

	internal int FirstColumn;

	internal int LastColumn;

	internal int TopRows;

	internal float BottomEdge;

	internal int RowCount;

	internal Offset2D BodyOrigin;

	internal FloatRect BodyRect;

	internal Offset2D HomePosition;

	internal Offset2D CurrentPosition;

	internal Offset2D SavedPosition;

	internal int ZoomPercent = 300;

	[System.Runtime.CompilerServices.SpecialName]
	public float GetWidth()
	{
		return ZoomPercent;
	}

	/// <summary>
	/// Unlike the other setters, this always commits, even when the value is unchanged. The int
	/// field truncates while WithFactor gets the raw value: 150.7 stores 150 but passes 150.7 to
	/// Document.WithFactor, whose result replaces Document.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void SetWidth(float width)
	{
		ZoomPercent = (int)width;
		Document = Document.WithFactor(width);
		Commit();
	}

	public void SetTransform(Brush6 transform)
	{
	}

	public Brush6 GetTransform()
	{
		return Style;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public float GetHeight()
	{
		return OriginX;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetHeight(float height)
	{
		if (OriginX != height)
		{
			OriginX = height;
			Commit();
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public float GetOpacity()
	{
		return OriginY;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetOpacity(float opacity)
	{
		if (OriginY != opacity)
		{
			OriginY = opacity;
			Commit();
		}
	}

	/// <summary>
	/// Created lazily, so callers, including CloneLayout, never receive null here.
	/// </summary>
	public AffineMatrix8 GetLayoutOptions()
	{
		return LayoutOptions ?? (LayoutOptions = new AffineMatrix8());
	}

	public void SetLayoutOptions(AffineMatrix8 options)
	{
		LayoutOptions = options;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetSelectedIndex()
	{
		return SelectedIndex;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Offset2D GetBrush()
	{
		return BodyOrigin;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetBrush(Offset2D brush)
	{
		BodyOrigin = brush;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public FloatRect GetLayer()
	{
		return BodyRect;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetLayer(FloatRect layer)
	{
		BodyRect = layer;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public float GetScaleX()
	{
		return RowHeight;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetScaleX(float scaleX)
	{
		if (RowHeight != scaleX)
		{
			RowHeight = scaleX;
			Commit();
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public float GetScaleY()
	{
		return LineSpacing;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetScaleY(float scaleY)
	{
		if (LineSpacing != scaleY)
		{
			LineSpacing = scaleY;
			Commit();
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetRotation()
	{
		return FirstColumn;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetRotation(int rotation)
	{
		if (FirstColumn != rotation)
		{
			FirstColumn = rotation;
			Commit();
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetAlignment()
	{
		return LastColumn;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetAlignment(int alignment)
	{
		if (LastColumn != alignment)
		{
			LastColumn = alignment;
			Commit();
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetPriority()
	{
		return TopRows;
	}

	/// <summary>
	/// Accepts only values from 0 up to the rounded ProportionOfProduct of the source's blue value
	/// and LineSpacing; equal or out-of-range values are ignored silently. RowCount is recomputed
	/// and rows are rearranged, but columns are not.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void SetPriority(int priority)
	{
		if (TopRows != priority && priority >= 0 && priority <= (int)Math.Round(LayoutMath.ProportionOfProduct(Document.GetBlue(), LineSpacing)))
		{
			TopRows = priority;
			RecalculateRowCount();
			ArrangeRows();
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetStyle()
	{
		return RowCount;
	}

	/// <summary>
	/// The upper bound is that same maximum minus TopRows, so an accepted value keeps TopRows plus
	/// RowCount within the maximum; only rows are rearranged.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void SetStyle(int style)
	{
		if (RowCount != style && style >= 0 && style <= ((int)Math.Round(LayoutMath.ProportionOfProduct(Document.GetBlue(), LineSpacing)) - TopRows))
		{
			RowCount = style;
			ArrangeRows();
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public float GetMiterLimit()
	{
		return BottomEdge;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetMiterLimit(float miterLimit)
	{
		BottomEdge = miterLimit;
	}

	/// <summary>
	/// The cap is converted through FortyEightOver into LineSpacing, and Commit runs only when the
	/// result differs.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void SetCap(int cap)
	{
		float num = LayoutMath.FortyEightOver(cap);
		if (LineSpacing != num)
		{
			LineSpacing = num;
			Commit();
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Offset2D GetPen()
	{
		return HomePosition;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetPen(Offset2D pen)
	{
		HomePosition = pen;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Offset2D GetPosition()
	{
		return CurrentPosition;
	}

	/// <summary>
	/// A copy of the previous CurrentPosition is kept in SavedPosition so Rollback can go back
	/// exactly one step; a second call overwrites it.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void SetPosition(Offset2D position)
	{
		SavedPosition = new Offset2D(CurrentPosition.GetX(), CurrentPosition.GetY());
		CurrentPosition = position;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Offset2D GetStroke()
	{
		return SavedPosition;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetStroke(Offset2D stroke)
	{
		SavedPosition = stroke;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IColorAdjustment GetEffect()
	{
		return Document;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetEffect(IColorAdjustment effect)
	{
		Document = effect;
	}

	/// <summary>
	/// Rebuilds everything from the given source, so earlier RowHeight and LineSpacing settings are
	/// lost. Reset must run before ComputeLayout, which reads FirstColumn and LastColumn, and
	/// Refresh must run after it, because it copies HomePosition.
	/// </summary>
	public void Apply(IColorAdjustment adjustment)
	{
		Document = adjustment;
		SelectedIndex = 0;
		OriginX = adjustment.GetHue();
		OriginY = adjustment.GetBrightness();
		RowHeight = 12f;
		LineSpacing = 8f;
		Reset();
		ComputeLayout();
		Refresh();
	}

	public void Reset()
	{
		FirstColumn = 0;
		LastColumn = (int)Math.Round(LayoutMath.RatioOfProduct(Document.GetGreen(), RowHeight));
	}

	public void ComputeLayout()
	{
		// For example, if ProportionOfProduct gives 3 for 36 and 60 for blue minus 36, TopRows is
		// 3 and RowCount is 60 - 3 = 57.
		TopRows = (int)Math.Round(LayoutMath.ProportionOfProduct(36f, LineSpacing));
		RowCount = (int)Math.Round(LayoutMath.ProportionOfProduct(Document.GetBlue() - 36f, LineSpacing)) - TopRows;
		BodyOrigin = new Offset2D(OriginX + (float)FirstColumn * LayoutMath.ScaleByPointSix(RowHeight), (float)TopRows * LayoutMath.ScaleByOneAndHalf(LineSpacing));
		BodyRect = new FloatRect(0f, 0f, (float)(LastColumn - FirstColumn) * LayoutMath.ScaleByPointSix(RowHeight), (float)RowCount * LayoutMath.ScaleByOneAndHalf(LineSpacing));
		// Home is three quarters of one row step below the body origin.
		HomePosition = new Offset2D(BodyOrigin.GetX(), BodyOrigin.GetY() + 0.75f * LayoutMath.ScaleByOneAndHalf(LineSpacing));
		// OriginY plus the height of all top and body rows.
		BottomEdge = OriginY + (float)(TopRows + RowCount) * LayoutMath.ScaleByOneAndHalf(LineSpacing);
	}

	public void Refresh()
	{
		// SavedPosition is made equal to the new CurrentPosition, so a Rollback right after a
		// Refresh stays at home.
		CurrentPosition = new Offset2D(HomePosition.GetX(), HomePosition.GetY());
		SavedPosition = new Offset2D(CurrentPosition.GetX(), CurrentPosition.GetY());
	}

	/// <summary>
	/// RowCount is recalculated first so both arrange passes see the new value; columns are
	/// arranged before rows.
	/// </summary>
	public void Commit()
	{
		RecalculateRowCount();
		ArrangeColumns();
		ArrangeRows();
	}

	public void Rollback()
	{
		CurrentPosition = SavedPosition;
	}

	private void ArrangeColumns()
	{
		LayoutMath.PositionLabelTop(this);
		LayoutMath.SetLabelX(this);
		LayoutMath.ArrangeBoxVertical(this);
	}

	private void ArrangeRows()
	{
		LayoutMath.PositionLabelLeft(this);
		LayoutMath.SetLabelY(this);
		LayoutMath.ArrangeBoxHorizontal(this);
	}

	private void RecalculateRowCount()
	{
		RowCount = LayoutMath.ComputeOffsetRounded(this, Document);
		LayoutMath.ShiftByRotation(this, Document);
	}

	/// <summary>
	/// Only index is used here; a change of index triggers a full Commit.
	/// </summary>
	public void SetBounds(int index, float left, float top, float right, float bottom)
	{
		if (SelectedIndex != index)
		{
			SelectedIndex = index;
			Commit();
		}
	}

	/// <summary>
	/// Negative attribute values mean unset and are skipped, while height and opacity use -32768 as
	/// their unset floor and are scaled by DivideByTen. A requested ComputeLayout runs with the
	/// LineSpacing in effect before this call's updates. Direct field changes here do not commit;
	/// they only set the returned flag, which also preserves an incoming true.
	/// </summary>
	public bool ApplyAttributes(AttributeBuilder attributes, bool changed)
	{
		if (attributes.GetLayoutFlag() >= 0)
		{
			ComputeLayout();
		}
		if (attributes.GetCap() >= 0)
		{
			float num = LayoutMath.FortyEightOver(attributes.GetCap());
			// Unlike SetCap, this changes LineSpacing without calling Commit; it sets changed
			// instead.
			if (num != LineSpacing)
			{
				LineSpacing = num;
				changed = true;
			}
		}
		if (attributes.GetStyle() >= 0f)
		{
			SetStyle((int)attributes.GetStyle());
		}
		// Both the style attribute and the row count feed SetStyle; when both are set, the row
		// count is applied last, within the range allowed at that moment.
		if (attributes.GetRowCount() >= 0)
		{
			SetStyle(attributes.GetRowCount());
		}
		// Priority is applied after the row count, so SetStyle checked its bound against the
		// previous TopRows.
		if (attributes.GetPriority() >= 0f)
		{
			SetPriority((int)attributes.GetPriority());
		}
		if (attributes.GetLineSpacing() >= 0f && attributes.GetLineSpacing() != LineSpacing)
		{
			LineSpacing = attributes.GetLineSpacing();
			changed = true;
		}
		if (attributes.GetHeight() > -32768f)
		{
			float num = LayoutMath.DivideByTen(attributes.GetHeight());
			if (num != OriginX)
			{
				OriginX = num;
				changed = true;
			}
		}
		if (attributes.GetOpacity() > -32768f)
		{
			float num2 = LayoutMath.DivideByTen(attributes.GetOpacity());
			if (num2 != OriginY)
			{
				OriginY = num2;
				changed = true;
			}
		}
		return changed;
	}

	/// <summary>
	/// Builds a layout from record, which runs Apply, and then overwrites its geometry with this
	/// instance's values. Document stays the record, and LayoutOptions becomes Clone() of this
	/// instance's options, which are created first if they are null.
	/// </summary>
	internal GridLayout CloneLayout(CadStyleRecord record)
	{
		GridLayout layout = new GridLayout(record)
		{
			Style = Style,
			RowHeight = RowHeight,
			FirstColumn = FirstColumn,
			OriginX = OriginX,
			SavedPosition = SavedPosition,
			SelectedIndex = SelectedIndex,
			LastColumn = LastColumn,
			BodyOrigin = BodyOrigin,
			BodyRect = BodyRect,
			RowCount = RowCount,
			TopRows = TopRows,
			OriginY = OriginY
		};
		layout.SetLayoutOptions(GetLayoutOptions().Clone());
		layout.ZoomPercent = ZoomPercent;
		layout.BottomEdge = BottomEdge;
		layout.LineSpacing = LineSpacing;
		layout.CurrentPosition = CurrentPosition;
		layout.HomePosition = HomePosition;
		return layout;
	}

	public GridLayout(CadStyleRecord record)
	{
		// Defaults are set before Document is assigned and Apply runs.
		InitializeDefaults();
		Document = record;
		Apply(record);
	}

	private void InitializeDefaults()
	{
		Style = DefaultStyle;
		ZoomPercent = 300;
	}
}
