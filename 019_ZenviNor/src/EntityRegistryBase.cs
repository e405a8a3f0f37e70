/*
 * Keeps a per-instance handler list, fetched lazily from one shared static provider on the first
 * lookup, along with a byte table scope created for this registry and a fixed culture. FindHandler
 * and FindHandlerByName return the first handler in list order that accepts the node or name, and
 * null when none does.
 */
using System.Collections.Generic;
using System.Globalization;

internal class EntityRegistryBase
{
    private static readonly HandlerProvider handlerProvider = HandlerProvider.Create();
    private IList<TiffTagWriter2> handlers;
    private ByteTable scope;
    public readonly CultureInfo Culture = new CultureInfo(ResourceStrings2.GetString(-923326589));

    protected EntityRegistryBase()
    {
        scope = new ByteTable(this);
    }

    private IList<TiffTagWriter2> GetHandlers()
    {
        if (handlers == null)
        {
            handlers = handlerProvider.GetEntityTypes();
        }

        return handlers;
    }

    public ByteTable GetScope() => scope;

    public TiffTagWriter2 FindHandler(NodeBase5 node)
    {
        foreach (var handler in GetHandlers())
        {
            if (handler.CanHandle(node))
            {
                return handler;
            }
        }

        return null;
    }

    public TiffTagWriter2 FindHandlerByName(string name)
    {
        foreach (var handler in GetHandlers())
        {
            if (handler.MatchesName(name))
            {
                return handler;
            }
        }

        return null;
    }
}
