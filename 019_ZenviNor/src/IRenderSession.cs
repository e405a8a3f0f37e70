/*
 * Disposable session drawing pixel regions between points, with an explicit Flush.
 */
using System;

using ZenviNor;

internal interface IRenderSession : IDisposable
{
    void DrawRegion(int[] pixels, Rectangle bounds, Point source, Point destination);
    void Flush();
}
