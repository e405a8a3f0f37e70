/*
 * Reports MessageType.Inqure and builds no plot object. A null properties argument throws
 * ArgumentNullException; any other call sets plotItem to null and leaves properties unchanged.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltPlotObjectReader3 : EnumNameProvider
{
	internal override MessageType GetEnumValue
	{
		get { return MessageType.Inqure; }
	}

	internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotItem)
	{
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923455641));
		}

		plotItem = null;
	}
}
