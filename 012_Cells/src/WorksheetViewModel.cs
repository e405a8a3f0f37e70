/*
 * Wraps a chart view with the settings of a text label: name, value type, width, opacity, two
 * alignments, bold, italic, margin and visibility. It draws or measures a text rectangle through
 * TextLayoutHelper. Without an explicit name, the label comes from the string pool according to
 * the value type. Setting a width forces the type to -11, after which the label and the numeric
 * value are derived from the width. Render and MeasureSize act only when the type is non-zero and
 * the label is visible. Dispose releases the view once.
 */
using System;

internal sealed class WorksheetViewModel : IStyleSettings, IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ErrorBarBrush view;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private CellValueType valueType;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int opacity;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private TextAlignment2 font;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private TextAlignment2 background;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool visible;

	/// <summary>
	/// Starts true. In this class it is cleared by SetOpacity and otherwise changed only through
	/// SetNeedsRefresh.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool needsRefresh;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int width;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string name = string.Empty;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool bold;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool italic;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private TextDirection2 margin;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool disposed;

	/// <summary>
	/// The value type starts at 0 and visible at false, so Render and MeasureSize do nothing until
	/// a non-zero type is set through SetStyle or SetWidth and SetVisible(true) is called.
	/// </summary>
	internal WorksheetViewModel(ChartArea area, object source, CellKind4 kind)
	{
		view = new ErrorBarBrush(area, source, (CellKind4)13, (RenderContext2)15);
		opacity = 0;
		view.auww().bcgm((FillStyle4)0);
		font = (TextAlignment2)1;
		background = (TextAlignment2)1;
		needsRefresh = true;
	}

	internal bool GetNeedsRefresh()
	{
		WorksheetViewModel model = this;
		bool result = model.needsRefresh;
		return result;
	}

	internal void SetNeedsRefresh(bool value)
	{
		needsRefresh = value;
	}

	internal ErrorBarBrush GetView()
	{
		WorksheetViewModel model = this;
		ErrorBarBrush result = model.view;
		return result;
	}

	/// <summary>
	/// Returns the same view object as GetView, seen through its GridCell2 type.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public GridCell2 GetStyle()
	{
		WorksheetViewModel model = this;
		ErrorBarBrush result = model.view;
		return result;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public CellValueType GetColor()
	{
		WorksheetViewModel model = this;
		CellValueType result = model.valueType;
		return result;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetStyle(CellValueType value)
	{
		valueType = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetWidth()
	{
		WorksheetViewModel model = this;
		int result = model.width;
		return result;
	}

	/// <summary>
	/// Changing the type makes GetName and GetNumericValue read the width from now on.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void SetWidth(int value)
	{
		SetStyle((CellValueType)(-11));
		width = value;
	}

	/// <summary>
	/// For any type other than -11, returns the type's integer value. Otherwise returns the negated
	/// base-10 logarithm of the width: width 100 gives -2, width 0 gives positive infinity and a
	/// negative width gives NaN.
	/// </summary>
	public double GetNumericValue()
	{
		if ((int)GetColor() != -11)
		{
			double value = (int)GetColor();
			return value;
		}
		double logValue = -System.Math.Log10(GetWidth());
		return logValue;
	}

	/// <summary>
	/// Only the empty string triggers the fallback, so a null name set through SetName is returned
	/// as is. Type -11 joins a pooled prefix with the width, so width 3 gives that prefix followed
	/// by "3". Types -10 and -1 and any unlisted value share the label used for 0.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public string GetName()
	{
		if (name != string.Empty)
		{
			return name;
		}
		switch (valueType)
		{
		case (CellValueType)(-11):
		{
			string prefix = StringPool.Lookup(-188071735);
			int digits = GetWidth();
			string result = prefix + digits.ToString();
			return result;
		}
		case (CellValueType)0:
			return StringPool.Lookup(-187702067);
		case (CellValueType)(-2):
			return StringPool.Lookup(-188071687);
		case (CellValueType)(-8):
			return StringPool.Lookup(-187723619);
		case (CellValueType)(-5):
			return StringPool.Lookup(-187723604);
		case (CellValueType)(-7):
			return StringPool.Lookup(-187723646);
		case (CellValueType)(-4):
			return StringPool.Lookup(-187723554);
		case (CellValueType)(-3):
			return StringPool.Lookup(-187723570);
		case (CellValueType)(-6):
			return StringPool.Lookup(-187723587);
		case (CellValueType)(-9):
			return StringPool.Lookup(-187722897);
		case (CellValueType)(-12):
			return StringPool.Lookup(-187722884);
		case (CellValueType)(-10):
		case (CellValueType)(-1):
		default:
			return StringPool.Lookup(-187702067);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetName(string value)
	{
		name = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetOpacity()
	{
		WorksheetViewModel model = this;
		int result = model.opacity;
		return result;
	}

	/// <summary>
	/// Setting opacity also clears the refresh flag.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void SetOpacity(int value)
	{
		opacity = value;
		SetNeedsRefresh(false);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public TextAlignment2 GetFont()
	{
		WorksheetViewModel model = this;
		TextAlignment2 result = model.font;
		return result;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetFont(TextAlignment2 value)
	{
		font = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public TextAlignment2 GetBackground()
	{
		WorksheetViewModel model = this;
		TextAlignment2 result = model.background;
		return result;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetBackground(TextAlignment2 value)
	{
		background = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsBold()
	{
		WorksheetViewModel model = this;
		bool result = model.bold;
		return result;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetBold(bool value)
	{
		bold = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsItalic()
	{
		WorksheetViewModel model = this;
		bool result = model.italic;
		return result;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetItalic(bool value)
	{
		italic = value;
	}

	/// <summary>
	/// Bold takes precedence: a label that is both bold and italic reports 1, and there is no
	/// combined code.
	/// </summary>
	internal int GetFontStyleCode()
	{
		if (IsBold())
		{
			return 1;
		}
		if (IsItalic())
		{
			return 2;
		}
		return 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public TextDirection2 GetMargin()
	{
		WorksheetViewModel model = this;
		TextDirection2 result = model.margin;
		return result;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetMargin(TextDirection2 value)
	{
		margin = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsVisible()
	{
		WorksheetViewModel model = this;
		bool result = model.visible;
		return result;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetVisible(bool value)
	{
		visible = value;
	}

	/// <summary>
	/// Calls auxe on the view before checking the chart type. For the chart types listed below it
	/// returns without drawing. Otherwise it draws the label with the view's font and back colour
	/// plus this object's alignments, opacity, style code and margin.
	/// </summary>
	internal void Render()
	{
		if (GetColor() == 0 || !IsVisible())
		{
			return;
		}
		view.auxe();
		switch (view.auwu().addw())
		{
		case (ChartType2)2:
		case (ChartType2)5:
		case (ChartType2)8:
		case (ChartType2)11:
		case (ChartType2)16:
		case (ChartType2)20:
		case (ChartType2)23:
		case (ChartType2)26:
		case (ChartType2)30:
		case (ChartType2)33:
		case (ChartType2)39:
		case (ChartType2)42:
		case (ChartType2)52:
		case (ChartType2)55:
			return;
		}
		TextLayoutHelper.DrawTextRectangle(view.auwu().rnj(), view.bebl, GetName(), GetOpacity(), view.GetFont(), view.GetBackColor(), GetFont(), GetBackground(), GetFontStyleCode(), GetMargin());
	}

	/// <summary>
	/// The result is written into the view's size even when it is empty, so a hidden or untyped
	/// label sets that size to 0 by 0.
	/// </summary>
	internal System.Drawing.Size MeasureSize(System.Drawing.SizeF available)
	{
		System.Drawing.Size size = new System.Drawing.Size(0, 0);
		if (GetColor() != 0 && IsVisible())
		{
			size = TextLayoutHelper.MeasureTextBoundsF(view.auwu().rnj(), GetName(), GetOpacity(), view.GetFont(), available, GetFont(), GetBackground(), GetFontStyleCode(), view.auwu().rno());
		}
		view.auwq.Size = size;
		return size;
	}

	/// <summary>
	/// The disposed flag makes later calls do nothing. The view is disposed only when disposing is
	/// true.
	/// </summary>
	public void Dispose()
	{
		DisposeResources(true);
		System.GC.SuppressFinalize(this);
	}

	protected void DisposeResources(bool disposing)
	{
		if (!disposed)
		{
			if (disposing && view != null)
			{
				view.Dispose();
			}
			disposed = true;
		}
	}
}
