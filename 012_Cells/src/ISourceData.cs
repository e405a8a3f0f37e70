/*
 * IDataSource extension that also returns an IEquatable through GetSource.
 */
using System;

internal interface ISourceData : IDataSource
{
    IEquatable GetSource();
}
