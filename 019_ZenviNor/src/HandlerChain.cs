/*
 * Runs a fixed pair of handlers, LengthOption then StrokeWidthSetting, in that order against one
 * sink.
 */
using System.Collections.Generic;

internal sealed class HandlerChain
{
	private List<IResultHandler> handlers;

	internal HandlerChain()
	{
		handlers = new List<IResultHandler> { new LengthOption(), new StrokeWidthSetting() };
	}

	internal void ApplyHandlers(IMessageSink sink)
	{
		foreach (IResultHandler handler in handlers)
		{
			handler.Handle(sink);
		}
	}
}
