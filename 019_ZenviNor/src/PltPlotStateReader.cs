/*
 * Handles the Tr operation by setting plot visibility from its one numeric argument. A malformed
 * argument list is reported through ApplyTitle instead. plotObject is always null on return.
 */
using System;

internal sealed class PltPlotStateReader : KindBase
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override OperationCode GetKind()
	{
		return OperationCode.Tr;
	}

	internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
	{
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923461746));
		}
		plotObject = null;
		// Does nothing further when the scale settings' edrt() is true.
		if (properties.GetScaleSettings().edrt())
		{
			return;
		}
		// With no arguments, the plot becomes visible.
		if (GetObjectCount() == 0)
		{
			properties.SetIsVisible(true);
			return;
		}
		int mode = 0;
		int count = 0;
		// Counts every argument, but only the first is type-checked. A non-numeric first argument
		// is reported with its position and stops processing.
		foreach (CacheDescriptorBase item in GetObjects())
		{
			count++;
			if (count == 1)
			{
				NumericValue value = item as NumericValue;
				if (value == null)
				{
					ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object)count, (object)item));
					return;
				}
				mode = (int)value.GetValue();
			}
		}
		if (count == 1)
		{
			// With exactly one argument, only the value 1 makes the plot visible, so 0 or 2 hides
			// it. Two or more arguments are reported with their count and visibility is left
			// unchanged.
			properties.SetIsVisible(mode == 1);
		}
		else
		{
			ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), (object)count));
		}
	}
}
