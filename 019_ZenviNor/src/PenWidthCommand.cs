/*
 * Sets the line width index from the command's single numeric parameter. It does nothing while an
 * RTP skip is active, and it never produces a plot object.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PenWidthCommand : KindBase
{
	internal override OperationCode GetKind()
	{
		return OperationCode.Wu;
	}

	internal override void ParseObject(ref PltPlotProperties plotProperties, out PltPlotObject obj)
	{
		if (plotProperties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923461779));
		}

		obj = null;

		if (plotProperties.GetScaleSettings().IsRtpSkipStarted())
		{
			return;
		}
		
		// With no parameters, the width index is reset to 0.
		if (this.GetObjectCount() == 0)
		{
			plotProperties.GetLineProperties().SetWidthIndex(0);
		}
		else
		{
		    var i = 0;
            int j = 0;
			// Every parameter is counted, but only the first is inspected; if it is not numeric, a
			// message naming its position is reported and parsing stops.
			foreach (CacheDescriptorBase p in GetObjects())
			{
				j++;
                if (j == 1)
                {
                    NumericValue integerNumber = p as NumericValue;
                    if (integerNumber == null)
					{
						ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), j, p));
						return;
					}
                    i = (int)integerNumber.GetValue();
                }
            }

			// Only exactly one parameter sets the width; with two or more, the count is reported
			// and the width stays unchanged.
			if (j == 1)
			{
			    plotProperties.GetLineProperties().SetWidthIndex(i);
			}
			else
			{
				ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), j));
			}
		}
	}
}
