/*
 * Disposable character reader that also reports a count.
 */
using System;

internal interface IDataSource : ICharReader, IDisposable
{
    int GetCount();
}
