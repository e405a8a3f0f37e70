/*
 * Handles the Df operation code by running a fixed sequence of command parsers against the shared
 * plot properties. Most parsers run without arguments. A few first receive numeric values through
 * AddObject: pen 1, handler values 0 and 2, and a window made of three 0-to-255 pairs. Every
 * parser takes plotProperties by ref, so any of them may update or replace it for the ones that
 * follow, which makes the call order significant. plotObject is an out parameter that each call
 * reassigns, so the caller receives what the last parser produced.
 */
using System.Runtime.CompilerServices;

internal sealed class PltPlotItemParser2 : KindBase
{
    [SpecialName]
    internal override OperationCode GetKind()
    {
        // Marks this parser as the handler for OperationCode.Df.
        return OperationCode.Df;
    }

    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties plotProperties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        // A null properties object is rejected before any parser runs; the exception message comes
        // from resource strings.
        if (plotProperties == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923462507));
        }

        // Each call reassigns plotObject, so the values set by the earlier parsers are discarded.
        new PlotPointReader2().ParseObject(ref plotProperties, out plotObject);
        new PltAreaColorHandler().ParseObject(ref plotProperties, out plotObject);
        new PltCommandParser().ParseObject(ref plotProperties, out plotObject);
        new PositionCommand().ParseObject(ref plotProperties, out plotObject);
        new NullPlotCommand().ParseObject(ref plotProperties, out plotObject);
        new PltPenParser().ParseObject(ref plotProperties, out plotObject);
        new PlotScaleHandler().ParseObject(ref plotProperties, out plotObject);
        new PltRealCommandReader().ParseObject(ref plotProperties, out plotObject);
        new PlotCommandNoOp().ParseObject(ref plotProperties, out plotObject);
        new PltPlotDataParser().ParseObject(ref plotProperties, out plotObject);
        // The select-pen command receives 1.0 as its argument before parsing.
        var selectPen = new PltSelectPenCommand();
        selectPen.AddObject(new NumericValue(1.0));
        selectPen.ParseObject(ref plotProperties, out plotObject);
        new PltLineTypeCommand().ParseObject(ref plotProperties, out plotObject);
        new PolylineParser().ParseObject(ref plotProperties, out plotObject);
        // Two separate handler instances run in turn, the first with 0.0 and the second with 2.0.
        var firstHandler = new PltPlotCommandHandler();
        firstHandler.AddObject(new NumericValue(0.0));
        firstHandler.ParseObject(ref plotProperties, out plotObject);
        var secondHandler = new PltPlotCommandHandler();
        secondHandler.AddObject(new NumericValue(2.0));
        secondHandler.ParseObject(ref plotProperties, out plotObject);
        new PltIntegerCommandReader().ParseObject(ref plotProperties, out plotObject);
        new LineTypeCommand().ParseObject(ref plotProperties, out plotObject);
        new PltPenColorHandler().ParseObject(ref plotProperties, out plotObject);
        new PltPlotObjectProcessor().ParseObject(ref plotProperties, out plotObject);
        new PltSingleValueCommand().ParseObject(ref plotProperties, out plotObject);
        new PlotPropertiesCommand().ParseObject(ref plotProperties, out plotObject);
        new PltPlotItemResolver().ParseObject(ref plotProperties, out plotObject);
        new PlotCommandHandler().ParseObject(ref plotProperties, out plotObject);
        new PltPenSelectCommand().ParseObject(ref plotProperties, out plotObject);
        new PltSingleValueItem().ParseObject(ref plotProperties, out plotObject);
        new PltPlotObjectParser().ParseObject(ref plotProperties, out plotObject);
        new PltNoOpCommand().ParseObject(ref plotProperties, out plotObject);
        new EndPlotCommand().ParseObject(ref plotProperties, out plotObject);
        new PlotItemReader().ParseObject(ref plotProperties, out plotObject);
        new EmptyPltParser().ParseObject(ref plotProperties, out plotObject);
        // The window reader receives six values in order, as three pairs of 0 and 255, before it
        // parses.
        var window = new PltPlotWindowReader();
        window.AddObject(new NumericValue(0.0));
        window.AddObject(new NumericValue(255.0));
        window.AddObject(new NumericValue(0.0));
        window.AddObject(new NumericValue(255.0));
        window.AddObject(new NumericValue(0.0));
        window.AddObject(new NumericValue(255.0));
        window.ParseObject(ref plotProperties, out plotObject);
        new PlotPenSelect().ParseObject(ref plotProperties, out plotObject);
        new PltPlotInterpreter().ParseObject(ref plotProperties, out plotObject);
        new PltNullPlotItemParser().ParseObject(ref plotProperties, out plotObject);
        // The state reader receives 1.0 and, next, the item handler receives 0.0.
        var stateReader = new PltPlotStateReader();
        stateReader.AddObject(new NumericValue(1.0));
        stateReader.ParseObject(ref plotProperties, out plotObject);
        var itemHandler = new PltPlotItemHandler();
        itemHandler.AddObject(new NumericValue(0.0));
        itemHandler.ParseObject(ref plotProperties, out plotObject);
        // This is the last parser, so its plotObject is the one returned to the caller.
        new PltPenSelectHandler().ParseObject(ref plotProperties, out plotObject);
    }
}
