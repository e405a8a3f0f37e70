/*
 * Disposable writer of Int32 pixel regions between offsets, with an explicit Flush.
 */
using System;
using Aspose.PSD;

internal interface IPixelWriter : IDisposable {
    void WriteRegion(Int32[] pixels, Rectangle region, Point sourceOffset, Point targetOffset);
    void Flush();
}
