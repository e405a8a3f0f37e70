/*
 * Holds the text, style, position and offsets needed to lay out one cell's text, and measures its
 * width. One constructor fills it from a renderer and the cell format, taking the typeface from
 * the font object when there is one and otherwise from a RangeContext at OffsetX and OffsetY. The
 * other constructor copies geometry and style from an existing layout but starts with empty text,
 * no runs and the default palette. MeasureWidth fills Runs as it measures, and Dispose drops the
 * references so that later measurements return 0.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;
using System.Windows.Forms;

internal sealed class TextLayout5 : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Index;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Alignment8 Style;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal CellEditor Font;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal CellFormat7 Typeface;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal Color Color;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList Runs;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Text;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal float Scale;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal float Spacing;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal float X;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal float Y;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int OffsetX;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int OffsetY;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int MarginLeft;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int MarginTop;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsUnderlined;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsStruck;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsHidden = false;

	/// <summary>
	/// Index, Style, Scale and IsHidden are not copied, so they keep their defaults.
	/// </summary>
	internal TextLayout5(TextLayout5 other)
	{
		X = other.X;
		Y = other.Y;
		Text = string.Empty;
		Runs = new ArrayList();
		Spacing = other.Spacing;
		Typeface = StyleNameMapper.DefaultPalette;
		Font = other.Font;
		Color = other.Color;
		OffsetX = other.OffsetX;
		MarginTop = other.MarginTop;
		OffsetY = other.OffsetY;
		MarginLeft = other.MarginLeft;
		IsUnderlined = other.IsUnderlined;
		IsStruck = other.IsStruck;
	}

	internal TextLayout5(Worksheet2 sheet, CellRenderer2 renderer)
	{
		X = renderer.Left;
		Y = renderer.Top;
		LayoutContext cellFormat = renderer.CellFormat;
		if (cellFormat.vcw() != null)
		{
			// Text stays null when the format has no font object, and MeasureWidth treats that as
			// empty.
			Text = cellFormat.vcw().GetEvaluatedText();
		}
		Runs = new ArrayList();
		Spacing = renderer.Width;
		Font = cellFormat.vcw();
		Color = renderer.BackColor;
		OffsetX = cellFormat.vcy();
		MarginTop = cellFormat.vda();
		OffsetY = cellFormat.vcz();
		MarginLeft = cellFormat.vde();
		Index = cellFormat.vdf();
		Style = cellFormat.vct();
		if (Font != null)
		{
			Typeface = Font.GetStyle();
		}
		else
		{
			Typeface = CreateTypeface(sheet);
		}
		IsUnderlined = false;
		IsStruck = false;
	}

	internal CellFormat7 CreateTypeface(Worksheet2 sheet)
	{
		RangeContext range = new RangeContext(sheet);
		range.aaqd(OffsetX, OffsetY);
		return range.aaqa;
	}

	internal int MeasureWidth(TextMeasurer measurer)
	{
		if (Font == null || string.IsNullOrEmpty(Text))
		{
			return 0;
		}
		int width = 0;
		// Rich runs are added to Runs without clearing it first, so a second call adds them again.
		// Each run's measured width is stored back in bggx, and the widths are summed.
		if (Font.IsSharedString())
		{
			ArrayList richRuns = Font.GetRichRuns();
			int count = richRuns.Count;
			for (int i = 0; i < count; i++)
			{
				TextRun2 run = (TextRun2)richRuns[i];
				Runs.Add(run);
				run.bggx = measurer.MeasureWidth2(run.bggw, run.bggv);
				width += run.bggx;
			}
		}
		else if (Text.IndexOf('\n') != -1)
		{
			// Multi-line text takes the width of the widest line, not the sum: line widths 10 and
			// 30 give 30.
			string[] lines = Text.Split('\n');
			int lineCount = lines.Length;
			for (int j = 0; j < lineCount; j++)
			{
				int lineWidth = measurer.MeasureWidth(Typeface, lines[j]);
				if (lineWidth > width)
				{
					width = lineWidth;
				}
			}
		}
		else
		{
			width = measurer.MeasureWidth(Typeface, Text);
		}
		return width;
	}

	public void Dispose()
	{
		// Only the references are cleared here, and the objects themselves are not disposed.
		Font = null;
		Typeface = null;
		Runs = null;
	}
}
