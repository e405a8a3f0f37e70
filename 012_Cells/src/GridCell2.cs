/*
 * Base for a positioned chart element with left, top, width and height, each paired with an auto
 * flag that its setter clears. For Title and Legend kinds the getters clamp positions and sizes
 * into a 4000-unit space, using margins scaled by GetScaleFactor over the unit width or height.
 * The pixel getters convert those clamped values with the same ratio. Document, format, border,
 * scale factor and Measure are overridable hooks whose base versions return null, zero or do
 * nothing.
 */
using System;
using System.Diagnostics;
using System.Drawing;

internal class GridCell2 : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int Width;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int Height;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int Left;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int Top;

	/// <summary>
	/// Each auto flag starts true; GetWidth and GetHeight clamp Title and Legend sizes only once
	/// the matching flag is false.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool LeftAuto = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool TopAuto = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool WidthAuto = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool HeightAuto = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int ScaleBase;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int UnitWidth;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int UnitHeight;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected CellKind4 Kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Font CellFont;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double Zoom;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected FontSpec Alignment;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected CellStyleData StyleData;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool IsVisible = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Color BackColor;

	/// <summary>
	/// IsEmpty reads this right after calling Measure.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Rectangle Bounds = Rectangle.Empty;

	/// <summary>
	/// GetFontHeight casts this result and calls through it, so a subclass must return a
	/// ChangeObserver before that method is used; ApplyStyles likewise calls through GetFormat and
	/// GetBorder.
	/// </summary>
	public virtual DocumentHost GetDocument()
	{
		return null;
	}

	public virtual CellFormat5 GetFormat()
	{
		return null;
	}

	public virtual CellBorder GetBorder()
	{
		return null;
	}

	public virtual Font GetFont()
	{
		return CellFont;
	}

	public virtual void SetFont(Font A_0)
	{
		CellFont = A_0;
	}

	public virtual double GetZoom()
	{
		return Zoom;
	}

	public virtual void SetZoom(double A_0)
	{
		Zoom = A_0;
	}

	public FontSpec GetAlignment()
	{
		return Alignment;
	}

	public void SetAlignment(FontSpec A_0)
	{
		Alignment = A_0;
	}

	public virtual Color GetBackColor()
	{
		return BackColor;
	}

	public virtual void SetBackColor(Color A_0)
	{
		BackColor = A_0;
	}

	/// <summary>
	/// For Title and Legend, a width of exactly 4000 pins left to 0, a larger width gives a margin
	/// of 13 * scale / unit width, and a negative left becomes 0; other kinds return Left as
	/// stored.
	/// </summary>
	public virtual int GetLeftExtent()
	{
		if (Kind == CellKind4.Title || Kind == CellKind4.Legend)
		{
			if (Width == 4000)
			{
				return 0;
			}
			if (Width > 4000)
			{
				return 13 * GetScaleFactor() / GetUnitWidth();
			}
			if (Left >= 0)
			{
				return Left;
			}
			return 0;
		}
		return Left;
	}

	public virtual void SetLeftExtent(int A_0)
	{
		Left = A_0;
		LeftAuto = false;
	}

	public virtual int GetTopExtent()
	{
		if (Kind == CellKind4.Title || Kind == CellKind4.Legend)
		{
			if (Height == 4000)
			{
				return 0;
			}
			if (Height > 4000)
			{
				return 13 * GetScaleFactor() / GetUnitHeight();
			}
			if (Top >= 0)
			{
				return Top;
			}
			return 0;
		}
		return Top;
	}

	public virtual void SetTopExtent(int A_0)
	{
		Top = A_0;
		TopAuto = false;
	}

	/// <summary>
	/// Example for a Title with a width set by hand: width 3000 and left 1500 overrun 4000, so 2500
	/// is returned; width 4000 is returned as is.
	/// </summary>
	public virtual int GetWidth()
	{
		if (Kind == CellKind4.Title || Kind == CellKind4.Legend)
		{
			if (!GetWidthAuto())
			{
				if (Width == 4000)
				{
					return Width;
				}
				if (Width > 4000 || Left > 4000)
				{
					// Oversized width or left leaves room for a 13-unit margin on each side, hence
					// 26.
					return 4000 - 26 * GetScaleFactor() / GetUnitWidth();
				}
				if (Width + GetLeftExtent() > 4000)
				{
					return 4000 - GetLeftExtent();
				}
			}
			return Width;
		}
		return Width;
	}

	public virtual void SetWidth(int A_0)
	{
		Width = A_0;
		WidthAuto = false;
	}

	public virtual int GetHeight()
	{
		if (Kind == CellKind4.Title || Kind == CellKind4.Legend)
		{
			// Clamping applies only once a height has been set by hand.
			if (!GetHeightAuto())
			{
				if (Height == 4000)
				{
					return Height;
				}
				if (Height > 4000 || Top > 4000)
				{
					return 4000 - 26 * GetScaleFactor() / GetUnitHeight();
				}
				if (Height + GetTopExtent() > 4000)
				{
					return 4000 - GetTopExtent();
				}
			}
			return Height;
		}
		return Height;
	}

	public virtual void SetHeight(int A_0)
	{
		Height = A_0;
		// This clears the height auto flag, which is the flag GetHeight tests.
		HeightAuto = false;
	}

	/// <summary>
	/// The base returns 0, which turns the title and legend margins into 0.
	/// </summary>
	protected virtual int GetScaleFactor()
	{
		return 0;
	}

	[ToggleAttribute(true)]
	protected virtual int GetUnitWidth()
	{
		return UnitWidth;
	}

	internal void SetUnitWidth(int A_0)
	{
		UnitWidth = A_0;
	}

	internal void SetUnitHeight(int A_0)
	{
		UnitHeight = A_0;
	}

	internal void SetScaleBase(int A_0)
	{
		ScaleBase = A_0;
	}

	[ToggleAttribute(true)]
	protected virtual int GetUnitHeight()
	{
		return UnitHeight;
	}

	/// <summary>
	/// Builds from the raw fields, so the Title and Legend clamping in the getters does not apply.
	/// </summary>
	public virtual Rectangle GetRectangle()
	{
		return new Rectangle(Left, Top, Width, Height);
	}

	/// <summary>
	/// Setting the whole rectangle marks all four values as set by hand.
	/// </summary>
	public virtual void SetRectangle(Rectangle A_0)
	{
		Left = A_0.X;
		Top = A_0.Y;
		Width = A_0.Width;
		Height = A_0.Height;
		LeftAuto = false;
		TopAuto = false;
		HeightAuto = false;
		WidthAuto = false;
	}

	public bool GetLeftAuto()
	{
		return LeftAuto;
	}

	public void SetLeftAuto(bool A_0)
	{
		LeftAuto = A_0;
	}

	public bool GetTopAuto()
	{
		return TopAuto;
	}

	public void SetTopAuto(bool A_0)
	{
		TopAuto = A_0;
	}

	public bool GetWidthAuto()
	{
		return WidthAuto;
	}

	public void SetWidthAuto(bool A_0)
	{
		WidthAuto = A_0;
	}

	public bool GetVisible()
	{
		return IsVisible;
	}

	public void SetVisible(bool A_0)
	{
		IsVisible = A_0;
	}

	public bool GetHeightAuto()
	{
		return HeightAuto;
	}

	public void SetHeightAuto(bool A_0)
	{
		HeightAuto = A_0;
	}

	public IFlagSet GetStyle()
	{
		return StyleData;
	}

	/// <summary>
	/// A cell counts as empty when the measured bounds have zero or negative width or height.
	/// </summary>
	internal bool IsEmpty()
	{
		Measure();
		if (Bounds.Width <= 0)
		{
			return true;
		}
		if (Bounds.Height > 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Converts with value * unit / scale, then rounds: width 2000, unit width 300 and scale 4000
	/// give 150 pixels.
	/// </summary>
	internal int GetWidthInPixels()
	{
		return ExportHelper.RoundToInt((double)((float)GetWidth() * (float)GetUnitWidth() / (float)GetScaleFactor()));
	}

	internal int GetHeightInPixels()
	{
		return ExportHelper.RoundToInt((double)((float)GetHeight() * (float)GetUnitHeight() / (float)GetScaleFactor()));
	}

	internal int GetLeftInPixels()
	{
		return ExportHelper.RoundToInt((double)((float)GetLeftExtent() * (float)GetUnitWidth() / (float)GetScaleFactor()));
	}

	internal int GetTopInPixels()
	{
		return ExportHelper.RoundToInt((double)((float)GetTopExtent() * (float)GetUnitHeight() / (float)GetScaleFactor()));
	}

	internal Size GetSizeInPixels()
	{
		int num = GetWidthInPixels();
		int num2 = GetHeightInPixels();
		return new Size(num, num2);
	}

	[ToggleAttribute(true)]
	internal virtual void Measure()
	{
	}

	internal float GetFontHeight()
	{
		// The measured height is rounded up to a whole number.
		FontMetrics2 metrics = ((ChangeObserver)GetDocument()).Handler().lpo();
		return ExportHelper.CeilingToInt((double)metrics.GetHeight(GetRenderFont()));
	}

	internal virtual Font GetRenderFont()
	{
		return CellFont;
	}

	internal void ApplyStyles()
	{
		GetFormat().bcgm();
		GetBorder().aede();
		// BackColor is replaced by the result of ChartGeometry.ToGrayscale after the format and
		// border calls.
		BackColor = ChartGeometry.ToGrayscale(BackColor);
	}

	/// <summary>
	/// Releases nothing itself; it only suppresses finalization.
	/// </summary>
	public virtual void Dispose()
	{
		GC.SuppressFinalize(this);
	}
}
