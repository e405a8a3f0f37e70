/*
 * Handles the scale command by passing zero, one or two arguments to auaz on the line properties.
 * With no arguments it calls the parameterless overload. With one argument it passes that value as
 * a double. With two arguments it passes the second, truncated to an int, ahead of the first. A
 * non-numeric first or second argument, or three or more arguments, is reported through ApplyTitle
 * instead. The command is skipped when edrt() on the scale settings returns true.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltSetScaleCommand : KindBase
{
	[global::System.Runtime.CompilerServices.SpecialName]
	internal override OperationCode GetKind()
	{
		return OperationCode.Pw;
	}

	internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
	{
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923462050));
		}
		plotObject = null;
		if (properties.GetScaleSettings().edrt())
		{
			return;
		}
		if (GetObjectCount() == 0)
		{
			// No arguments: the parameterless overload is used.
			properties.GetLineProperties().auaz();
			return;
		}
		double firstValue = default(double);
		int secondValue = default(int);
		int count = 0;
		// Every argument is counted, but only the first two are type-checked; a third or later
		// argument only raises the count.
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
				firstValue = numericValue.GetValue();
			}
			if (count == 2)
			{
				if (!(item is NumericValue numericValue2))
				{
					ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
					return;
				}
				// The second argument loses its fraction here: 3.8 becomes 3.
				secondValue = (int)numericValue2.GetValue();
			}
		}
		if (count == 1)
		{
			properties.GetLineProperties().auaz(firstValue);
			return;
		}
		if (count == 2)
		{
			// The argument order is reversed in the call: arguments 1.5 and 3 produce auaz(3,
			// 1.5).
			properties.GetLineProperties().auaz(secondValue, firstValue);
			return;
		}
		// Three or more arguments are reported with their count, and nothing is changed.
		ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
	}
}
