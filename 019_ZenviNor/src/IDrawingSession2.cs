/*
 * Disposable session that draws pixel regions between points and flushes output.
 */
using System;

using ZenviNor;

internal interface IDrawingSession2 : IDisposable
{
    void DrawRegion(int[] pixels, Rectangle bounds, Point source, Point destination);
    void Flush();
}
