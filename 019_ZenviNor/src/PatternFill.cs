/*
 * Holds the settings of a pattern paint and raises a change notification when one of them changes.
 * Most setters compare the new value with the stored one and raise only on a real change. Doubles
 * use a 1E-05 tolerance, and arrays and strings use their operators. Width and height are stored
 * as doubles in the transform pair and rounded to ints when read. BuildLegend builds a fixed,
 * ordered list of descriptor segments for a legend entry, and ApplyDefaults gives a new fill a 3 ×
 * 2 grid of black and white colours.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal sealed class PatternFill : ChangeNotifier4, IPageOptions, IDataProvider2
{
	private string title;

	private string author;

	private string description;

	private Color color;

	private int[] breakpoints;

	private int rows;

	private int columns;

	/// <summary>
	/// Starts enabled; SetEnabled(true) on a new instance therefore raises nothing.
	/// </summary>
	private bool enabled = true;

	/// <summary>
	/// Starts at 100.0; SetOpacity only raises when the new value differs by more than 1E-05.
	/// </summary>
	private double opacity = 100.0;

	/// <summary>
	/// First holds the width and Second the height; GetWidth and GetHeight read from here.
	/// </summary>
	private ValuePair5 transform = new ValuePair5();

	private bool showOutline = true;

	internal PatternFill()
	{
	}

	public Color GetColor()
	{
		PatternFill fill = this;
		return fill.color;
	}

	public void SetColor(Color a)
	{
		if (color != a)
		{
			color = a;
			RaiseChanged();
		}
	}

	public override PaintType GetSource()
	{
		return PaintType.Pattern;
	}

	public bool GetEnabled()
	{
		PatternFill fill = this;
		return fill.enabled;
	}

	public void SetEnabled(bool a)
	{
		if (enabled != a)
		{
			enabled = a;
			RaiseChanged();
		}
	}

	public double GetOpacity()
	{
		PatternFill fill = this;
		return fill.opacity;
	}

	public void SetOpacity(double a)
	{
		// The tolerance keeps rounding noise, such as 100.000001 against 100.0, from raising a
		// change.
		if (Math.Abs(opacity - a) > 1E-05)
		{
			opacity = a;
			RaiseChanged();
		}
	}

	public bool GetShowOutline()
	{
		PatternFill fill = this;
		return fill.showOutline;
	}

	public void SetShowOutline(bool a)
	{
		// Unlike the other setters this has no equality check, so each call raises a change, even
		// with the current value.
		showOutline = a;
		RaiseChanged();
	}

	public string GetTitle()
	{
		PatternFill fill = this;
		return fill.title;
	}

	public void SetTitle(string a)
	{
		if (title != a)
		{
			title = a;
			RaiseChanged();
		}
	}

	public string GetAuthor()
	{
		PatternFill fill = this;
		return fill.author;
	}

	public void SetAuthor(string a)
	{
		if (author != a)
		{
			author = a;
			RaiseChanged();
		}
	}

	public string GetDescription()
	{
		PatternFill fill = this;
		return fill.description;
	}

	public void SetDescription(string a)
	{
		if (description != a)
		{
			description = a;
			RaiseChanged();
		}
	}

	public int GetWidth()
	{
		PatternFill fill = this;
		// Math.Round uses banker's rounding by default: a stored 12.5 reads as 12 and 13.5 reads
		// as 14.
		return (int)Math.Round(fill.transform.First());
	}

	public void SetWidth(int a)
	{
		// Compares as doubles: with 12.4 stored, SetWidth(12) differs by 0.4 and so raises a
		// change, even though GetWidth already returned 12.
		if (Math.Abs(transform.First() - (double)a) > 1E-05)
		{
			transform.SetFirst(a);
			RaiseChanged();
		}
	}

	public int GetHeight()
	{
		PatternFill fill = this;
		return (int)Math.Round(fill.transform.Second());
	}

	public void SetHeight(int a)
	{
		if (Math.Abs(transform.Second() - (double)a) > 1E-05)
		{
			transform.SetSecond(a);
			RaiseChanged();
		}
	}

	public int[] GetBreakpoints()
	{
		PatternFill fill = this;
		return fill.breakpoints;
	}

	public void SetBreakpoints(int[] a)
	{
		// Array comparison is by reference: changing the stored array in place and passing it back
		// raises nothing.
		if (breakpoints != a)
		{
			breakpoints = a;
			RaiseChanged();
		}
	}

	public int GetRows()
	{
		PatternFill fill = this;
		return fill.rows;
	}

	public void SetRows(int a)
	{
		if (rows != a)
		{
			rows = a;
			RaiseChanged();
		}
	}

	public int GetColumns()
	{
		PatternFill fill = this;
		return fill.columns;
	}

	public void SetColumns(int a)
	{
		if (columns != a)
		{
			columns = a;
			RaiseChanged();
		}
	}

	internal ValuePair5 GetTransform()
	{
		PatternFill fill = this;
		return fill.transform;
	}

	internal void SetTransform(ValuePair5 a)
	{
		if (transform != a)
		{
			transform = a;
			RaiseChanged();
		}
	}

	/// <summary>
	/// Segment order is fixed: name layer, RGB descriptor, text item group, width record, enabled
	/// block, position node. Only R, G and B of fillColor are used, so alpha is dropped.
	/// </summary>
	public static IEnumerable<ContainerSegment> BuildLegend(string name, Color fillColor, string itemName, string itemValue, double width, bool enabled, PointF position)
	{
		List<ContainerSegment> list = new List<ContainerSegment>();
		list.Add(new DualStringLayer(new CadName(ResourceStrings2.GetString(-923671282)), new CadName(ResourceStrings2.GetString(-923665920)), new CadName(name)));
		list.Add(PsdDescriptorMapper.CreateRgbDescriptor(fillColor.R, fillColor.G, fillColor.B));
		list.Add(PsdDescriptorMapper.CreateTextItemGroup(itemName, itemValue));
		ParameterRecord widthRecord = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923671239)));
		widthRecord.SetWidth(width);
		list.Add(widthRecord);
		ExtensionBlock enabledBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923671272)));
		enabledBlock.SetEnabled(enabled);
		list.Add(enabledBlock);
		list.Add(ValuePair5.CreateNode(ResourceStrings2.GetString(-923670803), position.X, position.Y, false));
		return list;
	}

	internal static void ApplyDefaults(PatternFill a)
	{
		Color white = Color.White;
		int argb = white.ToArgb();
		white = Color.Black;
		int argb2 = white.ToArgb();
		// Six ARGB values, one per cell of the 3 columns × 2 rows set next; each setter raises its
		// own change when its value differs.
		a.SetBreakpoints(new int[6] { argb, argb, argb2, argb, argb, argb2 });
		a.SetColumns(3);
		a.SetRows(2);
		a.SetDescription(ResourceStrings2.GetString(-923671083));
	}
}
