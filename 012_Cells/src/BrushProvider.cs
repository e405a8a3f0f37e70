/*
 * Contract for producing a System.Drawing Brush on request.
 */
using System.Drawing;

internal interface BrushProvider
{
    Brush CreateBrush();
}
