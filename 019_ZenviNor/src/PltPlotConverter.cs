/*
 * Turns a plotted object's drawing state into pen and fill settings. The current pen comes from
 * the context's pen list and sets both the colour, scaled from the context's colour ranges to
 * 0–255, and the stroke width. Width and pattern size are either used as given or taken as a
 * percentage of the scaling boundary's diagonal, and both then pass through MillimetersToPixels.
 * Dash patterns are rescaled so that their total length matches the pattern size.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal abstract class PltPlotConverter
{
	public abstract NodeBase5 ConvertPlotObject(PltPlotObject plotObject, int itemNumber);

	protected virtual void RenderPlotObject(PltPlotObject plotObject)
	{
		var item = GetColor(plotObject);
		var penSettings = new PenSettings(item);
		ApplyLineStyle(plotObject, ref penSettings);
		var shape = new ShapeGroup();
		shape.SetPenSettings(penSettings);
		if (plotObject.GetFillMode() != PltFillMode.NoFill)
		{
			// Solid fill maps to Alternate; every other fill mode maps to Winding.
			shape.SetClip(plotObject.GetFillMode() == PltFillMode.Solid ? PolygonFillMode.Alternate : PolygonFillMode.Winding);
			shape.SetFillGeometry(plotObject.GetContext().GetFillFactory().CreateFill(item, penSettings, plotObject));
		}
	}

	internal virtual ArgbColor3 GetColor(PltPlotObject plotObject)
	{
		return ComputeColorFromEntry(plotObject, GetPen(plotObject));
	}

	protected virtual ArgbColor3 ComputeColorFromEntry(PltPlotObject plotObject, TypeDescriptor3 pen)
	{
		var ranges = plotObject.GetContext().GetDrawParameters().GetColorRanges();
		// This uses integer arithmetic: with a range of 0..1000, a component of 500 gives
		// 500*255/1000 = 127.
		int red = (pen.GetComponentOne() - ranges.GetRedRange().GetMin()) * 255 / (ranges.GetRedRange().GetMax() - ranges.GetRedRange().GetMin());
		int green = (pen.GetComponentTwo() - ranges.GetGreenRange().GetMin()) * 255 / (ranges.GetGreenRange().GetMax() - ranges.GetGreenRange().GetMin());
		int blue = (pen.GetComponentThree() - ranges.GetBlueRange().GetMin()) * 255 / (ranges.GetBlueRange().GetMax() - ranges.GetBlueRange().GetMin());
		return new ArgbColor3(red, green, blue);
	}

	private TypeDescriptor3 GetPen(PltPlotObject plotObject)
	{
		var drawParameters = plotObject.GetContext().GetDrawParameters();
		// The pen index wraps around the pen count, so index 9 with 8 pens selects pen 1.
		var num = drawParameters.GetPenIndex() % drawParameters.GetPenCount();
		return new List<TypeDescriptor3>(drawParameters.GetPens())[num];
	}

	internal virtual void ApplyLineStyle(PltPlotObject plotObject, ref PenSettings updatedRgba)
	{
		updatedRgba.SetWidth(GetLogicalPenWidth(plotObject));
		var lineAttributes = plotObject.GetContext().GetLineAttributes();
		updatedRgba.SetStartCap(lineAttributes.GetCapAttribute().GetCap());
		updatedRgba.SetEndCap(lineAttributes.GetCapAttribute().GetCap());
		updatedRgba.SetCustomEndCap(lineAttributes.GetEndCapAttribute().GetCustomCap());
		updatedRgba.SetMiterLimit((float)lineAttributes.GetMiterAttribute().GetValue());
		// Without a line pattern the stroke is solid, and neither the pen nor a dash pattern is
		// set.
		if (plotObject.GetContext().GetLinePattern() == null)
		{
			updatedRgba.SetDashStyle(LineDashStyle.Solid);
			return;
		}
		updatedRgba.SetPen(lineAttributes.GetCapAttribute().GetPen());
		updatedRgba.SetDashPattern(ConvertLinePattern(plotObject));
	}

	private float[] ConvertLinePattern(PltPlotObject plotObject)
	{
		var pattern = plotObject.GetContext().GetLinePattern().GetPattern();
		var array = new float[pattern.Length];
		var logicalPenWidth = GetLogicalPenWidth(plotObject);
		var patternSize = GetPatternSize(plotObject);
		float num = 0f;
		for (var i = 0; i < array.Length; i++)
		{
			if (plotObject.GetContext().GetLinePattern().GetPattern()[i] == 0)
			{
				num++;
			}
		}
		// Each zero entry is drawn as a dot one pen width long, so that width is taken out of the
		// length shared by the nonzero entries. With pattern {50, 0, 50}, size 22 px and pen 2 px,
		// the shared length is 22 - 2 = 20. The entries become 50*20/100/2 = 5, then 1, then 5 pen
		// widths, which totals 22 px.
		patternSize -= num * logicalPenWidth;
		for (var j = 0; j < array.Length; j++)
		{
			if (plotObject.GetContext().GetLinePattern().GetPattern()[j] == 0)
			{
				array[j] = 1f;
			}
			else
			{
				array[j] = plotObject.GetContext().GetLinePattern().GetPattern()[j] * patternSize / 100f / logicalPenWidth;
			}
		}
		return array;
	}

	private float GetLogicalPenWidth(PltPlotObject plotObject)
	{
		var pen = GetPen(plotObject);
		double num;
		// Mode 0 takes the pen weight as it is. Otherwise the weight is a percentage of the
		// boundary diagonal (weight 1 with a diagonal of 500 gives 5) before unit conversion.
		if (plotObject.GetContext().GetDrawParameters().GetPenWidthMode() == 0)
		{
			num = pen.GetWeight();
		}
		else
		{
			num = UnitConverter.ConvertToUnits((float)(pen.GetWeight() * GetUserScaleDistance(plotObject) / 100d));
		}
		return (float)UnitConverter3.MillimetersToPixels(num);
	}

	private float GetUserScaleDistance(PltPlotObject plotObject)
	{
		var boundary = plotObject.GetContext().GetScaling().GetBoundary();
		Offset2D first = boundary.GetFirstCorner();
		Offset2D second = boundary.GetSecondCorner();
		var a = first.GetX();
		var c = second.GetX();
		var b = first.GetY();
		var d = second.GetY();
		// This is the diagonal length of the scaling boundary; corners (0,0) and (300,400) give
		// 500.
		return (float)Math.Sqrt(Math.Pow(a - c, 2.0) + Math.Pow(b - d, 2.0));
	}

	private float GetPatternSize(PltPlotObject plotObject)
	{
		var linePattern = plotObject.GetContext().GetLinePattern();
		double num;
		// Units 1 takes the size as it is; otherwise the size is a percentage of the boundary
		// diagonal.
		if (linePattern.GetUnits() == 1)
		{
			num = linePattern.GetPatternSize();
		}
		else
		{
			num = UnitConverter.ConvertToUnits((float)(linePattern.GetPatternSize() * GetUserScaleDistance(plotObject) / 100d));
		}
		return (float)UnitConverter3.MillimetersToPixels(num);
	}

	internal virtual ArgbColor3 GetColorAtIndex(PltPlotObject plotObject, int itemNumber)
	{
		var num = 0;
		foreach (TypeDescriptor3 pen in plotObject.GetContext().GetDrawParameters().GetPens())
		{
			if (num == itemNumber)
			{
				return ComputeColorFromEntry(plotObject, pen);
			}
			num++;
		}
		// An item number past the end of the pen list, or a negative one, falls back to the
		// current pen's colour.
		return GetColor(plotObject);
	}
}
