/*
 * Parser registered for the FileMakeDirectory message value; it builds no plot object, throwing
 * ArgumentNullException when properties is null and otherwise outputting null.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PlotDirectiveParser : EnumNameProvider
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override MessageType GetEnumValue()
	{
		return MessageType.FileMakeDirectory;
	}

	internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
	{
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923455570));
		}
		plotObject = null;
	}
}
