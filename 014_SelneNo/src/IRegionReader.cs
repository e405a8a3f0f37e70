/*
 * Disposable reader that fills int or long pixel arrays for a rectangle and reports whether it has
 * finished. Because it is IDisposable, whoever creates it must dispose of it.
 */
using System;

internal interface IRegionReader : IDisposable
{
    bool IsComplete();
    void Read(int[] pixels, SelneNo.Rectangle area);
    void ReadLong(long[] pixels, SelneNo.Rectangle area);
}
