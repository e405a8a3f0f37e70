/*
 * Disposable source that enumerates ContainerItem entries through GetItems.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Parser.Data;

internal interface IItemCollection : IDisposable
{
    IEnumerable<ContainerItem> GetItems();
}
