/*
 * Lays out the label text of a chart data point as a FontInstance and measures its size.
 * MeasureText and MeasureTextWithOffset both go through MeasureTextCore. That method widens the
 * width to fit the label's widest line, then LayoutText builds content by axis kind, picks a
 * border style and runs FontInstance.dygw. When a height is given, the result is fitted to that
 * height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;

/// <summary>
/// Measures and lays out the text of chart data points.
/// </summary>
internal static class LayoutMeasure
{
	internal static FontInstance MeasureText(DataPoint point, float parentWidth, ShapeTextContent content, ChartFrame frame, ChartContext context)
	{
		// Defaults are height 0, maxLength 22 for TruncateCellText, and auto width on.
		return MeasureTextCore(point, parentWidth, 0f, 22, content, frame, context, true);
	}

	internal static FontInstance MeasureTextCore(DataPoint point, float parentWidth, float parentHeight, int maxLength, ShapeTextContent content, ChartFrame frame, ChartContext context, bool autoWidth)
	{
		// The width never drops below what the widest truncated line needs, so a narrow parent
		// cannot squeeze the label.
		float width = Math.Max(parentWidth, MeasureWidth(point, maxLength, content, context));
		return LayoutText(point, width, parentHeight, maxLength, content, frame, context, autoWidth);
	}

	internal static FontInstance MeasureTextWithOffset(DataPoint point, float parentWidth, float parentHeight, int maxLength, ShapeTextContent content, ChartFrame frame, ChartContext context)
	{
		return MeasureTextCore(point, parentWidth, parentHeight, maxLength, content, frame, context, false);
	}

	internal static FontInstance LayoutText(DataPoint point, float width, float height, int maxLength, ShapeTextContent content, ChartFrame frame, ChartContext context, bool autoWidth)
	{
		ShapeContent body = BuildContent(point, maxLength);
		// The forced style is used only in auto-width mode when context.bmeq().dypa() holds.
		// Otherwise the style comes from context.bmem().dccq().bjlx().
		BorderSet6 style = autoWidth && context.bmeq().dypa() ? ChartRenderHelper.BuildStyleForKind(context, ForceFlag.Forced) : context.bmem().dccq().bjlx();
		RenderContext5 renderContext = new RenderContext5(content, frame, style, context.bmem().dccq().bjmb(), context.bmem().dccu(), width);
		FontInstance result = FontInstance.dygw(body, renderContext, context, false, autoWidth);
		// When MathUtil.adyg accepts the height, the unfitted layout is returned. Otherwise
		// string-list points are laid out again from their raw text before FitTextToHeight runs.
		if (MathUtil.adyg(height))
		{
			return result;
		}
		string text = point.Text();
		if (point.aamo() == AxisKind2.StringList)
		{
			result = FontInstance.dygw(ChartRenderHelper.BuildTextFromLines(text), renderContext, context, false);
		}
		return ChartRenderHelper.FitTextToHeight(text, height, result, renderContext, context, false);
	}

	private static ShapeContent BuildContent(DataPoint point, int maxLength)
	{
		AxisKind2 kind = point.aamo();
		if (kind == AxisKind2.StringList)
		{
			// The cast goes through object to the concrete node type. A point of this kind that is
			// not that type throws InvalidCastException.
			return BuildContent((ReversedNameList)(object)point);
		}
		if (kind == AxisKind2.NumberList)
		{
			return BuildContent((CompositeNode2)(object)point);
		}
		return ChartRenderHelper.BuildTextFromLines(ChartRenderHelper.TruncateCellText(point, maxLength));
	}

	private static ShapeContent BuildContent(CompositeNode2 node)
	{
		List<string> lines = new List<string>();
		for (int i = 0; i < node.GetArguments().Count; i++)
		{
			if (node.GetArguments()[i] != null)
			{
				lines.Add(GridTick.cxmc((double)node.GetArguments()[i], 1d, node.aqlb(i)));
			}
			else
			{
				// A null argument becomes a null line, so line positions stay aligned with
				// argument positions.
				lines.Add(null);
			}
		}
		return ChartRenderHelper.BuildTextFromEnumerable(lines);
	}

	private static ShapeContent BuildContent(ReversedNameList list)
	{
		List<string> lines = new List<string>();
		foreach (object item in list.GetArguments())
		{
			lines.Add((string)item);
		}
		return ChartRenderHelper.BuildTextFromEnumerable(lines);
	}

	internal static SizeF MeasureSize(DataPoint point, float parentWidth, int maxLength, ShapeTextContent content, ChartContext context)
	{
		// Uses height 0 and a fresh ChartFrame, and keeps only the size from dygz().
		return MeasureTextWithOffset(point, parentWidth, 0f, maxLength, content, new ChartFrame(), context).dygz().Size;
	}

	internal static float MeasureWidth(DataPoint point, int maxLength, ShapeTextContent content, ChartContext context)
	{
		return ChartRenderHelper.MeasureMaxLineWidth(ChartRenderHelper.TruncateCellText(point, maxLength), content, context);
	}

	internal static float MeasureWrappedHeight(string text, ShapeTextContent content, ChartContext context, float maxWidth)
	{
		maxWidth -= UnitConverter4.dose(4);
		// The text is split at each CJK unified ideograph, which drops the ideographs themselves.
		// The result is the widest run of consecutive parts that stays under maxWidth. Example:
		// part widths 30, 50 and 40 with maxWidth 100 give runs of 80, 90 and 40, so the result is
		// 90 plus the two constants.
		Regex separator = new Regex("\\p{IsCJKUnifiedIdeographs}");
		string[] parts = separator.Split(text);
		float[] widths = new float[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			widths[i] = ChartRenderHelper.MeasureTextWidth(parts[i], content, context);
		}
		// Starting from the first part's width means a part wider than maxWidth still counts.
		// Split always returns at least one part, so index 0 exists.
		float result = widths[0];
		for (int start = 0; start < widths.Length; start++)
		{
			float total = 0f;
			for (int i = start; i < widths.Length && total + widths[i] < maxWidth; i++)
			{
				total += widths[i];
			}
			result = Math.Max(result, total);
		}
		return result + 91440f + 91440f;
	}
}
