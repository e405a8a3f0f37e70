/*
 * Base visitor whose overloads do nothing; subclasses override those they handle.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal class PltPlotVisitor
{
	internal virtual void Visit(PltPlotObject item)
	{
	}

	internal virtual void Visit(PltPlotChars item)
	{
	}
}
