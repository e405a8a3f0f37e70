/*
 * Disposable reader that checks for and returns a RawPackage.
 */
using System;
using GalnoRas.Metadata.Formats.Raw;

internal interface IRawReader : IDisposable
{
    bool GetHasPackage();

    RawPackage GetRawPackage();
}
