/*
 * Parses a rectangle command whose operands are taken relative to the current point. ParseObject
 * reads one or two numeric operands from GetObjects and adds them to the current X and Y. It
 * builds a PltPlotRectangle to that corner, or a PltPlotPoint when the corner equals the current
 * point. A second, separate instance is added to the scale settings between Suspend and Resume,
 * while the first is returned through plotObject. Bad operands are reported through ApplyTitle and
 * produce no object.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using System;
using System.Runtime.CompilerServices;

internal sealed class PltRectangleParser : KindBase
{
	[SpecialName]
	internal override OperationCode GetKind()
	{
		return OperationCode.Er;
	}

	internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
	{
		// A null properties argument throws. After this check plotObject is null, and it stays
		// null on every early return.
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923462568));
		}
		plotObject = null;
		// Nothing is parsed while the scale settings are suspended.
		if (!properties.GetScaleSettings().IsSuspended())
		{
			int count = 0;
			float x = 0f;
			// y starts at the current Y, so with a single operand the corner stays on the current
			// row.
			float y = properties.GetLineProperties().GetCurrentPoint().GetY();
			foreach (CacheDescriptorBase item in GetObjects())
			{
				count++;
				// Only the first two operands are read. Any further ones are only counted, and the
				// count check below then rejects the command.
				if (count == 1)
				{
					NumericValue first = item as NumericValue;
					if (first == null)
					{
						// A non-numeric operand stops parsing with a message that gives its
						// position and value.
						ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
						return;
					}
					x = (float)(first.GetValue() + properties.GetLineProperties().GetCurrentPoint().GetX());
				}
				if (count == 2)
				{
					NumericValue second = item as NumericValue;
					if (second == null)
					{
						ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
						return;
					}
					y = (float)(second.GetValue() + properties.GetLineProperties().GetCurrentPoint().GetY());
				}
			}
			// Rejects zero operands and three or more. Example: operands 10 and -5 at current
			// point (2, 3) give corner (12, -2).
			if (count < 1 || count > 2)
			{
				ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
				return;
			}
			Offset2D corner = new Offset2D(x, y);
			properties.GetScaleSettings().Suspend();
			// Uses Offset2D's != operator. When the corner equals the current point, the result is
			// stored as a point instead of a rectangle.
			if (corner != properties.GetLineProperties().GetCurrentPoint())
			{
				plotObject = new PltPlotRectangle(properties, corner);
				properties.GetScaleSettings().Add(new PltPlotRectangle(properties, corner));
			}
			else
			{
				PltPlotProperties current = properties;
				float currentX = properties.GetLineProperties().GetCurrentPoint().GetX();
				Offset2D currentPoint = properties.GetLineProperties().GetCurrentPoint();
				plotObject = new PltPlotPoint(current, currentX, currentPoint.GetY());
				properties.GetScaleSettings().Add(new PltPlotPoint(properties, currentX, properties.GetLineProperties().GetCurrentPoint().GetY()));
			}
			properties.GetScaleSettings().Resume();
		}
	}
}
