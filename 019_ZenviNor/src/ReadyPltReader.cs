/*
 * Answers the ReadyMessage type. ParseObject checks only that the properties reference is not
 * null, throwing otherwise, and never yields a plot object.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;

internal sealed class ReadyPltReader : EnumNameProvider
{
	internal override MessageType GetEnumValue()
	{
		return MessageType.ReadyMessage;
	}

	internal override void ParseObject(ref PltPlotProperties plotProperties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject objectToPlot)
	{
		if (plotProperties == null) 
			throw new System.ArgumentNullException("plotProperties");

		objectToPlot = null;
	}
}
