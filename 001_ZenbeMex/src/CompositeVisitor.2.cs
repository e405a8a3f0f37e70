/*
 * Fans one NodeRange out to every added sink in turn, calling each sink in the order it was added.
 */
using System.Collections.Generic;

internal sealed class CompositeVisitor : IContentSink
{
	private readonly List<IContentSink> sinks = new List<IContentSink>();

	void IContentSink.Process(NodeRange range)
	{
		foreach (IContentSink item in sinks)
		{
			item.Process(range);
		}
	}

	internal void Add(IContentSink sink)
	{
		sinks.Add(sink);
	}
}
