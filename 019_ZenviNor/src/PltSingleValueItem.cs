/*
 * Handles the Ct operation by setting the rotation from its first argument. Null properties throw.
 * Nothing changes when the scale settings' edrt() is true. With no arguments the rotation is reset
 * to 0.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using System;

internal sealed class PltSingleValueItem : KindBase
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override OperationCode GetKind()
	{
		return OperationCode.Ct;
	}

	internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
	{
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923462528));
		}
		plotObject = null;
		if (properties.GetScaleSettings().edrt())
		{
			return;
		}
		if (GetObjectCount() == 0)
		{
			properties.SetRotation(0);
			return;
		}
		int value = 0;
		int count = 0;
		foreach (CacheDescriptorBase item in GetObjects())
		{
			count++;
			if (count == 1)
			{
				NumericValue numeric = item as NumericValue;
				if (numeric == null)
				{
					// A non-numeric first argument reports a message and returns before any
					// rotation is set.
					ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
					return;
				}
				value = (int)numeric.GetValue();
			}
		}
		if (count != 1)
		{
			// Extra arguments only add a message; the first argument's value is still applied.
			ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
		}
		properties.SetRotation(value);
	}
}
