/*
 * Handles OperationCode.In by running a fixed series of other PLT command parsers, in order, on
 * the same properties.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
internal sealed class PltParsingChain : KindBase
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override OperationCode GetKind()
	{
		return OperationCode.In;
	}
	internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject previousPlottedObject)
	{
		// Null properties are rejected before any sub-parser runs, so nothing is partly applied.
		if (properties == null)
		{
			throw new global::System.ArgumentNullException(ResourceStrings2.GetString(-923462160));
		}
		PltPlotItemParser2 itemParser = new PltPlotItemParser2();
		itemParser.ParseObject(ref properties, out previousPlottedObject);
		PolylineParser val = new PolylineParser();
		// The polyline parser gets two zero arguments and the pen handler one, set before their
		// ParseObject calls.
		val.AddObject(new NumericValue(0.0));
		val.AddObject(new NumericValue(0.0));
		val.ParseObject(ref properties, out previousPlottedObject);
		new PlotPointReader().ParseObject(ref properties, out previousPlottedObject);
		new PltSetScaleCommand().ParseObject(ref properties, out previousPlottedObject);
		PltPenHandler penHandler = new PltPenHandler();
		penHandler.AddObject(new NumericValue(0.0));
		penHandler.ParseObject(ref properties, out previousPlottedObject);
		new PltDrawLineCommand().ParseObject(ref properties, out previousPlottedObject);
		new PenWidthCommand().ParseObject(ref properties, out previousPlottedObject);
		new PlotPenSelect().ParseObject(ref properties, out previousPlottedObject);
		// Each call overwrites previousPlottedObject, so the caller receives whatever this last
		// parser set.
		new PsPlotCommand().ParseObject(ref properties, out previousPlottedObject);
	}
}
