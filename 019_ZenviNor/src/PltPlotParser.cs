/*
 * Parses the Wg plot operation from three or four numeric parameters: radius, start angle, sweep
 * angle and an optional fourth angle. A positive radius produces a solid-filled wedge. Any other
 * radius produces a point at the X and Y taken from the line properties. Bad parameters are
 * reported through ApplyTitle and end parsing with plotObject left null. Each successful parse
 * also adds a separately built object to the scale settings between Suspend and Resume.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltPlotParser : KindBase
{
	internal override OperationCode GetKind()
	{
		return OperationCode.Wg;
	}

	internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
	{
		if (properties == null)
		{
			// A null properties reference throws before any parameter is read.
			throw new ArgumentNullException(ResourceStrings2.GetString(-923461736));
		}
		plotObject = null;
		double radius = 0.0;
		double startAngle = 0.0;
		double sweepAngle = 0.0;
		double chordAngle = 0.0;
		int count = 0;
		// The count keeps rising past four, so extra parameters are counted but not read, and the
		// range check below then rejects them.
		foreach (CacheDescriptorBase parameter in GetObjects())
		{
			count++;
			if (count == 1)
			{
				NumericValue value = (object)parameter as NumericValue;
				if (value == null)
				{
					// A non-numeric parameter stops parsing with a message giving its position and
					// value. Scale settings are left untouched.
					ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, parameter));
					return;
				}
				radius = value.GetValue();
			}
			if (count == 2)
			{
				NumericValue value = (object)parameter as NumericValue;
				if (value == null)
				{
					ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, parameter));
					return;
				}
				startAngle = value.GetValue();
			}
			if (count == 3)
			{
				NumericValue value = (object)parameter as NumericValue;
				if (value == null)
				{
					ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, parameter));
					return;
				}
				sweepAngle = value.GetValue();
			}
			if (count == 4)
			{
				NumericValue value = (object)parameter as NumericValue;
				if (value == null)
				{
					ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, parameter));
					return;
				}
				chordAngle = value.GetValue();
			}
		}
		// For example, two or five parameters are rejected here, after the whole list has been
		// walked.
		if (count < 3 || count > 4)
		{
			ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
			return;
		}
		properties.GetScaleSettings().Suspend();
		// A zero or negative radius falls through to the point case.
		if (radius > 0.0)
		{
			if (count == 3)
			{
				PltPlotWedge wedge = new PltPlotWedge(properties, radius, startAngle, sweepAngle);
				wedge.ggas(PltFillMode.Solid);
				plotObject = wedge;
				// The collection gets a fresh wedge built from the same values, not the returned
				// instance, and that copy gets no ggas(Solid) call.
				properties.GetScaleSettings().Add(new PltPlotWedge(properties, radius, startAngle, sweepAngle));
			}
			else if (count == 4)
			{
				PltPlotWedge wedge = new PltPlotWedge(properties, radius, startAngle, sweepAngle, chordAngle);
				wedge.ggas(PltFillMode.Solid);
				plotObject = wedge;
				properties.GetScaleSettings().Add(new PltPlotWedge(properties, radius, startAngle, sweepAngle, chordAngle));
			}
		}
		else
		{
			// The returned point and the added point are two separate objects read from the same
			// coordinates.
			plotObject = new PltPlotPoint(properties, properties.GetLineProperties().auas().GetX(), properties.GetLineProperties().auas().GetY());
			properties.GetScaleSettings().Add(new PltPlotPoint(properties, properties.GetLineProperties().auas().GetX(), properties.GetLineProperties().auas().GetY()));
		}
		properties.GetScaleSettings().Resume();
	}
}
