/*
 * Handles the Dr instruction by setting the brush palette offset and origin from the plot's point
 * extent, scaled by optional percentage parameters. plotObject is always set to null, so the
 * effect is only on plotProperties. Nothing happens when the scale settings report fixed.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using System;

internal sealed class PltPlotHandler : KindBase
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override OperationCode GetKind()
	{
		return OperationCode.Dr;
	}

	internal override void ParseObject(ref PltPlotProperties plotProperties, out PltPlotObject plotObject)
	{
		if (plotProperties == null)
		{
			throw new ArgumentNullException("plotProperties");
		}
		plotObject = null;
		if (plotProperties.GetScaleSettings().IsFixed())
		{
			return;
		}
		// Without parameters, the offset is one percent of the extent width in X and zero in Y.
		// For example, X from 0 to 200 gives (2, 0).
		if (GetObjectCount() == 0)
		{
			plotProperties.GetBrushSettings().SetPalette(new Coordinate((double)((plotProperties.GetPointSettings().GetExtent().GetMax().GetX() - plotProperties.GetPointSettings().GetExtent().GetMin().GetX()) / 100f), 0.0));
			plotProperties.GetBrushSettings().SetOrigin(plotProperties.GetLineProperties().GetOffset());
		}
		else
		{
			int count = 0;
			double offsetX = double.NaN;
			double offsetY = double.NaN;
			foreach (CacheDescriptorBase item in GetObjects())
			{
				count++;
				if (count == 1)
				{
					// A parameter that is not a NumericValue stops the handler after reporting,
					// before any setting is changed.
					if (!(item is NumericValue parameter))
					{
						ApplyTitle(string.Format("Error: DT: Parameter #{0} must be of type Parameter for Instruction: {1}", count, item));
						return;
					}
					// Each parameter is a percentage of the extent span: 25 with X from 0 to 200
					// gives 25 * 200 / 100 = 50.
					double factor = parameter.GetValue();
					Offset2D point = plotProperties.GetPointSettings().GetExtent().GetMax();
					float max = point.GetX();
					point = plotProperties.GetPointSettings().GetExtent().GetMin();
					offsetX = factor * (double)(max - point.GetX()) / 100.0;
				}
				if (count == 2)
				{
					if (!(item is NumericValue parameter2))
					{
						ApplyTitle(string.Format("Error: DT: Parameter #{0} must be of type Parameter for Instruction: {1}", count, item));
						return;
					}
					double factor = parameter2.GetValue();
					Offset2D point = plotProperties.GetPointSettings().GetExtent().GetMax();
					float max = point.GetY();
					point = plotProperties.GetPointSettings().GetExtent().GetMin();
					offsetY = factor * (double)(max - point.GetY()) / 100.0;
				}
			}
			// Exactly two parameters are needed. Any other count only reports through ApplyTitle,
			// and this branch sets neither palette nor origin.
			if (count == 2)
			{
				plotProperties.GetBrushSettings().SetPalette(new Coordinate(offsetX, offsetY));
				plotProperties.GetBrushSettings().SetOrigin(plotProperties.GetLineProperties().GetOffset());
			}
			else
			{
				ApplyTitle($"Error: DT: incorrect number of parameters ({count}) for instruction. Default Offset assumed and used.");
			}
		}
	}
}
