using System;

/// <summary>
/// A disposable reader that enumerates GalnoRas.Parser container items.
/// </summary>
internal interface IContainerReader : IDisposable
{
    System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.ContainerItem> EnumerateItems();
}
