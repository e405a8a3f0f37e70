/*
 * Abstract indexed source of PixelList items with one shared empty instance per type argument.
 * Dispose calls DisposeItems(true) and suppresses finalization.
 */
using System;


internal abstract class ItemProvider<T0> : IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly ItemProvider<T0> gEmpty = new dww<T0>();

    protected ItemProvider()
    {
    }

    public static ItemProvider<T0> GetEmpty()
    {
        return ItemProvider<T0>.gEmpty;
    }

    public abstract PixelList<T0> GetItemAt(int index);

    public abstract int GetCount();

    public void Dispose()
    {
        DisposeItems(true);
        GC.SuppressFinalize(this);
    }

    protected abstract void DisposeItems(bool disposing);
}
