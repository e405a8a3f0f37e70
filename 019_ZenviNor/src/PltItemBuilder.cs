/*
 * Handles the Eoj message: parsing creates no plot object and only checks that properties is not
 * null.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;

internal sealed class PltItemBuilder : EnumNameProvider
{
	internal override MessageType GetEnumValue()
	{
		return MessageType.Eoj;
	}

	internal override void ParseObject(ref PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject result)
	{
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923455520));
		}
		// Callers get a null result for this message type.
		result = null;
	}
}
