/*
 * Gets items and values by short index, and enumerates through a callback that receives the
 * supplied state object.
 */
using System;

internal interface IItemSource<out T0>
{
    nhy GetItem(short index);

    void Enumerate(Action<object> callback, object state, short index, fi options);

    T0 GetValue(short index);
}
