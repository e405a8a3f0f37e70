/*
 * Picks between scheme strings by the inherited useSecure flag, and records whether the item store
 * carries flag 80.
 */
using System.Runtime.CompilerServices;

internal sealed class PlainHttpChannel : ExportHandler
{
    internal PlainHttpChannel(LineBuffer buffer, IItemStore store)
        : base(buffer)
    {
        // A null store counts as no secure request, the same test IsSecureRequest applies.
        secureRequested = store != null && RunFormatChecker.HasFlag(store, 80);
    }

    [SpecialName]
    protected override string GetPrimaryScheme()
    {
        // Both getters return the same string when useSecure is off; they differ only when it is
        // on.
        if (!useSecure)
            return StringTable.GetString(1247792691);

        return StringTable.GetString(1247792274);
    }

    [SpecialName]
    protected override string GetFallbackScheme()
    {
        if (!useSecure)
            return StringTable.GetString(1247792691);

        return StringTable.GetString(1247792264);
    }

    protected override bool IsSecureRequest(IItemStore store)
    {
        return store != null && RunFormatChecker.HasFlag(store, 80);
    }
}
