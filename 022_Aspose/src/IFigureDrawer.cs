/*
 * Draws rectangles either from a position with a width and a height, or from a position with a
 * single size.
 */
using System;

internal interface IFigureDrawer : fay {
    void DrawRect(Int32 x, Int32 y, Int32 width, Int32 height);
    void DrawRect(Int32 x, Int32 y, Int32 size);
}
