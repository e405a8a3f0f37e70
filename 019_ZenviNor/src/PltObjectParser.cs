/*
 * Echo-type parser that never produces a plot object: it throws ArgumentNullException for null
 * plot properties and otherwise sets plotItem to null.
 */
using System;

internal sealed class PltObjectParser : EnumNameProvider
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override MessageType GetEnumValue()
	{
		return MessageType.Echo;
	}

	internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties plotProperties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotItem)
	{
		if (plotProperties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923455939));
		}
		plotItem = null;
	}
}
