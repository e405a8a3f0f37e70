/*
 * Reads a row or a region of Int32 pixels, and gets or writes single pixels by coordinates.
 */
using System;
using Aspose.PSD;

internal interface IPixelAccessor {
    void ReadRow(Int32 x, Int32 y, Int32[] pixels);
    void WritePixel(Int32 x, Int32 y, Int32 color);
    Int32[] GetRegionPixels(Rectangle region);
    Int32 GetPixel(Int32 x, Int32 y);
}
