/*
 * Disposable source that copies the pixels within given bounds into int or long arrays.
 */
using System;
using Aspose.PSD;

internal interface IHistogramSource : IDisposable
{
    bool HasData();

    void CopyPixels(int[] pixels, Rectangle bounds);

    void CopyPixels(long[] pixels, Rectangle bounds);
}
