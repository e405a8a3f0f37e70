/*
 * Disposable reader that advances and reads Int32 or Int64 data for a rectangle region.
 */
using System;
using Aspose.PSD;

internal interface IRegionReader : System.IDisposable {
    Boolean TryAdvance();
    void ReadInt32Region(Int32[] buffer, Rectangle region);
    void ReadInt64Region(Int64[] buffer, Rectangle region);
}
