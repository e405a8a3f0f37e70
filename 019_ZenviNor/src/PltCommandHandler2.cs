/*
 * Reports the StatusMessage type and parses nothing for it: ParseObject rejects null properties
 * with ArgumentNullException and otherwise yields a null plot object.
 */
using System;

internal sealed class PltCommandHandler2 : EnumNameProvider
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override MessageType GetEnumValue()
	{
		return MessageType.StatusMessage;
	}

	internal override void ParseObject(
		ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties,
		out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
	{
		if (properties == null)
		{
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923455707));
		}

		plotObject = null;
	}
}
