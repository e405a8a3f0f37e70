/*
 * Handles the pen selection command by reading its arguments and setting the pen number on the
 * brush settings. With no arguments it uses pen 1. With a single numeric argument it uses that
 * value, truncated to an int. A non-numeric first argument, or more than one argument, is reported
 * through ApplyTitle and leaves the brush unchanged. Whenever a pen is set, the brush also
 * receives the line properties' auas() value. The command is skipped when edrt() on the scale
 * settings returns true.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltSelectPenCommand : KindBase
{
	[global::System.Runtime.CompilerServices.SpecialName]
	internal override OperationCode GetKind()
	{
		return OperationCode.Lo;
	}

	internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
	{
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923462335));
		}
		plotObject = null;
		// When edrt() reports true, the command is ignored and no settings change.
		if (properties.GetScaleSettings().edrt())
		{
			return;
		}
		// A bare command with no arguments selects pen 1.
		if (GetObjectCount() == 0)
		{
			properties.GetBrushSettings().dgoe(1);
			properties.GetBrushSettings().dgnw(properties.GetLineProperties().auas());
			return;
		}
		int penNumber = 0;
		int count = 0;
		// The loop counts every argument but validates only the first; the final count decides
		// whether the command is accepted.
		foreach (CacheDescriptorBase item in GetObjects())
		{
			count++;
			if (count == 1)
			{
				if (!(item is NumericValue numericValue))
				{
					ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
					return;
				}
				// The value is truncated toward zero, so 2.9 selects pen 2.
				penNumber = (int)numericValue.GetValue();
			}
		}
		if (count == 1)
		{
			properties.GetBrushSettings().dgoe(penNumber);
			properties.GetBrushSettings().dgnw(properties.GetLineProperties().auas());
		}
		else
		{
			// Two or more arguments are reported with their count, for example 2 for "3,4", and no
			// pen is set.
			ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
		}
	}
}
