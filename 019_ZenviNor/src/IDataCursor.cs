/*
 * Disposable cursor over tabular data that reports row and column counts and reads the current T
 * value.
 */
using System;

internal interface IDataCursor<T>: IDisposable
{
    int RowCount();

    int ColumnCount();

    T ReadCurrent();
}
