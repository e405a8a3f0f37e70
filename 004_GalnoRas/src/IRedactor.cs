/*
 * Opens a Stream and redacts an array of rectangles with a color, returning a RedactionResult.
 */
using System.Drawing;

internal interface IRedactor
{
    System.IO.Stream OpenStream();

    GalnoRas.Redaction.RedactionResult RedactRegions(Rectangle[] p0, Color p1);
}
