/*
 * Contract that returns a float rectangle for a Paragraph2.
 */
using System.Drawing;

internal interface IBoundsProvider
{
  RectangleF GetBounds(Paragraph2 paragraph);
}
