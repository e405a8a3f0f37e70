/*
 * Static lookup from entity code kind to draw operation, filled once in the static constructor. It
 * holds a single registered kind, Conditional.
 */
using System.Collections.Generic;

internal sealed class SerializerRegistry2
{
	private static Dictionary<EntityCodeKind, DrawOperation> handlers;

	private static NullElementProcessor defaultHandler;

	static SerializerRegistry2()
	{
		handlers = new Dictionary<EntityCodeKind, DrawOperation>();
		defaultHandler = new NullElementProcessor();
		handlers.Add(EntityCodeKind.Conditional, (DrawOperation)new ConditionalRecord());
	}

	internal static DrawOperation GetHandler(EntityCodeKind kind)
	{
		// Unknown kinds get the shared NullElementProcessor instance instead of null, so callers
		// never need a null check.
		DrawOperation result = defaultHandler;
		if (handlers.ContainsKey(kind))
		{
			result = handlers[kind];
		}
		return result;
	}
}
